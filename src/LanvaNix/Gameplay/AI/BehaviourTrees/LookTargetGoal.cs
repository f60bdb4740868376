/*
 * Behaviour-tree action that rotates the character in place toward its team's target goal, whose
 * position is cached in OnStart, and succeeds once the facing check passes, stopping movement
 * input at that point.
 */
using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;
using UnityEngine;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    /// <summary>
    /// Look toward a target
    /// </summary>
    [TaskCategory("LanvaNix/Wait")]
    public class LookTargetGoal : Action
    {
        public Character m_character;
        public float m_alignCoefSuccess = 0.95f;

        private Vector3 m_targetGoalPosition;

        public override void OnStart()
        {
            if (m_character == null)
            {
                m_character = GetComponent<Character>();
            }

            m_targetGoalPosition = m_character.Team.TargetGoal.Position;
        }

        public override TaskStatus OnUpdate()
        {
            // The direction is recomputed from the character's current position each frame, while
            // the goal position stays as cached when the task started.
            Vector3 deltaPos = (m_targetGoalPosition - m_character.Position).normalized;

            if (IsAlignedWithTarget(deltaPos))
            {
                m_character.Controller.CharacterCommands.SetMoveValues(0, 0);
                return TaskStatus.Success;
            }

            m_character.Controller.CharacterCommands.SetRotationValues(deltaPos.x, deltaPos.z);
            return TaskStatus.Running;
        }

        protected bool IsAlignedWithTarget(Vector3 deltaPos)
        {
            // Dot of two unit vectors, so the default 0.95 accepts about 18 degrees off the goal
            // direction.
            return Vector3.Dot(m_character.transform.forward, deltaPos) >= m_alignCoefSuccess;
        }
    }
}
