/*
 * Asset that builds the match-end state with the delay before the end panel is requested.
 */
using UnityCustom.AI.FSM;
using UnityEngine;

namespace LanvaNix.Gameplay.GameSequencing
{
    [CreateAssetMenu(fileName = "GameMatchEndStateSettings", menuName = "LanvaNix/Gameplay/Sequencing/Sequence settings/Game Match End State Settings")]
    public class GameMatchEndStateSettings : ISequenceSettings
    {
        [SerializeField]
        [Header("Game Match end")]
        private float m_delayBeforePanelDisplay = 2.0f;

        public override SimpleFSM<int, int>.SimpleFSMState CreateState()
        {
            GameMatchEndState state = new GameMatchEndState(m_delayBeforePanelDisplay, GameManager.Instance);
            return state;
        }
    }
}
