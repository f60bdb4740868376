/*
 * Asset that builds the period-end state with the canvas delay and the fade offset.
 */
using UnityCustom.AI.FSM;
using UnityEngine;

namespace LanvaNix.Gameplay.GameSequencing
{
    [CreateAssetMenu(fileName = "gamePeriodEndStateSettings", menuName = "LanvaNix/Gameplay/Sequencing/Sequence settings/Game Period End State Settings")]
    public class GamePeriodEndStateSettings : ISequenceSettings
    {
        [SerializeField]
        [Header("Game period end")]
        private float m_timeBeforeDisplayCanvas = 1f;
        [SerializeField]
        private float m_fadeStartDelay = -1.0f;

        public override SimpleFSM<int, int>.SimpleFSMState CreateState()
        {
            GamePeriodEndState state = new GamePeriodEndState(m_timeBeforeDisplayCanvas, m_fadeStartDelay, GameManager.Instance);
            return state;
        }
    }
}
