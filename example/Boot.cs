using System;
using Facebook.Unity;
using GooglePlayGames;
using Heyzap;
using LanvaNix;
using LanvaNix.BackendServices.PlayfabServices;
using LanvaNix.CustomAnalytics;
using LanvaNix.DatabaseManagement;
using LanvaNix.GameManagement.CharactersStamina;
using LanvaNix.GameManagement.GameModes;
using LanvaNix.GameManagement.PlayingLicences;
using LanvaNix.MetaGame.Achievements;
using LanvaNix.MetaGame.GameRatings;
using LanvaNix.MetaGame.GameStatistics;
using LanvaNix.MetaGame.Shopping;
using LanvaNix.Gameplay.Settings;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Characters;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;
using LanvaNix.ResourcesManagement.GameFields;
using LanvaNix.Saves;
using LanvaNix.UI.Common;
using PlayFab;
using UnityCustom.Ads;
using UnityCustom.CustomIAP;
using UnityCustom.CustomUI.PanelLoading;
using UnityCustom.Localization;
using UnityCustom.Quality;
using UnityCustom.SceneManagement;
using UnityCustom.Saves;
using UnityCustom.Social.SocialNetworks;
using UnityCustom.Social.VideoSharing;
using UnityCustom.Sounds;
using UnityCustom.Sounds.MusicSounds;
using UnityCustom.Sounds.UISounds;
using UnityEngine;
using UnityEngine.Analytics;
using Object = UnityEngine.Object;

namespace Example
{
	/// <summary>
	/// What the engine's player does when the game starts, and no more: it registers how the
	/// scenes are made (in build order), creates the boot object (GlobalManager and the child
	/// managers it holds, with their settings from Resources/), wakes it as a scene load does, so
	/// that GlobalManager.Awake starts every child in its order, then opens the menu scene through
	/// GlobalManager. The console program and the tests start the game through here.
	/// </summary>
	public static class Boot
	{
		/// <summary>The scenes, in build order (their build index is their registration order).</summary>
		public const string EmptySceneName = "Empty";
		public const string MenuSceneName = "Menu";
		public const string GameSceneName = "Game";
		public const int EmptySceneIdx = 0;
		public const int MenuSceneIdx = 1;
		public const int GameSceneIdx = 2;

		/// <summary>Panel ids of the boot object's own panels (see Resources/UI/Panels/panelsFactory).</summary>
		public const int LoadingPopupId = 110;
		public const int SceneLoadingPanelId = 111;
		public const int AchievementPopupId = 130;

		/// <summary>The device's screen, which the quality manager scales down from.</summary>
		public const int ScreenWidth = 1920;
		public const int ScreenHeight = 1080;

		/// <summary>
		/// A fresh run on a new install: the player's data is read from (and written to)
		/// persistentDataPath, and the online services' stand-ins start empty.
		/// </summary>
		public static GlobalManager Start(string persistentDataPath)
		{
			Application.persistentDataPath = persistentDataPath;

			PlayFabLocalTitle.Reset();
			FacebookLocalGraph.Reset();
			PlayGamesPlatform.Reset();
			HZIncentivizedAd.Reset();
			Social.Reset();
			Analytics.SentEvents.Clear();

			return Launch();
		}

		/// <summary>
		/// The player quits the game (its data is written) and starts it again on the same data
		/// folder. The online services keep what they were sent.
		/// </summary>
		public static GlobalManager Restart()
		{
			Application.Quit();
			return Launch();
		}

		private static GlobalManager Launch()
		{
			Engine.Reset();
			Screen.SetResolution(ScreenWidth, ScreenHeight, true);

			Engine.RegisterScene(EmptySceneName, () => { });
			Engine.RegisterScene(MenuSceneName, MenuScene.Build);
			Engine.RegisterScene(GameSceneName, GameScene.Build);

			GlobalManager globalManager = CreateBootObject();
			globalManager.LoadMenuScene();
			return globalManager;
		}

		/// <summary>
		/// The boot object: built inactive with every child and field in place, then woken at
		/// once, as the engine wakes a loaded scene.
		/// </summary>
		private static GlobalManager CreateBootObject()
		{
			GameObject root = new GameObject("GlobalManager");
			root.SetActive(false);
			GlobalManager globalManager = root.AddComponent<GlobalManager>();

			// The resources manager and the sound mixer are reached as singletons, not as fields.
			ResourcesManager resourcesManager = Child<ResourcesManager>(root, "ResourcesManager");
			Set(resourcesManager, "m_uiFactoryCenter", Asset<SportsUIFactoryCenter>("UI/uiFactoryCenter"));
			Set(resourcesManager, "m_charactersFactoryCenter", Asset<CharactersFactoryCenter>("Gameplay/Characters/charactersFactoryCenter"));
			Set(resourcesManager, "m_gameFieldFactoryCenter", Asset<GameFieldFactoryCenter>("Gameplay/GameFields/gameFieldFactoryCenter"));
			Spawn<SoundMixingManager>(root, "Sounds/soundMixingManager");

			BaseGameScenesManager scenesManager = Child<BaseGameScenesManager>(root, "ScenesManager");
			Set(scenesManager, "m_emptySceneIdx", EmptySceneIdx);
			Set(scenesManager, "m_menuSceneIdx", MenuSceneIdx);
			Set(scenesManager, "m_gameSceneIdx", GameSceneIdx);
			Set(globalManager, "m_scenesManager", scenesManager);

			Set(globalManager, "m_localizationManager", Spawn<LocalizationManager>(root, "Localization/localizationManager"));
			Set(globalManager, "m_qualityManager", Spawn<QualityManager>(root, "Quality/qualityManager"));
			Set(globalManager, "m_gameSavesManager", CreateGameSavesManager(root));
			Set(globalManager, "m_musicPlayer", Spawn<MusicPlayer>(root, "Sounds/musicPlayer"));
			Set(globalManager, "m_uiSoundPlayer", Spawn<UISoundPlayer>(root, "Sounds/uiSoundPlayer"));

			Set(globalManager, "m_statisticsManager", Spawn<StatisticsManager>(root, "MetaGame/statisticsManager"));
			Set(globalManager, "m_achievementsManager", Spawn<AchievementsManager>(root, "MetaGame/achievementsManager"));
			Set(globalManager, "m_shopManager", Spawn<ShopManager>(root, "MetaGame/shopManager"));
			Set(globalManager, "m_playfabManager", Spawn<SportsPlayfabManager>(root, "Online/playfabManager"));
			Set(globalManager, "m_adsManager", Spawn<AdsManager>(root, "Online/adsManager"));
			Set(globalManager, "m_inAppPurchaseManager", Spawn<InAppPurchaseManager>(root, "Online/inAppPurchaseManager"));
			Set(globalManager, "m_analyticsManager", Spawn<SportsAnalyticsManager>(root, "Online/analyticsManager"));
			Set(globalManager, "m_ratingsManager", Spawn<RatingsManager>(root, "MetaGame/ratingsManager"));
			Set(globalManager, "m_socialNetworksManager", Spawn<SportsSocialNetworksManager>(root, "Online/socialNetworksManager"));

			Set(globalManager, "m_teamDatabaseManager", Spawn<TeamsDatabaseManager>(root, "Teams/teamsDatabaseManager"));
			Set(globalManager, "m_gameModesManager", Spawn<GameModesManager>(root, "GameModes/gameModesManager"));
			Set(globalManager, "m_staminaManager", Spawn<CharactersStaminaManager>(root, "GameManagement/charactersStaminaManager"));
			Set(globalManager, "m_licensesManager", Spawn<PlayingLicensesManager>(root, "GameManagement/playingLicensesManager"));

			Set(globalManager, "m_commonUiManager", CreateCommonUiManager(root));
			Set(globalManager, "m_videoSharingManager", Spawn<InGameVideoSharingManager>(root, "Online/videoSharingManager"));

			Set(globalManager, "m_characteristicsSettings", Asset<CharacterCharacteristicsSettings>("Gameplay/Settings/characteristicsSettings"));
			Set(globalManager, "m_charactersPlayerTypesSettings", Asset<CharacterPlayerTypesSettings>("Gameplay/Settings/playerTypesSettings"));

			System.Text.StringBuilder children = new System.Text.StringBuilder();
			foreach (Transform child in root.transform)
				children.Append(children.Length == 0 ? "" : ", ").Append(child.name);
			Debug.Log("Boot: GlobalManager wakes with its child managers: " + children);
			root.SetActive(true);
			return globalManager;
		}

		/// <summary>The saves manager with its meta save objects, each kind at its index.</summary>
		private static GameSavesManager CreateGameSavesManager(GameObject root)
		{
			GameSavesManager saves = Child<GameSavesManager>(root, "GameSavesManager");
			Set(saves, "m_metaSaveObjects", MetaSaveObjects("gameOptions", "achievement", "savedGameMoney", "gameStats", "appInvites"));
			Set(saves, "m_gameOptionsMetaSaveObjectIdx", 0);
			Set(saves, "m_achievementsMetaSaveObjectIdx", 1);
			Set(saves, "m_moneyMetaSaveObjectIdx", 2);
			Set(saves, "m_gameStatsMetaSaveObjectIdx", 3);
			Set(saves, "m_appInvitesMetaSaveObjectIdx", 4);
			Set(saves, "m_savedGamesMetaSaveObjects", MetaSaveObjects("userData", "savedGame"));
			Set(saves, "m_userDataMetaSaveObjectIdx", 0);
			Set(saves, "m_savedGameMetaSaveObjectIdx", 1);
			Set(saves, "m_teamsMetaSaveObjects", MetaSaveObjects("team", "playingCharacter", "fieldPlayerGameStats", "goalKeeperGameStats"));
			Set(saves, "m_teamMetaSaveObjectIdx", 0);
			Set(saves, "m_playingCharactersMetaSaveObjectIdx", 1);
			Set(saves, "m_fieldPlayerStatsIdx", 2);
			Set(saves, "m_goalKeeperStatsIdx", 3);
			Set(saves, "m_matchesMetaSaveObjects", MetaSaveObjects("matchHistory", "matchSeries", "matchData", "matchSummary"));
			Set(saves, "m_matchHistoryMetaSaveObjectIdx", 0);
			Set(saves, "m_matchSeriesMetaSaveObjectIdx", 1);
			Set(saves, "m_matchDataMetaSaveObjectIdx", 2);
			Set(saves, "m_matchSummaryMetaSaveObjectIdx", 3);
			Set(saves, "m_ongoingMatchMetaSaveObjects", MetaSaveObjects("ongoingMatch", "ongoingMatchTeam", "ongoingMatchPlayer"));
			Set(saves, "m_ongoingMatchMetaSaveObjectIdx", 0);
			Set(saves, "m_ongoingMatchTeamMetaSaveObjectIdx", 1);
			Set(saves, "m_ongoingMatchPlayerMetaSaveObjectIdx", 2);
			return saves;
		}

		private static IMetaSaveObject[] MetaSaveObjects(params string[] names)
		{
			IMetaSaveObject[] metaSaveObjects = new IMetaSaveObject[names.Length];
			for (int i = 0; i < names.Length; i++)
				metaSaveObjects[i] = Asset<IMetaSaveObject>("Saves/metaSaveObject-" + names[i]);
			return metaSaveObjects;
		}

		/// <summary>The common UI: scene loading panel, loading popup and achievement popup, loaded on first use.</summary>
		private static CommonUiManager CreateCommonUiManager(GameObject root)
		{
			CommonUiManager commonUi = Child<CommonUiManager>(root, "CommonUiManager");
			Set(commonUi, "m_uiCamera", Child<Camera>(commonUi.gameObject, "UICamera"));
			Set(commonUi, "m_sceneLoadingPanel", PanelInfo(SceneLoadingPanelId));
			Set(commonUi, "m_loadingPopup", PanelInfo(LoadingPopupId));
			Set(commonUi, "m_achievementPopup", PanelInfo(AchievementPopupId));
			return commonUi;
		}

		#region Helpers
		/// <summary>A new child object with one component, inactive until the root wakes.</summary>
		internal static T Child<T>(GameObject parent, string name) where T : Component
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			return child.AddComponent<T>();
		}

		/// <summary>
		/// An instance of a prefab of Resources/ put under the parent, woken with it (the prefab is
		/// cloned inactive, so nothing of it wakes before the parent does). Returns the prefab's
		/// component of type T (the manager it holds).
		/// </summary>
		internal static T Spawn<T>(GameObject parent, string prefabPath) where T : Component
		{
			T component = SpawnObject(parent, prefabPath).GetComponent<T>();
			if (component == null)
				throw new InvalidOperationException("The prefab Resources/" + prefabPath + " holds no " + typeof(T).Name);
			component.gameObject.name = typeof(T).Name;
			return component;
		}

		public static GameObject SpawnObject(GameObject parent, string prefabPath)
		{
			GameObject prefab = Asset<GameObject>(prefabPath);
			bool prefabActive = prefab.activeSelf;
			prefab.SetActive(false);
			GameObject instance = Object.Instantiate(prefab);
			prefab.SetActive(prefabActive);

			instance.name = prefab.name;
			instance.transform.SetParent(parent.transform, false);
			instance.SetActive(prefabActive);
			return instance;
		}

		internal static BasePanelInfo PanelInfo(int panelId)
		{
			BasePanelInfo info = new BasePanelInfo();
			Set(info, "m_panelId", panelId);
			return info;
		}

		internal static T Asset<T>(string path) where T : Object
		{
			T asset = Resources.Load<T>(path);
			if (asset == null)
				throw new InvalidOperationException("The game needs the asset Resources/" + path + " (" + typeof(T).Name + ")");
			return asset;
		}

		internal static void Set(object target, string field, object value)
		{
			SerializedFields.Set(target, field, value);
		}
		#endregion
	}
}
