/*
 * Asset that builds the period interlude state from its duration and fade offset.
 */
using UnityCustom.AI.FSM;
using UnityEngine;

namespace LanvaNix.Gameplay.GameSequencing
{
    [CreateAssetMenu(fileName = "gamePeriodInterludeStateSettings", menuName = "LanvaNix/Gameplay/Sequencing/Sequence settings/Game Period Interlude State Settings")]
    public class GamePeriodInterludeStateSettings : ISequenceSettings
    {
        [SerializeField]
        [Header("Period interlude")]
        private float m_stateDuration = 7f;
        /// <summary>
        /// Added to the duration to get the fade time, so -1 starts the fade one second before the
        /// interlude ends.
        /// </summary>
        [SerializeField]
        private float m_fadeStartDelay = -1.0f;

        public override SimpleFSM<int, int>.SimpleFSMState CreateState()
        {
            GamePeriodInterludeState state = new GamePeriodInterludeState(m_stateDuration, m_fadeStartDelay, GameManager.Instance);
            return state;
        }
    }
}
