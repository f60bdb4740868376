/*
 * Builds the menu scene in code and gives read access to its live UI manager. Build makes the UI
 * root first, because the MenuSceneManager needs the HJMenuUiManager that BuildMenuUi returns.
 * Fields are set by name through Boot.Set while both roots are still inactive. UiManager and
 * IsHomePanelDisplayed then find that manager again through the MenuSceneManager that is active in
 * the scene.
 */
using HockeyJam.UI.Menu;
using LanvaNix.MenuManagement;
using LanvaNix.UI.Menu.MenuPanels;
using UnityCustom.CustomUI;
using UnityCustom.CustomUI.GenericCanvas.Confirmation;
using UnityCustom.CustomUI.PanelLoading;
using UnityCustom.MovieTextures;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Example
{
	/// <summary>
	/// The menu scene, as the engine loads it: the MenuSceneManager with its background movie, and
	/// the menu UI (HJMenuUiManager, its camera and event system, the home panel and the top bar).
	/// The other panels are loaded by the panels factory on first use, by the panel ids below. Each
	/// root is built inactive and woken at the end, once its fields are set: the MenuSceneManager's
	/// first, as the panels find it when they are enabled.
	/// </summary>
	public static class MenuScene
	{
		/// <summary>Panel ids of the menu's panels (see Resources/UI/Panels/panelsFactory).</summary>
		public const int ConfirmationPopupId = 100;
		public const int InformationPopupId = 101;
		public const int TutorialPanelId = 112;
		public const int PlayingLicensesPurchasePopupId = 120;
		public const int StaminaRestorationPopupId = 121;
		public const int MatchReplayPopupId = 122;
		/// <summary>
		/// The home panel and top bar are the only panels whose canvases Build spawns itself; every
		/// other id here is handed over with no canvas.
		/// </summary>
		public const int HomePanelId = 300;
		public const int TopBarCanvasId = 301;
		public const int OptionsPanelId = 302;
		public const int UpdatePopupId = 303;
		public const int RatingPopupId = 304;
		public const int WorldCupPopupId = 305;
		public const int NewGamePanelId = 310;
		public const int LoadGamePanelId = 311;
		public const int QuickMatchPanelId = 320;
		public const int ChampionshipPanelId = 321;
		public const int DailycupPanelId = 322;
		public const int MatchupChampionshipPanelId = 323;
		public const int MatchupDailycupPanelId = 324;
		public const int ChampionshipLeaderboardPanelId = 325;
		public const int PlayoffPanelId = 326;
		public const int MatchSummaryPanelId = 327;
		public const int ChampionshipEventsPopupId = 328;
		public const int ChampionshipGenerationPopupId = 329;
		public const int TeamsInspectorPanelId = 330;
		public const int ShopPanelId = 331;
		public const int AchievementsPanelId = 332;
		public const int TeamsSocialLeaderboardPanelId = 340;
		public const int CharactersSocialLeaderboardPanelId = 341;
		public const int FacebookInvitationsPanelId = 342;
		public const int FacebookConfirmationPopupId = 343;

		public static void Build()
		{
			// The UI root is built first so its manager can be passed into the MenuSceneManager
			// below; both roots stay inactive until the last two lines.
			GameObject uiRoot = Root("MenuUI");
			HJMenuUiManager uiManager = BuildMenuUi(uiRoot);

			GameObject managerRoot = Root("MenuSceneManager");
			MenuSceneManager menuSceneManager = managerRoot.AddComponent<MenuSceneManager>();
			MovieTexturePlayer backgroundMovie = Boot.Child<MovieTexturePlayer>(managerRoot, "BackgroundMovie");
			// The playlist holds a single movie, loaded from Resources under this path.
			Boot.Set(backgroundMovie, "m_movies", new MovieTexture[] { Resources.Load<MovieTexture>("Menu/Movies/menuBackground") });
			Boot.Set(backgroundMovie, "m_targetRenderer", Boot.Child<MeshRenderer>(backgroundMovie.gameObject, "Screen"));
			Boot.Set(menuSceneManager, "m_uiManager", uiManager);
			Boot.Set(menuSceneManager, "m_backgroundMoviePlaylist", backgroundMovie);
			Boot.Set(menuSceneManager, "m_movieStartDelay", 1f);

			// The manager root is woken first: FindObjectOfType skips inactive objects, so UI code
			// that searches for the MenuSceneManager while the UI wakes would find nothing if
			// these two lines were swapped.
			managerRoot.SetActive(true);
			uiRoot.SetActive(true);
		}

		private static HJMenuUiManager BuildMenuUi(GameObject root)
		{
			// No reference to the EventSystem is kept; Unity UI input only needs one to exist in
			// the scene.
			Boot.Child<EventSystem>(root, "EventSystem");
			Camera uiCamera = Boot.Child<Camera>(root, "UICamera");
			// Both prefabs are spawned under the inactive root, so their components wait for Build
			// to wake it. GetComponent yields null if a prefab has no BaseCanvas.
			BaseCanvas homePanel = Boot.SpawnObject(root, "UI/Panels/Prefabs/homePanel").GetComponent<BaseCanvas>();
			BaseCanvas topBarCanvas = Boot.SpawnObject(root, "UI/Panels/Prefabs/topBarCanvas").GetComponent<BaseCanvas>();

			// The manager is added after its children exist, and every field is filled before the
			// root is activated, so its startup code sees them all set.
			HJMenuUiManager manager = root.AddComponent<HJMenuUiManager>();
			Boot.Set(manager, "m_uiCamera", uiCamera);
			Boot.Set(manager, "m_confirmationSettingsContainer", Boot.Asset<ConfirmationCanvasSettingsContainer>("UI/confirmationCanvasSettings"));

			// Each of these entries carries only a panel id; its canvas is left unset here.
			Boot.Set(manager, "m_playingLicensesPurchasePopup", Boot.PanelInfo(PlayingLicensesPurchasePopupId));
			Boot.Set(manager, "m_staminaRestorationPopup", Boot.PanelInfo(StaminaRestorationPopupId));
			Boot.Set(manager, "m_matchReplayPopup", Boot.PanelInfo(MatchReplayPopupId));
			Boot.Set(manager, "m_confirmationPopupInfo", Boot.PanelInfo(ConfirmationPopupId));
			Boot.Set(manager, "m_informationPopupInfo", Boot.PanelInfo(InformationPopupId));
			Boot.Set(manager, "m_tutorialPanel", Boot.PanelInfo(TutorialPanelId));

			// These two use the local PanelInfo overload, which also attaches the canvas spawned
			// above, so the home panel and top bar exist from the start.
			Boot.Set(manager, "m_homePanel", PanelInfo(homePanel, HomePanelId));
			Boot.Set(manager, "m_topBarCanvas", PanelInfo(topBarCanvas, TopBarCanvasId));
			Boot.Set(manager, "m_optionsPanel", Boot.PanelInfo(OptionsPanelId));
			Boot.Set(manager, "m_updatePopup", Boot.PanelInfo(UpdatePopupId));
			Boot.Set(manager, "m_ratingPopup", Boot.PanelInfo(RatingPopupId));
			Boot.Set(manager, "m_worldCupPopup", Boot.PanelInfo(WorldCupPopupId));
			Boot.Set(manager, "m_newGamePanel", Boot.PanelInfo(NewGamePanelId));
			Boot.Set(manager, "m_loadGamePanel", Boot.PanelInfo(LoadGamePanelId));
			Boot.Set(manager, "m_quickMatchPanel", Boot.PanelInfo(QuickMatchPanelId));
			Boot.Set(manager, "m_championshipPanel", Boot.PanelInfo(ChampionshipPanelId));
			Boot.Set(manager, "m_dailycupPanel", Boot.PanelInfo(DailycupPanelId));
			Boot.Set(manager, "m_matchupChampionshipPanel", Boot.PanelInfo(MatchupChampionshipPanelId));
			Boot.Set(manager, "m_matchupDailycupPanel", Boot.PanelInfo(MatchupDailycupPanelId));
			Boot.Set(manager, "m_championshipLeaderboardPanel", Boot.PanelInfo(ChampionshipLeaderboardPanelId));
			Boot.Set(manager, "m_playoffPanel", Boot.PanelInfo(PlayoffPanelId));
			Boot.Set(manager, "m_matchSummaryPanel", Boot.PanelInfo(MatchSummaryPanelId));
			Boot.Set(manager, "m_championshipEventsPopup", Boot.PanelInfo(ChampionshipEventsPopupId));
			Boot.Set(manager, "m_championshipGenerationPopup", Boot.PanelInfo(ChampionshipGenerationPopupId));
			Boot.Set(manager, "m_teamsInspectorPanel", Boot.PanelInfo(TeamsInspectorPanelId));
			Boot.Set(manager, "m_shopPanel", Boot.PanelInfo(ShopPanelId));
			Boot.Set(manager, "m_achievementsPanel", Boot.PanelInfo(AchievementsPanelId));
			Boot.Set(manager, "m_teamsSocialLeaderboardPanel", Boot.PanelInfo(TeamsSocialLeaderboardPanelId));
			Boot.Set(manager, "m_charactersSocialLeaderboardPanel", Boot.PanelInfo(CharactersSocialLeaderboardPanelId));
			Boot.Set(manager, "m_facebookInvitationsPanel", Boot.PanelInfo(FacebookInvitationsPanelId));
			Boot.Set(manager, "m_facebookConfirmationPopup", Boot.PanelInfo(FacebookConfirmationPopupId));
			return manager;
		}

		/// <summary>The menu UI manager of the live menu scene (null outside it).</summary>
		public static HJMenuUiManager UiManager
		{
			get
			{
				// This is null before Build has activated the manager root and when no menu scene
				// is loaded. The as cast also gives null if the manager's UiManager is of another
				// type.
				MenuSceneManager menuSceneManager = Object.FindObjectOfType<MenuSceneManager>();
				return menuSceneManager == null ? null : menuSceneManager.UiManager as HJMenuUiManager;
			}
		}

		/// <summary>True once the live menu shows its home panel.</summary>
		public static bool IsHomePanelDisplayed()
		{
			HJMenuUiManager uiManager = UiManager;
			// The checks short-circuit in this order: the manager may be missing and the home
			// panel's Canvas may still be null. HomePanel itself is read without a null check.
			return uiManager != null && uiManager.HomePanel.Canvas != null && uiManager.HomePanel.Canvas.IsDisplayed;
		}

		private static BasePanelInfo PanelInfo(BaseCanvas canvas, int panelId)
		{
			// The info gets its id from Boot.PanelInfo, then m_canvas is written by name so the
			// panel is already present.
			BasePanelInfo info = Boot.PanelInfo(panelId);
			Boot.Set(info, "m_canvas", canvas);
			return info;
		}

		private static GameObject Root(string name)
		{
			GameObject root = new GameObject(name);
			// The object is deactivated right after creation, so components added to it afterwards
			// do not run their startup until the caller activates it.
			root.SetActive(false);
			return root;
		}
	}
}
