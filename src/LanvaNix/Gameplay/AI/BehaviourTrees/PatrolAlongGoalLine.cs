/*
 * Goalkeeper movement action that, on each tick, picks a destination and a point to face, moves
 * through the inherited GoToPosition and rotates toward the look point; it never finishes on its
 * own. Four cases drive the choice: the keeper holds the ball, another character holds it, a free
 * shot is about to hit the keeper's body, or the ball is loose. Goal zones, patrol bounds and the
 * two goal end points are cached on start from the character's team goal. Auto rotation is
 * switched off on start and back on in OnEnd.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using LanvaNix.Gameplay.AI;
using LanvaNix.Gameplay.Characters;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    [TaskCategory("LanvaNix/Goal")]
    public class PatrolAlongGoalLine : IGoToAction
    {
        /// <summary>
        /// Public, but replaced on start by the character's own team goal.
        /// </summary>
        public Gameplay.GameFields.Goal m_goalToKeep;
        public float m_anticipationTime = 0.2f;
        /// <summary>
        /// Lower bound on how far the cover point can be pulled toward one goal end, so the lerp
        /// factor stays within [offset, 1 - offset].
        /// </summary>
        public float m_lerpCoverMinOffset = 0.2f;
        public float m_raycastValidityTime = 0.2f;
        /// <summary>
        /// Reach around the goal within which the keeper walks onto an uncontested, unshot ball
        /// instead of covering.
        /// </summary>
        public float m_goToBallMaxDistance = 1.5f;

        public SharedAnimationCurve m_shooterDirectionPriorityCurve;
        public SharedFloat m_maxShooterPriorityDistance;
        public SharedFloat m_minShooterPriorityDistance;

        private Gameplay.GameFields.Ball m_ball;
        private Bounds m_goalPatrolBounds;
        private Bounds m_goalBounds;
        private Bounds m_goalIntersectionLine;
        private float m_minShootTime;

        private Vector3 m_upExtremGoalPoint;
        private Vector3 m_downExtremGoalPoint;

        public override void OnStart()
        {
            base.OnStart();
            m_ball = m_sharedGameManager.GameActorsManager.Ball;

            m_goalToKeep = m_character.Team.TeamGoal;
            m_goalPatrolBounds = m_goalToKeep.WorldGoalPatrolZone;

            m_goalBounds = m_goalToKeep.WorldGoalZone;
            m_goalIntersectionLine = m_goalToKeep.WorldGoalIntersectionLine;
            
            m_character.StopAutoRotate(true);
            m_minShootTime = m_character.InteractionSettings.MinDiveReflexesTime;

            // End points of the goal measured along world Z and flattened to y = 0. For example, a
            // center at z = 0 with an extent of 3 gives ends at z = 3 and z = -3.
            m_upExtremGoalPoint = m_goalBounds.center + m_goalBounds.extents.z * Vector3.forward;
            m_upExtremGoalPoint.y = 0f;
            m_downExtremGoalPoint = m_goalBounds.center - m_goalBounds.extents.z * Vector3.forward;
            m_downExtremGoalPoint.y = 0f;
        }

        public override TaskStatus OnUpdate()
        {
            Vector3 destination;
            Vector3 lookAtPosition; 

            // While holding the ball, the keeper faces the opposing goal and stands at the patrol
            // zone center.
            if(m_ball.CurrentOwner == m_character)
            {
                lookAtPosition = m_character.Team.TargetGoal.Position;
                destination = m_goalPatrolBounds.center;
            }
            else if (m_ball.CurrentOwner != null)
            {
                Vector3 ballPos = m_ball.Position;

                // Signed distance of the ball ahead of the goal along GoalForward; a positive
                // value means the ball is in front.
                float toBallProjectDist = Vector3.Dot(ballPos - m_character.Team.TeamGoal.FlatPosition, m_character.Team.TeamGoal.GoalForward);
                // Example: with a max distance of 1.5, a ball 1 unit in front and within 1.5 of
                // the goal's flat position draws the keeper onto it; otherwise the keeper covers
                // the carrier.
                if (!m_ball.IsShooting() && toBallProjectDist > 0f && toBallProjectDist < m_goToBallMaxDistance)
                {
                    if((ballPos - m_goalToKeep.FlatPosition).sqrMagnitude < m_goToBallMaxDistance * m_goToBallMaxDistance)
                    {
                        lookAtPosition = m_ball.Position;
                        destination = m_ball.Position;
                    }
                    else
                    {
                        destination = GetGoalCoverDestination(out lookAtPosition);
                    }
                }
                else
                {
                    destination = GetGoalCoverDestination(out lookAtPosition);
                }
            }
            else if (m_ball.IsShooting() && Time.time - m_ball.ShootStartTime > m_minShootTime && WillBallCollideBody())
            {
                // The shot is older than the reflex delay and on course for the body. The keeper
                // stays put and faces against the trajectory, toward where the ball comes from; a
                // zero trajectory falls back to facing along GoalForward.
                destination = m_character.Position;
                Vector3 trajectory = m_ball.GetTrajectory();
                if (trajectory.sqrMagnitude != 0f)
                {
                    lookAtPosition = m_character.Position - trajectory;
                }
                else
                {
                    lookAtPosition = destination + m_goalToKeep.GoalForward;
                }
            }
            else
            {
                // Loose ball: the predicted goal arrival point, clamped into the patrol zone.
                destination = m_goalPatrolBounds.ClosestPoint(GetBallGoalDestination(out lookAtPosition));
            }

            GoToPosition(destination, destination);

            Vector3 dirToBall = lookAtPosition - m_character.Position;
            // Flattening the look direction restricts the rotation to yaw.
            dirToBall.y = 0f;
            Quaternion aiRot = Quaternion.LookRotation(dirToBall.normalized, Vector3.up);
            m_character.RotateTowards(aiRot);

            return TaskStatus.Running;
        }

        /// <summary>
        /// Destination for a loose ball: the ball itself when it rests within reach in front of the
        /// goal, otherwise the arrival point from GoalAiUtils. The keeper faces against the
        /// trajectory when its dot with GoalForward is below -0.5 and the ball is in front;
        /// otherwise it faces the ball.
        /// </summary>
        private Vector3 GetBallGoalDestination(out Vector3 lookAtPosition)
        {

            Vector3 ballPos = m_ball.Position;
            float toBallProjectDist = Vector3.Dot(ballPos - m_character.Team.TeamGoal.FlatPosition, m_character.Team.TeamGoal.GoalForward);
            if (!m_ball.IsShooting() && toBallProjectDist > 0f && toBallProjectDist < m_goToBallMaxDistance)
            {
                if ((ballPos - m_goalToKeep.FlatPosition).sqrMagnitude < m_goToBallMaxDistance * m_goToBallMaxDistance)
                {
                    lookAtPosition = m_ball.Position;
                    return m_ball.Position;
                }
            }
            Vector3 destination = GoalAiUtils.GetBallGoalDestination(m_ball, m_goalToKeep);

            Vector3 ballTrajectory = m_ball.GetTrajectory();
            if(Vector3.Dot(ballTrajectory, m_character.Team.TeamGoal.GoalForward) < -0.5f && toBallProjectDist > 0f)
            {
                lookAtPosition = m_character.Position - m_ball.GetTrajectory();
            }
            else
            {
                lookAtPosition = ballPos;
            }
            return destination;
        }

        /// <summary>
        /// Cover point against a ball carrier. It predicts the carrier's position ahead in time,
        /// casts rays from there toward both goal ends and along the carrier's forward onto the
        /// goal intersection line, and clamps each hit into the patrol zone. Rays pointing away
        /// from the goal or missing count as a float.MaxValue distance and fall back to the patrol
        /// point nearest the carrier.
        /// </summary>
        private Vector3 GetGoalCoverDestination(out Vector3 lookAtPosition)
        {
            lookAtPosition = m_ball.CurrentOwner.Position;

            // Example: a carrier at (10,0,0) moving at (-5,0,0) with an anticipation of 0.2 s is
            // predicted at (9,0,0).
            Vector3 predBallOwnerPos = lookAtPosition + m_ball.CurrentOwner.LinearVelocity * m_anticipationTime;

            Vector3 hitUpGoal;
            float upDist = float.MaxValue;
            Vector3 ballOwnerToUpExtreme = (m_upExtremGoalPoint - predBallOwnerPos).normalized;
            if (Vector3.Dot(m_goalToKeep.GoalForward, ballOwnerToUpExtreme) < 0 && m_goalIntersectionLine.IntersectRay(new Ray(predBallOwnerPos, ballOwnerToUpExtreme), out upDist))
            {
                hitUpGoal = GetClosestPatrolPoint(predBallOwnerPos + ballOwnerToUpExtreme * upDist);
            }
            else
            {
                hitUpGoal = GetClosestPatrolPoint(predBallOwnerPos);
                upDist = float.MaxValue;
            }

            Vector3 hitDownGoal;
            float downDist = float.MaxValue;
            // This variable is reused for the direction to the lower end.
            ballOwnerToUpExtreme = (m_downExtremGoalPoint - predBallOwnerPos).normalized;
            if (Vector3.Dot(m_goalToKeep.GoalForward, ballOwnerToUpExtreme) < 0 && m_goalIntersectionLine.IntersectRay(new Ray(predBallOwnerPos, ballOwnerToUpExtreme), out downDist))
            {
                hitDownGoal = GetClosestPatrolPoint(predBallOwnerPos + ballOwnerToUpExtreme * downDist);
            }
            else
            {
                hitDownGoal = GetClosestPatrolPoint(predBallOwnerPos);
                downDist = float.MaxValue;
            }

            Vector3 hitInFront;
            float inFrontDist = float.MaxValue;
            Vector3 ballOwnerForward = m_ball.CurrentOwner.Forward;
            if (Vector3.Dot(m_goalToKeep.GoalForward, ballOwnerForward) < 0 && m_goalIntersectionLine.IntersectRay(new Ray(predBallOwnerPos, ballOwnerForward), out inFrontDist))
            {
                hitInFront = GetClosestPatrolPoint(predBallOwnerPos + ballOwnerForward * inFrontDist);
            }
            else
            {
                hitInFront = GetClosestPatrolPoint(predBallOwnerPos);
                inFrontDist = float.MaxValue;

            }

            float downUpLerpCoef;
            // Equal distances, including both being float.MaxValue, give no side preference: the
            // forward hit wins when there is one, otherwise the midpoint is used.
            if (upDist == downDist)
            {
                //Special case: can't differentiate
                if(inFrontDist != float.MaxValue)
                {
                    return hitInFront;
                }
                else
                {
                    downUpLerpCoef = 0.5f;
                }
            }
            else if (upDist > downDist)
            {
                if (upDist != float.MaxValue)
                {
                    // The upper end is farther, so the factor drops from 0.5 toward the lower
                    // point. For example, upDist 6 and downDist 4 give 0.5 - 2/4 = 0, which is
                    // clamped up to the default offset of 0.2.
                    downUpLerpCoef = Mathf.Clamp(0.5f - (upDist - downDist) / downDist, m_lerpCoverMinOffset, 0.5f);
                }
                else
                {
                    downUpLerpCoef = m_lerpCoverMinOffset;
                }
            }
            else
            {
                if(downDist != float.MaxValue)
                {
                    // Mirror case: downDist 5 and upDist 4 give 0.5 + 1/4 = 0.75, which lies
                    // within [0.5, 0.8] with the default offset.
                    downUpLerpCoef = Mathf.Clamp(0.5f + (downDist - upDist) / upDist, 0.5f, 1f - m_lerpCoverMinOffset);
                }
                else
                {
                    downUpLerpCoef = 1f - m_lerpCoverMinOffset;
                }
            }

            Vector3 destination = Vector3.Lerp(hitDownGoal, hitUpGoal, downUpLerpCoef);
            // When the carrier faces the goal, the result is blended toward the point in its line
            // of fire. The curve is sampled at 0 at the max priority distance and at 1 at the min;
            // for example, max 10, min 2 and a distance of 6 give 0.5.
            if(inFrontDist != float.MaxValue)
            {
                float aiToShooterSqDist = (predBallOwnerPos - m_character.Position).magnitude;
                float frontLerp = m_shooterDirectionPriorityCurve.Value.Evaluate((aiToShooterSqDist - m_maxShooterPriorityDistance.Value) / (m_minShooterPriorityDistance.Value - m_maxShooterPriorityDistance.Value));
                return Vector3.Lerp(destination, hitInFront, frontLerp);
            }
            return destination;
        }

        public Vector3 GetClosestPatrolPoint(Vector3 position)
        {
            return m_goalPatrolBounds.ClosestPoint(position);
        }

        /// <summary>
        /// True only when the ball's trajectory does not point along the ball transform's forward
        /// and the body raycast along it, with a length of the ball-to-keeper distance plus 5,
        /// reports a hit.
        /// </summary>
        private bool WillBallCollideBody()
        {
            Vector3 ballTrajectory = m_ball.GetTrajectory();
            Transform ballTransform = m_ball.transform;
            float shootingTimeSign = Vector3.Dot(ballTransform.forward, ballTrajectory);

            Vector3 ballPos = m_ball.Position;
            if (shootingTimeSign > 0f)
            {
                return false;
            }

            Ray ballRay = new Ray(ballPos, ballTrajectory);

            if (m_character.CharacterPhysics.RaycastAgainstBody(ballRay, (ballPos - m_character.Position).magnitude + 5f, m_raycastValidityTime))
            {
                return true;
            }
            return false;
        }

        public override void OnEnd()
        {
            m_character.StopAutoRotate(false);
        }
    }
}
