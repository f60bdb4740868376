/*
 * Holds the tuning values for character movement as a ScriptableObject asset.
 * CharacterPhysicMoveData reads the speed, acceleration, inertia and brake values, and
 * CharacterPhysics reads the rotation and ball values. GetRotation is the only logic: it limits
 * how far the character turns in one step, using a curve over the gap between the current and
 * target facing.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace LanvaNix.Gameplay.Characters.PhysicBehaviour {
    /// <summary>
    /// Lets designers create instances from the Assets create menu.
    /// </summary>
    [CreateAssetMenu(fileName = "characterPhysicsMoveSettings", menuName = "LanvaNix/Characters/Physics/Physics Move settings")]
    public class CharacterPhysicsMoveSettings : ScriptableObject {
        //STATIC
        //  MEMBERS
        
        
        //PRIVATE & PROTECTED
        //  MEMBERS
        /// <summary>
        /// Courbe d'acceleration. Représente le multiplicateur de force d'acceleration en fonction de la ration courant/maxSpeed, pour cos(velocityDeltaAngle (en rad) = 1
        /// </summary>
        [SerializeField, HeaderAttribute("Acceleration")]private AnimationCurve   m_accelerationCurve;
        /// <summary>
        /// Its input is the angle gap divided by m_maxSpeedAngle, so with 180 it covers 0 to 1. Its
        /// output is multiplied by the rotation speed coef.
        /// </summary>
        [SerializeField, HeaderAttribute("Rotation")]private AnimationCurve   m_deltaAngleToRotationSpeedCurve;
        /// <summary>
        /// Divisor in the speed ratio, so it must not be zero.
        /// </summary>
        [SerializeField, HeaderAttribute("Max speed")]private float               m_maxSpeed                  = 10;
        /// <summary>
        /// Scales both the curve-driven acceleration and the push-back above top speed.
        /// </summary>
        [SerializeField]private float               m_accelerationForceCoef     = 10;
        /// <summary>
        /// Coeficient d'inertie pour la direction au joystick.
        /// </summary>
        [FormerlySerializedAs("m_counterInertiaCoef")]
        [SerializeField, Header("Inertia")]private float               m_lateralCounterInertiaCoef = 0.7f;
        [SerializeField]private float               m_longitudinalCounterInertiaCoef = 0.7f;
        [SerializeField]private float               m_rotationSpeedCoef         = 1;
        [SerializeField]private float               m_maxSpeedAngle             = 180;
        /// <summary>
        /// Used in place of 1 while the character wants to shoot, so turning runs at 20 percent by
        /// default.
        /// </summary>
        [SerializeField]private float               m_shootingRotationSpeedMultiplier = 0.2f;

        /// <summary>
        /// Scales the brake, which grows with the square of speed.
        /// </summary>
        [SerializeField, HeaderAttribute("Brake")]private float               m_brakeCoef                 = 0.7f;

        /// <summary>
        /// Becomes the move data's max speed multiplier while the ball is held. A max speed of 10
        /// then caps at 9.5.
        /// </summary>
        [SerializeField, HeaderAttribute("Ball effects")]private float               m_ballMaxSpeedPenaltyCoef   = 0.95f;

        //GET/SET

        public float MaxSpeed {
            get{ return m_maxSpeed; }
        }

        public AnimationCurve AccelerationCurve {
            get{ return m_accelerationCurve; }
        }

        public float AccelerationForceCoef {
            get{ return m_accelerationForceCoef; }
        }

        public AnimationCurve DeltaAngleToRotationSpeedCurve {
            get{ return m_deltaAngleToRotationSpeedCurve; }
        }

        public float RotationSpeedCoef {
            get{ return m_rotationSpeedCoef; }
        }

        public float MaxSpeedAngle {
            get{ return m_maxSpeedAngle; }
        }

        public float BrakeCoef {
            get{ return m_brakeCoef; }
        }

        public float BallMaxSpeedPenaltyCoef {
            get{ return m_ballMaxSpeedPenaltyCoef; }
        }

        public float ShootingRotationSpeedMultiplier {
            get{ return m_shootingRotationSpeedMultiplier; }
        }

        public float LateralCounterInertiaCoef {
            get{ return m_lateralCounterInertiaCoef; }
        }

        public float LongitudinalCounterInertiaCoef {
            get{ return m_longitudinalCounterInertiaCoef; }
        }

        //METHODS
        //  UNITY + MONOBEHAVIOUR
        //  PRIVATE & PROTECTED
        //  PUBLIC
        
        /// <summary>
        /// Converti la direction du joystick en rotation pour le personnage.
        /// </summary>
        /// <param name="targetRotation"></param>
        /// <returns></returns>
        public Quaternion GetRotation(Quaternion targetRotation, Quaternion currentRotation, float deltaTime, float rotationSpeedMultiplier) {
            // Quaternion.Angle returns 0 to 180 degrees.
            float finalDeltaAngle            = Quaternion.Angle(currentRotation, targetRotation);
            // With a gap of 90, m_maxSpeedAngle 180, a curve value of 0.8 at 0.5, coef 360 and a
            // shooting multiplier of 0.2, this gives 57.6 degrees per second.
            float finalRotationSpeed         = m_deltaAngleToRotationSpeedCurve.Evaluate(Mathf.Abs(finalDeltaAngle) / m_maxSpeedAngle) * m_rotationSpeedCoef * rotationSpeedMultiplier;
            // RotateTowards advances by speed × deltaTime degrees and stops at the target rather
            // than overshooting it.
            return Quaternion.RotateTowards(currentRotation, targetRotation, finalRotationSpeed * deltaTime);
        }
    }
}
