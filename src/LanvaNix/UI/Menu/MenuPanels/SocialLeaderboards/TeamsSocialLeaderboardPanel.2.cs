/*
 * Shows teams ranked by fan points, highlighting the player's saved team and showing that team's
 * icon. Each display asks GlobalManager to fetch the teams leaderboard, showing a loading popup
 * when a fetch starts, and the callback redraws rows from the container cached on
 * SportsPlayfabManager. Rows are not pooled: one row per team is created once and then found again
 * by team group id, so later redraws only update and reorder existing rows.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityCustom.BackendServices.PlayfabServices;
using UnityCustom.CustomAnalytics;
using UnityCustom.Localization;
using UnityCustom.Social.SocialNetworks;
using UnityCustom.Sounds.UISounds;

using LanvaNix.BackendServices.PlayfabServices;
using LanvaNix.MenuManagement;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.DatabaseManagement;
using LanvaNix.Saves;

namespace LanvaNix.UI.Menu.MenuPanels.SocialLeaderboards
{
	public class TeamsSocialLeaderboardPanel : ISocialLeaderboardPanel
	{
		[SerializeField]
		[Header("Team leaderboard")]
		private Image m_selectedTeamIcon;

		/// <summary>
		/// m_displayedParts is still null only before the base call creates it, so OnFirstDisplay
		/// runs once.
		/// </summary>
		public override void PrepareToDisplay()
		{
			if (m_displayedParts == null) OnFirstDisplay();
			base.PrepareToDisplay();

			GlobalManager gManager = GlobalManager.Instance;
			// The loading popup is shown only when a fetch was started; the analytics event is
			// sent on every display.
			if (gManager.RefreshTeamsLeaderboard(OnLeaderboardFetched))
			{
				gManager.TryDisplayLoadingPopup();
			}

			AnalyticsManager.SendEvent("TeamSocialScreen");
		}

		/// <summary>
		/// The team icon is set only here, from the team saved as selected at first display.
		/// </summary>
		private void OnFirstDisplay()
		{
			GameSavesManager saveManager 	= GameSavesManager.Instance as GameSavesManager;
			int selectedTeamId				= saveManager.GetSelectedTeamId();

			TeamConfig selectedTeamConfig	= GlobalManager.Instance.TeamDatabaseManager.GetTeamConfig(selectedTeamId);
			m_selectedTeamIcon.sprite = ResourcesManager.Instance.UiFactoryCenter.GetTeamLogo(selectedTeamConfig.LogoSpriteId);
		}

		/// <summary>
		/// The success flag is ignored; the rows are redrawn from the cached container.
		/// </summary>
		private void OnLeaderboardFetched(bool success, System.Object data)
		{
			GlobalManager.Instance.TryHideLoadingPopup();
			RefreshLeaderboard();
		}

		private void RefreshLeaderboard()
		{
			SportsPlayfabManager playfabManager					= PlayfabManager.Instance as SportsPlayfabManager;
			TeamsSocialLeaderboardDataContainer leaderboardData = playfabManager.TeamsLeaderboardDataContainer;

			int teamsCnt = leaderboardData.SortedTeamsData.Length;

			SportsUIFactoryCenter uiFactoryCenter	= ResourcesManager.Instance.UiFactoryCenter;
			TeamsDatabaseManager teamsDatabaseManager				= GlobalManager.Instance.TeamDatabaseManager;
			LocalizationManager localizationManager					= LocalizationManager.Instance;

			string teamsNumberText = localizationManager.GetString(m_uiSettings.TeamMemberNameId);

			GameSavesManager saveManager 	= GameSavesManager.Instance as GameSavesManager;
			int selectedTeamId				= saveManager.GetSelectedTeamId();
			TeamConfig selectedTeamConfig	= teamsDatabaseManager.GetTeamConfig(selectedTeamId);

			// With no known position for the selected team, the share buttons are hidden and the
			// method returns before building rows or updating the position text, so earlier rows
			// stay as they were.
			if (leaderboardData.LastSelectedTeamPosition < 0)
			{
				DisplayShareButtons(false);
				return;
			}

			for (int i = 0; i < teamsCnt; i++)
			{
				TeamSocialLeaderboardData teamSocialLeaderboardData = leaderboardData.SortedTeamsData[i];
				// Reuses the row already built for this team, if any; only teams seen for the
				// first time create new rows.
				TeamSocialLeaderboardPart teamSocialLeaderboardPart = GetTeamPart(teamSocialLeaderboardData.TeamId);

				if (teamSocialLeaderboardPart == null)
				{
					teamSocialLeaderboardPart = CreateSocialLeaderboardPart() as TeamSocialLeaderboardPart;
                }

                // The loop index is passed as the position, so the first sorted team gets 0.
                teamSocialLeaderboardPart.Init(teamSocialLeaderboardData, i, teamsDatabaseManager, uiFactoryCenter, localizationManager, teamsNumberText);
				// Highlights the row whose group id matches the saved team's PlayfabTeamGroupId.
				teamSocialLeaderboardPart.SetBackgroundColor(teamSocialLeaderboardData.TeamId == selectedTeamConfig.PlayfabTeamGroupId, m_uiSettings);
				// Moving each row to the last sibling in loop order makes the on-screen order
				// follow SortedTeamsData.
				DisplayPart(teamSocialLeaderboardPart);
			}

			UpdateLederboardData(leaderboardData.LastSelectedTeamPosition, leaderboardData.GetTeamsCnt());
			DisplayShareButtons(true);
		}

		/// <summary>
		/// Searches displayed rows by group id; it casts every displayed part as a
		/// TeamSocialLeaderboardPart.
		/// </summary>
		private TeamSocialLeaderboardPart GetTeamPart(string teamGroupId)
		{
			for (int j = m_displayedParts.Count - 1; j > -1; j--)
			{
				TeamSocialLeaderboardPart teamSocialLeaderboardPart = m_displayedParts[j] as TeamSocialLeaderboardPart;
				if (teamSocialLeaderboardPart.TeamConfig.PlayfabTeamGroupId == teamGroupId)
				{
					return teamSocialLeaderboardPart;
				}
			}

			return null;
		}

		public override void OnShareButtonClicked()
		{
			GlobalManager gManager						= GlobalManager.Instance;
			SportsSocialNetworksManager socialManager	= gManager.SocialNetworksManager;

			TeamsDatabaseManager teamsManager	= gManager.TeamDatabaseManager;

			SportsPlayfabManager playfabManager	= PlayfabManager.Instance as SportsPlayfabManager;
			GameSavesManager saveManager		= GameSavesManager.Instance as GameSavesManager;
			int selectedTeamIdOnSave			= saveManager.GetSelectedTeamId();
			TeamConfig selectedTeamConfig		= teamsManager.GetTeamConfig(selectedTeamIdOnSave);

			// Shares the saved team's position taken from the cached container; the loading popup
			// and ok sound follow only a started share.
			if(socialManager.TryShareTeamsPointsLeaderboard(playfabManager.TeamsLeaderboardDataContainer.LastSelectedTeamPosition, selectedTeamConfig, OnShareCompleted))
			{
				gManager.TryDisplayLoadingPopup();

				UISoundPlayer.PlayClickSoundOk();
			}
			else
			{
				UISoundPlayer.PlayClickSoundError();
			}
		}

		/// <summary>
		/// Hides the loading popup whatever the share result.
		/// </summary>
		private void OnShareCompleted(bool success, System.Object data)
		{
			GlobalManager gManager = GlobalManager.Instance;
			gManager.TryHideLoadingPopup();
		}
	}
}
