/*
 * Computes and applies one torque per call that turns a Rigidbody toward a desired orientation and
 * damps its spin once it moves fast enough. The alignment part is the inertia-weighted angular
 * velocity that would close the forward and up gaps in a single fixed step, weighted by its own
 * clamped magnitude. The damping part opposes the angular velocity outside the given normal axis,
 * and the two are summed and scaled by one global coefficient.
 */
using System;
using UnityEngine;


namespace UnityCustom.CustomPhysics
{
    /// <summary>
    /// Stabilisateur de vitesse angulaire pour les corps physiques
    /// </summary>
    [Serializable]
    public class AngularVelocityStabilizer
    {
        [SerializeField]
        private bool m_logTorque;

        /// <summary>
        /// StabilizeAngularVelocity never reads this flag; it is only exposed through UseStabilizer
        /// for callers to check.
        /// </summary>
        [SerializeField]
        private bool m_useStabilizer = true;

        [SerializeField]
        [Tooltip("Plus c'est grand, plus la vitesse angulaire amortie la torque appliqué")]
        private float m_angularVelocityCoef = 40f;
        [SerializeField]
        private float m_minSqrLinearVelocityToDamp = 3f;

        /// <summary>
        /// Zero or below skips the whole alignment block, leaving normalizedTorqueCoef at 0 so only
        /// damping is applied.
        /// </summary>
        [SerializeField]
        private float m_alignTorqueCoef = 1f;

        [Tooltip("Plus c'est grand, plus le torque global appliqué est élevé")]
        [SerializeField]
        private float m_globalTorqueCoef = 5f;
        [SerializeField]
        private float m_minNormalizedTorqueCoef = 0.2f;
        [SerializeField]
        private float m_maxTorqueMagnitude = 10000f;


        public bool UseStabilizer { get { return m_useStabilizer; } }


        public void StabilizeAngularVelocity(Rigidbody currentRigidbody, Transform currentTransform , Quaternion desired , Vector3 normal)
        {
            Vector3 torqueToAdd = Vector3.zero;
            float normalizedTorqueCoef = 0f;

            //si le stabilisateur est utilise pour aligner le corps physique a une normale au sol
            if (m_alignTorqueCoef > 0f)
            {
                Vector3 _xAlign = Vector3.Cross(currentTransform.forward, desired * Vector3.forward);
                Vector3 _yAlign = Vector3.Cross(currentTransform.up, desired * Vector3.up);
                // For unit vectors the cross product length is the sine of the angle between them,
                // so Asin yields that angle in radians.
                float xAngle = Mathf.Asin(_xAlign.magnitude);
                float yAngle = Mathf.Asin(_yAlign.magnitude);
                float fTimeStep = Time.fixedDeltaTime;
                Vector3 xVelocity = _xAlign.normalized * (xAngle / fTimeStep);
                Vector3 yVelocity = _yAlign.normalized * (yAngle / fTimeStep);
                Quaternion inertiaRotation = currentTransform.rotation * currentRigidbody.inertiaTensorRotation;
                // Rotates the wanted angular velocity into the principal inertia frame, scales it
                // by the tensor and rotates back, giving I·ω in world space.
                torqueToAdd = inertiaRotation * Vector3.Scale(currentRigidbody.inertiaTensor, (Quaternion.Inverse(inertiaRotation) * (xVelocity + yVelocity)));

                // Example with the defaults: a magnitude of 500 gives 0.05, raised to 0.2; a
                // magnitude of 20000 gives 2, capped at 1.
                normalizedTorqueCoef = Mathf.Clamp((torqueToAdd.magnitude / m_maxTorqueMagnitude), m_minNormalizedTorqueCoef, 1f);
            }

            //stabilisation de la velocité angulaire
            //si le corps possède une certaine velocité linéaire, on commence a amortir sa velocité angulaire pour la stabiliser
            Vector3 angularDampTorque = Vector3.zero;
            // With the default of 3 this means a speed above about 1.73.
            if (currentRigidbody.velocity.sqrMagnitude > m_minSqrLinearVelocityToDamp)
            {
                // Removing the component along normal leaves spin about the normal axis undamped.
                angularDampTorque = -Vector3.ProjectOnPlane(currentRigidbody.angularVelocity, normal) * m_angularVelocityCoef;
            }

            //on calcul le torque a appliquer
            Vector3 torque = (torqueToAdd * normalizedTorqueCoef * m_alignTorqueCoef) + angularDampTorque;
            currentRigidbody.AddTorque(torque* m_globalTorqueCoef , ForceMode.Force);

            if(m_logTorque)
            {
                Debug.Log("Torque : " + (torque* m_globalTorqueCoef));
            }
        }
    }
}
