/*
 * Times the game intro. Every update calls GameManager's intro update, shows the fade at
 * m_stateDuration + m_fadeStartDelay, and reports the intro's end once m_stateDuration has passed.
 * A skip request moves the start time back so the remaining time shrinks to the fade lead-in.
 */
using UnityCustom.AI.FSM;
using UnityEngine;

namespace LanvaNix.Gameplay.GameSequencing
{
    public class GameIntroState : SimpleFSM<int, int>.SimpleFSMState
    {
        private float m_stateDuration;
        private GameManager m_gameManager;
        private float m_startTime;
        private float m_fadeStartDelay;
        /// <summary>
        /// This flag and m_wasPrematureEndRequested are reset in OnStateStarted because the state
        /// object is reused on each entry.
        /// </summary>
        private bool m_wasEndFadeStarted;
        private bool m_wasPrematureEndRequested;

        public GameIntroState(float stateDuration, float fadeStartDelay, GameManager gameManager)
        {
            m_fadeStartDelay = fadeStartDelay;
            m_gameManager = gameManager;
            m_stateDuration = stateDuration;
        }

        public override void OnStateStarted()
        {
            m_startTime = Time.time;
            m_gameManager.OnGameIntroSequenceStarted();
            m_wasEndFadeStarted = false;
            m_wasPrematureEndRequested = false;
        }

        public override void UpdateState()
        {
            m_gameManager.UpdateGameIntro();

            // With the default delay of -1 and a 7 s duration, the fade starts at 6 s, one second
            // before the end is reported at 7 s.
            if (!m_wasEndFadeStarted && Time.time - m_startTime >= m_stateDuration + m_fadeStartDelay)
            {
                m_gameManager.DisplayFade();
                m_wasEndFadeStarted = true;
            }
            if (Time.time - m_startTime >= m_stateDuration)
            {
                m_gameManager.OnGameIntroEnd();
            }
        }

        public override void FixedUpdateState()
        {
        }

        public override void OnStateFinished()
        {
        }

        public bool OnGameIntroPrematuredEndRequested()
        {
            if (!m_wasPrematureEndRequested)
            {
                // Moves the start back so the elapsed time reaches at least duration + delay. With
                // 7 and -1 the elapsed time becomes 6 s: the fade starts on the next update and
                // the intro ends one second later. Min keeps a start that is already earlier. The
                // method returns true only for the first request per entry.
                m_startTime = Mathf.Min(m_startTime, Time.time - m_stateDuration - m_fadeStartDelay);
                m_wasPrematureEndRequested = true;
                return true;
            }
            return false;
        }
    }
}
