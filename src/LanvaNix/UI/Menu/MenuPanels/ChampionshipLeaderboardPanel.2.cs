/*
 * Menu panel listing the championship leaderboard, with back and home buttons that route through
 * MenuSceneManager.
 */
using LanvaNix.MenuManagement;
using LanvaNix.UI.Menu.MenuPanels.MatchStatistics;
using UnityCustom.CustomAnalytics;
using UnityCustom.CustomUI;
using UnityCustom.Sounds.UISounds;
using UnityEngine;

namespace LanvaNix.UI.Menu.MenuPanels
{
    public class ChampionshipLeaderboardPanel : BaseCanvas
    {
        [Header("Leaderboard UI")]
        [SerializeField]
        private ChampionshipLeaderboardPartsContainer m_leaderboardPartsContainer;

        /// <summary>
        /// Builds the leaderboard rows, then reports the screen view to analytics; call it before
        /// showing the panel.
        /// </summary>
        public void PrepareToDisplay()
        {
            m_leaderboardPartsContainer.CreateLeaderboardParts();

            AnalyticsManager.SendEvent("ChampionshipLeaderboardScreen");
        }

        #region UI BUTTONS

        /// <summary>
        /// Plays the OK or the error click sound according to whether the menu manager accepted the
        /// navigation; OnHomeClicked follows the same pattern.
        /// </summary>
        public void OnBackClicked()
        {
            bool success = Singleton<MenuSceneManager>.Instance.OnPanelBack();
            if (success)
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        public void OnHomeClicked()
        {
            bool success = Singleton<MenuSceneManager>.Instance.TryDisplayHomePanel();
            if (success)
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        #endregion
    }
}
