/*
 * Stores start positions for both teams' playing characters and the ball, and for their
 * substitutes, as parallel arrays of configs. A config index picks one layout, and faceoff and
 * game intro each keep their own index. The same index is used in both the actors array and the
 * substitutes array, so the two arrays must line up and be at least that long.
 */
using System;
using LanvaNix.GameConfiguration;
using LanvaNix.Gameplay.Characters;
using UnityEngine;
using Character = LanvaNix.Gameplay.Characters.Character;

namespace LanvaNix.Gameplay.Settings
{
	/// <summary>
	/// GameActorsLocations.cs
	/// Holds static read only data regarding gameplay actors (actives, ball) locations.
	/// </summary>
	[CreateAssetMenu(fileName = "gameActorsLocations", menuName = "LanvaNix/Gameplay/Settings/Game Actors Locations")]
	public class GameActorsLocations : ScriptableObject
	{
		/// <summary>
		/// ActorsPositionsConfig adds a ball position on top of this base, while substitute configs
		/// use the base type with no ball.
		/// </summary>
		[Serializable]
		public class CharactersPositionsConfig
		{
			[SerializeField]
			private Vector3[] m_charactersPositionsTeamA;
			[SerializeField]
			private Vector3[] m_charactersPositionsTeamB;

			public Vector3[] CharactersPositionsTeamA
			{ get { return m_charactersPositionsTeamA; } }

			public Vector3[] CharactersPositionsTeamB
			{ get { return m_charactersPositionsTeamB; } }
		}
		
		[Serializable]
		public class ActorsPositionsConfig : CharactersPositionsConfig
		{
			[SerializeField]
			private Vector3 m_ballPosition;

			public Vector3 BallPosition
			{ get { return m_ballPosition; } }
		}
		
		/// <summary>
		/// Faceoff defaults to config 0 and the game intro to config 1, so a new asset needs at
		/// least two entries in each array for both to resolve.
		/// </summary>
		[SerializeField, HeaderAttribute("General")]
		private int m_faceoffPositionIdx;
		
		[SerializeField]
		private int m_gameIntroPositionIdx = 1;
		
		[HeaderAttribute("Playing characters")]
		[SerializeField]
		private ActorsPositionsConfig[] m_actorsPositionsConfig;

		[HeaderAttribute("Substitutes")]
		[SerializeField]
		private CharactersPositionsConfig[] m_substitutesPositionsConfig;


		public ActorsPositionsConfig GetFaceoffActorsPositionsConfig()
		{
			return GetActorsPositionsConfig(m_faceoffPositionIdx);
		}

		public CharactersPositionsConfig GetFaceoffSubstitutesPositionsConfig()
		{
			return GetSubstitutesPositionsConfig(m_faceoffPositionIdx);
		}

		public ActorsPositionsConfig GetGameIntroActorsPositionsConfig()
		{
			return GetActorsPositionsConfig(m_gameIntroPositionIdx);
		}
		
		public CharactersPositionsConfig GetGameIntroSubstitutesPositionsConfig()
		{
			return GetSubstitutesPositionsConfig(m_gameIntroPositionIdx);
		}

		public ActorsPositionsConfig GetActorsPositionsConfig(int configIdx=0)
		{
			return m_actorsPositionsConfig[configIdx];
		}

		public CharactersPositionsConfig GetSubstitutesPositionsConfig(int configIdx = 0)
		{
			return m_substitutesPositionsConfig[configIdx];
		}
	}
}
