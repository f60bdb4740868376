using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;
using UnityEngine;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    /// <summary>
    /// Find free Character.
    /// Last called function before ShootArea changes setup variables
    /// </summary>
    [TaskCategory("LanvaNix/On Ball Owned")]
    public class FindUnmarkedTeammate : Conditional
    {
        /// <summary>
        /// Recipient character
        /// </summary>
        public Character m_character;

        /// <summary>
        /// More owned player is more priority to be chosen.
        /// </summary>
        public SharedCharacter m_passTarget;

        /// <summary>
        /// Minimum sqr distance to consider a character to be unmarked
        /// </summary>
        public float m_minSqrDistanceToBeUnmarked = 1;

        private Character[] m_teamMates;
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
            m_teamMates = m_team.TeamMates;
        }

        /// <summary>
        /// Update is called once per frame
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            // Picks the unmarked teammate with the smallest positive distance to the target goal.
            int bestCharacterIdx = -1;
            float bestCharacterSignedDistance = float.MaxValue;
            for (int teamMateIdx = m_teamMates.Length - 1; teamMateIdx > -1; teamMateIdx--)
            {
                // Only TeamMate can be teamMate and goalKeeper won't be a pass Receiver
                if (m_teamMates[teamMateIdx].IsGoalKeeper || teamMateIdx == m_character.IdxInTeam)
                {
                    continue;
                }

                bool isCharacterUnmarked = m_team.IsUnmarked(teamMateIdx, m_minSqrDistanceToBeUnmarked);
                if (isCharacterUnmarked)
                {
                    // To its teammate goal direction (between Pass Provider and Goal), shooting in far distance penalty, but less than shooting while offside
                    float signedDistanceToTargetGoal = m_team.GetHorizontalDistanceToTargetGoal(m_teamMates[teamMateIdx].Position);
                    // The strict comparison keeps the first-found teammate on ties, which is the
                    // highest index.
                    if (signedDistanceToTargetGoal > 0 && bestCharacterSignedDistance > signedDistanceToTargetGoal)
                    {
                        bestCharacterSignedDistance = signedDistanceToTargetGoal;
                        bestCharacterIdx = teamMateIdx;
                    }
                }
            }

            if (bestCharacterIdx > -1)
            {
                m_passTarget.Value = m_teamMates[bestCharacterIdx];
                return TaskStatus.Success;
            }

            // Returns Running rather than Failure when no one qualifies, so the tree waits on this
            // task.
            return TaskStatus.Running;
        }
    }
}
