using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;
using UnityEngine;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    /// <summary>
    /// Move toward a position or just look the position.
    /// </summary>
    [TaskCategory("LanvaNix/Ball owned by other team")]
    public class MarkOpponent : IGoToMovingTarget
    {
        public float m_distanceToMarkedOpponent = 1.5f;

        public SharedCharacter m_targetedCharacter;

        // Default settings
        private float m_minSqrDistanceToCancelAvoidance;
        private Vector3 m_teamGoalPosition;
        private bool m_defautObstacleAvoidanceUse;

        /// <summary>
        /// Stores the configured avoidance setting once, so OnEnd can restore it after OnUpdate
        /// changes it.
        /// </summary>
        public override void OnAwake()
        {
            m_defautObstacleAvoidanceUse = m_useObstacleAvoidance;
            // Squared, so it can be compared with sqrMagnitude without a square root. The default
            // of 1.5 gives 2.25.
            m_minSqrDistanceToCancelAvoidance = m_distanceToMarkedOpponent * m_distanceToMarkedOpponent;
        }

        public override void OnStart()
        {
            base.OnStart();
            m_teamGoalPosition = m_character.Team.TeamGoal.FlatPosition;
            m_targetedCharacter.Value = m_character.Team.GetMarkedCharacter(m_character);
        }

        public override TaskStatus OnUpdate()
        {
            // A null marked opponent makes the task fail; this check guards the OwnedBall read
            // below.
            if (m_targetedCharacter.Value == null)
            {
                return TaskStatus.Failure;
            }

            // Succeeds once the marked opponent holds the ball, so the tree can switch to a tackle
            // or grab.
            if (m_targetedCharacter.Value.OwnedBall != null)
            {
                return TaskStatus.Success;
            }

            // The marked opponent is looked up again every frame, so a reassignment takes effect
            // at once.
            m_targetedCharacter.Value = m_character.Team.GetMarkedCharacter(m_character);
            if (m_targetedCharacter.Value == null)
            {
                return TaskStatus.Failure;
            }

            Vector3 playerToBlockPosition = m_targetedCharacter.Value.Position;
            // The marking spot is m_distanceToMarkedOpponent from the opponent toward this team's
            // own goal, between the opponent and the goal.
            Vector3 dirFromEnemyForward = (m_teamGoalPosition - playerToBlockPosition).normalized;
            Vector3 markingPosition = playerToBlockPosition + dirFromEnemyForward * m_distanceToMarkedOpponent;

            // The marking character as less obstacle than he has just to be aligned with the goal and his target.
            // Remove the "use obstacle avoidance" to allow behaviors play normally when the marking character arrives to his target.
            if (m_defautObstacleAvoidanceUse)
            {
                // Avoidance is turned off only close to the marking spot, within the same distance
                // as the marking offset.
                if ((markingPosition - m_character.Position).sqrMagnitude < m_minSqrDistanceToCancelAvoidance)
                {
                    m_useObstacleAvoidance = false;
                }
                else
                {
                    m_useObstacleAvoidance = true;
                }
            }

            // Go to position
            GoToPosition(markingPosition, playerToBlockPosition);

            return TaskStatus.Running;
        }

        /// <summary>
        /// Puts back the avoidance setting OnUpdate may have turned off.
        /// </summary>
        public override void OnEnd()
        {
            m_useObstacleAvoidance = m_defautObstacleAvoidanceUse;
        }
    }
}
