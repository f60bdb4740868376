/*
 * Fills the in-game info bar from match events. When a match starts, it runs the base handler and
 * then sets the two team logo images from the match configuration. Period changes recolor the
 * period icons so that only the current one stands out. Shot updates write each team's count as
 * text. The base class decides when each override is called.
 */
using LanvaNix.ResourcesManagement;
using LanvaNix.UI.InGame.InGameCanvas;
using UnityEngine;
using UnityEngine.UI;
using LanvaNix.Gameplay;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;
using LanvaNix.GameConfiguration;

namespace HockeyJam.UI.InGame.InGameCanvas
{
    /// <summary>
    /// Quick implementation of the game info canvas part to add ability to update game periods and shoots feedbacks.
    /// </summary>
    public class HJGameInfoCanvasPart : GameInfoCanvasPart
    {
        #region Serialized Fields
        /// <summary>
        /// Indexed by team match id, so it must hold at least two images: slot 0 shows team 0's
        /// logo and slot 1 shows team 1's.
        /// </summary>
        [Header("Teams logo")]
        [SerializeField]
        private Image[] m_teamsLogo = null;

        [SerializeField]
        [Header("Game period")]
        private Color m_inactivePeriodColor = new Color();
        [SerializeField]
        private Color m_activePeriodColor = new Color();
        [SerializeField]
        private Image[] m_gamePeriodIcons = null;

        [Header("Shoots")]
        [SerializeField]
        private Text m_shootsTeamA = null;
        [SerializeField]
        private Text m_shootsTeamB = null;
        #endregion

        public override void OnMatchStarted(GameManager gameManager, int timePerPeriod)
        {
            base.OnMatchStarted(gameManager, timePerPeriod);

            SportsUIFactoryCenter uiFactoryCenter = Singleton<ResourcesManager>.Instance.UiFactoryCenter;
            GameMatchConfiguration gameMatchConfig = gameManager.GameMatchConfig;
            for (int i=0; i < 2; ++i)
            {
                m_teamsLogo[i].sprite = uiFactoryCenter.GetTeamLogo(gameMatchConfig.GetSelectedTeamConfigFromTeamMatchId(i).TeamConfig.LogoSpriteId);
            }
        }

        protected override void UpdateGamePeriod(int periodIdx)
        {
            // Every icon is recolored on each call, so the previously active period returns to the
            // inactive color. For example, periodIdx 1 with three icons makes icon 1 active and
            // icons 0 and 2 inactive. An index outside the array leaves every icon inactive.
            for (int i = m_gamePeriodIcons.Length - 1; i > -1 ; --i)
            {
                if (i == periodIdx)
                {
                    m_gamePeriodIcons[i].color = m_activePeriodColor;
                }
                else
                {
                    m_gamePeriodIcons[i].color = m_inactivePeriodColor;
                }
            }
        }

        /// <summary>
        /// The values are shown exactly as passed, so callers supply the counts to display rather
        /// than increments.
        /// </summary>
        public override void UpdateShootInBoundsPerformed(int shootsTeamA, int shootsTeamB)
        {
            m_shootsTeamA.text = shootsTeamA.ToString();
            m_shootsTeamB.text = shootsTeamB.ToString();
        }
    }
}
