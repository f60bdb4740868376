/*
 * Shows the characters leaderboard either globally or for one team, chosen through a team browser.
 * Selecting a team stores its id, asks GlobalManager to fetch that team's characters leaderboard,
 * and shows a loading popup while the request runs. The fetch callback redraws rows from the data
 * cached on SportsPlayfabManager. Rows are pooled: each redraw moves every displayed row to a
 * hidden stack, then pops rows back or instantiates new ones. The same stored team id drives the
 * titles, the player's position text, the share buttons and the platform leaderboard buttons.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using UnityCustom.BackendServices.PlayfabServices;
using UnityCustom.CustomAnalytics;
using UnityCustom.CustomUtils;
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
using UnityCustom.Popups;
using LanvaNix.UI.Menu.MenuPanels.TeamsInspection;

namespace LanvaNix.UI.Menu.MenuPanels.SocialLeaderboards
{
	public class CharactersSocialLeaderboardPanel : ISocialLeaderboardPanel
	{
		[SerializeField]
		[Header("Characters leaderboard", order = 0)]
		[Header("Title", order = 1)]
		private UnityCustom.Localization.LocalizedUIText m_title;

		[SerializeField]
		private UnityCustom.Localization.LocalizedUIText m_leaderboardType;

		[SerializeField]
		[Header("Team selection")]
		private TeamsBrowserPart m_teamBrowserPart;

		/// <summary>
		/// Parent that holds pooled rows while they are hidden, so they stay out of the visible
		/// list.
		/// </summary>
		[SerializeField]
		[Header("Parts")]
		private Transform m_hiddenPartsParent;

		[SerializeField]
		[Header("Social networks")]
		private GameObject m_socialNetworksButtonsParent;

		/// <summary>
		/// Created on the first PrepareToDisplay call; until then its null value also marks the
		/// first display.
		/// </summary>
		[NonSerialized]
		private Stack<ISocialLeaderboardPart> m_hiddenParts;

		/// <summary>
		/// Starts at int.MinValue so the first PrepareToDisplay call with any real team id counts
		/// as a change and triggers a fetch.
		/// </summary>
		[NonSerialized]
		private int m_teamLeaderboardId = int.MinValue;

		//---------------------------------------------------------------------
		//	Public methods
		//---------------------------------------------------------------------
		public void PrepareToDisplay(int teamId)
		{
			// The base call creates m_displayedParts, which HideAllParts and DisplayPart need
			// before any fetch returns.
			PrepareToDisplay();

			// The team browser is wired only once, on the first display, before the hidden-part
			// stack exists.
			if (m_hiddenParts == null) OnFirstDisplay();
			if (m_hiddenParts == null) m_hiddenParts = new Stack<ISocialLeaderboardPart>();

			// Analytics are sent only when the id actually changed. A negative id sends the global
			// event name; otherwise the id is appended, so team 7 sends the team event name
			// followed by 7.
			if (OnTeamIdChanged(teamId, true))
			{
				if (teamId < 0) AnalyticsManager.SendEvent("IndividualGlobalSocialLeaderboardScreen");
				else			AnalyticsManager.SendEvent("IndividualTeamSocialLeaderboardScreen" + teamId);
			}
		}

		private void OnFirstDisplay()
		{
			m_teamBrowserPart.CreateTeamParts();
			m_teamBrowserPart.OnSelectedTeamConfigChanged = OnTeamSelectionClicked;
		}

		/// <summary>
		/// Rebuilds every row from the given container; called after each fetch completes.
		/// </summary>
		private void RefreshLeaderboard(CharacterSocialLeaderboardDataContainer charactersLeaderboardDataContainer)
		{
			HideAllParts();

			int charactersLeaderboardDataCnt	= charactersLeaderboardDataContainer.CharactersLeaderboardData.Count;

			SportsUIFactoryCenter uiFactoryCenter 	= ResourcesManager.Instance.UiFactoryCenter;
			TeamsDatabaseManager teamsDatabaseManager 				= GlobalManager.Instance.TeamDatabaseManager;
			LocalizationManager localizationManager 				= LocalizationManager.Instance;

			TeamConfig teamLeaderboardConfig	= teamsDatabaseManager.GetTeamConfig(m_teamLeaderboardId, true);
			// A team config with an empty or null PlayfabTeamGroupId is treated as the global
			// leaderboard.
			bool isGlobalLeaderboard			= string.IsNullOrEmpty(teamLeaderboardConfig.PlayfabTeamGroupId);

			SportsPlayfabManager playfabManager	= PlayfabManager.Instance as SportsPlayfabManager;

			int positionOnLeaderboard = -1;
			// The position is read from the cached data under the team's group id when the stored
			// id is above zero, and under the empty-string key otherwise.
			if (m_teamLeaderboardId > 0)	positionOnLeaderboard = playfabManager.GetCharactersLeaderboardData(teamLeaderboardConfig.PlayfabTeamGroupId).LastCharacterPosition;
			else							positionOnLeaderboard = playfabManager.GetCharactersLeaderboardData(string.Empty).LastCharacterPosition;
			// The global board always counts as the player's own; a team board counts only when
			// its TeamId equals the team saved as selected.
			bool isCurrentSelectedTeam = isGlobalLeaderboard;

			if (!isGlobalLeaderboard)
			{
				GameSavesManager saveManager 	= GameSavesManager.Instance as GameSavesManager;
				int selectedTeamId				= saveManager.GetSelectedTeamId();
				if (teamLeaderboardConfig.TeamId == selectedTeamId)
				{
					isCurrentSelectedTeam = true;
				}
			}

			for (int i = 0; i < charactersLeaderboardDataCnt; i++)
			{
				CharacterSocialLeaderboardData characterSocialLeaderboardData = charactersLeaderboardDataContainer.CharactersLeaderboardData[i];
				if(!characterSocialLeaderboardData.IsDataValid())
				{
					continue;
				}

				// On a team board, entries whose CharacterType is not this team's group id are
				// skipped, so only that team's characters get rows.
				if (!isGlobalLeaderboard && characterSocialLeaderboardData.LeaderboardEntry.CharacterType != teamLeaderboardConfig.PlayfabTeamGroupId)
				{
					continue;
				}

				// A pooled row is reused when one is available; otherwise a new one is
				// instantiated from the prefab.
				CharacterSocialLeaderboardPart characterSocialLeaderboardPart = GetFreeHiddenPart();
                if (characterSocialLeaderboardPart == null)
                {
                    characterSocialLeaderboardPart = CreateSocialLeaderboardPart() as CharacterSocialLeaderboardPart;
                }

                characterSocialLeaderboardPart.Init(characterSocialLeaderboardData, teamsDatabaseManager, uiFactoryCenter, localizationManager);
				characterSocialLeaderboardPart.Display();
				// Highlights the player's own row; for example, with a last character position of
				// 5, the entry whose Position is 4 is highlighted.
				characterSocialLeaderboardPart.SetBackgroundColor(positionOnLeaderboard == characterSocialLeaderboardData.LeaderboardEntry.Position + 1, m_uiSettings);
				// DisplayPart moves each row to the last sibling, so rows appear in container
				// order.
				DisplayPart(characterSocialLeaderboardPart);
			}

			//Show/hide sharing buttons
			if (positionOnLeaderboard < 0 && isCurrentSelectedTeam) DisplayShareButtons(false);
			else															   DisplayShareButtons(isCurrentSelectedTeam);

			// The position and total are shown only for the player's own board. The total comes
			// from the members count for the team's group id, so the global board looks it up with
			// the empty group id.
			if (isCurrentSelectedTeam)
			{
				SportsPlayfabManager playfabSportsManager = PlayfabManager.Instance as SportsPlayfabManager;
				UpdateLederboardData(charactersLeaderboardDataContainer.LastCharacterPosition, playfabSportsManager.TeamsLeaderboardDataContainer.GetMembersCnt(teamLeaderboardConfig.PlayfabTeamGroupId));
			}
			else
			{
				HideLeaderboardData();
			}
		}

		/// <summary>
		/// Walks the displayed rows from last to first, so the first row is pushed last and is
		/// popped first on the next redraw, reusing rows in the same order.
		/// </summary>
		private void HideAllParts()
		{
			for (int i = m_displayedParts.Count - 1; i > -1; i--)
			{
				ISocialLeaderboardPart tournamentsSocialLeaderboardPart = m_displayedParts[i];
				m_hiddenParts.Push(tournamentsSocialLeaderboardPart);
				// Passing false keeps each row's local transform when it moves under the hidden
				// parent.
				tournamentsSocialLeaderboardPart.transform.SetParent(m_hiddenPartsParent, false);
				tournamentsSocialLeaderboardPart.Hide();
			}

			m_displayedParts.Clear();
		}

		private CharacterSocialLeaderboardPart GetFreeHiddenPart()
		{
			// Returns null when the pool is empty, and also when the popped part is not a
			// CharacterSocialLeaderboardPart; either way the caller instantiates a new row.
			if (m_hiddenParts.Count == 0) return null;
			return m_hiddenParts.Pop() as CharacterSocialLeaderboardPart;
		}

		/// <summary>
		/// Returns false and does nothing when the id is unchanged. When called while displaying,
		/// it also selects the team in the browser and goes through the click handler, which plays
		/// the click sound.
		/// </summary>
		public bool OnTeamIdChanged(int teamId, bool onDisplay = false)
		{
			if (teamId == m_teamLeaderboardId) return false;

			TeamsDatabaseManager teamsDatabaseManager = GlobalManager.Instance.TeamDatabaseManager;

			m_teamLeaderboardId 		= teamId;
			TeamConfig selectedTeamConfig	= teamsDatabaseManager.GetTeamConfig(m_teamLeaderboardId, true);

			if (onDisplay)
			{
				m_teamBrowserPart.SelectTeamPart(selectedTeamConfig, false);
				OnTeamSelectionClicked(selectedTeamConfig);
			}
			else
			{
				OnTeamSelectionChanged(selectedTeamConfig);
			}
			return true;
		}

		private void OnTeamSelectionClicked(TeamConfig selectedTeamConfig)
		{
			UISoundPlayer.PlayClickSoundOk();

			OnTeamSelectionChanged(selectedTeamConfig);
		}

		/// <summary>
		/// The stored id is overwritten with the config's TeamId, so it follows whatever config the
		/// browser or the lookup returned.
		/// </summary>
		private void OnTeamSelectionChanged(TeamConfig selectedTeamConfig)
		{
			m_teamLeaderboardId				= selectedTeamConfig.TeamId;

			GlobalManager gManager = GlobalManager.Instance;
			// The loading popup is shown only when GlobalManager reports that a refresh was
			// started; OnCharacterLeaderboardFetched hides it.
			if (gManager.RefreshCharactersLeaderboard(selectedTeamConfig.PlayfabTeamGroupId, OnCharacterLeaderboardFetched))
			{
				gManager.TryDisplayLoadingPopup();
			}

			//Localization
			if (m_teamLeaderboardId < 0)
			{
				m_title.RefreshText(m_uiSettings.CharacterLeaderboardTitleId);
				m_leaderboardType.RefreshText(m_uiSettings.CharacterLeaderboardTypeId);
			}
			else
			{
				m_title.RefreshText(m_uiSettings.CharacterTeamLeaderboardTitleId);
				m_leaderboardType.RefreshText(m_uiSettings.CharacterTeamLeaderboardTypeId);
			}
		}

		/// <summary>
		/// The success flag and data are not read; the rows are redrawn from the cached data for
		/// the current team's group id.
		/// </summary>
		private void OnCharacterLeaderboardFetched(bool success, System.Object data)
		{
			GlobalManager gManager = GlobalManager.Instance;
			gManager.TryHideLoadingPopup();

			SportsPlayfabManager playfabManager	= PlayfabManager.Instance as SportsPlayfabManager;
			TeamsDatabaseManager teamsDatabaseManager = gManager.TeamDatabaseManager;

			RefreshLeaderboard(playfabManager.GetCharactersLeaderboardData(teamsDatabaseManager.GetTeamConfig(m_teamLeaderboardId, true).PlayfabTeamGroupId));
		}

		/// <summary>
		/// Also toggles the social network buttons together with the base share button.
		/// </summary>
		protected override void DisplayShareButtons(bool display)
		{
			base.DisplayShareButtons(display);
			m_socialNetworksButtonsParent.SetActive(display);
		}

		public override void OnShareButtonClicked()
		{
			GlobalManager gManager						= GlobalManager.Instance;
			SportsSocialNetworksManager socialManager	= gManager.SocialNetworksManager;

			SportsPlayfabManager playfabSportsManager = PlayfabManager.Instance as SportsPlayfabManager;
			// An id above zero shares the team leaderboard with that team's last character
			// position; otherwise the global leaderboard is shared using the empty-string key.
			if (m_teamLeaderboardId > 0)
			{
				TeamsDatabaseManager teamsManager = gManager.TeamDatabaseManager;
				TeamConfig selectedTeamConfig = teamsManager.GetTeamConfig(m_teamLeaderboardId);

				if (socialManager.TryShareTeamLeaderboard(playfabSportsManager.GetCharactersLeaderboardData(selectedTeamConfig.PlayfabTeamGroupId).LastCharacterPosition, selectedTeamConfig, OnShareCompleted))
				{
					gManager.TryDisplayLoadingPopup();

					UISoundPlayer.PlayClickSoundOk();
				}
				else
				{
					UISoundPlayer.PlayClickSoundError();
				}
			}
			else
			{
				if (socialManager.TryShareGlobalLeaderboard(playfabSportsManager.GetCharactersLeaderboardData(string.Empty).LastCharacterPosition, OnShareCompleted))
				{
					gManager.TryDisplayLoadingPopup();

					UISoundPlayer.PlayClickSoundOk();
				}
				else
				{
					UISoundPlayer.PlayClickSoundError();
				}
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

		public void OnGameCenterClicked()
		{
			SportsSocialNetworksManager socialManager = GlobalManager.Instance.SocialNetworksManager;
			// Passes the stored team id through; the result only chooses the ok or error click
			// sound.
			if (socialManager.TryDisplayGameCenterLeaderboardUiFromTeamId(m_teamLeaderboardId))
			{
				UISoundPlayer.PlayClickSoundOk();
			}
			else
			{
				UISoundPlayer.PlayClickSoundError();
			}
		}

		public void OnGooglePlayGamesClicked()
		{
			SportsSocialNetworksManager socialManager = GlobalManager.Instance.SocialNetworksManager;
			if (socialManager.TryDisplayGooglePlayGamesLeaderboardUiFromTeamId(m_teamLeaderboardId))
			{
				UISoundPlayer.PlayClickSoundOk();
			}
			else
			{
				UISoundPlayer.PlayClickSoundError();
			}
		}

		//---------------------------------------------------------------------
		//	Getters & Setters
		//---------------------------------------------------------------------
		public int TeamLeaderboardId { get { return m_teamLeaderboardId; } }
	}
}
