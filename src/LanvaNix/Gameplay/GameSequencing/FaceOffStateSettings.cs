/*
 * Asset that builds the faceoff state, bound to whatever GameManager.Instance is when CreateState
 * runs.
 */
using UnityCustom.AI.FSM;
using UnityEngine;

namespace LanvaNix.Gameplay.GameSequencing
{
    [CreateAssetMenu(fileName = "faceOffStateSettings", menuName = "LanvaNix/Gameplay/Sequencing/Sequence settings/FaceOff State Settings")]
    public class FaceoffStateSettings : ISequenceSettings
    {
        public override SimpleFSM<int, int>.SimpleFSMState CreateState()
        {
            // GameManager.Instance is read here, so it must already exist when the sequencer
            // builds its states.
            FaceOffState state = new FaceOffState(GameManager.Instance);
            return state;
        }
    }
}
