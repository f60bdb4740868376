using UnityEngine;

namespace LanvaNix.Gameplay.Characters.PhysicBehaviour {
    [CreateAssetMenu(fileName = "goalKeeperPhysicsSettings", menuName = "LanvaNix/Characters/Physics/Goal Keeper Physics Settings")]
    public class GoalKeeperPhysicsSettings : ScriptableObject {
        //STATIC
        //  MEMBERS
        
        
        //PRIVATE & PROTECTED
        //  MEMBERS
        /// <summary>
        /// Courbe de force en fontion de la distance.
        /// </summary>
        
        [HeaderAttribute("Goal Diving")]
        [SerializeField]private AnimationCurve m_forceToDistanceCurve;
        [SerializeField]private float          m_forceMultiplier                = 1f;
        [SerializeField]private float          m_distanceForMinForce            = 0.3f;
        [SerializeField]private float          m_distanceForMaxForce            = 2f;
        [SerializeField]private float          m_cancelVelocityCoef             = 1f;
        [SerializeField]private float          m_ballDistanceForMaxDivingDistance = 10f;
        [SerializeField]private float          m_maxDivingDistance                = 3f;
        /// <summary>
        /// Courbe permettant de calculer le distance maximale en fonction de la distance au ballon.
        /// </summary>
        [HeaderAttribute("Diving distance")]
        [SerializeField]private AnimationCurve          m_goalDivingMaxDistanceCurve;

        //GET/SET

        public float CancelVelocityCoef {
            get{ return m_cancelVelocityCoef; }
        }

        //METHODS
        //  UNITY + MONOBEHAVIOUR
        //  PRIVATE & PROTECTED
        //  PUBLIC

        /// <summary>
        /// Renvoie la force donnée à la direction et à la distance.
        /// </summary>
        /// <param name="distance"></param>
        /// <returns></returns>
        public float GetDiveForce(float distance) {
            // Maps the distance to 0 at m_distanceForMinForce and 1 at m_distanceForMaxForce.
            // Example: distance 1.15 with defaults gives 0.5. Equal bounds divide by zero, which
            // GoalDiveTo catches as NaN.
            return m_forceToDistanceCurve.Evaluate((distance - m_distanceForMinForce) / (m_distanceForMaxForce - m_distanceForMinForce)) * m_forceMultiplier;
        }

        /// <summary>
        /// Renvoie la distance maximale en fonction de la distance au ballon.
        /// </summary>
        /// <param name="ballDistance"></param>
        /// <returns></returns>
        public float GetMaxDivingDistance(float ballDistance) {
            // Example: ball at 5 units with defaults evaluates the curve at 0.5, times 3.
            return m_goalDivingMaxDistanceCurve.Evaluate(ballDistance / m_ballDistanceForMaxDivingDistance) * m_maxDivingDistance;
        }
    }
}
