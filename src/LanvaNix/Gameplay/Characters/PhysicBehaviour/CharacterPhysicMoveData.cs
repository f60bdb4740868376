/*
 * Turns the stick input and the character's current flat velocity into one force for each physics
 * step. Init must run first: it stores the move settings and reads the Rigidbody mass once, so a
 * later mass change is not seen until Init runs again. GetMoveForce switches to braking when there
 * is almost no input. Otherwise it accelerates along the input while the velocity projected on
 * that direction stays under the top speed, and pushes back along the velocity once it goes past
 * it.
 */
using System;
using UnityEngine;

namespace LanvaNix.Gameplay.Characters.PhysicBehaviour {
    public class CharacterPhysicMoveData {
        //STATIC
        //  MEMBERS
        
        
        //PRIVATE & PROTECTED
        //  MEMBERS
        /// <summary>
        /// Les settings du mouvement.
        /// </summary>
        [NonSerialized]private CharacterPhysicsMoveSettings m_moveSettings;
        /// <summary>
        /// La masse.
        /// </summary>
        [NonSerialized]private float m_mass;

        /// <summary>
        /// Caller-set cap on top speed. CharacterPhysics sets it to the ball penalty coef while the
        /// ball is held and back to 1 when the ball is released.
        /// </summary>
        [NonSerialized]private float       m_maxSpeedMultiplier            = 1;
        [NonSerialized]private float       m_accelerationForceMultiplier   = 1;
        [NonSerialized]private Vector3     m_lastFlatVelocity;

        //GET/SET

        public float MaxSpeedMultiplier {
            get{ return m_maxSpeedMultiplier; }
            set{ m_maxSpeedMultiplier = value; }
        }

        //METHODS
        //  UNITY + MONOBEHAVIOUR
        //  PRIVATE & PROTECTED
        //  PUBLIC

        /// <summary>
        /// Initialise les calculs physiques de la physical.
        /// </summary>
        /// <param name="moveSettings"></param>
        /// <param name="character"></param>
        public void Init(CharacterPhysicsMoveSettings moveSettings, CharacterPhysics character) {
            m_moveSettings = moveSettings;
            m_mass         = character.Rigidbody.mass;
        }

        /// <summary>
        /// Calcule la prochaine force du mouvement.
        /// </summary>
        /// <param name="moveValues"></param>
        /// <param name="moveMagnitude"></param>
        /// <param name="speedMultiplier"></param>
        /// <param name="currentFlatVelocity"></param>
        /// <returns></returns>
        public Vector3 GetMoveForce(Vector2 moveValues, float moveMagnitude, float speedMultiplier, Vector3 currentFlatVelocity, float velocityMagnitude) {
            // Current speed as a fraction of the top speed. With MaxSpeed 10, a ball penalty of
            // 0.95 and a speedMultiplier of 1, the cap is 9.5, so a speed of 4.75 gives 0.5.
            float ratioFromCurrentPosToAcceleVect             = Mathf.Max(velocityMagnitude / (m_moveSettings.MaxSpeed * m_maxSpeedMultiplier * speedMultiplier), 0);
            Vector3 accelerationForceDirection       = new Vector3(moveValues.x, 0, moveValues.y).normalized;
            float cosineDegAngle                      = 1;
            // A stick magnitude of 0.01 or less counts as no input, so the whole input is replaced
            // by the brake force.
            if(moveMagnitude <= 0.01f) {                
                m_lastFlatVelocity = currentFlatVelocity;
                return GetBrakeForce(currentFlatVelocity, velocityMagnitude);
            }

            // The cosine stays 1 when either vector is zero, which avoids dividing by a zero
            // speed.
            if(accelerationForceDirection.sqrMagnitude != 0 && velocityMagnitude != 0f) {
                cosineDegAngle                       = Vector3.Dot(currentFlatVelocity / velocityMagnitude, accelerationForceDirection);
            }
            // Signed share of top speed along the input direction. At ratio 0.5, moving against
            // the stick (cosine -1) gives -0.5, so it still accelerates.
            float vectorsRatio                        = ratioFromCurrentPosToAcceleVect * cosineDegAngle;
            float forceMultiplier                     = 0;
            if(vectorsRatio < 1) {
                forceMultiplier = m_moveSettings.AccelerationCurve.Evaluate(vectorsRatio) * m_moveSettings.AccelerationForceCoef * m_accelerationForceMultiplier;
                Vector3 accelerationForce    = accelerationForceDirection * forceMultiplier * moveMagnitude * speedMultiplier;
                Vector3 lateralCounterForce = UnityCustom.CustomUtils.Vector3Utils.VECTOR3_ZERO;
                if(velocityMagnitude != 0) {
                    // The difference of two unit vectors points from the current heading toward
                    // the input. Scaling it by speed, mass and the lateral coef steers the
                    // velocity without waiting for the curve.
                    Vector3 normalizedLateralCounterForce   = accelerationForceDirection - (currentFlatVelocity / velocityMagnitude);
                    lateralCounterForce                     = normalizedLateralCounterForce * velocityMagnitude * m_mass * m_moveSettings.LateralCounterInertiaCoef;
                }
                m_lastFlatVelocity               = currentFlatVelocity;
                return accelerationForce + lateralCounterForce;
            }
            m_lastFlatVelocity                   = currentFlatVelocity;
            // Here the ratio is at least 1, so the sign is 1 and the factor is at most 0, and the
            // force opposes the velocity. A ratio of 1.2 gives -0.2 × coef × velocity, and the
            // factor clamps at -1 from a ratio of 2.
            return (m_moveSettings.AccelerationForceCoef * m_accelerationForceMultiplier * Mathf.Max(1.0f - vectorsRatio, -1.0f)) * (currentFlatVelocity) * Mathf.Sign(vectorsRatio);
        }

        /// <summary>
        /// Renvoie la force de freinage.
        /// </summary>
        /// <param name="currentFlatVelocity"></param>
        /// <param name="velocityMagnitude"></param>
        /// <returns></returns>
        public Vector3 GetBrakeForce(Vector3 currentFlatVelocity, float velocityMagnitude) {
            // The brake grows with the square of speed. At speed 2, coef 0.7 and mass 1, its
            // magnitude is 2.8.
            return -currentFlatVelocity * velocityMagnitude * m_moveSettings.BrakeCoef * m_mass;
        }
    }
}
