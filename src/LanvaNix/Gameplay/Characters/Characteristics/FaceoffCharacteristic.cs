/*
 * Converts the faceoff stat into a speed modifier that ramps linearly from m_maxFaceoffSpeed at
 * the low end towards m_minFaceoffSpeedModifier at the top.
 */
using UnityEngine;

namespace LanvaNix.Gameplay.Characters.Characteristics
{
    [CreateAssetMenu(fileName = "faceoffCharac", menuName = "LanvaNix/Characters/Characteristics/Faceoff Characteristic")]
    public class FaceoffCharacteristic : BaseCharacterCharacteristic
    {
        [Header("Faceoff", order = 0)]
        [Header("AI",order = 1)]
        [SerializeField] private float m_minFaceoffSpeedModifier = 1f;
        [SerializeField] private float m_maxFaceoffSpeed = 0.5f;

        public float GetFaceoffMaxSpeedModifier(float characValueOffset)
        {
            // Unlike the base class, the raw value is not shifted by the minimum, only floored at
            // it. With the defaults over 0–10, a value of 4 gives 0.5 + 4 × 0.5 / 10 = 0.7, and 10
            // gives 1.0.
            return m_maxFaceoffSpeed + Mathf.Max(m_minCharacteristicValue, characValueOffset)  * (m_minFaceoffSpeedModifier - m_maxFaceoffSpeed) / (m_maxCharacteristicValue - m_minCharacteristicValue);
        }
    }
}
