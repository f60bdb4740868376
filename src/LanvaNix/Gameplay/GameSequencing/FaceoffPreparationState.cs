/*
 * Times the pause before a faceoff. On entry it notifies GameManager and records the start time.
 * After m_fadeStartDelay seconds it hides the fade once, and after m_faceoffPreparationDuration
 * seconds it reports the end of preparation to GameManager.
 */
using UnityCustom.AI.FSM;
using UnityEngine;

namespace LanvaNix.Gameplay.GameSequencing
{
    public class FaceoffPreparationState : SimpleFSM<int, int>.SimpleFSMState
    {
        private GameManager m_gameManager;
        private float m_faceoffPreparationDuration = 2.0f;
        private float m_faceoffPreparationStartTime;
        private float m_fadeStartDelay = 1.0f;
        /// <summary>
        /// Makes HideFade run only once per entry; it is reset in OnStateStarted because the same
        /// state object is reused each time the state is entered.
        /// </summary>
        private bool m_waStartFadeStarted;

        public FaceoffPreparationState(float stateDuration,float fadeStartDelay,GameManager gameManager)
        {
            m_gameManager = gameManager;
            m_faceoffPreparationDuration = stateDuration;
            m_fadeStartDelay = fadeStartDelay;
        }

        public override void OnStateStarted()
        {
            m_gameManager.OnFaceoffPreparationStart();
            m_faceoffPreparationStartTime = Time.time;
            m_waStartFadeStarted = false;
        }

        public override void UpdateState()
        {
            if (!m_waStartFadeStarted && Time.time - m_faceoffPreparationStartTime >= m_fadeStartDelay)
            {
                m_gameManager.HideFade();
                m_waStartFadeStarted = true;
            }
            // With the defaults (2 s duration, 1 s fade delay), the fade is hidden at 1 s and the
            // end is reported at 2 s. It is reported again on each later update until the state is
            // left.
            if (Time.time - m_faceoffPreparationStartTime >= m_faceoffPreparationDuration)
            {
                m_gameManager.OnFaceoffPreparationEnd();
            }
        }


        public override void FixedUpdateState()
        {
        }

        public override void OnStateFinished()
        {
        }
    }
}
