/*
 * Asset that builds the loading-wait state, the state GameSequencer.OnNewGame starts in.
 */
using UnityCustom.AI.FSM;
using UnityEngine;

namespace LanvaNix.Gameplay.GameSequencing
{
    [CreateAssetMenu(fileName = "waitLoadingStateSettings", menuName = "LanvaNix/Gameplay/Sequencing/Sequence settings/Wait Loading State Settings")]
    public class WaitLoadingStateSettings : ISequenceSettings
    {
        public override SimpleFSM<int, int>.SimpleFSMState CreateState()
        {
            // Binds the state to the GameManager instance that exists when the sequencer is built.
            WaitLoadingState state = new WaitLoadingState(GameManager.Instance);
            return state;
        }
    }
}
