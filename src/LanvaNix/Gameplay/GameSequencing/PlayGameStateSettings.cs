/*
 * Asset that builds the live-play state bound to the current GameManager instance.
 */
using UnityCustom.AI.FSM;
using UnityEngine;

namespace LanvaNix.Gameplay.GameSequencing
{
    [CreateAssetMenu(fileName = "playGameStateSettings", menuName = "LanvaNix/Gameplay/Sequencing/Sequence settings/Play Game State Settings")]
    public class PlayGameStateSettings : ISequenceSettings
    {
        public override SimpleFSM<int, int>.SimpleFSMState CreateState()
        {
            // GameManager.Instance and its actors manager are read here, at build time, not when
            // play starts.
            PlayGameState state = new PlayGameState(GameManager.Instance);
            return state;
        }
    }
}
