/*
 * Tuning values for character interactions: orientation thresholds, ball owning, face-offs,
 * passing, shooting, interception, ball grabbing, charging and goal keeper diving. Only
 * ChargeCooldown has a setter. Two methods turn a charge duration into an inactivity time and a
 * progress fraction, and both are normalised by m_chargeMaxInactivityTime.
 */
using UnityEngine;

namespace LanvaNix.Gameplay.Settings
{
    [CreateAssetMenu(fileName = "charactersInteractionsSettings", menuName = "LanvaNix/Gameplay/Settings/Characters Interactions Settings")]
    public class CharactersInteractionsSettings : UnityEngine.ScriptableObject
    {

        [SerializeField]
        private float m_minOrientationCoefToGrabBall;
        public float MinOrientationCoefToGrabBall
        {
            get
            {
                return m_minOrientationCoefToGrabBall;
            }
        }

        [SerializeField]
        private float m_minOrientationCoefToCharge;
        public float MinOrientationCoefToCharge
        {
            get
            {
                return m_minOrientationCoefToCharge;
            }
        }

        [Header("Ball owning")]
        [SerializeField]
        private float m_minTimeBetweenBallOwningAttempt = 0.2f;
        public float MinTimeBetweenBallOwningAttempt
        {
            get
            {
                return m_minTimeBetweenBallOwningAttempt;
            }
        }

        [Header("Faceoff")]
        [SerializeField]
        private float m_faceoffLoserBonus = 1.2f;
        public float FaceoffLoserBonus
        {
            get
            {
                return m_faceoffLoserBonus;
            }
        }

        [Header("Passing")]
        [SerializeField]
        private float m_missedPassDistanceCoef = 2f;
        public float MissedPassDistanceCoef
        {
            get
            {
                return m_missedPassDistanceCoef;
            }
        }
        [SerializeField]
        private float m_maxPassDuration = 2f;
        public float MaxPassDuration
        {
            get
            {
                return m_maxPassDuration;
            }
        }

        [Header("Shoot")]
        [SerializeField]
        private float m_superShootTimeCoef = 0.9f;
        public float SuperShootTimeCoef
        {
            get
            {
                return m_superShootTimeCoef;
            }
        }
        [SerializeField]
        private float m_shootMaxDuration = 1.5f;
        public float ShootMaxDuration
        {
            get
            {
                return m_shootMaxDuration;
            }
        }

        [Header("Interception")]
        [SerializeField]
        private float m_interceptionCooldown = 1f;
        public float InterceptionCooldown
        {
            get
            {
                return m_interceptionCooldown;
            }
        }
        /// <summary>
        /// Compared with a squared speed, so the default of 100 corresponds to a speed of 10. This
        /// lets callers skip the square root.
        /// </summary>
        [SerializeField]
        private float m_maxSqrSpeedForInterception = 100f;
        public float MaxSqrSpeedForInterception
        {
            get
            {
                return m_maxSqrSpeedForInterception;
            }
        }
        [SerializeField]
        private float m_noShootInterceptionTime = 1f;
        public float NoShootInterceptionTime
        {
            get
            {
                return m_noShootInterceptionTime;
            }
        }


        [Header("Grab ball")]
        [SerializeField]
        private float m_maxSqrDistanceToGrabBall = 0.5f;
        public float MaxSqrDistanceToGrabBall
        {
            get
            {
                return m_maxSqrDistanceToGrabBall;
            }
        }
        [SerializeField]
        private float m_grabBallCooldown = 1f;
        public float GrabBallCooldown
        {
            get
            {
                return m_grabBallCooldown;
            }
        }

        [Header("Ball taken")]
        [SerializeField]
        private float m_ballTakenHandicapTime = 1f;
        public float BallTakenHandicapTime
        {
            get
            {
                return m_ballTakenHandicapTime;
            }
        }


        [Header("Charge")]
        [SerializeField]
        private float m_superChargeTimeCoef = 0.9f;
        public float SuperChargeTimeCoef
        {
            get
            {
                return m_superChargeTimeCoef;
            }
        }
        /// <summary>
        /// Squared distance. The default of 3 is a reach of about 1.73 units.
        /// </summary>
        [SerializeField]
        private float m_maxSqrDistanceToCharge = 3f;
        public float MaxSqrDistanceToCharge
        {
            get
            {
                return m_maxSqrDistanceToCharge;
            }
        }
        /// <summary>
        /// Lower end of the range used by GetChargeInactivityTime. It is private with no property,
        /// so it is only read there.
        /// </summary>
        [SerializeField]
        private float m_minChargeInactivityTime = 0.5f;

        [SerializeField]
        private float m_maxChargeInactivityTime = 1f;
        public float MaxChargeInactivityTime
        {
            get
            {
                return m_maxChargeInactivityTime;
            }
        }
        /// <summary>
        /// Charge time at which both methods below reach their upper end. The default is 1.5.
        /// </summary>
        [SerializeField]
        private float m_chargeMaxInactivityTime = 1.5f;
        public float ChargeMaxInactivityTime
        {
            get
            {
                return m_chargeMaxInactivityTime;
            }
        }

        /// <summary>
        /// Mathf.Lerp clamps its factor to [0, 1], so the result stays between the minimum and
        /// maximum inactivity times. With the defaults 0.5, 1 and 1.5, a charge time of 0.75 gives
        /// a factor of 0.5 and a result of 0.75. Any charge time of 1.5 or more gives 1, and a
        /// negative one gives 0.5.
        /// </summary>
        public float GetChargeInactivityTime(float chargeTime)
        {
            return Mathf.Lerp(m_minChargeInactivityTime, m_maxChargeInactivityTime, chargeTime / m_chargeMaxInactivityTime);
        }

        /// <summary>
        /// Fraction of the maximum charge time reached, clamped to [0, 1]. For example, 0.75 / 1.5
        /// gives 0.5, 3 gives 1, and a negative time gives 0.
        /// </summary>
        public float GetMaxChargeTimePercent(float chargeTime)
        {
            return Mathf.Clamp01(chargeTime / m_chargeMaxInactivityTime);
        }


        [SerializeField]
        private float m_chargerInactivityTime = 0.5f;
        public float ChargerInactivityTime
        {
            get
            {
                return m_chargerInactivityTime;
            }
        }

        /// <summary>
        /// The only value here that can be written at run time. The asset is a single shared
        /// object, so a write is seen by every holder of this settings asset.
        /// </summary>
        [SerializeField]
        private float m_chargeCooldown = 1f;
        public float ChargeCooldown
        {
            get
            {
                return m_chargeCooldown;
            }
            set
            {
                m_chargeCooldown = value;
            }
        }

        [SerializeField]
        private float m_minChargeTimeToFall = 0.5f;
        public float MinChargeTimeToFall
        {
            get
            {
                return m_minChargeTimeToFall;
            }
        }

        [Header("Goal keeper")]
        [SerializeField]
        private float m_minDiveReflexesTime = 0.06f;
        public float MinDiveReflexesTime
        {
            get
            {
                return m_minDiveReflexesTime;
            }
        }

        [SerializeField]
        private float m_maxDivingBallAlignment = 0.8f;
        public float MaxDivingBallAlignment
        {
            get
            {
                return m_maxDivingBallAlignment;
            }
        }
    }
}
