/*
 * Maps shoot power linearly across the stat range onto a charge-speed multiplier, which runs from
 * 1 to 1.25 by default.
 */
using UnityEngine;

namespace LanvaNix.Gameplay.Characters.Characteristics
{
    [CreateAssetMenu(fileName = "characterCharac-shoot power", menuName = "LanvaNix/Characters/Characteristics/Shoot power Character Characteristic")]
    public class ShootPowerCharacteristic : BaseCharacterCharacteristic
    {
        [Header("Charge speed modifier")]
        [SerializeField] private float m_minShootChargeSpeedModifier = 1f;
        [SerializeField] private float m_maxShootChargeSpeedModifier = 1.25f;

        public float GetShootChargeSpeedModifier(float shootPower)
        {
            // Mathf.Lerp clamps its t, so powers outside the range give the end values. A power of
            // 6 over 0–10 gives 1 + 0.6 × 0.25 = 1.15.
            float shootSuccessCoef = Mathf.Lerp(m_minShootChargeSpeedModifier, m_maxShootChargeSpeedModifier, (shootPower - m_minCharacteristicValue) / (m_maxCharacteristicValue - m_minCharacteristicValue));
            return shootSuccessCoef;
        }
    }
}
