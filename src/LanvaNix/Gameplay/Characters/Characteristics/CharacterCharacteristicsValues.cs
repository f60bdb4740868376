/*
 * Holds one character's stat sheet as an asset: a serialized array of characteristic/value pairs,
 * plus settings that give the array index of each named stat. Init resolves those indices into
 * cached references once, and the named getters return those references; before Init they return
 * null. Each CharacteristicValue applies modifiers to its raw value and passes the result to its
 * characteristic asset, which turns it into a base value, a random success coefficient or a curve
 * reading.
 */
using System;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.Settings;
using UnityCustom.StructUtils;
using UnityEngine;

namespace LanvaNix.Gameplay.Characters.Characteristics
{
    [CreateAssetMenu(fileName = "characterCharacsValues", menuName = "LanvaNix/Characters/Characteristics/Character Characs Values")]
    public class CharacterCharacteristicsValues : ScriptableObject
    {
        [Header("Settings")]
        [SerializeField] private CharacterCharacteristicsSettings m_characteristicSettings;
        /// <summary>
        /// The order must match the indices in m_characteristicSettings; an index past the end
        /// makes Init throw IndexOutOfRangeException.
        /// </summary>
        [SerializeField] [Header("Characteristic values")] private CharacteristicValue[] m_characteristicValues;

        /// <summary>
        /// These are not serialized, so they are empty whenever the asset is loaded and are filled
        /// only by Init.
        /// </summary>
        [NonSerialized] private CharacteristicValue m_faceOff;
        [NonSerialized] private CharacteristicValue m_shootPower;
        [NonSerialized] private CharacteristicValue m_shootAccuracy;
        [NonSerialized] private CharacteristicValue m_passing;
        [NonSerialized] private CharacteristicValue m_interception;
        [NonSerialized] private CharacteristicValue m_charge;
        [NonSerialized] private CharacteristicValue m_chargeResistance;
        [NonSerialized] private CharacteristicValue m_moving;
        [NonSerialized] private CharacteristicValue m_goalReflexes;
        [NonSerialized] private CharacteristicValue m_goalBallControl;
        [NonSerialized] private CharacteristicValue m_goalGrabbing;

        public void Init()
        {
            // Only m_faceOff is tested because all fields are assigned together, and later calls
            // do nothing. The fields point at the same instances as the array, so two settings
            // with the same index make two getters share one entry.
            if (m_faceOff == null)
            {
                m_faceOff = m_characteristicValues[m_characteristicSettings.FaceOffIdx];
                m_shootPower = m_characteristicValues[m_characteristicSettings.ShootPowerIdx];
                m_shootAccuracy = m_characteristicValues[m_characteristicSettings.ShootAccuracyIdx];
                m_passing = m_characteristicValues[m_characteristicSettings.PassingIdx];
                m_interception = m_characteristicValues[m_characteristicSettings.InterceptionIdx];
                m_charge = m_characteristicValues[m_characteristicSettings.ChargeIdx];
                m_chargeResistance = m_characteristicValues[m_characteristicSettings.ChargeResistanceIdx];
                m_moving = m_characteristicValues[m_characteristicSettings.MovingIdx];
                m_goalReflexes = m_characteristicValues[m_characteristicSettings.GoalReflexesIdx];
                m_goalBallControl = m_characteristicValues[m_characteristicSettings.GoalBallControlIdx];
                m_goalGrabbing = m_characteristicValues[m_characteristicSettings.GoalGrabbingIdx];
            }
        }

        public CharacteristicValue FaceOff
        {
            get { return m_faceOff; }
        }

        public CharacteristicValue ShootPower
        {
            get { return m_shootPower; }
        }

        public CharacteristicValue ShootAccuracy
        {
            get { return m_shootAccuracy; }
        }

        public CharacteristicValue Passing
        {
            get { return m_passing; }
        }

        public CharacteristicValue Interception
        {
            get { return m_interception; }
        }

        public CharacteristicValue Charge
        {
            get { return m_charge; }
        }

        public CharacteristicValue ChargeResistance
        {
            get { return m_chargeResistance; }
        }

        public CharacteristicValue Moving
        {
            get { return m_moving; }
        }

        public CharacteristicValue GoalReflexes
        {
            get { return m_goalReflexes; }
        }

        public CharacteristicValue GoalBallControl
        {
            get { return m_goalBallControl; }
        }

        public CharacteristicValue GoalGrabbing
        {
            get { return m_goalGrabbing; }
        }

        public CharacteristicValue[] CharacteristicValues
        {
            get { return m_characteristicValues; }
        }
        
        /// <summary>
        /// Pairs a characteristic asset with this character's raw value for it. Every helper
        /// applies modifiers the same way, raw × (1 + relative) + absolute, before the
        /// characteristic converts the result.
        /// </summary>
        [Serializable]
        public class CharacteristicValue
        {
            [SerializeField] private BaseCharacterCharacteristic m_characteristic;
            [SerializeField] private float m_characteristicValue;

            public BaseCharacterCharacteristic Characteristic
            {
                get { return m_characteristic; }
            }

            public float CurrentCharacteristicValue
            {
                get { return m_characteristicValue; }
            }

            public int IntCurrentCharacteristicValue
            {
                // Mathf.RoundToInt rounds halves to the even integer: 2.5 gives 2 and 3.5 gives 4.
                get { return Mathf.RoundToInt(m_characteristicValue); }
            }

            public float GetLinearBaseValue()
            {
                return m_characteristic.GetLinearBaseValue(m_characteristicValue);
            }

            public float GetLinearBaseValue(float modifier)
            {
                // Applies only a relative modifier: raw 6 with 0.25 becomes 7.5 before conversion,
                // and a modifier of -1 gives 0.
                return m_characteristic.GetLinearBaseValue(m_characteristicValue * (1 + modifier));
            }

            public float GetLinearBaseValue(float relativeModifier, float absoluteModifier)
            {
                // Applies the relative modifier first and then the absolute one: raw 6, relative
                // 0.5 and absolute 1 give 6 × 1.5 + 1 = 10.
                return m_characteristic.GetLinearBaseValue(m_characteristicValue * (1 + relativeModifier) + absoluteModifier);
            }

            public float GetCurveBaseValue(float relativeModifier, float absoluteModifier)
            {
                return m_characteristic.GetCurveBaseValue(m_characteristicValue * (1 + relativeModifier) + absoluteModifier);
            }

            public float GetLinearSuccessCoef()
            {
                return m_characteristic.GetLinearSuccessCoef(m_characteristicValue);
            }

            public float GetLinearSuccessCoef(float modifier)
            {
                // Uses the same modified value as GetLinearBaseValue, but the result is a new
                // random draw on every call, so repeated calls differ.
                return m_characteristic.GetLinearSuccessCoef(m_characteristicValue * (1 + modifier));
            }

            public float GetLinearSuccessCoef(float relativeModifier, float absoluteModifier)
            {
                return m_characteristic.GetLinearSuccessCoef(m_characteristicValue * (1 + relativeModifier) + absoluteModifier);
            }

            public float GetCurveSuccessCoef(float relativeModifier, float absoluteModifier)
            {
                return m_characteristic.GetCurveSuccessCoef(m_characteristicValue * (1 + relativeModifier) + absoluteModifier);
            }

            public int GetIntCurrentCharacteristicValue(float characteristicModifier)
            {
                // Rounds the relatively modified value: raw 6 with 0.25 gives 7.5, which rounds to
                // 8.
                return Mathf.RoundToInt(m_characteristicValue * (1 + characteristicModifier));
            }

            public float GetModifiedValue(float relativeModifier, float absoluteModifier)
            {
                // Returns the modified raw value itself, with no characteristic conversion.
                return m_characteristicValue * (1f + relativeModifier) + absoluteModifier;
            }
        }
    }
}
