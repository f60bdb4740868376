using System.Collections;
using UnityEngine;
using LanvaNix.ResourcesManagement.Teams;
using UnityCustom.MovieTextures;
using LanvaNix.UI.Menu;
using LanvaNix.DatabaseManagement;
using LanvaNix.Saves.MatchSaves;


namespace LanvaNix.MenuManagement
{
	public class MenuSceneManager : Singleton<MenuSceneManager> 
	{	
		[SerializeField][Header("Children components")]
		private MenuUiManager m_uiManager = null;
		
		[Header("Video")]
		[SerializeField] private MovieTexturePlayer m_backgroundMoviePlaylist = null;
		[SerializeField] private float m_movieStartDelay = 1f;

		// Event triggered when the team leaderboard has been updated
		private event System.Action<int, int> m_onTeamLeaderboardUpdatedEvent;

		// Event triggered when the character leaderboard has been updated
		private event System.Action<TeamConfig, int, bool, int> m_onCharactersLeaderboardUpdatedEvent;
		
		
		
		private void OnDestroy()
		{
			StopAllCoroutines();
		}
		
		
		/// <summary>
		/// Initializes the scene
		/// </summary>
		public void Init(int panelToDisplay)
		{
			// incase timescale was modified by any other scenes
			Time.timeScale = 1f;
			
			// Initialize child panels
			m_uiManager.Init(panelToDisplay);
			
			// Initialize background video
			m_backgroundMoviePlaylist.Init();
			
			if ( m_movieStartDelay > 0f )
			{	
				StartCoroutine(StartVideoDelayed());
			}
			else
			{
				m_backgroundMoviePlaylist.Play();
			}
		}

		private IEnumerator StartVideoDelayed()
		{
			yield return new WaitForSeconds(m_movieStartDelay);
			
			m_backgroundMoviePlaylist.Play();
		}

		/// <summary>
		/// Called when an ad video is started.
		/// </summary>
		public void OnVideoAdStart()
		{
			if ( m_backgroundMoviePlaylist != null )
			{
				m_backgroundMoviePlaylist.Pause();
			}
		}

		/// <summary>
		/// Called when an ad video is ended.
		/// </summary>
		public void OnVideoAdEnd()
		{
			if ( m_backgroundMoviePlaylist != null )
			{
				m_backgroundMoviePlaylist.Resume();
			}
		}
		
		
		#region GameListeners
		/// <summary>
		/// Adds the on team leaderboard updated listener.
		/// </summary>
		/// <param name="listener">Listener.</param>
		public static void AddOnTeamLeaderboardUpdatedListener(System.Action<int, int> listener)
		{
			if ( Singleton<MenuSceneManager>.Instance != null )
			{
				Singleton<MenuSceneManager>.Instance.m_onTeamLeaderboardUpdatedEvent += listener;
			}
		}



		/// <summary>
		/// Removes the on team leaderboard updated listener.
		/// </summary>
		/// <param name="listener">Listener.</param>
		public static void RemoveOnTeamLeaderboardUpdatedListener(System.Action<int, int> listener)
		{
			if ( Singleton<MenuSceneManager>.Instance != null )
			{
				Singleton<MenuSceneManager>.Instance.m_onTeamLeaderboardUpdatedEvent -= listener;
			}
		}



		/// <summary>
		/// Call this method to update team leaderboards
		/// </summary>
		public void OnTeamLeaderboardUpdated(int newPosition, int totalPlayers)
		{
			// Update UI components
			if ( m_onTeamLeaderboardUpdatedEvent != null )
			{
				m_onTeamLeaderboardUpdatedEvent(newPosition, totalPlayers);
			}
		}
		#endregion
		
		
		
		#region UiListeners
		/// <summary>
		/// Adds the on character leaderboard updated listener.
		/// </summary>
		/// <param name="listener">Listener.</param>
		public static void AddOnCharacterLeaderboardUpdatedListener(System.Action<TeamConfig, int, bool, int> listener)
		{
			if ( Singleton<MenuSceneManager>.Instance != null )
			{
				Singleton<MenuSceneManager>.Instance.m_onCharactersLeaderboardUpdatedEvent += listener;
			}
		}
		
		/// <summary>
		/// Removes the on character leaderboard updated listener.
		/// </summary>
		/// <param name="listener">Listener.</param>
		public static void RemoveOnCharacterLeaderboardUpdatedListener(System.Action<TeamConfig, int, bool, int> listener)
		{
			if ( Singleton<MenuSceneManager>.Instance != null )
			{
				Singleton<MenuSceneManager>.Instance.m_onCharactersLeaderboardUpdatedEvent -= listener;
			}
		}
		
		/// <summary>
		/// Call this method to update character leaderboards
		/// </summary>
		public void OnCharacterLeaderboardUpdated(TeamConfig team, int newPosition, bool isSelectedTeam, int totalLeaderboardsEntries)
		{
			// Update UI components
			if ( m_onCharactersLeaderboardUpdatedEvent != null )
			{
				m_onCharactersLeaderboardUpdatedEvent(team, newPosition, isSelectedTeam, totalLeaderboardsEntries);
			}
		}
		#endregion
		
		/// <summary>
		/// Called when the cancel button is pressed
		/// </summary>
		public bool OnPanelBack()
		{
			return m_uiManager.OnPanelBack(false);
		}

		/// <summary>
		/// Returns to the Homepage ui if possible
		/// </summary>
		public bool TryDisplayHomePanel()
		{
			return m_uiManager.TryDisplayHomePanel();
		}
		
		/// <summary>
		/// Called when a saved game has been chosen. Moves back to the Homepage.
		/// </summary>
		public void OnSavedGameChosen ()
		{
			m_uiManager.TryDisplayHomePanel();
		}

		/// <summary>
		/// Called when a championship match has been generated.
		/// </summary>
		/// <returns><c>true</c>, if championship match prepared was oned, <c>false</c> otherwise.</returns>
		public bool OnChampionshipMatchPrepared ()
		{
			return m_uiManager.TryDisplayMatchupChampionshipCanvas();
		}
		
		/// <summary>
		/// Called when a Daily cup match has been generated.
		/// </summary>
		/// <returns><c>true</c>, if Daily cup match prepared was oned, <c>false</c> otherwise.</returns>
		public bool OnDailycupMatchPrepared ()
		{
			return m_uiManager.TryDisplayMatchupDailycupCanvas();
		}
		
		/// <summary>
		/// Sent by the inter scenes loading manager when the loading panel has been displayed.
		/// </summary>
		public void OnInterscenePanelLoadingDisplayed()
		{
			// stop movie when loading panel is being displayed
			m_backgroundMoviePlaylist.Stop(true);
		}
		
		#region Playing licenses
		/// <summary>
		/// Tries to display playing license purchase popup.
		/// </summary>
		/// <returns>The display playing license purchase popup.</returns>
		/// <param name="characterRuntimeData">Character runtime data.</param>
		/// <param name="onLicensePurchaseComplete">On license purchase complete.</param>
		public bool TryDisplayPlayingLicensePurchasePopup(CharacterRuntimeData characterRuntimeData, System.Action<bool> onLicensePurchaseComplete)
		{
			return m_uiManager.TryDisplayPlayingLicensePurchasePopup(characterRuntimeData, onLicensePurchaseComplete);
		}
		
		/// <summary>
		/// Tries to close playing licenses purchase popup.
		/// </summary>
		/// <returns><c>true</c>, if close playing licenses purchase popup was tryed, <c>false</c> otherwise.</returns>
		public bool TryClosePlayingLicensesPurchasePopup()
		{
			return m_uiManager.TryClosePlayingLicensesPurchasePopup();
		}
		#endregion
		
		#region Stamina restoration
		/// <summary>
		/// Tries to display stamina restoration popup.
		/// </summary>
		/// <returns>The display stamina restoration popup.</returns>
		/// <param name="characterRuntimeData">Character runtime data.</param>
		/// <param name="onLicensePurchaseComplete">On license purchase complete.</param>
		public bool TryDisplayStaminaRestorationPopup(CharacterRuntimeData characterRuntimeData, System.Action<bool> onLicensePurchaseComplete)
		{
			return m_uiManager.TryDisplayStaminaRestorationPopup(characterRuntimeData, onLicensePurchaseComplete);
		}
		
		/// <summary>
		/// Tries to close stamina restoration popup.
		/// </summary>
		/// <returns><c>true</c>, if close stamina restoration popup was tryed, <c>false</c> otherwise.</returns>
		public bool TryCloseStaminaRestorationPopup()
		{
			return m_uiManager.TryCloseStaminaRestorationPopup();
		}
		#endregion
		
		
		public MenuUiManager UiManager
		{
			get
			{
				return m_uiManager;
			}
		}

		#region ChampionshipLeaderboard
		public bool TryDisplayChampionshipLeaderboardPanel ()
		{
			return m_uiManager.TryDisplayChampionshipLeaderboardPanel ();
		}

		#endregion

        #region PlayoffPanel
        public bool TryDisplayPlayoffPanel()
        {
            return m_uiManager.TryDisplayPlayoffPanel ();
        }

		/// <summary>
		/// Try display the match summary panel
		/// </summary>
		/// <param name="matchDataSaveObject">Match data save object.</param>
		/// <param name="matchSummary">Match summary.</param>
		/// <param name="matchIdx">Match index.</param>
		public bool TryDisplayMatchSummaryPanel(MatchDataSaveObject matchDataSaveObject, MatchSummarySaveObject matchSummary, int matchIdx)
		{
			return m_uiManager.TryDisplayMatchSummaryPanel(matchDataSaveObject, matchSummary, matchIdx);
		}
        #endregion
	}
}
