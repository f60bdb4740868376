/*
 * Abstract MonoBehaviour contract for running a match introduction. An implementation is
 * initialised with the game manager, started with the match configuration, updated, ended, and
 * asked whether the intro was played.
 */
using UnityEngine;
using LanvaNix.GameConfiguration;
using LanvaNix.Gameplay.Settings;

namespace LanvaNix.Gameplay.GameManagement.GameIntroduction
{
    public abstract class IGameIntroductionManager : MonoBehaviour
    {
        public abstract void Init(GameManager gameManager);
        public abstract void StartGameIntro(GameMatchConfiguration gameMatchConfiguration);
        public abstract void UpdateGameIntro();
        public abstract void EndGameIntro();
        public abstract bool WasIntroPlayed();
    }

}
