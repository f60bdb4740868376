using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.GameFields;
using UnityEngine;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    /// <summary>
    /// Move toward a position or just look the position.
    /// </summary>
    [TaskCategory("LanvaNix/Ball owned by other team")]
    public class GoToChargeCharacter : IGoToMovingTarget
    {
        public SharedCharacter m_targetedCharacter;

        /// <summary> The is the maximum sqr distance to closest Character necessary to start the charge action </summary>
        public float m_minSqrDistanceCoefToStartCharge = 1.5f;

        /// <summary> Multiplying coef from MaxChargeTime to cancel the action if charge process is too long. Visually, Automatically releasing the charge key. </summary>
        public float m_cancelChargeTimeCoef = 2.0f;

        // Copied variables
        private float m_minOrientationCoefToCharge;

        // Chosen variables
        private float m_minChargeTime;
        private float m_chargeStartTime;

        // Private variables
        private float m_maxSqrDistanceToCharge = 0.5f;
        private float m_maxChargeTime;
        private float m_maxSqrDistanceToCancelCharge = 16;

        /// <summary> Time when the character last charged. </summary>
        public SharedFloat m_lastActionTime;

        /// <summary> The minimum time between charge actions </summary>
        public SharedFloat m_minTimeBetweenActions;

        #region IAction

        /// <summary>
        /// Reads its distance and facing limits from the shared GameActorsManager on every start,
        /// so tuning there applies to the next run of this task.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();

            // Copying values
            GameActorsManager gameActorsManager = m_sharedGameManager.GameActorsManager;
            m_maxSqrDistanceToCharge = gameActorsManager.MaxSqrDistanceToCharge;
            m_minOrientationCoefToCharge = gameActorsManager.MinOrientationCoefToCharge;

            // Setting conditions to stop moving
            m_alignCoefSuccess = m_minOrientationCoefToCharge;
            // The base movement stops at the charge distance and facing, so the character does not
            // keep pushing into the target.
            m_sqrDistanceSuccess = m_maxSqrDistanceToCharge;

            // Resetting chosen values
            m_chargeStartTime = -1;
            // A negative start time means "not charging yet"; the minimum hold time is redrawn for
            // each run.
            m_minChargeTime = ChooseMinChargeTime();
        }

        public override TaskStatus OnUpdate()
        {
            // The marked opponent is checked again only before the charge starts. Once charging,
            // the current target is kept.
            if (m_chargeStartTime < 0)
            {
                Character toCharge = m_character.Team.GetMarkedCharacter(m_character);
                if (toCharge != m_targetedCharacter.Value)
                {
                    // Switching target character. Cancel the charge and restart with this evaluation.
                    m_targetedCharacter.Value = toCharge;
                    // Fails after storing the new target, so the tree can restart this task on
                    // that character.
                    return TaskStatus.Failure;
                }
            }

            // Limiting charge frequency
            if (Time.time - m_lastActionTime.Value < m_minTimeBetweenActions.Value)
            {
                // Keeps running while the shared cooldown lasts, so the next charge can follow
                // once it ends. The cooldown is shared with other actions that write
                // m_lastActionTime.
                return TaskStatus.Running;
            }

            // Leads the target by its velocity, so the character moves to where the target will be
            // rather than where it is.
            Vector3 targetPos = m_targetedCharacter.Value.Position + m_targetedCharacter.Value.LinearVelocity * m_anticipationTime;
            Vector3 deltaPos = m_targetedCharacter.Value.Position - m_character.Position;
            // The start threshold is the charge distance scaled by the coefficient. For example,
            // 0.5 * 1.5 = 0.75 squared units, so the charge is held while still closing in.
            if (deltaPos.sqrMagnitude < m_maxSqrDistanceToCharge * m_minSqrDistanceCoefToStartCharge)
            {
                // Close enough to the target
                if (m_chargeStartTime < 0)
                {
                    // Inactive characters and characters the cooldown blocks (CanCharge at the
                    // current time) never start charging.
                    if (!m_character.IsInactive() && m_character.CanCharge(Time.time))
                    {
                        StartCharge();
                    }
                }
                else if (Time.time - m_chargeStartTime > m_minChargeTime)
                {
                    // The charge is released only after the drawn minimum hold time and only when
                    // facing the target.
                    if (IsAlignedWithTarget(deltaPos.normalized))
                    {
                        Charge();
                        return TaskStatus.Success;
                    }
                }
            }

            // Target too far away while charging
            if (m_chargeStartTime >= 0 && deltaPos.sqrMagnitude > m_maxSqrDistanceToCancelCharge)
            {
                // At the default of 16, a target more than 4 units away while charging ends the
                // task. OnEnd then cancels the charge.
                return TaskStatus.Failure;
            }

            // Go to position
            GoToPosition(targetPos, targetPos);

            // Automatically release the button to charge
            if (m_chargeStartTime > -1 && Time.time - m_chargeStartTime > m_maxChargeTime * m_cancelChargeTimeCoef)
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Running;
        }

        /// <summary>
        /// Must run before anything reads m_maxChargeTime, because it also caches that value.
        /// Returns a time between 20% and 100% of MaxChargeTime; for example, if MaxChargeTime is
        /// 1, the result is in [0.2, 1).
        /// </summary>
        private float ChooseMinChargeTime()
        {
            m_maxChargeTime = m_character.MaxChargeTime;
            return UnityEngine.Random.Range(m_maxChargeTime * .2f, m_maxChargeTime);
        }

        private void StartCharge()
        {
            m_character.TryStartCharge();
            m_chargeStartTime = Time.time;
        }

        /// <summary>
        /// Ends the charge input, applies the charge through the manager, then stamps the shared
        /// cooldown time.
        /// </summary>
        private void Charge()
        {
            m_character.TryEndCharge();
            m_sharedGameManager.GameActorsManager.TryCharge(m_character);
            m_lastActionTime.Value = Time.time;
        }

        /// <summary>
        /// Runs on success, failure or interruption, so a held charge is never left pending.
        /// </summary>
        public override void OnEnd()
        {
            m_character.TryCancelCharge();
        }

        #endregion
    }
}
