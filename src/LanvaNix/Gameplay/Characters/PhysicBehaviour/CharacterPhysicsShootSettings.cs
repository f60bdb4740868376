using UnityEngine;

namespace LanvaNix.Gameplay.Characters.PhysicBehaviour {
    [CreateAssetMenu(fileName = "characterPhysicsShootSettings", menuName = "LanvaNix/Characters/Physics/Physics Shoot settings")]
    public class CharacterPhysicsShootSettings : ScriptableObject {
        //STATIC
        //  MEMBERS
        
        //PRIVATE & PROTECTED
        //  MEMBERS
        /// <summary>
        /// Renvoie la courbe de force de propulsion en avant du shoot.
        /// </summary>
        [SerializeField, HeaderAttribute("Shoot force")]private AnimationCurve   m_forwardForceCurve;
        /// <summary>
        /// Renvoie la courbe de force de propulsion en haut du shoot.
        /// </summary>
        [SerializeField]private AnimationCurve   m_upForceCurve;
        [SerializeField]private float               m_forwardForceCoef          = 20f;    
        [SerializeField]private float               m_upForceCoef               = 1f;
        /// <summary>
        /// Temps permettant d'avoir la puissance maximum après avoir shooté.
        /// </summary>
        [SerializeField]private float               m_maxForceTime              = 1.5f;

        //GET/SET
        public float MaxForceTime {
            get{ return m_maxForceTime; }
        }

        //METHODS
        //  UNITY + MONOBEHAVIOUR
        //  PRIVATE & PROTECTED
        //  PUBLIC
        
        /// <summary>
        /// Renvoie l'intensité/direction du shoot avec le temps donné.
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public Vector3 GetShootForce(float time, float shootPowerMultiplier) {
            // Example: holding 0.75 seconds with the 1.5 default evaluates the curves at 0.5.
            float   shootTime           = time / m_maxForceTime;
            // The power multiplier scales only the forward part; lift is unaffected.
            float   forceInDirection    = m_forwardForceCurve.Evaluate(shootTime) * m_forwardForceCoef * shootPowerMultiplier;
            float   forceInUp           = m_upForceCurve.Evaluate(shootTime) * m_upForceCoef;
            return  new Vector3(0, forceInUp, forceInDirection);
        }
    }
}
