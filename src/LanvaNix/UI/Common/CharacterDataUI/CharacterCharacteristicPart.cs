/*
 * Shows one character characteristic as a localized name and an integer value coloured by value
 * intervals, plus an optional modifier image. Display turns the row on and resets the modifier;
 * UpdateCharacteristicModifier only acts while the row is displayed; Hide turns everything off and
 * clears the displayed flag.
 */
using UnityCustom.Core.Colors;
using LanvaNix.Gameplay.Characters.Characteristics;
using UnityCustom.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.Common.CharacterDataUI
{
    public class CharacterCharacteristicPart : MonoBehaviour
    {
        [SerializeField, Header("General")]
        int m_characteristicId;

        [SerializeField, Header("UI")]
        LocalizedUIText m_characteristicName;

        [SerializeField]
        Text m_characteristicValue;

        [SerializeField]
        Image m_characteristicModifier;

        /// <summary>
        /// Runtime-only flag set by Display and cleared by Hide. It blocks modifier updates on a
        /// hidden row.
        /// </summary>
        [System.NonSerialized]
        bool m_isDisplayed;

        /// <summary>
        /// The shown value is the characteristic's current integer value with the modifier argument
        /// applied. Any modifier image left over from before is hidden.
        /// </summary>
        public void Display(CharacterCharacteristicsValues.CharacteristicValue characteristicValue, ColorIntervals colorIntervals, float characteristicModifier)
        {
            m_isDisplayed = true;

            m_characteristicName.ForceRefreshText(characteristicValue.Characteristic.CharacteristicNameId);
            DisplayCharacteristicValue(characteristicValue.GetIntCurrentCharacteristicValue(characteristicModifier), colorIntervals);
            HideCharacteristicModifier();
        }

        private void DisplayCharacteristicValue(int value, ColorIntervals colorIntervals)
        {
            m_characteristicValue.enabled = true;
            // The text colour comes from the interval that contains the integer value.
            m_characteristicValue.color = colorIntervals.GetColor(value);
            m_characteristicValue.text = value.ToString();
        }

        /// <summary>
        /// Ignored until Display has run. The modifier image is optional, so a missing one is
        /// skipped.
        /// </summary>
        public void UpdateCharacteristicModifier(Color color)
        {
            if(!m_isDisplayed)
            {
                return;
            }

            if(m_characteristicModifier != null)
            {
                if(!m_characteristicModifier.enabled)
                {
                    m_characteristicModifier.enabled = true;
                }

                m_characteristicModifier.color = color;
            }
        }

        public void HideCharacteristicModifier()
        {
            if(m_characteristicModifier != null && m_characteristicModifier.enabled)
            {
                m_characteristicModifier.enabled = false;
            }
        }

        /// <summary>
        /// Clears the flag first, so later UpdateCharacteristicModifier calls do nothing until the
        /// next Display.
        /// </summary>
        public void Hide()
        {
            m_isDisplayed = false;
            m_characteristicName.Hide();
            m_characteristicValue.enabled = false;
            if(m_characteristicModifier != null)
            {
                m_characteristicModifier.enabled = false;
            }
        }

        public int CharacteristicId
        {
            get { return m_characteristicId; }
        }

    }
}
