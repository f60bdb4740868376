/*
 * Runs the end of a game period in two steps. After a delay it keeps trying to show the period-end
 * canvas until GameManager accepts. Once OnNextPeriodRequested starts the fade, it waits
 * -m_fadeStartDelay seconds and then reports readiness for the next period. Leaving the state
 * tells GameManager a new period begins.
 */
using UnityCustom.AI.FSM;
using UnityEngine;

namespace LanvaNix.Gameplay.GameSequencing
{
    public class GamePeriodEndState : SimpleFSM<int, int>.SimpleFSMState
    {
        private GameManager m_gameManager;
        private float m_gamePeriodStartTime;
        private bool m_wasCanvasDisplayed;
        private float m_fadeStartDelay;
        private bool m_wasEndFadeStarted;
        /// <summary>
        /// Time at which OnNextPeriodRequested started the fade; it is only meaningful once
        /// m_wasEndFadeStarted is true.
        /// </summary>
        private float m_fadeStartTime;
        private float m_timeBeforeDisplayCanvas = 1f;
        public GamePeriodEndState(float timeBeforeCanvasDisplay, float fadeStartDelay, GameManager gameManager)
        {
            m_fadeStartDelay = fadeStartDelay;
            m_gameManager = gameManager;
            m_timeBeforeDisplayCanvas = timeBeforeCanvasDisplay;
        }

        public override void OnStateStarted()
        {
            m_gamePeriodStartTime = Time.time;
            m_gameManager.OnGamePeriodEndSequenceStarted();
            m_wasCanvasDisplayed = false;
            m_wasEndFadeStarted = false;
        }

        public override void UpdateState()
        {
            m_gameManager.UpdateGamePeriodEnd();
            // Strict comparison: with the default of 1 s the canvas is first attempted just after
            // one second, and retried every frame while TryDisplayPeriodEndCanvas returns false.
            if (!m_wasCanvasDisplayed && Time.time - m_gamePeriodStartTime > m_timeBeforeDisplayCanvas)
            {
                if (m_gameManager.TryDisplayPeriodEndCanvas())
                {
                    m_wasCanvasDisplayed = true;
                }
            }
            // The delay is negated, so the default -1 means more than one second after the fade
            // began. A positive delay would pass on the next update.
            if (m_wasEndFadeStarted && Time.time - m_fadeStartTime > -m_fadeStartDelay)
            {
                m_gameManager.OnGameReadyForNextPeriod();
            }
        }


        public override void FixedUpdateState()
        {
            m_gameManager.OnGamePeriodEndFixedUpdate();
        }

        public override void OnStateFinished()
        {
            m_gameManager.OnNewGamePeriod();
        }

        public void OnNextPeriodRequested()
        {
            // Only the first request per entry starts the fade and records its time; later
            // requests do nothing until OnStateStarted clears the flag.
            if (!m_wasEndFadeStarted)
            {
                m_gameManager.DisplayFade();
                m_wasEndFadeStarted = true;
                m_fadeStartTime = Time.time;
            }
        }
    }
}
