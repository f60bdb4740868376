/*
 * Asset that builds the faceoff preparation state from its editable duration and fade delay, both
 * in seconds measured from the state's start.
 */
using UnityCustom.AI.FSM;
using UnityEngine;

namespace LanvaNix.Gameplay.GameSequencing
{
    [CreateAssetMenu(fileName = "faceOffPreparationStateSettings", menuName = "LanvaNix/Gameplay/Sequencing/Sequence settings/FaceOff Preparation State Settings")]
    public class FaceoffPreparationStateSettings : ISequenceSettings
    {
        [SerializeField]
        [Header("Faceoff preparation")]
        private float m_stateDuration = 2f;
        [SerializeField]
        private float m_startFadeDelay = 1.0f;

        public override SimpleFSM<int, int>.SimpleFSMState CreateState()
        {
            FaceoffPreparationState state = new FaceoffPreparationState(m_stateDuration, m_startFadeDelay, GameManager.Instance);
            return state;
        }
    }
}
