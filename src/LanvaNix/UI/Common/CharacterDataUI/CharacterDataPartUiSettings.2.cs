/*
 * Holds the editor-set look of a character card: color intervals for characteristic values, for
 * the average and for stamina modifiers, portrait tints for unlocked and locked characters, and
 * localized text ids for the unit labels. CharacterDataPart reads them through read-only
 * properties, and nothing here changes them at runtime.
 */
using UnityCustom.Core.Colors;
using UnityCustom.Localization;
using UnityEngine;

namespace LanvaNix.UI.Common.CharacterDataUI
{ 
    [CreateAssetMenu(fileName = "characterDataPartUiSettings", menuName = "LanvaNix/UI/Common/Character Data UI/Character Data Part Ui Settings")]
    public class CharacterDataPartUiSettings : ScriptableObject
    {
        #region serialized fields

        /// <summary>
        /// RefreshCharacteristics passes the value intervals to each characteristic part, and the
        /// average intervals color the average background.
        /// </summary>
        [Header("Characteristics"), SerializeField]
        private ColorIntervals m_characteristicsValuesColorIntervals;
        [SerializeField] private ColorIntervals m_characteristicsAverageColorIntervals;

        /// <summary>
        /// Looked up with the character's current stamina in UpdateStaminaBar, not with a
        /// characteristic value.
        /// </summary>
        [SerializeField, Header("Characteristic modifiers")]
        private ColorIntervals m_characteristicsModifierColorIntervals;

        /// <summary>
        /// The default pair is applied on unlock, and the locked pair replaces it on the portrait
        /// and the flag while the character is locked.
        /// </summary>
        [Header("Portrait")]
        [SerializeField] private Color m_portaitBackgroundDefaultColor;
        [SerializeField] private Color m_portraitImagesDefaultColor;

        [Header("Locked player"), SerializeField]
        private Color m_portraitBackgroundLockedColor;
        [SerializeField] private Color m_portraitImagesLockedColor;
        
        /// <summary>
        /// Localization ids: the size unit goes between the two parts of the height, while weight
        /// and years follow their number after a space.
        /// </summary>
        [Header("Characters description")]
        [StringID, SerializeField] private int m_sizeUnitTextId;
        [StringID, SerializeField] private int m_weightUnitTextId;
        [StringID, SerializeField] private int m_yearsTextId;

        #endregion
               
        #region properties

        public ColorIntervals CharacteristicsValuesColorIntervals
        {
            get { return m_characteristicsValuesColorIntervals; }
        }

        public Color PortaitBackgroundDefaultColor
        {
            get { return m_portaitBackgroundDefaultColor; }
        }

        public Color PortraitImagesDefaultColor
        {
            get { return m_portraitImagesDefaultColor; }
        }

        public Color PortraitBackgroundLockedColor
        {
            get { return m_portraitBackgroundLockedColor; }
        }

        public Color PortraitImagesLockedColor
        {
            get { return m_portraitImagesLockedColor; }
        }

        public ColorIntervals CharacteristicsModifierColorIntervals
        {
            get { return m_characteristicsModifierColorIntervals; }
        }

        public ColorIntervals CharacteristicsAverageColorIntervals
        {
            get { return m_characteristicsAverageColorIntervals; }
        }
    
        public int SizeUnitTextId
        {
            get { return m_sizeUnitTextId; }
        }

        public int WeightUnitTextId
        {
            get { return m_weightUnitTextId; }
        }

        public int YearsTextId
        {
            get { return m_yearsTextId; }
        }
        #endregion

    }
}
