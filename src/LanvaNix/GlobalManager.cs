/*
 * Creates one persistent coordinator that survives scene loads, owns the child managers assigned
 * in the inspector and starts them in a fixed order. It then routes menu and gameplay requests to
 * whichever scene controller is live. Scene changes arrive through SceneManager.sceneLoaded, which
 * looks up the menu or game singleton and hands it pending state: a panel to open, a championship
 * event to show, or the match configuration prepared earlier. Match flows first have
 * GameModesManager build a configuration, then call LaunchMatch to load the game scene, whose
 * GameManager receives that configuration. Handlers for achievements, Playfab leaderboards and
 * social logins are added in OnEnable and removed in OnDisable. Their results are forwarded to
 * saves, statistics, platform services and the menu UI.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

using UnityCustom;
using UnityCustom.SceneManagement;
using UnityCustom.Localization;
using UnityCustom.Quality;
using UnityCustom.Saves;

using LanvaNix.MenuManagement;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.DatabaseManagement;
using LanvaNix.Saves;
using LanvaNix.Saves.OngoingMatch;
using LanvaNix.Saves.MatchSaves;

using LanvaNix.GameManagement.GameModes;
using LanvaNix.GameManagement.CharactersStamina;
using LanvaNix.GameManagement.PlayingLicences;

using UnityCustom.Sounds.MusicSounds;
using UnityCustom.Sounds.UISounds;

using UnityCustom.Social.SocialNetworks;
using UnityCustom.CustomIAP;
using LanvaNix.BackendServices.PlayfabServices;
using UnityCustom.Ads;
using LanvaNix.CustomAnalytics;

using UnityCustom.MetaGame.Achievements;
using LanvaNix.MetaGame.Achievements;
using UnityCustom.MetaGame.GameStatistics;
using LanvaNix.MetaGame.GameStatistics;
using UnityCustom.Saves.SocialSaves;
using LanvaNix.MetaGame.Shopping;
using UnityCustom.Social.VideoSharing;
using LanvaNix.MetaGame.GameRatings;
using UnityCustom.Social.SocialNetworks.FacebookNetwork.NetworkTasks;
using UnityCustom.Framework.ChainableTasks;
using LanvaNix.UI.Common;
using UnityCustom.CustomUI.GenericCanvas.Confirmation;
using LanvaNix.Gameplay.Settings;
using UnityCustom.CustomUI;

using LanvaNix.UI.Menu;

using LanvaNix.Gameplay;
using UnityCustom.Sounds;
using LanvaNix.Gameplay.Characters;

namespace LanvaNix
{
	/// <summary>
	/// A second copy destroys itself in both OnEnable and Awake, so only the first instance
	/// subscribes handlers and runs Init.
	/// </summary>
	public class GlobalManager : Singleton<GlobalManager>
	{
		#region Children managers
		/// <summary>
		/// Header order values decide which label the inspector draws first, so "Children Managers"
		/// appears above "General".
		/// </summary>
		[Header("General", order = 1)]
		[Header("Children Managers", order = 0)]

		[SerializeField]
		private BaseGameScenesManager m_scenesManager;
		[SerializeField]
		private LocalizationManager m_localizationManager;
		[SerializeField]
		private QualityManager m_qualityManager;
		[SerializeField]
		private GameSavesManager m_gameSavesManager;

		[SerializeField]
		private MusicPlayer m_musicPlayer;
		[SerializeField]
		private UISoundPlayer m_uiSoundPlayer;

		/// <summary>
		/// Init skips any of these meta-game managers that is left unassigned.
		/// </summary>
		[Header("Meta game Children managers")]
		[SerializeField]
		private StatisticsManager m_statisticsManager;
		[SerializeField]
		private AchievementsManager m_achievementsManager;
		[SerializeField]
		private ShopManager m_shopManager;
		[SerializeField]
		private SportsPlayfabManager m_playfabManager;
		[SerializeField]
		private AdsManager m_adsManager;
		[SerializeField]
		private InAppPurchaseManager m_inAppPurchaseManager;
		[SerializeField]
		private SportsAnalyticsManager m_analyticsManager;
		[SerializeField]
		private RatingsManager m_ratingsManager;

		[Header("Social manager")]
		[SerializeField]
		private SportsSocialNetworksManager m_socialNetworksManager;

		[Header("Sports managers")]
		[SerializeField]
		private TeamsDatabaseManager m_teamDatabaseManager;

		[Header("Game children managers")]
		[SerializeField]
		private GameModesManager m_gameModesManager;
		[SerializeField]
		private CharactersStaminaManager m_staminaManager;
		[SerializeField]
		private PlayingLicensesManager m_licensesManager;

		[Header("UI Children managers")]
		[SerializeField]
		private CommonUiManager m_commonUiManager;

		[Header("Social")]
		[SerializeField]
		private InGameVideoSharingManager m_videoSharingManager;
		#endregion
		#region Game settings
		[Header("Game settings")]
		[SerializeField]
		private CharacterCharacteristicsSettings m_characteristicsSettings;
		[SerializeField]
		private CharacterPlayerTypesSettings m_charactersPlayerTypesSettings;
		#endregion

		/// <summary>
		/// Fetched the first time a menu scene finishes loading. The routing methods below treat a
		/// non-null value as meaning the menu handles the request, and otherwise fall back to
		/// m_gameManager.
		/// </summary>
		[System.NonSerialized]
		private MenuSceneManager m_menuSceneManager;
		/// <summary>
		/// Fetched the first time a game scene finishes loading, then given the prepared match
		/// configuration.
		/// </summary>
		[System.NonSerialized]
		private LanvaNix.Gameplay.GameManager m_gameManager;

		/// <summary>
		/// -1 means nothing is pending. Otherwise it holds a championship event id requested while
		/// no menu manager existed, shown once the menu scene initializes.
		/// </summary>
		[System.NonSerialized]
		private int m_championshipEventToDisplay = -1;

		/// <summary>
		/// Panel code passed to MenuSceneManager.Init on the next menu load: 1 from
		/// DisplayChampionshipPanelOnMenuLoaded, 2 from DisplayDailycupPanelOnMenuLoaded. It is
		/// reset to 0 right after use, so each request applies to one menu load only.
		/// </summary>
		[System.NonSerialized]
		private int m_onMenuLoadedPanel;
		
		#region Unity Hooks
		/// <summary>
		/// Stops this object's pending coroutines, such as championship generation, the rating
		/// delay and the sound options step, so none of them continue after destruction.
		/// </summary>
		void OnDestroy()
		{
			StopAllCoroutines();
		}

		void OnEnable()
		{
			// Repeats the duplicate guard so that an extra instance never subscribes the handlers
			// below.
			if(Instance != null && Instance != this)
			{
				DestroyImmediate(this.gameObject);
				return;
			}

			SceneManager.sceneLoaded += OnSceneLoaded;

			// Each validated achievement step pays its reward and is forwarded to platforms and
			// analytics through OnAchievementValidated.
			IAchievementsManager.Instance.OnAchievementValidatedEvent += OnAchievementValidated;
			
			if(m_playfabManager != null)
			{
				m_playfabManager.RegisterOnCharactersLeaderboardUpdatedListener(OnCharacterLeaderboardUpdated);
				m_playfabManager.RegisterOnTeamLeaderboardUpdatedListener(OnTeamLeaderboardUpdated);
			}

			// The true flag registers these login handlers. OnDisable passes false to the same
			// methods to remove them.
			m_socialNetworksManager.TryRegisterOnFacebookLoginSuccess(OnFacebookLoginSuccess, true);
			m_socialNetworksManager.TryRegisterOnGooglePlayGamesLoginSuccess(OnGoogleGameServicesLoginSuccess, true);
			m_socialNetworksManager.TryRegisterOnGameCenterLoginSuccess(OnGamecenterLoginSuccess, true);
		}

		void OnDisable()
		{
			// Mirrors OnEnable one for one, so any subscription added there must also be removed
			// here.
			SceneManager.sceneLoaded -= OnSceneLoaded;

			IAchievementsManager.Instance.OnAchievementValidatedEvent -= OnAchievementValidated;

			if(m_playfabManager != null)
			{
				m_playfabManager.UnregisterOnCharactersLeaderboardUpdatedListener(OnCharacterLeaderboardUpdated);
				m_playfabManager.UnregisterOnTeamLeaderboardUpdatedListener(OnTeamLeaderboardUpdated);
			}

			m_socialNetworksManager.TryRegisterOnFacebookLoginSuccess(OnFacebookLoginSuccess, false);
			m_socialNetworksManager.TryRegisterOnGooglePlayGamesLoginSuccess(OnGoogleGameServicesLoginSuccess, false);
			m_socialNetworksManager.TryRegisterOnGameCenterLoginSuccess(OnGamecenterLoginSuccess, false);
		}

		void Awake()
		{
			if(Instance != null && Instance != this)
			{
				DestroyImmediate(this.gameObject);
				return;
			}
			// Kept across scene loads so the references and pending state in the fields survive
			// moving between menu and game.
			DontDestroyOnLoad(this.gameObject);

			Init();
		}
		#endregion
		#region Initialization
		/// <summary>
		/// Order matters. ResourcesManager comes first because the music and UI sound players read
		/// its sound pack container. Saves and game options come next because localization reads
		/// the saved language.
		/// </summary>
		private void Init()
		{
			// Frame rate is fixed at 60 for the whole game.
			Application.targetFrameRate = 60;

			Singleton<ResourcesManager>.Instance.Init();

			m_gameSavesManager.Init();
			m_gameSavesManager.InitGameOptions(false);

			// Uses the language loaded by the saves manager, so it must stay after
			// m_gameSavesManager.Init.
			m_localizationManager.Init(Singleton<IGameSavesManager>.Instance.GetLanguage());
			m_qualityManager.Init();
			m_characteristicsSettings.Init();
			m_teamDatabaseManager.TryInit();
			m_gameModesManager.Init();
			m_commonUiManager.Init();

			if(m_statisticsManager != null)
			{
				m_statisticsManager.Init();
			}
			if(m_achievementsManager != null)
			{
				m_achievementsManager.Init();
			}
			if(m_shopManager != null)
			{
				m_shopManager.Init();
			}
			if(m_adsManager != null)
			{
				m_adsManager.Init();
				// Lets the menu react when a rewarded video starts, through OnVideoAdStart.
				m_adsManager.AddOnVideoStartedListener(OnVideoAdStart);
			}
			if(m_inAppPurchaseManager != null)
			{
				m_inAppPurchaseManager.Init();
			}
			if(m_analyticsManager != null)
			{
				m_analyticsManager.Init();
			}

			SoundMixingManager soundMixingManager = Singleton<SoundMixingManager>.Instance;
			if(soundMixingManager != null)
			{
				soundMixingManager.Init();
			}
			if(m_musicPlayer != null)
			{
				m_musicPlayer.Init(Singleton<ResourcesManager>.Instance.UiFactoryCenter.SoundsPackContainer);
			}
			if(m_uiSoundPlayer != null)
			{
				m_uiSoundPlayer.Init(Singleton<ResourcesManager>.Instance.UiFactoryCenter.SoundsPackContainer);
			}
			// Saved sound options are applied on the next frame, after the mixer and players above
			// are initialized.
			StartCoroutine(InitSound());

			m_playfabManager.Init();
			// Starts the Playfab login during startup. Leaderboard requests made later go through
			// this same manager.
			m_playfabManager.LoginWithCustomId(true, true, null);

			// Any exception from social network or video sharing setup is swallowed, so a failing
			// platform service cannot abort Awake.
			try
			{
				m_socialNetworksManager.Init();
				if(m_videoSharingManager != null)
				{
					m_videoSharingManager.TryInit();
				}
			}
			catch(System.Exception)
			{
			}

			try
			{
				if(m_videoSharingManager != null)
				{
					m_videoSharingManager.TryInit();
				}
			}
			catch(System.Exception)
			{
			}
		}

		/// <summary>
		/// Yields one frame so the saved sound options are applied only after Awake, and the Init
		/// call that started this coroutine, have finished.
		/// </summary>
		private IEnumerator InitSound()
		{
			yield return null;
			m_gameSavesManager.InitSoundsOptions();
		}

		/// <summary>
		/// Called once a save is available. It refreshes leaderboards, pushes save data to Google
		/// Play Games and Game Center, and schedules the rating prompt one second later.
		/// </summary>
		public void OnSavedGameLoaded()
		{
			RefreshLeaderboardsData();
			m_socialNetworksManager.TryUpdateSavedGameDataOnGoogle(m_achievementsManager, m_gameSavesManager);
			m_socialNetworksManager.TryUpdateSavedGameDataOnGamecenter(m_achievementsManager, m_gameSavesManager);
			StartCoroutine(CheckRatingsPopupDelayed());
		}

		/// <summary>
		/// WaitForSeconds uses scaled time, so the prompt is held back while Time.timeScale is
		/// zero.
		/// </summary>
		private IEnumerator CheckRatingsPopupDelayed()
		{
			yield return new WaitForSeconds(1f);
			if(m_ratingsManager != null)
			{
				m_ratingsManager.TryDisplayRatingsPopup();
			}
		}

		public void CloseGame()
		{
			Application.Quit();
		}
		#endregion
		#region Scene loading
		public void LoadGameScene()
		{
			// Every follow-up step runs only when the scenes manager accepted the load request.
			// The callback hands the AsyncOperation to the loading panel so it can show progress.
			if(m_scenesManager.TryLoadGameScene(OnGameSceneLoadingStarted))
			{
				m_gameSavesManager.CheckVideoSharingSupport();
				m_commonUiManager.TryDisplaySceneLoadingPanel(null);
				if(m_menuSceneManager != null)
				{
					// Lets the menu react before it is unloaded, because the loading panel now
					// covers it.
					m_menuSceneManager.OnInterscenePanelLoadingDisplayed();
				}
				// Preloads resources for the target game scene while the scene itself loads.
				PreloadGameResources();
			}
		}

		private void OnGameSceneLoadingStarted(AsyncOperation asyncOperation)
		{
			m_commonUiManager.SetLoadingPanelAsyncOperation(asyncOperation);
		}

		public void LoadMenuScene()
		{
			m_scenesManager.TryLoadMenuScene(null);
		}

		/// <summary>
		/// Adapts Unity's sceneLoaded event. Only the build index is passed on, and
		/// OnSceneWasLoaded queries the scenes manager instead of using it.
		/// </summary>
		private void OnSceneLoaded(Scene scene, LoadSceneMode loadMode)
		{
			OnSceneWasLoaded(scene.buildIndex);
		}

		/// <summary>
		/// For an empty scene the loading panel stays up and is pointed at the scenes manager's
		/// current async operation. Otherwise both controller lookups run, only the one matching
		/// the current scene succeeds, and the panel is hidden.
		/// </summary>
		private void OnSceneWasLoaded(int sceneIdx)
		{
			if(!m_scenesManager.IsEmptyScene())
			{
				TryInitMenuSceneManager();
				TryInitGameManager();
				m_commonUiManager.HideSceneLoadingPanel();
			}
			else
			{
				m_commonUiManager.SetLoadingPanelAsyncOperation(m_scenesManager.CurrentAsyncLoadingOperation);
			}
		}

		private void PreloadGameResources()
		{
			Singleton<ResourcesManager>.Instance.PreloadGameResources(m_scenesManager.GetGameSceneId());
		}

		/// <summary>
		/// Returns false outside the menu scene or when the menu singleton cannot be found. Steps
		/// in order: notify the saves, initialize the menu with the pending panel code, then show
		/// any pending championship event, which needs the menu UI ready.
		/// </summary>
		private bool TryInitMenuSceneManager()
		{
			if(!m_scenesManager.IsMenuScene())
			{
				return false;
			}

			if(m_menuSceneManager == null)
			{
				m_menuSceneManager = Singleton<MenuSceneManager>.Instance;
			}
			if(m_menuSceneManager == null)
			{
				return false;
			}

			// Cast to the concrete GameSavesManager to reach OnMenuSceneLoaded, which the
			// interface does not expose here.
			GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
			gameSavesManager.OnMenuSceneLoaded();

			m_menuSceneManager.Init(m_onMenuLoadedPanel);
			m_onMenuLoadedPanel = 0;

			TryDisplayPendingChampionshipEventPopup();

			// When the save was already loaded before this menu load, this repeats the leaderboard
			// refresh and rating prompt that OnSavedGameLoaded performs.
			if(m_gameSavesManager.WasGameLoaded())
			{
				RefreshLeaderboardsData();
				StartCoroutine(CheckRatingsPopupDelayed());
			}
			return true;
		}
		#endregion
		#region Matches
		public void OnSavedGameChosen()
		{
			m_menuSceneManager.OnSavedGameChosen();
		}

		public void OnDefaultModeChosen()
		{
			m_gameModesManager.OnDefaultGameModeChosen();
		}

		/// <summary>
		/// A quick match offers resume or give up. Any other mode offers resume or the replay popup
		/// for the stored match record. Both accept paths go through OnMatchResumed.
		/// </summary>
		public void AskToContinueOngoingMatch()
		{
			int gameModeId = m_gameSavesManager.GetLocalOngoingMatchSaveObject().GameModeId;
			if(gameModeId == m_gameModesManager.GetQuickMatchModeSettings().GameModeId)
			{
				m_menuSceneManager.UiManager.TryDisplayConfirmationPopup(OnMatchResumed, GiveupOngoingMatch, ICommonPanelsManager.ConfirmationSettingsId.CONTINUE_ONGOING_QUICK_MATCH, true);
			}
			else
			{
				m_menuSceneManager.UiManager.TryDisplayConfirmationPopup(OnMatchResumed, TryReplayOngoingMatch, ICommonPanelsManager.ConfirmationSettingsId.CONTINUE_ONGOING_MATCH, true);
			}
		}

		/// <summary>
		/// Resumes with no confirmation. Returns false, doing nothing, when no ongoing match is
		/// saved.
		/// </summary>
		public bool TryLoadOngoingMatch()
		{
			GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
			if(gameSavesManager.IsMatchOngoingSaved())
			{
				LoadOngoingMatch();
				return true;
			}
			return false;
		}

		/// <summary>
		/// The configuration is prepared and the scene load requested before the game modes manager
		/// hears about the resume.
		/// </summary>
		private void OnMatchResumed()
		{
			LoadOngoingMatch();
			m_gameModesManager.OnMatchResumed();
		}

		/// <summary>
		/// Builds PlayedGameMatchConfig from the ongoing save. TryInitGameManager passes it to
		/// GameManager.Init once the game scene loads.
		/// </summary>
		private void LoadOngoingMatch()
		{
			m_gameModesManager.PrepareOngoingMatchConfiguration();
			LaunchMatch();
		}

		private void GiveupOngoingMatch()
		{
			m_gameModesManager.GiveupQuickMatch();
		}

		/// <summary>
		/// Looks up the saved match record by series and match id, then opens the replay popup.
		/// Outside the menu, TryReplayMatch returns false and nothing is shown.
		/// </summary>
		private void TryReplayOngoingMatch()
		{
			GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
			OngoingMatchSaveObject ongoingMatch = gameSavesManager.GetLocalOngoingMatchSaveObject();
			MatchDataSaveObject matchData = gameSavesManager.GetMatchData(ongoingMatch.MatchSeries, ongoingMatch.MatchId);
			TryReplayMatch(matchData, ongoingMatch.GameModeId);
		}

		/// <summary>
		/// True restarts the whole match through ReplayOngoingMatch. False reloads the saved
		/// in-progress state. Either way the replay is counted in statistics, even when LaunchMatch
		/// declined because a scene was already loading.
		/// </summary>
		public void ReplayCurrentMatch(bool replayFullMatch)
		{
			if(replayFullMatch)
			{
				m_gameModesManager.ReplayOngoingMatch();
				LaunchMatch();
			}
			else
			{
				LoadOngoingMatch();
			}
			(Singleton<IStatisticsManager>.Instance as StatisticsManager).OnMatchReplayed();
		}

		/// <summary>
		/// Only opens the confirmation popup. The actual setup happens later in
		/// PrepareToReplayMatch.
		/// </summary>
		public bool TryReplayMatch(MatchDataSaveObject matchDataSaveObject, int gameModeId)
		{
			if(m_menuSceneManager != null)
			{
				return m_menuSceneManager.UiManager.TryDisplayMatchReplayPopup(matchDataSaveObject, gameModeId, null);
			}
			return false;
		}

		/// <summary>
		/// Registers the replay with game modes and statistics first, then lets the menu prepare
		/// the mode's panel. Returns false for any mode other than championship or daily cup, after
		/// the replay has already been registered.
		/// </summary>
		public bool PrepareToReplayMatch(MatchDataSaveObject matchDataSaveObject, int gameModeId)
		{
			m_gameModesManager.OnFinishedMatchReplayed(matchDataSaveObject, gameModeId);
			(Singleton<IStatisticsManager>.Instance as StatisticsManager).OnMatchReplayed();

			if(gameModeId == m_gameModesManager.GetChampionshipModeSettings().GameModeId)
			{
				return m_menuSceneManager.OnChampionshipMatchPrepared();
			}
			if(gameModeId == m_gameModesManager.GetDailycupModeSettings().GameModeId)
			{
				return m_menuSceneManager.OnDailycupMatchPrepared();
			}
			return false;
		}

		public void OnChampionshipModeChosen()
		{
			m_gameModesManager.OnChampionshipModeChosen();
		}

		/// <summary>
		/// Hands the series and the next fixture to GameModesManager, then lets the menu continue.
		/// The match starts only when something calls LaunchMatch.
		/// </summary>
		public bool PrepareToPlayChampionshipMatch(MatchSeriesSaveObject matchSeries, MatchDataSaveObject nextMatchData)
		{
			m_gameModesManager.OnChampionshipMatchPrepared(matchSeries, nextMatchData);
			return m_menuSceneManager.OnChampionshipMatchPrepared();
		}

		public void DisplayChampionshipPanelOnMenuLoaded()
		{
			m_onMenuLoadedPanel = 1;
		}

		public void DisplayDailycupPanelOnMenuLoaded()
		{
			m_onMenuLoadedPanel = 2;
		}

		public void OnChampionshipMatchEnd()
		{
			StartCoroutine(OnChampionshipMatchEndRoutine());
		}

		/// <summary>
		/// Input is disabled while the remaining championship fixtures are simulated, so no UI
		/// clicks land mid-simulation. The leaderboard is updated after the simulation so it
		/// includes simulated results. The EventSystem is null-checked before being re-enabled, and
		/// then the menu loads.
		/// </summary>
		private IEnumerator OnChampionshipMatchEndRoutine()
		{
			EventSystem.current.enabled = false;

			yield return StartCoroutine(m_gameModesManager.SimulateNextChampionshipMatches());
			m_gameModesManager.UpdateChampionshipLeaderboard();

			if(EventSystem.current != null)
			{
				EventSystem.current.enabled = true;
			}
			LoadMenuScene();
		}

		/// <summary>
		/// In the menu the event popup shows at once. Otherwise only the id is stored, so a later
		/// request replaces an earlier one, and it is shown when the menu next initializes.
		/// </summary>
		public void TryDisplayChampionshipEventPopup(int eventId)
		{
			if(m_menuSceneManager != null)
			{
				DisplayChampionshipEventPopup(eventId);
			}
			else
			{
				m_championshipEventToDisplay = eventId;
			}
		}

		/// <summary>
		/// Resets the sentinel after showing, so each stored event is displayed once.
		/// </summary>
		private void TryDisplayPendingChampionshipEventPopup()
		{
			if(m_championshipEventToDisplay > -1)
			{
				DisplayChampionshipEventPopup(m_championshipEventToDisplay);
				m_championshipEventToDisplay = -1;
			}
		}

		private void DisplayChampionshipEventPopup(int eventId)
		{
			m_menuSceneManager.UiManager.TryDisplayChampionshipEventsPopup(eventId);
		}

		/// <summary>
		/// Starts generation only when the last championship series is empty. The result tells
		/// whether generation began, not whether it finished, since it runs as a coroutine.
		/// </summary>
		public bool TryGenerateNewChampionship()
		{
			GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
			MatchSeriesSaveObject lastChampionship = gameSavesManager.GetLastChampionshipSeries();
			if(lastChampionship.IsEmpty())
			{
				GenerateNewChampionshipSeason();
				return true;
			}
			return false;
		}

		public void GenerateNewChampionshipSeason()
		{
			StartCoroutine(GenerateNewChampionshipRoutine());
		}

		/// <summary>
		/// This routine adds 0.3 to the popup's progress in three 0.1 steps: when the popup opens,
		/// after the first collection, and before hiding. The generator reports its own progress
		/// through the same popup. Two 2-second waits keep the popup on screen, and a full garbage
		/// collection runs before and after generation.
		/// </summary>
		private IEnumerator GenerateNewChampionshipRoutine()
		{
			GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
			AsyncOperationsLoadingCanvas loadingPopup = null;

			if(m_menuSceneManager != null)
			{
				m_menuSceneManager.UiManager.TryDisplayChampionshipGenerationPopup();
				loadingPopup = m_menuSceneManager.UiManager.ChampionshipGenerationPopup.Canvas as AsyncOperationsLoadingCanvas;
				loadingPopup.IncreaseMiscProgression(0.1f);
				yield return new WaitForSeconds(2f);
			}

			System.GC.Collect();
			if(loadingPopup != null)
			{
				loadingPopup.IncreaseMiscProgression(0.1f);
			}

			yield return StartCoroutine(m_gameModesManager.GenerateNewChampionshipSeason(gameSavesManager, null, loadingPopup));
			yield return null;

			System.GC.Collect();

			if(m_menuSceneManager != null)
			{
				m_menuSceneManager.UiManager.TryDisplayHomePanel();
				m_menuSceneManager.UiManager.TryDisplayChampionshipCanvas();
				loadingPopup.IncreaseMiscProgression(0.1f);
				yield return new WaitForSeconds(2f);
				m_menuSceneManager.UiManager.HideChampionshipGenerationPopup();
			}
		}

		/// <summary>
		/// Same pattern as the championship path: GameModesManager stores the fixture, then the
		/// menu decides whether to continue.
		/// </summary>
		public bool PrepareToPlayDailycupMatch(MatchSeriesSaveObject matchSeries, MatchDataSaveObject nextMatchData)
		{
			m_gameModesManager.OnDailycupMatchPrepared(matchSeries, nextMatchData);
			return m_menuSceneManager.OnDailycupMatchPrepared();
		}

		public void OnDailycupModeChosen()
		{
			m_gameModesManager.OnDailycupGameModeChosen();
		}

		/// <summary>
		/// Refuses while a scene is already loading, so two loads never overlap. True only means
		/// LoadGameScene was called, and the scenes manager may still decline the request.
		/// </summary>
		public bool LaunchMatch()
		{
			if(!m_scenesManager.IsLoadingScene())
			{
				LoadGameScene();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Passes the configuration built earlier by GameModesManager, so a prepare or resume call
		/// must come before the game scene loads. Returns false outside the game scene or when no
		/// GameManager singleton exists.
		/// </summary>
		private bool TryInitGameManager()
		{
			if(!m_scenesManager.IsGameScene())
			{
				return false;
			}

			if(m_gameManager == null)
			{
				m_gameManager = Singleton<LanvaNix.Gameplay.GameManager>.Instance;
			}
			if(m_gameManager == null)
			{
				return false;
			}

			m_gameManager.Init(m_gameModesManager.PlayedGameMatchConfig);
			return true;
		}

		/// <summary>
		/// Goes to the menu when a menu manager is cached, otherwise to the game manager. The
		/// license and stamina popup methods below use the same routing.
		/// </summary>
		public bool OnPanelBack()
		{
			if(m_menuSceneManager != null)
			{
				return m_menuSceneManager.OnPanelBack();
			}
			return m_gameManager.OnPanelBack();
		}
		#endregion
		#region Popups
		public bool TryDisplayLicensePurchasePopup(
			CharacterRuntimeData characterRuntimeData,
			System.Action<bool> onLicensePurchaseComplete)
		{
			if(m_menuSceneManager != null)
			{
				return m_menuSceneManager.TryDisplayPlayingLicensePurchasePopup(
					characterRuntimeData,
					onLicensePurchaseComplete
				);
			}
			return m_gameManager.TryDisplayPlayingLicensePurchasePopup(
				characterRuntimeData,
				onLicensePurchaseComplete
			);
		}

		public void TryClosePlayingLicensesPurchasePopup()
		{
			if(m_menuSceneManager != null)
			{
				m_menuSceneManager.TryClosePlayingLicensesPurchasePopup();
			}
			else
			{
				m_gameManager.TryClosePlayingLicensesPurchasePopup();
			}
		}

		/// <summary>
		/// The callback is passed through unchanged to whichever scene controller shows the stamina
		/// popup.
		/// </summary>
		public bool TryDisplayStaminaRestorationPopup(
			CharacterRuntimeData characterRuntimeData,
			System.Action<bool> onLicensePurchaseComplete)
		{
			if(m_menuSceneManager != null)
			{
				return m_menuSceneManager.TryDisplayStaminaRestorationPopup(
					characterRuntimeData,
					onLicensePurchaseComplete
				);
			}
			return m_gameManager.TryDisplayStaminaRestorationPopup(
				characterRuntimeData,
				onLicensePurchaseComplete
			);
		}

		public void TryCloseStaminaRestorationPopup()
		{
			if(m_menuSceneManager != null)
			{
				m_menuSceneManager.TryCloseStaminaRestorationPopup();
			}
			else
			{
				m_gameManager.TryCloseStaminaRestorationPopup();
			}
		}

		/// <summary>
		/// Unlike the popup routing above, both controllers are null-checked, so this returns false
		/// when neither scene manager exists.
		/// </summary>
		public bool TryDisplayTutorial()
		{
			if(m_menuSceneManager != null)
			{
				return m_menuSceneManager.UiManager.TryDisplayTutorialPanel();
			}
			if(m_gameManager != null)
			{
				return m_gameManager.TryDisplayTutorial();
			}
			return false;
		}

		/// <summary>
		/// Sets the time scale back to 1 only while a game manager is cached, so gameplay time
		/// resumes after the in-game tutorial.
		/// </summary>
		public void OnTutorialPanelHidden()
		{
			if(m_gameManager != null)
			{
				Time.timeScale = 1f;
			}
		}

		public void TryDisplayLoadingPopup()
		{
			m_commonUiManager.TryDisplayLoadingPopup();
		}

		public void TryHideLoadingPopup()
		{
			m_commonUiManager.TryHideLoadingPopup();
		}
		#endregion
		#region Achievements
		/// <summary>
		/// The step's ValidationReward needs at least two entries. Both are truncated to int and
		/// passed to AddAllMoneys as two currencies. For example, {150.7, 5} adds 150 and 5. The
		/// step is then reported to platform achievements, and to analytics with the played-match
		/// count.
		/// </summary>
		private void OnAchievementValidated(int achievementId, int validatedStepIdx)
		{
			AchievementItem achievementItem = IAchievementsManager.Instance.GetAchievementItem(achievementId);
			GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;

			AchievementStep validatedStep = achievementItem.AchievementSteps[validatedStepIdx];
			float[] reward = validatedStep.ValidationReward;
			gameSavesManager.AddAllMoneys((int)reward[0], (int)reward[1], true, false);

			UnlockAchievementOnSocialNetworks(validatedStep);

			SportsAnalyticsManager.OnAchievementUnclocked(achievementId, validatedStepIdx, m_statisticsManager.GetPlayedMatches());
		}

		/// <summary>
		/// Each platform is checked on its own, so a step linked to both unlocks on both.
		/// </summary>
		public void UnlockAchievementOnSocialNetworks(AchievementStep validatedStep)
		{
			if(validatedStep.IsLinkedToGoogleAchievement())
			{
				m_socialNetworksManager.UnlockGooglePlayGamesAchievement(validatedStep.GoogleAchievementId, null, true);
			}
			if(validatedStep.IsLinkedToGameCenterAchievement())
			{
				m_socialNetworksManager.UnlockGamecenterAchievement(validatedStep.GamecenterAchievementId, null, true);
			}
		}
		#endregion
		#region Social networks
		public bool TryLoginFacebook(System.Action<bool, object> callback)
		{
			return m_socialNetworksManager.TryLoginFacebook(callback, null);
		}

		public bool TryLogoutFacebook(System.Action<bool, object> callback)
		{
			return m_socialNetworksManager.TryLogoutFacebook(callback, null);
		}

		/// <summary>
		/// Works only in the menu. With displayPopup set, invitations start only after the user
		/// confirms.
		/// </summary>
		public void TryInviteFacebookFriends(bool displayPopup)
		{
			if(m_menuSceneManager == null)
			{
				return;
			}

			if(displayPopup)
			{
				DisplayFacebokInvitationsPopup(LaunchFacebookInvitations);
			}
			else
			{
				LaunchFacebookInvitations();
			}
		}

		/// <summary>
		/// Returns true as soon as the menu was asked to show the popup, whether or not it
		/// appeared.
		/// </summary>
		public bool DisplayFacebokInvitationsPopup(ConfirmationCanvas.OnButtonClickedDelegate onValidate)
		{
			if(m_menuSceneManager == null)
			{
				return false;
			}
			m_menuSceneManager.UiManager.TryDisplayFacebookConfirmationPopup(onValidate, null, ICommonPanelsManager.ConfirmationSettingsId.FACEBOOK_INVITE_CONFIRMATION, false);
			return true;
		}

		private void LaunchFacebookInvitations()
		{
			m_socialNetworksManager.FacebookNetworkManager.SendAppRequest(OnAppInvitesCompleted, 0);
		}

		/// <summary>
		/// Reads the app request result from the task chain data under the "appRequestData" key.
		/// Invited user ids are stored as pending invites, and one analytics event is sent per
		/// invited user, so three ids produce three events.
		/// </summary>
		private void OnAppInvitesCompleted(bool success, object data)
		{
			if(!success)
			{
				return;
			}

			FacebookAppRequestTask.AppRequestData appRequestData = (FacebookAppRequestTask.AppRequestData)IChainableTask.GetResultInData(data, "appRequestData");
			if(appRequestData.results != null)
			{
				AppInvitesDataSaveObject appInvitesData = Singleton<IGameSavesManager>.Instance.GetAppInvitesDataSaveObject(0);
				appInvitesData.TryAddPendingInvites(appRequestData.results.usersIds);

				int invitesCount = appRequestData.results.usersIds.Length;
				for(int i = 0; i < invitesCount; i++)
				{
					SportsAnalyticsManager.OnFacebookInvite(m_statisticsManager.GetPlayedMatches());
				}
			}
		}

		private void OnFacebookLoginSuccess(string userId, string accessToken)
		{
			if(!m_gameSavesManager.WasGameLoaded())
			{
				return;
			}
		}

		public bool TryLoginGooglePlayGames(System.Action<bool, object> callback)
		{
			return m_socialNetworksManager.TryLoginGooglePlayGames(callback, null);
		}

		public bool TryLogoutGooglePlayGames(System.Action<bool, object> callback)
		{
			return m_socialNetworksManager.TryLogoutGooglePlayGames(callback, null);
		}

		/// <summary>
		/// Pushes data to Google only once a save is loaded. If the login finishes first,
		/// OnSavedGameLoaded does the push later.
		/// </summary>
		private void OnGoogleGameServicesLoginSuccess(string userId, string accessToken)
		{
			if(!m_gameSavesManager.WasGameLoaded())
			{
				return;
			}
			m_socialNetworksManager.TryUpdateSavedGameDataOnGoogle(m_achievementsManager, m_gameSavesManager);
		}

		/// <summary>
		/// Same rule as the Google handler: before a save exists, OnSavedGameLoaded performs this
		/// update instead.
		/// </summary>
		private void OnGamecenterLoginSuccess(string userId)
		{
			if(!m_gameSavesManager.WasGameLoaded())
			{
				return;
			}
			m_socialNetworksManager.TryUpdateSavedGameDataOnGamecenter(m_achievementsManager, m_gameSavesManager);
		}
		#endregion
		#region Ads
		/// <summary>
		/// True means a video was requested and onVideoEnd will be handled by the ads manager.
		/// False means there is no ads manager or no video is available. The fetch flag is
		/// forwarded to the availability check.
		/// </summary>
		public bool DisplayRewardedAd(OnVideoEndDelegate onVideoEnd, bool fetch = true)
		{
			if(m_adsManager != null)
			{
				if(m_adsManager.IsVideoAdAvailable(fetch))
				{
					m_adsManager.TryDisplayVideoAd(onVideoEnd);
					return true;
				}
				return false;
			}
			return false;
		}

		public bool IsVideoAdAvailable(bool fetch = true)
		{
			return m_adsManager.IsVideoAdAvailable(fetch);
		}

		/// <summary>
		/// The start and end notices reach only the menu; in the game scene they are dropped.
		/// </summary>
		public void OnVideoAdStart()
		{
			if(m_menuSceneManager != null)
			{
				m_menuSceneManager.OnVideoAdStart();
			}
		}

		public void OnVideoAdEnd()
		{
			if(m_menuSceneManager != null)
			{
				m_menuSceneManager.OnVideoAdEnd();
			}
		}
		#endregion
		#region Leaderboards
		/// <summary>
		/// Requests team leaderboards first. When they complete, OnTeamLeaderboardFetched requests
		/// the character leaderboards.
		/// </summary>
		private void RefreshLeaderboardsData()
		{
			RefreshTeamsLeaderboard(OnTeamLeaderboardFetched);
		}

		public bool RefreshTeamsLeaderboard(System.Action<bool, object> callback)
		{
			string[] teamsIds = m_teamDatabaseManager.PlayfabTeamsIds;
			return m_playfabManager.GetTeamLeaderboards(teamsIds, callback);
		}

		public bool RefreshCharactersLeaderboard(string teamType, System.Action<bool, object> callback)
		{
			string characterId = m_gameSavesManager.GetPlayfabCharacterId();
			return m_playfabManager.GetCharactersLeaderboards(characterId, teamType, callback);
		}

		/// <summary>
		/// Runs whether or not the fetch succeeded. It requests character boards twice, with an
		/// empty team type and with the selected team's Playfab group id. Results arrive through
		/// OnCharacterLeaderboardUpdated, not through these null callbacks.
		/// </summary>
		private void OnTeamLeaderboardFetched(bool success, object data)
		{
			RefreshCharactersLeaderboard(string.Empty, null);

			TeamConfig selectedTeamConfig = m_teamDatabaseManager.GetTeamConfig(m_gameSavesManager.GetSelectedTeamId());
			RefreshCharactersLeaderboard(selectedTeamConfig.PlayfabTeamGroupId, null);
		}

		/// <summary>
		/// The menu is updated only when loaded, but statistics always record the new team
		/// position.
		/// </summary>
		private void OnTeamLeaderboardUpdated(int newPosition, int totalPlayers)
		{
			if(m_menuSceneManager != null)
			{
				m_menuSceneManager.OnTeamLeaderboardUpdated(newPosition, totalPlayers);
			}
			m_statisticsManager.OnTeamLeaderboardUpdated(newPosition, totalPlayers);
		}

		/// <summary>
		/// Ignored completely outside the menu, so character leaderboard statistics update only
		/// while the menu is loaded. A non-empty type is mapped back to a championship team and
		/// flagged when it is the selected team. An empty or null type updates the menu with no
		/// team and records the global position in statistics.
		/// </summary>
		private void OnCharacterLeaderboardUpdated(string characterType, int newPosition, int totalLeaderboardsEntries)
		{
			if(m_menuSceneManager == null)
			{
				return;
			}

			bool isSelectedTeam = false;
			if(!string.IsNullOrEmpty(characterType))
			{
				TeamConfig teamConfig = m_teamDatabaseManager.GetChampionshipTeamConfigFromTeamGroupId(characterType);
				isSelectedTeam = teamConfig.TeamId == m_gameSavesManager.GetSelectedTeamId();
				m_menuSceneManager.OnCharacterLeaderboardUpdated(teamConfig, newPosition, isSelectedTeam, totalLeaderboardsEntries);
			}
			else
			{
				m_menuSceneManager.OnCharacterLeaderboardUpdated(null, newPosition, isSelectedTeam, totalLeaderboardsEntries);
				m_statisticsManager.OnGlobalPlayerLeaderboardUpdated(newPosition, totalLeaderboardsEntries);
			}
		}
		#endregion
		#region Ratings
		/// <summary>
		/// Returns false outside the menu. This popup is the manual one, separate from the delayed
		/// automatic check done by RatingsManager.
		/// </summary>
		public bool TryDisplayRatingPopup()
		{
			if(m_menuSceneManager != null)
			{
				return m_menuSceneManager.UiManager.TryDisplayRatingPopup();
			}
			return false;
		}
		#endregion

		#region Getters
		/// <summary>
		/// MenuSceneManager and GameManager return null until the matching scene has loaded once.
		/// </summary>
		public BaseGameScenesManager ScenesManager
		{ get { return m_scenesManager; } }

		public CharacterCharacteristicsSettings CharacteristicsSettings
		{ get { return m_characteristicsSettings; } }
		public CharacterPlayerTypesSettings CharactersPlayerTypesSettings
		{ get { return m_charactersPlayerTypesSettings; } }

		/// <summary>
		/// Delegates to the stamina manager, so m_staminaManager must be assigned before this is
		/// read.
		/// </summary>
		public ICharacterStaminaComputer StaminaComputer
		{ get { return m_staminaManager.StaminaComputer; } }

		public TeamsDatabaseManager TeamDatabaseManager
		{ get { return m_teamDatabaseManager; } }

		public MenuSceneManager MenuSceneManager
		{ get { return m_menuSceneManager; } }

		public QualityManager QualityManager
		{ get { return m_qualityManager; } }

		public GameModesManager GameModesManager
		{ get { return m_gameModesManager; } }
		public CharactersStaminaManager StaminaManager
		{ get { return m_staminaManager; } }

		public PlayingLicensesManager LicensesManager
		{ get { return m_licensesManager; } }

		public LanvaNix.Gameplay.GameManager GameManager
		{ get { return m_gameManager; } }

		public InGameVideoSharingManager VideoSharingManager
		{ get { return m_videoSharingManager; } }

		public SportsSocialNetworksManager SocialNetworksManager
		{ get { return m_socialNetworksManager; } }

		public AdsManager AdsManager
		{ get { return m_adsManager; } }

		public InAppPurchaseManager InAppPurchaseManager
		{ get { return m_inAppPurchaseManager; } }

		public SportsAnalyticsManager AnalyticsManager
		{ get { return m_analyticsManager; } }
		#endregion
	}
}
