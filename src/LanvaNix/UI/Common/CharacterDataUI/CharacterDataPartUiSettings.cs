/*
 * Holds the colours and text ids that CharacterDataPart reads when it draws a card. The colour
 * intervals turn numbers into colours: rating values for each part, the rating average for its
 * background, and current stamina for the modifier tint. The portrait colours come in two pairs,
 * one for unlocked players and one for locked players. The three string ids are localized unit
 * words appended to weight, height and age.
 */
using UnityCustom.Core.Colors;
using UnityCustom.Localization;
using UnityEngine;

namespace LanvaNix.UI.Common.CharacterDataUI {
    /// <summary>
    /// The ui settings that define the CharacterDataPart given behavior
    /// </summary>
    [CreateAssetMenu(fileName = "characterDataPartUiSettings", menuName = "LanvaNix/UI/Common/Character Data UI/Character Data Part Ui Settings")]
    public class CharacterDataPartUiSettings : ScriptableObject {
        [Header("Characteristics")]
        [SerializeField]
        private ColorIntervals m_characteristicsValuesColorIntervals;
        /// <summary>
        /// Looked up with the rating average to colour the average background.
        /// </summary>
        [SerializeField]
        private ColorIntervals m_characteristicsAverageColorIntervals;

        [Header("Characteristic modifiers")]
        [SerializeField]
        private ColorIntervals m_characteristicsModifierColorIntervals;

        [Header("Portrait")]
        [SerializeField]
        private Color m_portaitBackgroundDefaultColor;
        [SerializeField]
        private Color m_portraitImagesDefaultColor;

        [Header("Locked player")]
        [SerializeField]
        private Color m_portraitBackgroundLockedColor;
        [SerializeField]
        private Color m_portraitImagesLockedColor;

        [Header("Characters description")]
        [SerializeField]
        [StringID]
        private int m_sizeUnitTextId;
        [SerializeField]
        [StringID]
        private int m_weightUnitTextId;
        [SerializeField]
        [StringID]
        private int m_yearsTextId;

        public ColorIntervals CharacteristicsValuesColorIntervals { get { return m_characteristicsValuesColorIntervals; } }
        public Color PortaitBackgroundDefaultColor { get { return m_portaitBackgroundDefaultColor; } }
        public Color PortraitImagesDefaultColor { get { return m_portraitImagesDefaultColor; } }
        public Color PortraitBackgroundLockedColor { get { return m_portraitBackgroundLockedColor; } }
        public Color PortraitImagesLockedColor { get { return m_portraitImagesLockedColor; } }
        public ColorIntervals CharacteristicsModifierColorIntervals { get { return m_characteristicsModifierColorIntervals; } }
        public ColorIntervals CharacteristicsAverageColorIntervals { get { return m_characteristicsAverageColorIntervals; } }
        public int SizeUnitTextId { get { return m_sizeUnitTextId; } }
        public int WeightUnitTextId { get { return m_weightUnitTextId; } }
        public int YearsTextId { get { return m_yearsTextId; } }
    }
}
