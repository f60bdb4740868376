/*
 * Runs the home menu: it shows the daily cup's remaining time and the player's team and character
 * leaderboard positions, and sends each button to a menu panel with an ok or error click sound.
 * The time is redrawn by a coroutine started in OnDisplay and stopped in OnHide. It is also
 * redrawn once whenever the app regains focus while the panel is displayed. Leaderboard listeners
 * are added in OnEnable and removed in OnDisable, so positions only change while the object is
 * active.
 */
using UnityCustom.CustomUI;
using UnityCustom.Sounds.UISounds;
using System;
using System.Collections;
using UnityCustom.Localization;
using UnityCustom;
using UnityEngine;
using UnityEngine.UI;
using LanvaNix.ResourcesManagement.Teams;
using UnityCustom.CustomUtils;
using LanvaNix.GameManagement.GameModes;
using LanvaNix.MenuManagement;
using LanvaNix.ResourcesManagement;

namespace LanvaNix.UI.Menu.MenuPanels
{
	public class HomePanel : BaseCanvas
	{
		#region Fields and properties
		//Serialized fields and properties
		#region Dailycup
		[Header("Home", order = 0)]
		[Header("Dailycup", order = 1)]
		[SerializeField]
		private Text m_dailycupRemainingTime = null;
		#endregion

		#region Leaderboards
		[SerializeField]
		[Header("Leaderboards")]
		private Text m_teamsLeaderboardPosText = null;

		[SerializeField]
		private Text m_charactersLeaderboardPosText = null;
		#endregion
		#endregion

		#region Fields and properties
		//Non serialized fields and properties
		[NonSerialized]
		private Coroutine m_dailyCupTimeRefreshRoutine = null;
		#endregion

		#region Settings
		/// <summary>
		/// Seconds between daily cup time redraws; read once when the coroutine starts, so a change
		/// only affects later starts.
		/// </summary>
		[SerializeField]
		private float m_refreshInterval = 30; //30 secs
		#endregion


		//--------------------------------------------------------------
		#region Init by canvas enabling
		private void OnEnable()
		{
			// The same handlers are removed in OnDisable, so the add and remove calls must stay
			// paired.
			MenuSceneManager.AddOnTeamLeaderboardUpdatedListener (OnTeamLeaderboardUpdated);
			MenuSceneManager.AddOnCharacterLeaderboardUpdatedListener (OnCharacterLeaderboardUpdated);
		}

		private void OnDisable()
		{
			MenuSceneManager.RemoveOnTeamLeaderboardUpdatedListener (OnTeamLeaderboardUpdated);
			MenuSceneManager.RemoveOnCharacterLeaderboardUpdatedListener (OnCharacterLeaderboardUpdated);
		}

		private void OnDestroy()
		{
			StopAllCoroutines ();
		}
		#endregion

		#region Refresh
		/// <summary>
		/// Unity calls this on focus changes; the IsDisplayed check keeps a hidden panel from
		/// updating, and the redraw covers time that passed while the loop was waiting.
		/// </summary>
		public void OnApplicationFocus(bool focus)
		{
			if (focus && IsDisplayed)
			{
				//We are able to refresh the remaining time of the daily cup if 
				//the game is paused or simply switched (ex: by pressing the Windows key).

				GameModesManager gameModesManager = Singleton<GlobalManager>.Instance.GameModesManager;
				LocalizationManager localizationManager = Singleton<LocalizationManager>.Instance;

				RefreshDailycupTime (gameModesManager, localizationManager);
			}
		}
		#endregion

		#region Callback
		protected override void OnDisplay(int displayType)
		{
			base.OnDisplay (displayType);

			//Send event to swap musics
			GlobalManager globalManager = Singleton<GlobalManager> .Instance;

			//The default mode is based on the current menu
			//The default mode music has probably no been already started
			//when launching the application
			//Because: 
			//-We have not chose an home menu yet
			//-The other menus does not have a default 
			//-We pause the musics by clicking on the quit game button
			//We have to check the state of the music player
			//to start the default mode music
			globalManager.OnDefaultModeChosen ();

			// The loop draws the time at once on its first pass rather than after the first
			// interval.
			StartDailyCupTimeRefreshRoutine ();
		}

		protected override void OnHide(int hideType)
		{
			base.OnHide (hideType);

			// Stopping here ends the periodic redraw while the panel is hidden.
			StopDailyCupTimeRefreshRoutine ();
		}
		#endregion

		#region Dailycup
		//Coroutine
		private void StartDailyCupTimeRefreshRoutine()
		{
			// The coroutine field is null whenever no loop runs, so a repeated OnDisplay keeps a
			// single refresh loop.
			if (m_dailyCupTimeRefreshRoutine == null)
			{
				m_dailyCupTimeRefreshRoutine = StartCoroutine (RefreshDailyCupTimeRoutine ());
			}
		}

		private void StopDailyCupTimeRefreshRoutine()
		{
			if (m_dailyCupTimeRefreshRoutine != null)
			{
				StopCoroutine (m_dailyCupTimeRefreshRoutine);
				// Cleared so that the next display can start a fresh coroutine.
				m_dailyCupTimeRefreshRoutine = null;
			}
		}


		//Refresh
		private IEnumerator RefreshDailyCupTimeRoutine()
		{
			// One WaitForSeconds and the two managers are cached for the whole loop, which redraws
			// and then waits an interval until it is stopped.
			WaitForSeconds timer = new WaitForSeconds (m_refreshInterval);

			GameModesManager gameModesManager = Singleton<GlobalManager>.Instance.GameModesManager;
			LocalizationManager localizationManager = Singleton<LocalizationManager>.Instance;
			while (true)
			{
				RefreshDailycupTime (gameModesManager, localizationManager);

				yield return timer;
			}
		}

		private void RefreshDailycupTime(GameModesManager gameModesManager, LocalizationManager localizationManager)
		{
			TimeSpan remainingime = gameModesManager.GetDailycupRemainingTime ();
			// Only the hours and minutes components of the TimeSpan are shown: 1 day, 2 hours, 5
			// minutes and 40 seconds displays as 2 hours and 5 minutes.
			m_dailycupRemainingTime.text = localizationManager.GetHoursAndMinutes(
				remainingime.Hours, remainingime.Minutes);
		}
		#endregion

		#region Leaderboards
		private void OnTeamLeaderboardUpdated(int selectedTeamPos, int totalPlayersCnt)
		{
			// A position of zero or less leaves the previous text on screen.
			if (selectedTeamPos > 0)
			{
				m_teamsLeaderboardPosText.text = selectedTeamPos.ToString ();
			}
		}

		private void OnCharacterLeaderboardUpdated(TeamConfig team, int newPosition, bool isSelectedTeam, int totalLeaderboardsEntries)
		{
			// Only updates with no team change the character position text; updates tied to a team
			// leave it as it is.
			if (team == null)
			{
				//Display the character leaderboard
				OnCharacterLeaderboardUpdated (newPosition);
			}
		}

		/// <summary>
		/// Overload fed by the team-less update; it writes the position as given, without the zero
		/// check used for teams.
		/// </summary>
		private void OnCharacterLeaderboardUpdated(int characterPos)
		{
			m_charactersLeaderboardPosText.text = characterPos.ToString ();
		}
		#endregion

		#region Routine
		public override bool CanHideOnBack ()
		{
			return false;
		}

		public override bool MustAddToNavigationList()
		{
			return true;
		}
		#endregion

		#region Callbacks
		public void OnQuickMatchClicked()
		{
			//Check if we have an ongoing championship
			if (Singleton<MenuSceneManager>.Instance.UiManager.AskFToPlayOngoingMatch () == false)
			{
				// Reached only when AskFToPlayOngoingMatch returned false; when it returns true
				// the quick match panel is not opened, yet the click still plays the ok sound.
				if (Singleton<MenuSceneManager>.Instance.UiManager.TryDisplayQuickMatchPanel ())
					UISoundPlayer.PlayClickSoundOk ();
				else
					UISoundPlayer.PlayClickSoundError ();
			}
			else
				UISoundPlayer.PlayClickSoundOk ();
		}

		public void OnChampionshipClicked()
		{
			if (Singleton<MenuSceneManager>.Instance.UiManager.TryDisplayChampionshipCanvas ())
				UISoundPlayer.PlayClickSoundOk ();
			else
				UISoundPlayer.PlayClickSoundError ();
		}

		public void OnDailycupClicked()
		{
			if (Singleton<MenuSceneManager>.Instance.UiManager.TryDisplayDailycupPanel ())
				UISoundPlayer.PlayClickSoundOk ();
			else
				UISoundPlayer.PlayClickSoundError ();
		}

		public void OnTeamsClicked()
		{
			if (Singleton<MenuSceneManager>.Instance.UiManager.TryDisplayTeamsInspectorPanel ())
				UISoundPlayer.PlayClickSoundOk ();
			else
				UISoundPlayer.PlayClickSoundError ();
		}

		public void OnAchievementsClicked()
		{
			if (Singleton<MenuSceneManager>.Instance.UiManager.TryDisplayAchievementsPanel ())
				UISoundPlayer.PlayClickSoundOk ();
			else
				UISoundPlayer.PlayClickSoundError ();
		}

		public void OnFacebookInvitationsClicked()
		{
			if (Singleton<MenuSceneManager>.Instance.UiManager.TryDisplayFacebookInvitationsPanelWithConfirmation ())
				UISoundPlayer.PlayClickSoundOk ();
			else
				UISoundPlayer.PlayClickSoundError ();
		}

		public void OnTeamLeaderboardClicked()
		{
			if (Singleton<MenuSceneManager>.Instance.UiManager.TryDisplayTeamsSocialLeaderboardPanel ())
				UISoundPlayer.PlayClickSoundOk ();
			else
				UISoundPlayer.PlayClickSoundError ();
		}

		public void OnCharactersLeaderboardClicked()
		{
			if (Singleton<MenuSceneManager>.Instance.UiManager.TryDisplayCharactersSocialLeaderboardPanel (-1))
				UISoundPlayer.PlayClickSoundOk ();
			else
				UISoundPlayer.PlayClickSoundError ();
		}

		public void OnWatchTutorialClicked()
		{
			// Unlike the other buttons, the tutorial goes through GlobalManager rather than the
			// menu UiManager.
			if (Singleton<GlobalManager>.Instance.TryDisplayTutorial ())
				UISoundPlayer.PlayClickSoundOk ();
			else
				UISoundPlayer.PlayClickSoundError ();
		}

		public void OnNextUpdateClicked()
		{
			if (Singleton<MenuSceneManager>.Instance.UiManager.TryDisplayUpdatePopup ())
				UISoundPlayer.PlayClickSoundOk ();
			else
				UISoundPlayer.PlayClickSoundError ();
		}
		#endregion
	}
}
