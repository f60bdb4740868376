/*
 * Asset that builds the goal state with its duration and fade offset.
 */
using UnityCustom.AI.FSM;
using UnityEngine;

namespace LanvaNix.Gameplay.GameSequencing
{
    [CreateAssetMenu(fileName = "goalStateSettings", menuName = "LanvaNix/Gameplay/Sequencing/Sequence settings/Goal State Settings")]
    public class GoalStateSettings : ISequenceSettings
    {
        [SerializeField]
        [Header("Goal")]
        private float m_stateDuration = 7f;
        /// <summary>
        /// Added to the duration to get the fade time, so -1 starts the fade one second before a
        /// normal goal ends.
        /// </summary>
        [SerializeField]
        private float m_fadeStartDelay = -1.0f;

        public override SimpleFSM<int, int>.SimpleFSMState CreateState()
        {
            GoalState state = new GoalState(m_stateDuration, m_fadeStartDelay, GameManager.Instance);
            return state;
        }
    }
}
