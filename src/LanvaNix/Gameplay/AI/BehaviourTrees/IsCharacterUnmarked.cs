using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;
using UnityEngine;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    /// <summary>
    /// Look if a Character is unmarked
    /// </summary>
    [TaskCategory("LanvaNix/On Ball Owned")]
    public class IsCharacterUnmarked : Conditional
    {
        /// <summary>
        /// Recipient character
        /// </summary>
        public Character m_character;

        /// <summary>
        /// Minimum sqr distance to consider a character to be unmarked
        /// </summary>
        public float m_minSqrDistanceToBeUnmarked = 1;

        private TeamData m_team;

        /// <summary>
        /// Start monitoring play
        /// </summary>
        public override void OnStart()
        {
            if (m_character == null)
            {
                m_character = GetComponent<Character>();
            }

            m_team = m_character.Team;
        }

        /// <summary>
        /// Update is called once per frame
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            // The threshold is squared; the default of 1 means no opponent within 1 unit.
            bool isCharacterUnmarked = m_team.IsUnmarked(m_character.IdxInTeam, m_minSqrDistanceToBeUnmarked);
            if (isCharacterUnmarked)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
