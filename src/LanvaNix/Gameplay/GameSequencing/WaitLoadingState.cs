/*
 * Waits for loading by polling GameManager on each update and reporting completion once it says
 * loading is done.
 */
using UnityCustom.AI.FSM;
using System;

namespace LanvaNix.Gameplay.GameSequencing
{
    public class WaitLoadingState : SimpleFSM<int, int>.SimpleFSMState
    {
        [NonSerialized]
        private GameManager m_gameManager;

        public WaitLoadingState(GameManager gameManager)
        {
            m_gameManager = gameManager;
        }

        public override void OnStateStarted()
        {
        }

        public override void UpdateState()
        {
            // Checked every frame, and OnLoadingComplete is called on each frame the check passes
            // until the state changes.
            if(m_gameManager.IsLoadingComplete())
            {
                m_gameManager.OnLoadingComplete();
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
