/*
 * Holds an editable set of characteristic-modifier settings assets and looks them up by their
 * SettingsId or by array position.
 */
using UnityEngine;

namespace LanvaNix.Gameplay.Characters.Characteristics
{
    [CreateAssetMenu(fileName = "characterCharacteristicsModifiersContainer", menuName = "LanvaNix/Gameplay/Characters/Characteristics/Modifiers/Character Characs Modifiers settings")]
    public class CharacterCharacteristicsModifiersContainer : ScriptableObject
    {
        [SerializeField]
        private CharacterCharacteristicsModifiersSettings[] m_modifiersSettings;

        public CharacterCharacteristicsModifiersSettings GetModifiersSettings(int modifiersSettingsId)
        {
            // Scans from the end, so when two entries share an id the later one is returned; null
            // means no entry matched.
            for (int i = m_modifiersSettings.Length - 1; i > -1; i--)
            {
                if (m_modifiersSettings[i].SettingsId == modifiersSettingsId)
                {
                    return m_modifiersSettings[i];
                }
            }
            return null;
        }

        public int GetCharacteristicsModifierId(int modifierIdx)
        {
            // Indexes directly, so a position outside the array throws instead of returning a
            // default.
            return m_modifiersSettings[modifierIdx].SettingsId;
        }
    }
}
