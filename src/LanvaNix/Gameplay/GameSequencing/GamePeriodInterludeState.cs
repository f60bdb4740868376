/*
 * Times the pause between periods. On entry it hides the fade and tells the game camera the
 * interlude started. It shows the fade at m_stateDuration + m_fadeStartDelay and reports the end
 * at m_stateDuration. On exit it tells the camera the interlude ended. A skip request moves the
 * start time back, as in the intro state.
 */
using LanvaNix.Gameplay.Cameras;
using UnityCustom.AI.FSM;
using UnityEngine;

namespace LanvaNix.Gameplay.GameSequencing
{
    public class GamePeriodInterludeState : SimpleFSM<int, int>.SimpleFSMState
    {
        private GameManager m_gameManager;
        private float m_stateDuration;
        private float m_startTime;
        private float m_fadeStartDelay;
        private bool m_wasEndFadeStarted;
        private bool m_wasPrematureEndRequested;

        public GamePeriodInterludeState(float stateDuration, float fadeStartDelay, GameManager gameManager)
        {
            m_fadeStartDelay = fadeStartDelay;
            m_gameManager = gameManager;
            m_stateDuration = stateDuration;
        }

        public override void OnStateStarted()
        {
            m_startTime = Time.time;
            m_gameManager.OnGamePeriodInterludeSequenceStarted();
            m_wasEndFadeStarted = false;
            // The fade shown at the end of the previous state is cleared here, so the interlude
            // starts visible.
            m_gameManager.HideFade();
            m_wasPrematureEndRequested = false;
            GameCamera gameCamera = m_gameManager.GameCamera;
            gameCamera.OnGamePeriodInterludeStarted();
        }

        public override void UpdateState()
        {
            // With the defaults of 7 and -1, the fade starts at 6 s and the end is reported from 7
            // s on.
            if (!m_wasEndFadeStarted && Time.time - m_startTime >= m_stateDuration + m_fadeStartDelay)
            {
                m_gameManager.DisplayFade();
                m_wasEndFadeStarted = true;
            }
            if (Time.time - m_startTime >= m_stateDuration)
            {
                m_gameManager.OnGamePeriodInterludeEnd();
            }
        }

        public override void FixedUpdateState()
        {
        }

        public override void OnStateFinished()
        {
            GameCamera gameCamera = m_gameManager.GameCamera;
            gameCamera.OnGamePeriodInterludeEnded();
        }

        public bool OnGamePeriodInterludePrematuredEndRequested()
        {
            if (!m_wasPrematureEndRequested)
            {
                // Moves the start back so the elapsed time is at least duration + delay, which is
                // 6 s with the defaults. The fade then starts on the next update and the end
                // follows one second later. The method returns true only on the first request per
                // entry.
                m_startTime = Mathf.Min(m_startTime, Time.time - m_stateDuration - m_fadeStartDelay);
                m_wasPrematureEndRequested = true;
                return true;
            }
            return false;
        }
    }
}
