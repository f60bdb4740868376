/*
 * Gives AI shots a random aim coefficient whose spread depends on accuracy. Two curves read at the
 * accuracy's position in the stat range give a lower and an upper bound, and a uniform draw
 * between them is returned. The offset variant repeats this with its own curve pair and a scale
 * factor.
 */
using UnityCustom;
using UnityEngine;

namespace LanvaNix.Gameplay.Characters.Characteristics
{
    [CreateAssetMenu(fileName = "characterCharac-shoot accuracy", menuName = "LanvaNix/Characters/Characteristics/Shoot accuracy Character Characteristic")]
    public class ShootAccuracyCharacteristic : BaseCharacterCharacteristic
    {
        [Header("AI")]
        [SerializeField] private AnimationCurve m_minAccuracyAICurve;
        [SerializeField] private AnimationCurve m_maxAccuracyAICurve;

        [SerializeField] private AnimationCurve m_minAccuracyOffsetAICurve;
        [SerializeField] private AnimationCurve m_maxAccuracyOffsetAICurve;
        [SerializeField] public float m_accuracyOffsetCoef = 1;

        public float GetAiPrecisionCoef(float accuracy)
        {
            // The position is not clamped: accuracy 7.5 over 0–10 gives 0.75, and values outside
            // the range give positions outside 0–1.
            float pos = (accuracy - m_minCharacteristicValue) / (m_maxCharacteristicValue - m_minCharacteristicValue);

            float min = m_minAccuracyAICurve.Evaluate(pos);
            float max = m_maxAccuracyAICurve.Evaluate(pos);

            return UnityEngine.Random.Range(min, max);
        }

        public float GetAiPrecisionCoefOffset(float accuracy)
        {
            float pos = (accuracy - m_minCharacteristicValue) / (m_maxCharacteristicValue - m_minCharacteristicValue);

            float min = m_minAccuracyOffsetAICurve.Evaluate(pos);
            float max = m_maxAccuracyOffsetAICurve.Evaluate(pos);

            // Uses the same bounds logic on the offset curve pair, then scales the draw by the
            // public m_accuracyOffsetCoef, which is 1 by default.
            return UnityEngine.Random.Range(min, max) * m_accuracyOffsetCoef;
        }
    }
}
