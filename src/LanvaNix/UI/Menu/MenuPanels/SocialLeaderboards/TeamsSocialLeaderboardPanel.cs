/*
 * Ranks teams by fan points and marks the player's saved team. Each PrepareToDisplay asks
 * GlobalManager to fetch the teams leaderboard, and the callback rebuilds the rows from PlayFab's
 * cached sorted data. Rows are matched to teams by group id, so existing rows are updated in place
 * and then reordered by DisplayPart. The saved team also picks the highlighted row, the shared
 * entry and the icon at the top.
 */
using LanvaNix.BackendServices.PlayfabServices;
using LanvaNix.DatabaseManagement;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;
using LanvaNix.ResourcesManagement.Teams;
using UnityCustom.BackendServices.PlayfabServices;
using UnityCustom.Sounds.UISounds;
using UnityCustom.Localization;
using UnityCustom.Social.SocialNetworks;
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.Menu.MenuPanels.SocialLeaderboards
{
    public class TeamsSocialLeaderboardPanel : ISocialLeaderboardPanel
    {
        [Header("Team leaderboard")]
        [SerializeField] private Image m_selectedTeamIcon = default;
        public override void PrepareToDisplay()
        {
            // A null list marks the first display, so this check must run before
            // base.PrepareToDisplay creates it.
            if (m_displayedParts == null)
            {
                OnFirstDisplay();
            }

            base.PrepareToDisplay();
            
            GlobalManager globalManager = GlobalManager.Instance;

            // The loading popup is shown only when a fetch was started, and OnLeaderboardFetched
            // hides it.
            if (globalManager.RefreshTeamsLeaderboard(OnLeaderboardFetched))
            {
                globalManager.TryDisplayLoadingPopup();
            }

            UnityCustom.CustomAnalytics.AnalyticsManager.SendEvent("TeamSocialScreen");
        }
        
        /// <summary>
        /// The icon is set only once, from the team saved at first display.
        /// </summary>
        private void OnFirstDisplay()
        {
            int teamId = (UnityCustom.Saves.IGameSavesManager.Instance as Saves.GameSavesManager).GetSelectedTeamId();
            
            TeamConfig teamConfig = GlobalManager.Instance.TeamDatabaseManager.GetTeamConfig(teamId);

            m_selectedTeamIcon.sprite = ResourcesManager.Instance.UiFactoryCenter.GetTeamLogo(teamConfig.LogoSpriteId);
        }

        /// <summary>
        /// Ignores success and data and rebuilds from whatever is cached.
        /// </summary>
        private void OnLeaderboardFetched(bool success, object data)
        {
            GlobalManager.Instance.TryHideLoadingPopup();
            
            RefreshLeaderboard();
        }
      
        private void RefreshLeaderboard()
        {
            SportsPlayfabManager playfabManager = PlayfabManager.Instance as SportsPlayfabManager;
            TeamsSocialLeaderboardDataContainer teamsLeaderboardDataContainer = playfabManager.TeamsLeaderboardDataContainer;
          
            int teamLeaderboardDataCnt = teamsLeaderboardDataContainer.SortedTeamsData.Length;
            
            SportsUIFactoryCenter uiFactoryCenter = ResourcesManager.Instance.UiFactoryCenter;

            TeamsDatabaseManager teamsDatabaseManager = GlobalManager.Instance.TeamDatabaseManager;

            LocalizationManager localizationManager = UnityCustom.Localization.LocalizationManager.Instance;

            string teamMemberName = localizationManager.GetString(m_uiSettings.TeamMemberNameId);

            int selectedTeamId = (UnityCustom.Saves.IGameSavesManager.Instance as Saves.GameSavesManager).GetSelectedTeamId();
            
            TeamConfig teamConfig = teamsDatabaseManager.GetTeamConfig(selectedTeamId);

            // With no position for the saved team, the rows and the position line are left
            // untouched and only the share button is hidden.
            if (teamsLeaderboardDataContainer.LastSelectedTeamPosition < 0)
            {
                DisplayShareButtons(false);
                return;
            }
            
            for (int i = 0; i < teamLeaderboardDataCnt; i++)
            {
                TeamSocialLeaderboardData teamData = teamsLeaderboardDataContainer.SortedTeamsData[i];
               
                // Looks the row up by group id among displayed rows first, so refreshes update the
                // same object.
                TeamSocialLeaderboardPart part = GetTeamPart(teamData.TeamId);

                if (part == null)
                {
                    part = CreateSocialLeaderboardPart() as TeamSocialLeaderboardPart;
                }

                // The loop index is the zero-based rank, so the first team in the sorted array is
                // shown as 1st.
                part.Init(teamData, i, teamsDatabaseManager, uiFactoryCenter, localizationManager, teamMemberName);

                // The saved team is matched by group id, not by numeric id.
                part.SetBackgroundColor(teamData.TeamId == teamConfig.PlayfabTeamGroupId, m_uiSettings);

                // Each row is moved to the end in sorted order, which reorders reused rows to the
                // new ranking.
                DisplayPart(part);
            }
          
            UpdateLederboardData(teamsLeaderboardDataContainer.LastSelectedTeamPosition, 
                teamsLeaderboardDataContainer.GetTeamsCnt());
            
            DisplayShareButtons(true);
        }

        /// <summary>
        /// Searches only displayed rows. The cast assumes every displayed row is a team row.
        /// </summary>
        private TeamSocialLeaderboardPart GetTeamPart(string teamGroupId)
        {
            for (int i = m_displayedParts.Count - 1; i > -1; i--)
            {
                TeamSocialLeaderboardPart part = m_displayedParts[i] as TeamSocialLeaderboardPart;

                if (part.TeamConfig.PlayfabTeamGroupId == teamGroupId)
                {
                    return part;
                }
            }

            return null;
        }

        /// <summary>
        /// Shares the saved team's position on the fan points board. The loading popup is shown
        /// only when the share starts.
        /// </summary>
        public override void OnShareButtonClicked()
        {
            GlobalManager globalManager = GlobalManager.Instance;
            SportsSocialNetworksManager socialNetworksManager = globalManager.SocialNetworksManager;
            
            TeamsDatabaseManager teamsDatabaseManager = globalManager.TeamDatabaseManager;
            
            SportsPlayfabManager playfabManager = PlayfabManager.Instance as SportsPlayfabManager;
            int selectedTeamId = (UnityCustom.Saves.IGameSavesManager.Instance as Saves.GameSavesManager).GetSelectedTeamId();
            TeamConfig teamConfig = teamsDatabaseManager.GetTeamConfig(selectedTeamId);
            
            if (socialNetworksManager.TryShareTeamsPointsLeaderboard(
               playfabManager.TeamsLeaderboardDataContainer.LastSelectedTeamPosition,
               teamConfig, OnShareCompleted))
            {
                globalManager.TryDisplayLoadingPopup();
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
               UISoundPlayer.PlayClickSoundError();
            }
        }

        /// <summary>
        /// Closes the popup opened on share, whatever the result.
        /// </summary>
        private void OnShareCompleted(bool success, object data)
        {
            GlobalManager.Instance.TryHideLoadingPopup();
        }
    }
}
