/*
 * Shows a series record as victory and defeat counts, each followed by a localized letter and
 * tinted with colors from the settings asset.
 */
using UnityCustom.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.Menu.MenuPanels.CommonParts.MatchResultsUI
{
    public class MatchSeriesResultsUIPart : MonoBehaviour
    {
        [Header("UI")]
        [SerializeField]
        private Text m_victoriesText;
        [SerializeField]
        private Text m_defeatsText;

        [Header("Settings")]
        [SerializeField]
        private MatchSeriesResultsUISettings m_matchSeriesResultsUiSettings;

        /// <summary>
        /// Applies only the colors; the text is set by UpdateUi.
        /// </summary>
        public void Init()
        {
            m_victoriesText.color = m_matchSeriesResultsUiSettings.VictoryColor;
            m_defeatsText.color = m_matchSeriesResultsUiSettings.DefeatColor;
        }

        public void UpdateUi(int victories, int defeats)
        {
            LocalizationManager localizationManager = LocalizationManager.Instance;
            // The count is joined to the letter string with no separator; for example, 3 victories
            // give "3" followed directly by the victory letter.
            m_victoriesText.text = victories + localizationManager.GetString(m_matchSeriesResultsUiSettings.VictoryLetterTextId);
            m_defeatsText.text = defeats + localizationManager.GetString(m_matchSeriesResultsUiSettings.DefeatLetterTextId);
        }
    }
}
