/*
 * Steers a character toward a point as a Behavior Designer action, writing move or rotation
 * commands and bending the heading away from nearby obstacles. OnStart resolves the game manager
 * and character and, only when avoidance is on, fetches the character's record from the
 * pathfinding manager. GoToPosition is protected, so derived tasks drive it; it reads that
 * record's smoothed avoidance and awareness vectors. Avoidance takes precedence over awareness.
 * SmoothMoveValues blends the chosen push into the heading using a priority kept in the shared
 * m_lastAvoidancePriority, so the blend carries over between calls and across tasks sharing that
 * variable.
 */
using LanvaNix.Gameplay.AI.Pathfinding;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.Characters.CharacterControllers;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    public abstract class IGoToAction : Action
    {
        /// <summary>
        /// Yaw in degrees added to the avoidance push; its direction follows the sign of the push's
        /// sideways component.
        /// </summary>
        private const float C_AVOIDANCE_ROTATION_ANGLE = 35;
        private const float C_AWARENESS_ROTATION_ANGLE = 35;

        public Character m_character = null;
        /// <summary>
        /// Distance at which the move input reaches full length 1; closer targets get
        /// proportionally less.
        /// </summary>
        public SharedFloat m_distanceForMaxMoveForce = null;
        public GameManager m_sharedGameManager = null;

        /// <summary>
        /// Squared, so 0.1 stops the character within about 0.32 units on the ground plane.
        /// </summary>
        public float m_sqrDistanceSuccess = 0.1f;
        /// <summary>
        /// Dot-product threshold between facing and look direction; 0.95 accepts roughly 18 degrees
        /// of misalignment.
        /// </summary>
        public float m_alignCoefSuccess = 0.95f;

        public bool m_alignWithTarget = false;

        public bool m_useObstacleAvoidance = true;
        public bool m_useObstacleAwareness = true;

        private Vector2 m_lastRawMoveValue = Vector2.zero;
        /// <summary>
        /// Set only in OnStart and only when m_useObstacleAvoidance is true, so the avoidance path
        /// relies on that flag being set before the task starts.
        /// </summary>
        private PathfindingManager.CharacterPathfindingData m_pathfindingData = null;

        // Avoidance
        public SharedAnimationCurve m_avoidanceValueToMoveValueCurve = null;
        public SharedFloat m_avoidanceMoveValueMultiplier = null;
        public SharedVector2 m_avoidanceMultiplier = null;
        /// <summary>
        /// Blend weight from 0 to 1 kept between calls; SmoothMoveValues reads it and writes it
        /// back every time.
        /// </summary>
        public SharedFloat m_lastAvoidancePriority = null;
        public SharedFloat m_avoidancePriorityCoef = null;

        // Awareness
        public SharedFloat m_maxAwarenessPriority = null;
        public SharedFloat m_valueForMaxAwareness = null;
        public SharedFloat m_awarenessMultiplier = null;
        public SharedFloat m_awarenessPrioritySpeedCoef = null;

        protected IGoToAction()
        {

        }

        public override void OnStart()
        {
            if(m_sharedGameManager == null)
            {
                m_sharedGameManager = GameManager.Instance;
            }

            if(m_character == null)
            {
                m_character = GetComponent<Character>();
            }

            if(m_useObstacleAvoidance)
            {
                m_pathfindingData = m_sharedGameManager.PathfindingManager.GetPathfindingData(m_character);
            }
        }

        protected bool GoToPosition(Vector3 targetPosition, Vector3 lookPosition)
        {
            Vector3 characterPos = m_character.Position;
            Vector3 deltaPos = targetPosition - characterPos;
            // Height is ignored so that distance and direction are measured on the ground plane.
            deltaPos.y = 0;

            // Success if close to target position
            if(deltaPos.sqrMagnitude <= m_sqrDistanceSuccess)
            {
                Vector3 lookDir = (lookPosition - characterPos).normalized;
                // When alignment isn't required, being in range is enough to end the move.
                if(IsAlignedWithTarget(lookDir) || !m_alignWithTarget)
                { // Can break if move forward is aligned with the look target
                    m_character.Controller.CharacterCommands.SetMoveValues(0, 0);
                    m_lastRawMoveValue = Vector2.zero;
                    return true;
                }
                // Else, align with target
                m_character.Controller.CharacterCommands.SetRotationValues(lookDir.x, lookDir.z);
                m_lastRawMoveValue = m_character.Controller.CharacterCommands.MoveValues;
                return false;
            }

            float distance = deltaPos.magnitude;
            // Lerp clamps its factor, so this equals min(distance / m_distanceForMaxMoveForce, 1);
            // with a max-force distance of 2, a target 1 away gives 0.5 and one 5 away gives 1.
            float moveAmount = Mathf.Lerp(0, 1, distance / m_distanceForMaxMoveForce.NoBoxingValue);
            // Rescales the offset to length moveAmount and keeps its direction.
            deltaPos *= moveAmount / distance;

            Vector2 moveValues = new Vector2(deltaPos.x, deltaPos.z);
            Vector2 avoidanceVector = Vector2.zero;
            Vector2 awarenessVector = Vector2.zero;
            CharacterCommands commands = m_character.Controller.CharacterCommands;
            // Blending is skipped while the character wants to shoot or charge, so those commands
            // keep the raw heading.
            bool commandsAvoidanceEnabled = m_useObstacleAvoidance && CanUseAvoidance(commands);

            m_lastRawMoveValue = moveValues;

            // Avoidance
            if (commandsAvoidanceEnabled)
            {
                // Awareness is computed only when there is no active avoidance push and awareness
                // is enabled; otherwise the awareness vector stays zero.
                if (ComputeAvoidance(ref avoidanceVector) || !m_useObstacleAwareness)
                {
                    moveValues = SmoothMoveValues(moveValues, avoidanceVector, awarenessVector);
                }
                else
                {
                    ComputeAwarenessEffect(ref awarenessVector);
                    moveValues = SmoothMoveValues(moveValues, avoidanceVector, awarenessVector);
                }
            }
            commands.SetMoveValues(moveValues.x, moveValues.y);
            return false;
        }

        protected bool IsAlignedWithTarget(Vector3 deltaPos)
        {
            // Expects deltaPos to be normalized; forward is a unit vector, so the dot is the
            // cosine of the angle between them.
            return Vector3.Dot(m_character.transform.forward, deltaPos) >= m_alignCoefSuccess;
        }

        private bool CanUseAvoidance(CharacterCommands commands)
        {
            return !commands.WantsToShoot && !commands.WantsToCharge;
        }

        // Smooths avoidance direction over time
        private Vector2 SmoothMoveValues(Vector2 moveValues, Vector2 avoidanceValues, Vector2 awarenessValues)
        {
            float priority = 0;
            Vector2 newMoveValues;
            float curMoveLength = moveValues.magnitude;

            if(avoidanceValues.sqrMagnitude != 0)
            {
                // Dividing by the move-value multiplier undoes the scale applied in
                // ComputeAvoidance, so the curve sees the push size from before that multiplier.
                priority = m_avoidanceValueToMoveValueCurve.Value.Evaluate(avoidanceValues.magnitude / m_avoidanceMoveValueMultiplier.NoBoxingValue);
                // Priority rises by (1 + curve * coef) per second; for example, a last value of
                // 0.2, a curve value of 0.5, a coef of 2 and a 0.1 s frame give 0.2 + 2 * 0.1 =
                // 0.4.
                priority = Mathf.Clamp01(m_lastAvoidancePriority.NoBoxingValue + (1 + priority * m_avoidancePriorityCoef.NoBoxingValue) * Time.deltaTime);
                // Only directions are blended, and the length is restored from curMoveLength; a
                // blend of two unit vectors that diverge is shorter than 1.
                newMoveValues = Vector2.Lerp(moveValues.normalized, avoidanceValues.normalized, priority);
            }
            else if(awarenessValues.sqrMagnitude != 0)
            {
                float awarenessMag = awarenessValues.magnitude;
                float awarenessClamped = Mathf.Clamp01(awarenessMag / m_valueForMaxAwareness.NoBoxingValue);
                priority = m_avoidanceValueToMoveValueCurve.Value.Evaluate(awarenessMag / m_awarenessMultiplier.NoBoxingValue);
                // Awareness priority rises at a rate scaled by m_awarenessPrioritySpeedCoef. It is
                // capped by m_maxAwarenessPriority times the awareness strength relative to
                // m_valueForMaxAwareness.
                priority = Mathf.Min(Mathf.Clamp01(m_lastAvoidancePriority.NoBoxingValue + (1 + priority * m_avoidancePriorityCoef.NoBoxingValue) * Time.deltaTime * m_awarenessPrioritySpeedCoef.NoBoxingValue),
                                    m_maxAwarenessPriority.NoBoxingValue * awarenessClamped);
                newMoveValues = Vector2.Lerp(moveValues.normalized, awarenessValues / awarenessMag, priority);
            }
            else
            {
                // With no push, priority falls by coef per second. Blending toward a zero vector
                // shrinks the heading, so a priority of 0.4 leaves 0.6 of the move length.
                priority = Mathf.Clamp01(m_lastAvoidancePriority.NoBoxingValue - Time.deltaTime * m_avoidancePriorityCoef.NoBoxingValue);
                newMoveValues = Vector2.Lerp(moveValues.normalized, avoidanceValues.normalized, priority);
            }

            m_lastAvoidancePriority.NoBoxingValue = priority;

            // Reapplies the distance-based move strength from GoToPosition.
            return newMoveValues * curMoveLength;
        }

        private bool ComputeAvoidance(ref Vector2 avoidance)
        {
            // A zero smoothed push means there is nothing to avoid, and returning false lets
            // GoToPosition try awareness instead.
            if (m_pathfindingData.SmoothedAvoidanceValue.sqrMagnitude == 0)
            {
                return false;
            }

            Vector3 forward = m_character.transform.forward;
            Vector2 smoothedAvoidanceVector = m_pathfindingData.SmoothedAvoidanceValue;

            Vector3 avoidanceProjVector = new Vector3(smoothedAvoidanceVector.x, 0, smoothedAvoidanceVector.y);
            Vector3 right = m_character.transform.right;
            float xValue = Vector3.Dot(avoidanceProjVector, right);
            // Splits the world push into the character's sideways and forward parts and scales
            // each by its own multiplier component.
            Vector3 newAvoidance = xValue * m_avoidanceMultiplier.NoBoxingValue.x * right + Vector3.Dot(avoidanceProjVector, forward) * m_avoidanceMultiplier.NoBoxingValue.y * forward;

            // Mathf.Sign returns 1 for zero, so a purely forward or backward push is yawed by -35
            // degrees.
            newAvoidance = Quaternion.Euler(0, -(Mathf.Sign(xValue) * C_AVOIDANCE_ROTATION_ANGLE), 0) * newAvoidance;

            avoidance = new Vector2(newAvoidance.x, newAvoidance.z) * m_avoidanceMoveValueMultiplier.NoBoxingValue;

            return true;
        }

        private void ComputeAwarenessEffect(ref Vector2 awarenessEffect)
        {
            if (m_pathfindingData.SmoothedAwarenessValue.sqrMagnitude == 0)
            {
                return;
            }

            Vector3 forward = m_character.transform.forward;
            Vector2 smoothedAwarenessVector = m_pathfindingData.SmoothedAwarenessValue;

            Vector3 awarenessProjVector = new Vector3(smoothedAwarenessVector.x, 0, smoothedAwarenessVector.y);
            Vector3 right = m_character.transform.right;
            float xValue = Vector3.Dot(awarenessProjVector, right);
            // Reuses the avoidance multipliers for the per-axis scaling; only the final scale is
            // specific to awareness.
            Vector3 newAwareness = xValue * m_avoidanceMultiplier.NoBoxingValue.x * right + Vector3.Dot(awarenessProjVector, forward) * m_avoidanceMultiplier.NoBoxingValue.y * forward;

            newAwareness = Quaternion.Euler(0, -(Mathf.Sign(xValue) * C_AWARENESS_ROTATION_ANGLE), 0) * newAwareness;

            awarenessEffect = new Vector2(newAwareness.x, newAwareness.z) * m_awarenessMultiplier.NoBoxingValue;
        }
    };
};
