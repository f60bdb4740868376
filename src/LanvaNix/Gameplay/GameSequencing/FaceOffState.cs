/*
 * Runs the faceoff phase of the game sequence by handing its start and per-frame update to
 * GameManager; physics steps and exit do nothing.
 */
using UnityCustom.AI.FSM;
using System;

namespace LanvaNix.Gameplay.GameSequencing
{
    public class FaceOffState : SimpleFSM<int, int>.SimpleFSMState
    {
        [NonSerialized]
        private GameManager m_gameManager;

        public FaceOffState(GameManager gameManager)
        {
            m_gameManager = gameManager;
        }

        public override void OnStateStarted()
        {
            m_gameManager.OnFaceoffStart();
        }
        
        public override void UpdateState()
        {
            m_gameManager.UpdateFaceoff();
        }   

        public override void FixedUpdateState()
        {
        }
        
        public override void OnStateFinished()
        {
        }
    }
}
