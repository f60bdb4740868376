/*
 * Runs live play. Each frame it updates the game actors and the game countdown, each physics step
 * it updates the actors' physics, and on exit it tells the actors the game has ended. Entry is
 * announced to GameManager.
 */
using UnityCustom.AI.FSM;
using System;

namespace LanvaNix.Gameplay.GameSequencing
{
    public class PlayGameState : SimpleFSM<int, int>.SimpleFSMState
    {
        [NonSerialized]
        private GameManager m_gameManager;
        [NonSerialized]
        private GameActorsManager m_gameActorsManager;

        public PlayGameState(GameManager gameManager)
        {
            m_gameManager = gameManager;
            // Cached when the state is created, which happens during the sequencer build, so
            // GameActorsManager must already be set on GameManager by then.
            m_gameActorsManager = m_gameManager.GameActorsManager;
        }

        public override void OnStateStarted()
        {
            m_gameManager.OnGameStarted();
        }

        public override void UpdateState()
        {
            m_gameActorsManager.UpdateGame();
            m_gameManager.UpdateGameCountdown();
        }

        public override void FixedUpdateState()
        {
            m_gameActorsManager.FixedUpdateGame();
        }

        /// <summary>
        /// Called whenever play stops, whether for a goal, a period end or anything else the
        /// transitions lead to.
        /// </summary>
        public override void OnStateFinished()
        {
            m_gameActorsManager.OnGameEnd();
        }
    }
}
