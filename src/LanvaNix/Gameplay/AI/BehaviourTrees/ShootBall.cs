/*
 * AI shooting action for a ball carrier. OnStart begins a shot charge and sets how long to charge
 * from the distance to the target zone. Each update then aims at the goal side the opposing keeper
 * leaves more open and releases once the charge is long enough and the shot line is acceptable. A
 * shot start time of -1 marks an inactive or abandoned charge and is checked by later steps. Shots
 * respect a shared cooldown through the last action time, which Shoot updates. OnEnd releases a
 * pending charge if the ball is still owned, then cancels the shot.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.AI;
using LanvaNix.Gameplay.Characters.CharacterControllers;


namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    [TaskCategory("LanvaNix/On Ball Owned")]
    public class ShootBall : Action
    {

        /// <summary>
        /// Squared distance to the opposing keeper under which the carrier shoots at once; the
        /// default of 4 means within 2 units.
        /// </summary>
        public float m_minShootSqrDistance = 4f;
        
        public GameManager m_gameManager;
        public Characters.Character m_character;
        public Gameplay.GameFields.Goal m_targetGoal;

        public SharedAnimationCurve m_minShootTimeCurve;
        public SharedFloat m_maxShootDistanceForImmediateShoot;
        public SharedFloat m_maxShootTimeDistance;
        public SharedFloat m_shootTimeInvalidateTime;

        public SharedFloat m_lastActionTime;
        public SharedFloat m_minTimeBetweenActions;

        public float m_targetPointBorderOffset = 0.8f;
        public float m_alignmentSuccess = 0.95f;
        public float m_goalWidthCoefToBeInTrajectory = 1.2f;

        private float m_minShootTime;
        private float m_shootStartTime;
        private Characters.Character m_opponentGoalKeeper;
        private CharacterCommands m_commands;
        /// <summary>
        /// Length of the segment used to test whether the keeper blocks the aim line.
        /// </summary>
        private const float C_GOAL_KEEPER_INTERSECTION_RAY_LENGTH = 100f;

        private float m_goalkeeperHalfWidth;
        /// <summary>
        /// Drawn once per shot start; scales the alignment threshold in IsAligned.
        /// </summary>
        private float m_nextShootAccuracyCoef;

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
            var owner = m_character;

            m_commands = owner.Controller.CharacterCommands;

            m_targetGoal = owner.Team.TargetGoal;
            float maxShootTime = owner.CharacterPhysics.MaxShootTime;
            m_minShootTime = ComputeMinShootTime(maxShootTime);
            // If the charge cannot start, -1 makes the first update fail, and the keeper data
            // below is not refreshed.
            if (!owner.TryStartShoot())
            {
                m_shootStartTime = -1f;
                return;
            }
            m_shootStartTime = Time.time;
            m_opponentGoalKeeper = owner.Team.OpponentTeam.GoalKeeper;
            m_goalkeeperHalfWidth = m_opponentGoalKeeper.CharacterPhysics.BodyCollidersWidth * 0.5f;
            m_nextShootAccuracyCoef = owner.CharacteristicsManager.GetAIShootAccuracyCoef();
        }

        /// <summary>
        /// Charge time from the distance to the target zone: zero inside the immediate-shoot
        /// distance, otherwise the curve sampled at the normalized position between that distance
        /// and the max distance, multiplied by the max charge time. For example, immediate 5, max
        /// 15 and distance 10 give a coefficient of 0.5.
        /// </summary>
        private float ComputeMinShootTime(float maxForceTime)
        {
            float distance = Mathf.Sqrt(m_targetGoal.WorldTargetGoalZone.SqrDistance(m_character.Position));
            if (distance < m_maxShootDistanceForImmediateShoot.Value)
            {
                return 0f;
            }
            float coef = (distance - m_maxShootDistanceForImmediateShoot.Value) / (m_maxShootTimeDistance.Value - m_maxShootDistanceForImmediateShoot.Value);
            return m_minShootTimeCurve.Value.Evaluate(coef) * maxForceTime;
        }

        public override TaskStatus OnUpdate()
        {

            // If WantsToShoot drops or the start failed, the task ends and the charge is marked
            // inactive.
            if (!m_commands.WantsToShoot || m_shootStartTime < 0f)
            {
                m_shootStartTime = -1f;
                return TaskStatus.Failure;
            }

            Gameplay.GameFields.Ball ball = m_character.OwnedBall;
            if (ball == null)
            {
                return TaskStatus.Failure;
            }
            // While the character cannot shoot yet or the shared cooldown is running, the task
            // keeps Running.
            if (!m_character.CanShoot(Time.time) || Time.time - m_lastActionTime.Value < m_minTimeBetweenActions.Value)
            {
                return TaskStatus.Running;
            }

            Vector3 distVec = m_character.Position - m_opponentGoalKeeper.Position;
            // Very close to the keeper, the carrier fires at once without the aiming checks.
            if (distVec.sqrMagnitude <= m_minShootSqrDistance)
            {
                Shoot();
                return TaskStatus.Success;
            }
            var ballPosition = ball.Position;
            // If the ball is on the back side of the target goal, the shot is abandoned.
            if (IsBehindGoal(ballPosition))
            {
                m_shootStartTime = -1f;
                return TaskStatus.Failure;
            }

            // A normalized direction from the ball, passed to SetRotationValues as x and z so the
            // character turns toward it over the following updates.
            Vector3 shootTargetPos = GetFreeShootDirection(ballPosition);
            m_character.Controller.CharacterCommands.SetRotationValues(shootTargetPos.x, shootTargetPos.z);
            // Release requires the forward ray from the ball to hit the target zone. When the
            // keeper lies near the aim line, the character must also face the aim closely enough.
            if (Time.time - m_shootStartTime >= m_minShootTime)
            {
                bool canShoot = false;
                if (IsShootDirectionCorrect(ballPosition))
                {
                    if (!IsGoalKeeperInShootTrajectory(ballPosition, shootTargetPos))
                    {
                        canShoot = true;
                    }
                    else if (IsAligned(shootTargetPos))
                    {
                        canShoot = true;
                    }
                }
                if (canShoot)
                {
                    Shoot();
                    return TaskStatus.Success;
                }
                else
                {
                    // After the extra invalidate time passes without a valid line, the shot is
                    // abandoned; for example, min 0.5 and invalidate 1 fail 1.5 s after the start.
                    if (Time.time - m_shootStartTime >= m_minShootTime + m_shootTimeInvalidateTime.Value)
                    {
                        m_shootStartTime = -1f;
                        return TaskStatus.Failure;
                    }
                    return TaskStatus.Running;
                }
            }

            return TaskStatus.Running;
        }

        private bool IsBehindGoal(Vector3 ballPosition)
        {
            Vector3 goalSight = m_targetGoal.GoalForward;
            Vector3 ballToGoal = ballPosition - m_targetGoal.Position;
            return Vector3.Dot(goalSight, ballToGoal) < 0f;
        }

        private bool IsShootWellOriented(Vector3 shootDirection, Vector3 shootReferencePosition)
        {
            return IsAligned(shootDirection) && IsShootDirectionCorrect(shootReferencePosition);
        }

        private bool IsAligned(Vector3 dirToshootTarget)
        {
            float dirDotForValue = Vector3.Dot(m_character.Forward, dirToshootTarget);
            // The threshold is the alignment success times the accuracy coefficient. For example,
            // 0.95 × 0.9 accepts a dot of 0.855 or more, about 31 degrees off for unit vectors.
            if (dirDotForValue >= m_alignmentSuccess * m_nextShootAccuracyCoef)
            {
                return true;
            }
            return false;
        }

        private bool IsShootDirectionCorrect(Vector3 referencePos)
        {
            return m_targetGoal.WorldTargetGoalZone.IntersectRay(new Ray(referencePos, m_character.Forward));
        }

        /// <summary>
        /// Seen from the ball on the flat plane, compares the angle between each goal end and the
        /// matching keeper edge, which is the keeper position plus or minus half its body width
        /// along world Z. The larger gap is treated as the freer side and gets the border target
        /// point inset by the offset.
        /// </summary>
        private Vector3 GetFreeShootDirection(Vector3 ballPosition)
        {
            Vector3 keeperPos = m_opponentGoalKeeper.Position;
            Bounds targetZone = m_targetGoal.WorldTargetGoalZone;
            Vector3 freeTargetPoint;

            Vector3 goalCenter = targetZone.center;
            float goalExtent = targetZone.extents.z;
            Vector3 upKeeperExtreme = keeperPos + m_goalkeeperHalfWidth * Vector3.forward - ballPosition;
            upKeeperExtreme.y = 0f;
            Vector3 downKeeperExtreme = keeperPos - m_goalkeeperHalfWidth * Vector3.forward - ballPosition;
            downKeeperExtreme.y = 0f;
            Vector3 upGoalExtreme = goalCenter + goalExtent * Vector3.forward - ballPosition;
            upGoalExtreme.y = 0f;
            float upGoalAngle = Vector3.Angle(upGoalExtreme, upKeeperExtreme);
            // This variable is reused for the lower goal end.
            upGoalExtreme = goalCenter - goalExtent * Vector3.forward - ballPosition;
            upGoalExtreme.y = 0f;
            float downGoalAngle = Vector3.Angle(upGoalExtreme, downKeeperExtreme);
            if (Mathf.Abs(upGoalAngle) > Mathf.Abs(downGoalAngle))
            {
                freeTargetPoint = m_targetGoal.GetTopTargetZoneBorderPosition(m_targetPointBorderOffset);
            }
            else
            {
                freeTargetPoint = m_targetGoal.GetBottomTargetZoneBorderPosition(m_targetPointBorderOffset);
            }

            return (freeTargetPoint - ballPosition).normalized;
        }

        private bool IsGoalKeeperInShootTrajectory(Vector3 shootOrigin, Vector3 shootDirection)
        {
            // The keeper counts as in the way when it is within half its width times the
            // coefficient (1.2 by default) of a 100-unit segment along the aim.
            return UnityCustom.CustomUtils.GeometryUtils.IsPointInSegmentRadius(
                m_opponentGoalKeeper.Position,
                shootOrigin,
                shootOrigin + shootDirection * C_GOAL_KEEPER_INTERSECTION_RAY_LENGTH,
                m_goalkeeperHalfWidth * m_goalWidthCoefToBeInTrajectory);
        }

        private void Shoot()
        {
            // Ends the charge, passes the ball along the current facing, stamps the shared
            // cooldown time and marks the charge inactive so OnEnd does not fire it again.
            m_character.TryEndShoot();
            GameActorsManager actorsManager = m_gameManager.GameActorsManager;
            actorsManager.ShootBall(m_character, m_character.Forward);
            m_lastActionTime.Value = Time.time;
            m_shootStartTime = -1f;
        }

        public override void OnEnd()
        {
            // A charge still active when the task is interrupted is released rather than dropped.
            if(m_shootStartTime > 0f && m_character.OwnedBall != null)
            {
                Shoot();
            }
            m_shootStartTime = -1f;
            m_character.TryCancelShoot();
        }
    }
}
