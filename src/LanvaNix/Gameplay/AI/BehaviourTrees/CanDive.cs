/*
 * Behaviour-tree condition that decides when a goalkeeper should dive. It returns Running until a
 * loose, shot ball is heading toward the kept goal, is close enough to the goal zone and is on a
 * ray that hits it; then it returns Success. A shared last-attempt time, set to -1 on awake,
 * enforces a minimum gap between dives. Ball, kept goal and reflex delay are cached on start, so
 * the character's team must be set by then.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using LanvaNix.Gameplay.AI;
using LanvaNix.Gameplay.Characters;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    [TaskCategory("LanvaNix/Goal")]
    public class CanDive : Conditional
    {
        public GameManager m_gameManager;
        public Characters.Character m_character;
        /// <summary>
        /// Written only when OnUpdate lets a dive through, which starts the cooldown.
        /// </summary>
        public SharedFloat m_lastDiveAttemptTime;
        public SharedFloat m_minTimeBetweenDives;
        /// <summary>
        /// Compared with the squared distance from the ball to the goal zone bounds, so it is a
        /// squared length.
        /// </summary>
        public SharedFloat m_minSqrDistanceToDive;

        private Gameplay.GameFields.Ball m_ball;
        private Gameplay.GameFields.Goal m_keptGoal;
        private float m_minShootTime;

        public override void OnAwake()
        {
            m_lastDiveAttemptTime.Value = -1f;
        }

        public override void OnStart()
        {
            if (m_gameManager == null)
            {
                m_gameManager = Singleton<GameManager>.Instance;
            }

            if (m_character == null)
            {
                m_character = GetComponent<Characters.Character>();
            }
            m_ball = m_gameManager.GameActorsManager.Ball;
            m_keptGoal = m_character.Team.TeamGoal;
            m_minShootTime = m_character.InteractionSettings.MinDiveReflexesTime;
        }

        public override TaskStatus OnUpdate()
        {
            // No branch returns Failure: every rejection returns Running, so the task waits
            // instead of ending.
            if (m_ball.CurrentOwner != null)
            {
                return TaskStatus.Running;
            }
            // Shots younger than the reflex delay are ignored. For example, with a delay of 0.3 s,
            // a shot started 0.2 s ago keeps the task waiting.
            if (!m_ball.IsShooting() || Time.time - m_ball.ShootStartTime < m_minShootTime)
            {
                return TaskStatus.Running;
            }
            if (!IsBallApproachingGoal())
            {
                return TaskStatus.Running;
            }

            Vector3 ballPos = m_ball.Position;
            float distToGoalSqr = m_keptGoal.WorldGoalZone.SqrDistance(ballPos);
            if (distToGoalSqr > m_minSqrDistanceToDive.Value)
            {
                return TaskStatus.Running;
            }
            if (!IsBallDangerous())
            {
                return TaskStatus.Running;
            }

            // Cooldown check: with a gap of 2 and a last attempt at time 10, a dive is allowed
            // only after time 12. The -1 start value lets the first dive through once time exceeds
            // the gap minus 1.
            if (Time.time - m_lastDiveAttemptTime.Value > m_minTimeBetweenDives.Value)
            {
                m_lastDiveAttemptTime.Value = Time.time;
                return TaskStatus.Success;
            }

            return TaskStatus.Running;
        }

        private bool IsBallApproachingGoal()
        {
            //the ball is stopped or in control
            Vector3 ballVelocity = m_ball.LinearVelocity;
            if(ballVelocity.sqrMagnitude == 0f)
            {
                return false;
            }
            // A negative dot product with the goal's forward means the velocity points against it,
            // which is treated as approaching the goal.
            if(Vector3.Dot(m_keptGoal.GoalForward, m_ball.LinearVelocity) < 0f)
            {
                return true;
            }
            return false;
        }

        private bool IsBallDangerous()
        {
            Bounds goalBounds = m_keptGoal.WorldGoalZone;
            // The ray uses the normalized velocity, so only the direction of travel matters, not
            // its speed.
            if (goalBounds.IntersectRay(new Ray(m_ball.Position, m_ball.LinearVelocity.normalized)))
            {
                return true;
            }
            return false;
        }
    }
}
