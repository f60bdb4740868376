/*
 * Serializable helper that adds torque to a Rigidbody to turn it toward a target rotation and to
 * damp its spin. StabilizeAngularVelocity adds two torques. The first is an alignment torque built
 * from the angles between the body's forward and up axes and the target's. The second is a damping
 * torque against the angular velocity lying off the given normal. The total is scaled and applied.
 * Because it divides by Time.fixedDeltaTime, calls belong in the fixed physics step.
 */
using System;
using UnityEngine;

namespace UnityCustom.CustomPhysics
{
    [Serializable]
    public class AngularVelocityStabilizer
    {
        [SerializeField]
        private bool m_logTorque;

        [SerializeField]
        private bool m_useStabilizer = true;

        [SerializeField]
        private float m_minNormalizedTorqueCoef = 0.2f;

        [SerializeField]
        [Tooltip("Plus c'est grand, plus la vitesse angulaire amortie la torque appliqué")]
        private float m_angularVelocityCoef = 40;

        [SerializeField]
        private float m_minSqrLinearVelocityToDamp = 3f;

        [SerializeField]
        private float m_alignTorqueCoef = 1f;

        [SerializeField]
        [Tooltip("Plus c'est grand, plus le torque global appliqué est élevé")]
        private float m_globalTorqueCoef = 5f;

        [SerializeField]
        private float m_maxTorqueMagnitude = 10000f;

        public void StabilizeAngularVelocity(Rigidbody currentRigidbody, Transform currentTransform, Quaternion desired, Vector3 normal)
        {
            Vector3 m = Vector3.zero;
            float torqueCoef = 0f;
            if (m_alignTorqueCoef > 0f)
            {
                // The cross product of two unit axes has a length equal to the sine of the angle
                // between them and points along the axis that closes it. Asin turns that length
                // back into an angle between 0 and π/2.
                Vector3 current_right = Vector3.Cross(currentTransform.forward, desired * Vector3.forward);
                Vector3 current_up = Vector3.Cross(currentTransform.up, desired * Vector3.up);

                float r_a, p_a;
                r_a = Mathf.Asin(current_right.magnitude);
                p_a = Mathf.Asin(current_up.magnitude);

                // Dividing the angle by the fixed step gives the angular speed that would close
                // the gap in one step; for example, 0.1 rad over 0.02 s is 5 rad/s.
                float dt_2 = Time.fixedDeltaTime;
                Vector3 generalDampedForce = current_right.normalized * (r_a / dt_2);
                Vector3 desiredForce = current_up.normalized * (p_a / dt_2);

                // Rotates the wanted angular velocity into the inertia tensor's principal frame,
                // scales it by each principal moment and rotates it back, which turns it into a
                // torque.
                Quaternion q = currentTransform.rotation * currentRigidbody.inertiaTensorRotation;
                Vector3 torque = q * Vector3.Scale(currentRigidbody.inertiaTensor, Quaternion.Inverse(q) * (generalDampedForce + desiredForce));

                m = torque;
                // Normalized strength: with the defaults a 5000 torque gives 0.5, and a 100 torque
                // is raised to the 0.2 minimum.
                torqueCoef = Mathf.Clamp(m.magnitude / m_maxTorqueMagnitude, m_minNormalizedTorqueCoef, 1f);
            }

            Vector3 angularTorque = Vector3.zero;
            // Damping applies only above a squared speed of 3 by default, which is about 1.73
            // units per second.
            if (currentRigidbody.velocity.sqrMagnitude > m_minSqrLinearVelocityToDamp)
            {
                // Projecting onto the plane of the normal leaves spin around the normal undamped.
                angularTorque = -Vector3.ProjectOnPlane(currentRigidbody.angularVelocity, normal) * m_angularVelocityCoef;
            }

            //Add torque
            Vector3 torqueToApply = (m * torqueCoef * m_alignTorqueCoef + angularTorque);
            currentRigidbody.AddTorque(torqueToApply * m_globalTorqueCoef, ForceMode.Force);
            if(m_logTorque)
            {
                Debug.Log("Torque : " + (torqueToApply * m_globalTorqueCoef));
            }
        }

        //Gets/Sets
        public bool UseStabilizer
        {
            // StabilizeAngularVelocity never reads this flag, so callers check it before calling.
            get { return m_useStabilizer; }
        }
    }
}
