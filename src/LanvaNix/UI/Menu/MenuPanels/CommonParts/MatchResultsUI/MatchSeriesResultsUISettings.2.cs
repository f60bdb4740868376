/*
 * Inspector asset holding the localized letter ids and the colors for the victory and defeat
 * counters of MatchSeriesResultsUIPart.
 */
using LanvaNix.GameManagement.Championships;
using UnityCustom.Localization;
using UnityEngine;

namespace LanvaNix.UI.Menu.MenuPanels.CommonParts.MatchResultsUI
{
    [CreateAssetMenu(fileName = "MatchResultsUISettings", menuName = "LanvaNix/UI/Common Parts/Result parts/Match results UI settings")]
    public class MatchSeriesResultsUISettings : ScriptableObject
    {
        /// <summary>
        /// Id resolved through LocalizationManager.GetString and appended to the victory count.
        /// </summary>
        [SerializeField]
        [StringID]
        private int m_victoryLetterTextID;
        /// <summary>
        /// Applied to the victories text in Init.
        /// </summary>
        [SerializeField]
        private Color m_victoryColor;
        /// <summary>
        /// Letter id appended to the defeat count; the defeat color below is applied in Init.
        /// </summary>
        [SerializeField]
        [StringID]
        private int m_defeatLetterTextID;
        [SerializeField]
        private Color m_defeatColor;

        public int VictoryLetterTextId
        {
            get
            {
                return m_victoryLetterTextID;
            }
        }

        public Color VictoryColor
        {
            get
            {
                return m_victoryColor;
            }
        }

        public int DefeatLetterTextId
        {
            get
            {
                return m_defeatLetterTextID;
            }
        }

        public Color DefeatColor
        {
            get
            {
                return m_defeatColor;
            }
        }
    }
}
