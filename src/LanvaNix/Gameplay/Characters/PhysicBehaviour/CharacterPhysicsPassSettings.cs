using UnityEngine;
using LanvaNix.Gameplay.GameFields;

namespace LanvaNix.Gameplay.Characters.PhysicBehaviour {
    [CreateAssetMenu(fileName = "characterPhysicsPassSettings", menuName = "LanvaNix/Characters/Physics/Physics Pass settings")]
    public class CharacterPhysicsPassSettings : ScriptableObject {
        //STATIC
        //  MEMBERS
        
        //PRIVATE & PROTECTED
        //  MEMBERS
        /// <summary>
        /// Renvoie la courbe de force de propulsion en avant de la passe.
        /// </summary>
        [HeaderAttribute("Passing force")]
        [SerializeField] private AnimationCurve   m_forwardForceCurve;
        /// <summary>
        /// Renvoie la courbe de force de propulsion en haut de la passe.
        /// </summary>
        [SerializeField] private AnimationCurve   m_upForceCurve;
        [SerializeField] private float               m_forwardForceCoef          = 20f;    
        [SerializeField] private float               m_upForceCoef               = 1f;
        [SerializeField] private float               m_maxForceDistance          = 10f;
        [SerializeField] private float               m_ballDampingCoef           = 1f;
        /// <summary>
        ///  Renvoie la courbe du temps d'anticipation en fonction de la distance.
        /// </summary>
        [HeaderAttribute("Anticipation time")]
        [SerializeField] private AnimationCurve      m_anticipationTimeCurve;
        [SerializeField] private float               m_maxAnticipationTime       = 1f;
        [SerializeField] private float               m_constantAnticipationTime  = 0.1f;

        //GET/SET

        //METHODS
        //  UNITY + MONOBEHAVIOUR
        //  PRIVATE & PROTECTED
        //  PUBLIC
        
        /// <summary>
        /// Renvoie le temps d'anticipation en fonction de la distance.
        /// </summary>
        /// <param name="distance"></param>
        /// <returns></returns>
        public float GetAnticipationTime(float distance) {
            // Shares m_maxForceDistance with the passing force, so distance is normalised the same
            // way for both.
            float multiplierBasedOnDistance = distance / m_maxForceDistance;
            // The constant part is always added, so even a zero distance leads the target by 0.1
            // seconds by default.
            return m_anticipationTimeCurve.Evaluate(multiplierBasedOnDistance) * m_maxAnticipationTime + m_constantAnticipationTime;
        }
        
        /// <summary>
        /// Renvoie l'intensité/direction de la passe pour la distance donnée.
        /// </summary>
        /// <param name="distance"></param>
        /// <returns></returns>
        public Vector3 GetPassingForce(float distance) {
            // Example: distance 5 with the default 10 evaluates both curves at 0.5.
            float   distanceMultiplier  = distance / m_maxForceDistance;
            float   forceInDirection    = m_forwardForceCurve.Evaluate(distanceMultiplier) * m_forwardForceCoef;
            float   forceInUp           = m_upForceCurve.Evaluate(distanceMultiplier) * m_upForceCoef;
            // Returned in local axes: z is forward and y is up, to be rotated by the pass
            // direction.
            return  new Vector3(0, forceInUp, forceInDirection);
        }

        /// <summary>
        /// Renvoie la force qui ralentit la balle pour la passe.
        /// </summary>
        /// <param name="ball"></param>
        /// <returns></returns>
        public Vector3 GetBallDampingForce(Ball ball) {
            return - m_ballDampingCoef * ball.LinearVelocity;
        }
        
    }
}
