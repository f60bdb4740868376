/*
 * Turns a charge attempt into a success coefficient by multiplying three curve readings: hold
 * time, distance and velocity. A zero from any one curve therefore gives zero.
 */
using LanvaNix.Gameplay.Player;
using UnityEngine;

namespace LanvaNix.Gameplay.Characters.Characteristics
{
    [CreateAssetMenu(fileName = "characterCharac-charge", menuName = "LanvaNix/Characters/Characteristics/Charge Character Characteristic")]
    public class ChargeCharacteristic : BaseCharacterCharacteristic
    {
        [Header("Charge success modifiers", order = 0)]
        [Header("Charge time", order = 1)]
        [SerializeField] private AnimationCurve m_chargeSuccessCoefByChargeTime;

        [SerializeField] [Header("Charge distance")] private AnimationCurve m_successModifierByDistance;
        [SerializeField] private float m_minDistance = 0.5f;
        [SerializeField] private float m_maxDistance = 2;

        [Header("Charge velocity")] [SerializeField] private AnimationCurve m_successModifierByVelocity;
        [SerializeField] private float m_minVelocity;
        [SerializeField] private float m_maxvelocity = 2;

        public float GetChargeSuccessCoef(float chargeTimePercent, float distance, float velocity)
        {
            // Distance is normalized over its range: with 0.5–2, a distance of 1.25 reads the
            // curve at 0.5. A speed of 1 over 0–2 also reads 0.5. Values outside a range give
            // inputs below 0 or above 1.
            float successByDistance = m_successModifierByDistance.Evaluate((distance - m_minDistance) / (m_maxDistance - m_minDistance));
            float successByVelocity = m_successModifierByVelocity.Evaluate((velocity - m_minVelocity) / (m_maxvelocity - m_minVelocity));

            // chargeTimePercent is read on its curve as given; no normalization happens here.
            return m_chargeSuccessCoefByChargeTime.Evaluate(chargeTimePercent) * successByDistance * successByVelocity;
        }
    }
}
