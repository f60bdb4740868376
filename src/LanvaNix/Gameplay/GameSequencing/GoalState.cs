/*
 * Times the celebration after a goal. Every update and physics step is passed to GameManager. For
 * a normal goal the fade starts at m_stateDuration + m_fadeStartDelay and, once m_stateDuration
 * has passed, the goal ends and play returns to a faceoff. For a golden goal there is no fade, and
 * the match ends instead. A skip request moves the start time back, as in the intro and interlude
 * states.
 */
using UnityCustom.AI.FSM;
using UnityEngine;

namespace LanvaNix.Gameplay.GameSequencing
{
    public class GoalState : SimpleFSM<int, int>.SimpleFSMState
    {
        private float m_stateDuration;
        private GameManager m_gameManager;
        private float m_startTime;
        private float m_fadeStartDelay;
        private bool m_wasEndFadeStarted;
        private bool m_isGoldenGoal;
        private bool m_wasPrematureEndRequested;

        public GoalState(float stateDuration, float fadeStartDelay, GameManager gameManager)
        {
            m_fadeStartDelay = fadeStartDelay;
            m_gameManager = gameManager;
            m_stateDuration = stateDuration;
        }

        public override void OnStateStarted()
        {
            m_startTime = Time.time;
            m_gameManager.OnGoalSequenceStarted();
            m_wasEndFadeStarted = false;
            // Read once on entry, so the branch taken at the end does not change during the
            // celebration.
            m_isGoldenGoal = m_gameManager.IsGoldenGoal();
            m_wasPrematureEndRequested = false;
        }

        public override void UpdateState()
        {
            m_gameManager.OnGoalScoredUpdate();

            // With the defaults of 7 and -1, a normal goal starts its fade at 6 s; a golden goal
            // never starts the fade here.
            if (!m_isGoldenGoal && !m_wasEndFadeStarted && Time.time - m_startTime >= m_stateDuration + m_fadeStartDelay)
            {
                m_gameManager.DisplayFade();
                m_wasEndFadeStarted = true;
            }
            // From then on the chosen end call repeats on each update until the sequencer leaves
            // the state.
            if (Time.time - m_startTime >= m_stateDuration)
            {
                if (!m_isGoldenGoal)
                {
                    m_gameManager.OnGoalEnd();
                }
                else
                {
                    m_gameManager.OnGameMatchEnd(m_isGoldenGoal);
                }
            }
        }

        public override void FixedUpdateState()
        {
            m_gameManager.OnGoalScoredFixedUpdate();
        }

        public override void OnStateFinished()
        {
        }

        public bool OnGoalPrematuredEndRequested()
        {
            if (!m_wasPrematureEndRequested)
            {
                // Moves the start back so the elapsed time is at least duration + delay, which is
                // 6 s with the defaults. A golden goal still ends one second later, just without
                // the fade. Returns true only for the first request per entry.
                m_startTime = Mathf.Min(m_startTime, Time.time - m_stateDuration - m_fadeStartDelay);
                m_wasPrematureEndRequested = true;
                return true;
            }
            return false;
        }
    }
}
