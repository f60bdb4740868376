/*
 * Runs the end-of-match phase. It forwards update and physics steps to GameManager and, once the
 * delay since entry has passed, keeps asking GameManager to display the end panel until the
 * request succeeds.
 */
using UnityCustom.AI.FSM;
using UnityEngine;
using System;

namespace LanvaNix.Gameplay.GameSequencing
{
    public class GameMatchEndState : SimpleFSM<int, int>.SimpleFSMState
    {
        [NonSerialized]
        private GameManager m_gameManager;
        private float m_gameMatchEndStartTime;
        private bool m_hasDisplayedPanel;
        private float m_delayBeforePanelDisplay = 2.0f;
        public GameMatchEndState(float delayBeforeDisplay, GameManager gameManager)
        {
            m_gameManager = gameManager;
            m_delayBeforePanelDisplay = delayBeforeDisplay;
        }

        public override void OnStateStarted()
        {
            m_gameMatchEndStartTime = Time.time;
            m_gameManager.OnGameMatchEndSequenceStarted();
            m_hasDisplayedPanel = false;
        }

        public override void UpdateState()
        {
            m_gameManager.UpdateGameMatchEnd();
            // Thanks to short-circuiting, TryDisplayGameEndPanel is only called after the delay
            // and until it first returns true; a false result simply retries next frame.
            if (!m_hasDisplayedPanel && Time.time - m_delayBeforePanelDisplay >= m_gameMatchEndStartTime && m_gameManager.TryDisplayGameEndPanel())
            {
                m_hasDisplayedPanel = true;
            }
        }


        public override void FixedUpdateState()
        {
            m_gameManager.OnGameMatchEndFixedUpdate();
        }

        public override void OnStateFinished()
        {
        }
    }
}
