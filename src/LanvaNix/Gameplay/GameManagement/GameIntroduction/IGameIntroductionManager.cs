/*
 * Abstract MonoBehaviour that each game intro implementation derives from. It fixes only the call
 * surface: the GameManager is passed at initialisation and the match configuration at start, with
 * separate update and end steps and a query for whether the intro has played. It holds no state or
 * logic of its own.
 */
using LanvaNix.GameConfiguration;
using UnityEngine;

namespace LanvaNix.Gameplay.GameManagement.GameIntroduction
{
	/// <summary>
	/// IGameIntroductionManager.cs
	/// Abstract class defining the different methods to implement for creating a GameIntroManager.
	/// An introduction can be used to emphasis the player's characters, zoom on them, do animations, etc.
	/// It can also be used as a loading annimation if loading data is done during the game intro.
	///
	/// GameManager is the object launching the GameIntro.
	/// Behaviours and game systems should check if GameIntro is over to work.  
	/// </summary>
	public abstract class IGameIntroductionManager : MonoBehaviour
	{
		public abstract void Init(GameManager gameManager);
		public abstract void StartGameIntro(GameMatchConfiguration gameMatchConfiguration);
		public abstract void UpdateGameIntro();
		public abstract void EndGameIntro();
		public abstract bool WasIntroPlayed();
	}
}
