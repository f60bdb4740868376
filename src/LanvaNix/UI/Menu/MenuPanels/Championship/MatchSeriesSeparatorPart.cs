/*
 * Fills a championship series separator with the selected team's colour and logo and up to three
 * localized texts taken from per-type UI settings. A text id of -1 or lower clears the matching
 * text, and any of the three text components may be left unassigned.
 */
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Teams;
using UnityCustom.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.Menu.MenuPanels.Championship
{
    public class MatchSeriesSeparatorPart : MonoBehaviour
    {
        #region UI
        [SerializeField]
        [Header("UI")]
        private Image m_mainIcon = null;
        [SerializeField]
        private Image m_containerBackground = null;
        [SerializeField]
        private LocalizedUIText m_title = null;
        [SerializeField]
        private LocalizedUIText m_subtitle = null;
        [SerializeField]
        private LocalizedUIText m_desc = null;

        /// <summary>
        /// resourcesManager is optional; when it is null, the ResourcesManager singleton is used.
        /// </summary>
        public void Init(TeamConfig selectedTeamConfig, MatchSeriesSeparatorPartUISettings.SeparatorTypeUISettings uiSettings,
                         int seasonNumber, ResourcesManager resourcesManager = null)
        {
            if (resourcesManager == null)
            {
                resourcesManager = Singleton<ResourcesManager>.Instance;
            }

            m_containerBackground.color = selectedTeamConfig.MainTeamColor;
            // The logo sprite is looked up by the team's LogoSpriteId through the UI factory.
            m_mainIcon.sprite = resourcesManager.UiFactoryCenter.GetTeamLogo(selectedTeamConfig.LogoSpriteId);

            if (m_title != null)
            {
                // A negative id means the title has no text; for example, season 3 with a valid id
                // shows the localized title followed by " 3".
                if (uiSettings.TitleTextId > -1)
                {
                    m_title.RefreshText(uiSettings.TitleTextId);
                    m_title.AddText(" " + seasonNumber);
                }
                else
                {
                    // Clears the title instead of leaving the text from an earlier Init.
                    m_title.RefreshText(string.Empty, false);
                }
            }

            if (m_subtitle != null)
            {
                // The subtitle follows the same rule: a negative id clears it, and no season
                // number is appended.
                if (uiSettings.SubtitleTextId > -1)
                {
                    m_subtitle.RefreshText(uiSettings.SubtitleTextId);
                }
                else
                {
                    m_subtitle.RefreshText(string.Empty, false);
                }
            }

            if (m_desc != null)
            {
                // The description follows the same rule as the subtitle.
                if (uiSettings.DescTextId > -1)
                {
                    m_desc.RefreshText(uiSettings.DescTextId);
                }
                else
                {
                    m_desc.RefreshText(string.Empty, false);
                }
            }
        }
        #endregion
    }
}
