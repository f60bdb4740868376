using UnityEngine;

namespace LanvaNix.Gameplay.Characters.PhysicBehaviour {
    [CreateAssetMenu(fileName = "characterPhysicsChargeSettings", menuName = "LanvaNix/Characters/Physics/Physics Charge settings")]
    public class CharacterPhysicsChargeSettings : ScriptableObject {
        //STATIC
        //  MEMBERS
        
        //PRIVATE & PROTECTED
        //  MEMBERS
        /// <summary>
        /// Courbe de force de la charge.
        /// </summary>
        [SerializeField, HeaderAttribute("Charge force")]private AnimationCurve   m_chargeForceCurve;
        [SerializeField]private float               m_chargeForceCoef           = 20f;
        /// <summary>
        /// Temps permettant d'avoir la puissance maximum après avoir chargé.
        /// </summary>
        [SerializeField]private float               m_maxChargeTime             = 1f;

        //GET/SET
        public float MaxChargeTime {
            get {
                return m_maxChargeTime;
            }
        }

        //METHODS
        //  UNITY + MONOBEHAVIOUR
        //  PRIVATE & PROTECTED
        //  PUBLIC
        
        /// <summary>
        /// Renvoie la force de charge en fonction du temps.
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public float GetChargeForce(float time) {
            // Normalises the hold time to MaxChargeTime; curve keys past 1 decide what longer
            // charges give.
            float   chargeTime      = time / m_maxChargeTime;
            // Example: time 0.5 with the 1 second default evaluates the curve at 0.5, times 20.
            return  m_chargeForceCurve.Evaluate(chargeTime) * m_chargeForceCoef;
        }

    }


}
