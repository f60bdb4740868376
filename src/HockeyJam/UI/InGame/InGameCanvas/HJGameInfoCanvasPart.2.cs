using LanvaNix.Gameplay;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;
using LanvaNix.UI.InGame.InGameCanvas;
using UnityEngine;
using UnityEngine.UI;

namespace HockeyJam.UI.InGame.InGameCanvas
{
    /// <summary>
    /// Class that manages the game info canvas part for the Hockey Jam project
    /// </summary>
    public class HJGameInfoCanvasPart : GameInfoCanvasPart
    {
        #region Attributes

        /// <summary>
        /// Indexed by team match id in OnMatchStarted, so it needs at least two entries: element 0
        /// for team 0 and element 1 for team 1.
        /// </summary>
        [SerializeField, Header("Teams logo")]
        private Image[] m_teamsLogo = null;


        [SerializeField, Header("Game period")]
        private Color m_inactivePeriodColor;
        [SerializeField] private Color m_activePeriodColor;
        /// <summary>
        /// One icon per period, indexed by period index. A period index at or past the array length
        /// leaves every icon in the inactive color.
        /// </summary>
        [SerializeField] private Image[] m_gamePeriodIcons = null;


        [SerializeField, Header("Shoots")]
        private Text m_shootsTeamA = null;
        [SerializeField] private Text m_shootsTeamB = null;

        #endregion //Attributes

        #region Events

        /// <summary>
        /// Called when a match is started
        /// </summary>
        /// <param name="gameManager">The reference to the GameManager</param>
        /// <param name="timePerPeriod">The total number of seconds per period. This number can change between periods (overtime for example).</param>
        public override void OnMatchStarted( GameManager gameManager, int timePerPeriod )
        {
            // The base class runs first, so its match setup is done before the logos are assigned.
            base.OnMatchStarted( gameManager, timePerPeriod );

            SportsUIFactoryCenter uiFactoryCenter = Singleton<ResourcesManager>.Instance.UiFactoryCenter;
            LanvaNix.GameConfiguration.GameMatchConfiguration matchConfig = gameManager.GameMatchConfig;

            // Exactly two teams are assumed. A logo array shorter than two throws an
            // IndexOutOfRangeException when the match starts.
            for( int i = 0; i < 2; ++i )
            {
                m_teamsLogo[i].sprite = uiFactoryCenter.GetTeamLogo( matchConfig.GetSelectedTeamConfigFromTeamMatchId( i ).TeamConfig.LogoSpriteId );
            }
        }

        #endregion //Events

        #region Methods

        /// <summary>
        /// Updates the game period panel in the UI.
        /// </summary>
        /// <param name="periodIdx">The index of the current period</param>
        protected override void UpdateGamePeriod( int periodIdx )
        {
            // Every icon is recolored on each call, so the previous active period goes back to the
            // inactive color. Only the icon whose index equals periodIdx is highlighted.
            for( int i = m_gamePeriodIcons.Length - 1; i > -1; --i )
            {
                if( i == periodIdx )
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
        /// Called when a shoot is performed in the blue zone or the red zone
        /// </summary>
        /// <param name="shootsTeamA">The number of shoot performed in the blue zone</param>
        /// <param name="shootsTeamB">The number of shoot performed in the red zone</param>
        public override void UpdateShootInBoundsPerformed( int shootsTeamA, int shootsTeamB )
        {
            // The counts come in as running totals and replace the text, so a repeated call with
            // the same values changes nothing.
            m_shootsTeamA.text = shootsTeamA.ToString();
            m_shootsTeamB.text = shootsTeamB.ToString();
        }

        #endregion //Methods
    }
}
