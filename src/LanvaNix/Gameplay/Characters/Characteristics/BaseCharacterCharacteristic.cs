/*
 * Maps a raw stat value onto gameplay numbers in two ways: a linear ramp from m_baseValue towards
 * m_maxValue across the stat range, or a curve read at the stat's position within that range. The
 * success-coef variants draw a uniform random number between m_minSuccesCoef and the mapped value,
 * so a higher stat raises the ceiling of the draw. Every formula divides by the range width, so
 * the maximum and minimum stat values must differ.
 */
using System;
using UnityCustom.Localization;
using UnityCustom.Utils;
using UnityEngine;
using UnityEngine.Serialization;

namespace LanvaNix.Gameplay.Characters.Characteristics
{
    [CreateAssetMenu(fileName = "characterCharac", menuName = "LanvaNix/Characters/Characteristics/Character Characteristic")]
    public class BaseCharacterCharacteristic : ScriptableObject
    {
        [SerializeField][Header("General")] private int m_characteristicId;

        [SerializeField] protected float m_maxCharacteristicValue = 10;
        [SerializeField][Header("Base characteritic range")] protected float m_minCharacteristicValue;

        [SerializeField][Header("Linear value/success")] [FormerlySerializedAs("m_baseSuccessValue")] protected float m_baseValue = 0.5f;
        [SerializeField][FormerlySerializedAs("m_maxSuccessValue")] protected float m_maxValue = 1f;
        [SerializeField][Header("General Success coef")] private float m_minSuccesCoef;

        [SerializeField][Header("Curve value/succes")] protected AnimationCurve m_curveValues;

        [SerializeField][Header("UI")][StringID] protected int m_characteristicNameId;

        public float GetLinearBaseValue(float characValueOffset)
        {
            // The offset is measured from the range minimum and then floored at zero. With
            // range 0–10, base 0.5 and max 1, a value of 6 gives 0.5 + 6 × 0.5 / 10 = 0.8, and 12
            // gives 1.1 because there is no upper clamp. With range 2–10, a value of 3 gives an
            // offset of 1 and 0.5625.
            return m_baseValue + Mathf.Max(0f, characValueOffset - m_minCharacteristicValue) * (m_maxValue - m_baseValue) / (m_maxCharacteristicValue - m_minCharacteristicValue);
        }

        public float GetLinearSuccessCoef(float characValueOffset)
        {
            // Draws uniformly from Unity's inclusive float range: a value of 6 with the defaults
            // and m_minSuccesCoef 0 gives a result in [0, 0.8].
            return UnityEngine.Random.Range(m_minSuccesCoef, m_baseValue + Mathf.Max(0f, characValueOffset - m_minCharacteristicValue) * (m_maxValue - m_baseValue) / (m_maxCharacteristicValue - m_minCharacteristicValue));
        }

        public float GetCurveBaseValue(float characValueOffset)
        {
            // The curve input is the same floored offset divided by the range width, so a value of
            // 6 over 0–10 reads the curve at 0.6.
            return m_curveValues.Evaluate(Mathf.Max(0f, characValueOffset - m_minCharacteristicValue) / (m_maxCharacteristicValue - m_minCharacteristicValue));
        }

        public float GetCurveSuccessCoef(float characValueOffset)
        {
            return UnityEngine.Random.Range(m_minSuccesCoef, m_curveValues.Evaluate(Mathf.Max(0f, characValueOffset - m_minCharacteristicValue) / (m_maxCharacteristicValue - m_minCharacteristicValue)));
        }

        public float BaseValue { get { return m_baseValue; } }
        public float MaxCharacteristicValue { get { return m_maxCharacteristicValue; } }
        public int CharacteristicId { get { return m_characteristicId; } }
        protected float MinCharacteristicValue { get { return m_minCharacteristicValue; } }

        public int CharacteristicNameId
        {
            get { return m_characteristicNameId; }
        }
    }
}
