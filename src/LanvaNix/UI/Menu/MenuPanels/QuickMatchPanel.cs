/*
 * Quick match panel that extends MatchupPanel with a browser of opponent teams. PrepareForDisplay
 * builds the championship team selection for the saved team and picks the default game mode. On
 * the first display it also prepares a match and fills the browser with the championship teams,
 * preselecting a random opponent. Picking a team in the browser prepares the quick match against
 * it and refreshes the matchup team parts.
 */
using System;
using UnityCustom.CustomAnalytics;
using UnityCustom.CustomUI;
using UnityCustom.Saves;
using UnityCustom.Sounds.UISounds;
using LanvaNix.DatabaseManagement;
using LanvaNix.MenuManagement;
using LanvaNix.ResourcesManagement.Characters;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.Saves;
using LanvaNix.UI.Menu.MenuPanels.TeamsInspection;
using UnityEngine.UI;
using UnityEngine;

namespace LanvaNix.UI.Menu.MenuPanels 
{
    public class QuickMatchPanel : MatchupPanel 
    {
    #region Fields
        [Header("Opponent teams")]
        [SerializeField] private TeamsBrowserPart m_teamsBrowserPart = null;
    #endregion

    #region UI
        public override void PrepareForDisplay() 
        {
            GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
            int selectedTeamId = gameSavesManager.GetSelectedTeamId();

            Singleton<GlobalManager>.Instance.GameModesManager.GenerateChampionshipTeamsSelection(selectedTeamId, false, true, true);
            Singleton<GlobalManager>.Instance.GameModesManager.OnDefaultGameModeChosen();
            // Browser parts are created once; this check and the one after the base call both see
            // the same state, because InitTeamBrowser only runs after base.PrepareForDisplay.
            if (!m_teamsBrowserPart.WereTeamsPartsCreated()) 
            {
                // On first display a match is prepared before base.PrepareForDisplay runs; later
                // displays keep the match set by OnTeamSelected.
                Singleton<GlobalManager>.Instance.GameModesManager.PrepareQuickMatch(gameSavesManager.GetSelectedTeamId(), selectedTeamId);
            }

            base.PrepareForDisplay();

            if (!m_teamsBrowserPart.WereTeamsPartsCreated()) 
            {
                InitTeamBrowser();
            }

            AnalyticsManager.SendEvent("QuickMatchScreen");
        }

    #region Team browser
        /// <summary>
        /// The selection callback is hooked after the parts are created and before the random
        /// preselection.
        /// </summary>
        private void InitTeamBrowser() 
        {
            GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
            TeamsDatabaseManager teamsDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
            TeamConfig[] teamConfigs = teamsDatabaseManager.GetChampionshipTeams(teamsDatabaseManager.GetTeamConfig(gameSavesManager.GetSelectedTeamId()));
            m_teamsBrowserPart.CreateTeamParts(teamConfigs);
            m_teamsBrowserPart.OnSelectedTeamConfigChanged = OnTeamSelected;
            // Random.Range with int bounds excludes the upper bound, so the index runs from 0 to
            // Length - 1; the array needs at least one team.
            m_teamsBrowserPart.SelectTeamPart(teamConfigs[UnityEngine.Random.Range(0, teamConfigs.Length)], true);
        }

        /// <summary>
        /// Prepares the match of the saved team against the chosen one, then rebuilds the team
        /// parts through the base class.
        /// </summary>
        private void OnTeamSelected(TeamConfig selectedTeamConfig)
        {
            GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
            Singleton<GlobalManager>.Instance.GameModesManager.PrepareQuickMatch(gameSavesManager.GetSelectedTeamId(), selectedTeamConfig.TeamId);
            CreateOrRefreshTeamParts(1, GetPlayingCharactersCnt(), true, null);

            UISoundPlayer.PlayClickSoundOk();
        }
        #endregion
    #endregion
    }
}
