/*
 * Exercises the game's online services by assembling the boot by hand instead of through the
 * scene. NewMachine points the persistent data folder at a new temp directory and clears the
 * recorded state of the PlayFab local title, the Facebook local graph, Google Play Games, Game
 * Center, the rewarded ads, analytics and store purchases. Boot creates GlobalManager inactive,
 * spawns its child managers from prefabs, fills GlobalManager's private fields with them, then
 * initialises them in order and logs in to PlayFab. Restart keeps the data folder and that service
 * state, so a second Boot sees what the first run saved and sent. Each test then drives a manager
 * or panel and checks the state the services recorded.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
using LanvaNix.Gameplay.Settings;
using LanvaNix.MetaGame.Achievements;
using LanvaNix.MetaGame.GameStatistics;
using LanvaNix.MetaGame.Shopping;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;
using LanvaNix.Saves;
using LanvaNix.UI.Common;
using LanvaNix.UI.Menu.MenuPanels;
using LanvaNix.UI.Menu.MenuPanels.SocialLeaderboards;
using PlayFab;
using PlayFab.ClientModels;
using UnityCustom.Ads;
using UnityCustom.CustomIAP;
using UnityCustom.CustomUI.PanelLoading;
using UnityCustom.Localization;
using UnityCustom.MetaGame.GameStatistics;
using UnityCustom.MetaGame.Shopping;
using UnityCustom.Saves;
using UnityCustom.Saves.SocialSaves;
using UnityCustom.Social.SocialNetworks;
using UnityCustom.Social.SocialNetworks.FacebookNetwork;
using UnityCustom.Social.SocialNetworks.FacebookNetwork.NetworkTasks;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Panels;

namespace Game.Tests
{
	/// <summary>
	/// The online services, each through its stand-in: in-app purchases, PlayFab login and
	/// leaderboards, Facebook, Google Play Games and Game Center,
	/// rewarded videos and analytics, driven through the managers as GlobalManager
	/// wires and starts them.
	/// </summary>
	public class OnlineTests
	{
		// Teams of Resources/Teams (PlayFab character types "wolves", "bears", "eagles").
		private const int Wolves = 1;
		private const int Bears = 2;
		private const int Eagles = 3;

		/// <summary>
		/// Panel id that Boot gives the common UI manager's loading popup through PanelInfo.
		/// </summary>
		private const int LoadingPopupId = 110;

		/// <summary>
		/// Handles on the managers made by one Boot, so tests reach them without going through
		/// GlobalManager; Restart returns a new World, and an earlier World still refers to the
		/// previous boot's objects.
		/// </summary>
		private sealed class World
		{
			public GlobalManager Global;
			public GameSavesManager Saves;
			public TeamsDatabaseManager Teams;
			public GameModesManager Modes;
			public SportsPlayfabManager Playfab;
			public SportsSocialNetworksManager Social;
			public AdsManager Ads;
			public InAppPurchaseManager Store;
			public ShopManager Shop;
		}

		/// <summary>A new install: fresh data folder, and the services' stand-ins hold nothing yet.</summary>
		private static void NewMachine()
		{
			// A new GUID folder per call means the saves start empty and no file from another test
			// is read back.
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "online-tests-" + Guid.NewGuid().ToString("N"));
			Engine.Reset();
			// The services' recorded state is cleared here but not in Restart, which is how a
			// second Boot still sees the boards, friends and purchases the first run produced.
			PlayFabLocalTitle.Reset();
			FacebookLocalGraph.Reset();
			PlayGamesPlatform.Reset();
			Social.Reset();
			HZIncentivizedAd.Reset();
			// Events and purchase requests are emptied so that counts in the assertions cover only
			// what this test triggers.
			Analytics.SentEvents.Clear();
			UnityPurchasing.Purchases.Clear();
		}

		/// <summary>The player quits and starts the game again; the services keep what they were sent.</summary>
		private static World Restart()
		{
			// Quitting and resetting the engine ends the running boot while the data folder and
			// service state stay, so the Boot that follows loads what the previous run saved.
			Application.Quit();
			Engine.Reset();
			return Boot();
		}

		/// <summary>
		/// Instantiates a copy of the Resources prefab, so serialized settings come from the prefab
		/// while each boot gets its own instance, and returns its T component.
		/// </summary>
		private static T Spawn<T>(string prefabPath) where T : Component
		{
			return ((GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>(prefabPath))).GetComponent<T>();
		}

		/// <summary>
		/// One asset per name, kept in the order of the names; the index fields set in
		/// CreateSavesManager are positions in these arrays, so reordering a name list means
		/// changing its index fields too.
		/// </summary>
		private static IMetaSaveObject[] MetaSaveObjects(params string[] names)
		{
			IMetaSaveObject[] metaSaveObjects = new IMetaSaveObject[names.Length];
			for (int i = 0; i < names.Length; i++)
				metaSaveObjects[i] = Resources.Load<IMetaSaveObject>("Saves/metaSaveObject-" + names[i]);
			return metaSaveObjects;
		}

		/// <summary>
		/// Configures the saves manager in code: five groups of meta save objects, each with index
		/// fields naming which entry plays which role, for example "achievement" is second in the
		/// first group, hence m_achievementsMetaSaveObjectIdx is 1.
		/// </summary>
		private static GameSavesManager CreateSavesManager()
		{
			GameSavesManager saves = new GameObject("GameSavesManager").AddComponent<GameSavesManager>();
			SerializedFields.Set(saves, "m_metaSaveObjects", MetaSaveObjects("gameOptions", "achievement", "savedGameMoney", "gameStats", "appInvites"));
			SerializedFields.Set(saves, "m_gameOptionsMetaSaveObjectIdx", 0);
			SerializedFields.Set(saves, "m_achievementsMetaSaveObjectIdx", 1);
			SerializedFields.Set(saves, "m_moneyMetaSaveObjectIdx", 2);
			SerializedFields.Set(saves, "m_gameStatsMetaSaveObjectIdx", 3);
			SerializedFields.Set(saves, "m_appInvitesMetaSaveObjectIdx", 4);
			SerializedFields.Set(saves, "m_savedGamesMetaSaveObjects", MetaSaveObjects("userData", "savedGame"));
			SerializedFields.Set(saves, "m_userDataMetaSaveObjectIdx", 0);
			SerializedFields.Set(saves, "m_savedGameMetaSaveObjectIdx", 1);
			SerializedFields.Set(saves, "m_teamsMetaSaveObjects", MetaSaveObjects("team", "playingCharacter", "fieldPlayerGameStats", "goalKeeperGameStats"));
			SerializedFields.Set(saves, "m_teamMetaSaveObjectIdx", 0);
			SerializedFields.Set(saves, "m_playingCharactersMetaSaveObjectIdx", 1);
			SerializedFields.Set(saves, "m_fieldPlayerStatsIdx", 2);
			SerializedFields.Set(saves, "m_goalKeeperStatsIdx", 3);
			SerializedFields.Set(saves, "m_matchesMetaSaveObjects", MetaSaveObjects("matchHistory", "matchSeries", "matchData", "matchSummary"));
			SerializedFields.Set(saves, "m_matchHistoryMetaSaveObjectIdx", 0);
			SerializedFields.Set(saves, "m_matchSeriesMetaSaveObjectIdx", 1);
			SerializedFields.Set(saves, "m_matchDataMetaSaveObjectIdx", 2);
			SerializedFields.Set(saves, "m_matchSummaryMetaSaveObjectIdx", 3);
			SerializedFields.Set(saves, "m_ongoingMatchMetaSaveObjects", MetaSaveObjects("ongoingMatch", "ongoingMatchTeam", "ongoingMatchPlayer"));
			SerializedFields.Set(saves, "m_ongoingMatchMetaSaveObjectIdx", 0);
			SerializedFields.Set(saves, "m_ongoingMatchTeamMetaSaveObjectIdx", 1);
			SerializedFields.Set(saves, "m_ongoingMatchPlayerMetaSaveObjectIdx", 2);
			return saves;
		}

		/// <summary>
		/// Panel info with only its id set; every other field keeps its default.
		/// </summary>
		private static BasePanelInfo PanelInfo(int panelId)
		{
			BasePanelInfo info = new BasePanelInfo();
			SerializedFields.Set(info, "m_panelId", panelId);
			return info;
		}

		/// <summary>
		/// The boot object with its child managers, started in GlobalManager.Init's order: resources,
		/// saves and options, localization, teams, game modes, common UI, meta game, ads, store,
		/// analytics, then the PlayFab login and the social networks. The boot object itself stays
		/// inactive (its Awake would also start the sounds, quality and scenes).
		/// </summary>
		private static World Boot()
		{
			// The object is deactivated before AddComponent, because Unity runs Awake on a
			// component added to an active object, and this Awake would also start sounds, quality
			// and scenes; Instance is therefore assigned by hand.
			GameObject boot = new GameObject("GlobalManager");
			boot.SetActive(false);
			GlobalManager global = boot.AddComponent<GlobalManager>();
			GlobalManager.Instance = global;

			ResourcesManager resources = new GameObject("ResourcesManager").AddComponent<ResourcesManager>();
			SerializedFields.Set(resources, "m_uiFactoryCenter", Resources.Load<SportsUIFactoryCenter>("UI/uiFactoryCenter"));

			// Spawned before the saves manager: it listens to the PlayFab login from OnEnable.
			SportsPlayfabManager playfab = Spawn<SportsPlayfabManager>("Online/playfabManager");
			GameSavesManager saves = CreateSavesManager();
			LocalizationManager localization = Spawn<LocalizationManager>("Localization/localizationManager");
			TeamsDatabaseManager teams = Spawn<TeamsDatabaseManager>("Teams/teamsDatabaseManager");
			GameModesManager modes = Spawn<GameModesManager>("GameModes/gameModesManager");
			CharactersStaminaManager stamina = Spawn<CharactersStaminaManager>("GameManagement/charactersStaminaManager");
			PlayingLicensesManager licences = Spawn<PlayingLicensesManager>("GameManagement/playingLicensesManager");
			StatisticsManager statistics = Spawn<StatisticsManager>("MetaGame/statisticsManager");
			AchievementsManager achievements = Spawn<AchievementsManager>("MetaGame/achievementsManager");
			ShopManager shop = Spawn<ShopManager>("MetaGame/shopManager");
			AdsManager ads = Spawn<AdsManager>("Online/adsManager");
			InAppPurchaseManager store = Spawn<InAppPurchaseManager>("Online/inAppPurchaseManager");
			SportsAnalyticsManager analytics = Spawn<SportsAnalyticsManager>("Online/analyticsManager");
			SportsSocialNetworksManager social = Spawn<SportsSocialNetworksManager>("Online/socialNetworksManager");
			// Loaded as an asset rather than instantiated, so its Init below works on the loaded
			// settings asset itself.
			CharacterCharacteristicsSettings characteristics = Resources.Load<CharacterCharacteristicsSettings>("Gameplay/Settings/characteristicsSettings");

			// The common UI manager gets a new UI camera and panel infos for its loading popup,
			// scene loading panel and achievement popup.
			CommonUiManager commonUi = new GameObject("CommonUiManager").AddComponent<CommonUiManager>();
			SerializedFields.Set(commonUi, "m_uiCamera", new GameObject("UICamera").AddComponent<Camera>());
			SerializedFields.Set(commonUi, "m_loadingPopup", PanelInfo(LoadingPopupId));
			SerializedFields.Set(commonUi, "m_sceneLoadingPanel", PanelInfo(111));
			SerializedFields.Set(commonUi, "m_achievementPopup", PanelInfo(130));

			// Every manager is handed to GlobalManager through its private serialized field, as
			// the prefab would hold it; calls such as RefreshTeamsLeaderboard or TryLoginFacebook
			// in the tests go through these references.
			SerializedFields.Set(global, "m_gameSavesManager", saves);
			SerializedFields.Set(global, "m_localizationManager", localization);
			SerializedFields.Set(global, "m_teamDatabaseManager", teams);
			SerializedFields.Set(global, "m_gameModesManager", modes);
			SerializedFields.Set(global, "m_staminaManager", stamina);
			SerializedFields.Set(global, "m_licensesManager", licences);
			SerializedFields.Set(global, "m_statisticsManager", statistics);
			SerializedFields.Set(global, "m_achievementsManager", achievements);
			SerializedFields.Set(global, "m_shopManager", shop);
			SerializedFields.Set(global, "m_playfabManager", playfab);
			SerializedFields.Set(global, "m_adsManager", ads);
			SerializedFields.Set(global, "m_inAppPurchaseManager", store);
			SerializedFields.Set(global, "m_analyticsManager", analytics);
			SerializedFields.Set(global, "m_socialNetworksManager", social);
			SerializedFields.Set(global, "m_commonUiManager", commonUi);
			SerializedFields.Set(global, "m_characteristicsSettings", characteristics);
			SerializedFields.Set(global, "m_charactersPlayerTypesSettings", Resources.Load<CharacterPlayerTypesSettings>("Gameplay/Settings/playerTypesSettings"));

			// The saves and game options are initialised before localization, which takes its
			// language from them.
			resources.Init();
			saves.Init();
			saves.InitGameOptions(false);
			localization.Init(saves.GetLanguage());
			characteristics.Init();
			teams.TryInit();
			modes.Init();
			commonUi.Init();
			statistics.Init();
			achievements.Init();
			shop.Init();
			ads.Init();
			// The ads manager calls GlobalManager.OnVideoAdStart when a video starts; the rewarded
			// video test adds its own listener and counts one start.
			ads.AddOnVideoStartedListener(global.OnVideoAdStart);
			store.Init();
			analytics.Init();
			// The first PlayFab test checks IsLogged right after Boot returns, so this custom id
			// login has completed by the end of the call.
			playfab.Init();
			playfab.LoginWithCustomId(true, true, null);
			// Social networks start last; the Google Play Games test finds Game Center already
			// signed in once this has run.
			social.Init();

			return new World
			{
				Global = global, Saves = saves, Teams = teams, Modes = modes, Playfab = playfab,
				Social = social, Ads = ads, Store = store, Shop = shop
			};
		}

		/// <summary>
		/// Instantiates a panel prefab outside the panel loading system, so each test calls
		/// PrepareToDisplay on it itself.
		/// </summary>
		private static T ShowPanel<T>(string prefabName) where T : Component
		{
			return Spawn<T>("UI/Panels/Prefabs/" + prefabName);
		}

		/// <summary>The rows the panel shows, top to bottom.</summary>
		private static List<Transform> Rows(Component panel)
		{
			// Inactive children are skipped, so the list holds only the entries the panel filled.
			List<Transform> rows = new List<Transform>();
			foreach (Transform row in Child(panel, "Entries"))
				if (row.gameObject.activeSelf) rows.Add(row);
			return rows;
		}

		/// <summary>Another player of the title: signed in on their own device, with a character and a score.</summary>
		private static void OtherPlayer(string device, string name, string teamGroupId, int strongMoney)
		{
			// Logs another account into the local title, then uses cloud scripts to create its
			// character and set its strong money; the second script takes the id the first
			// callback stored, so it depends on that callback having run before ExecuteCloudScript
			// returns.
			PlayFabClientAPI.LoginWithAndroidDeviceID(new LoginWithAndroidDeviceIDRequest { TitleId = "LOCAL", AndroidDeviceId = device, CreateAccount = true }, r => { }, e => { });
			string characterId = null;
			PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest { FunctionName = "createCharacter", FunctionParameter = new { name = name, type = teamGroupId } },
				r => characterId = (string)((PlayFab.Json.JsonObject)r.FunctionResult)["CharacterId"], e => { });
			PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest { FunctionName = "updateStrongMoney", FunctionParameter = new { characterId = characterId, teamGroupId = teamGroupId, newStrongMoney = strongMoney } },
				r => { }, e => { });
		}

		// ---- PlayFab login, character, strong money, leaderboards ---------------------------

		[Fact]
		public void Playfab_CharacterAndStrongMoneyReachTheBoards_ThatThePanelsShowInScoreOrder()
		{
			NewMachine();
			// Two wolves accounts with 900 and 100 strong money and one bears account with 300,
			// all made before the first boot.
			OtherPlayer("device-a", "Ann", "wolves", 900);
			OtherPlayer("device-b", "Bob", "bears", 300);
			OtherPlayer("device-c", "Cid", "wolves", 100);

			// First run: the boot signs in, the new saved game gets its PlayFab character.
			World world = Boot();
			Assert.True(world.Playfab.IsLogged());
			// Creating the saved game gives it a PlayFab character, whose id is read right after
			// and must not be empty.
			Assert.True(world.Saves.TryCreateSavedGame("Zoe", Wolves));
			string characterId = world.Saves.GetPlayfabCharacterId();
			Assert.False(string.IsNullOrEmpty(characterId));
			// The saved game id is kept so the same game can be loaded after the restart.
			string gameId = world.Saves.LastLoadedGame.SavedGameId;
			// AddAllMoneys takes weak money first and strong money second, so this adds 500 strong
			// money, as the next assertion shows.
			world.Saves.AddAllMoneys(0, 500);
			Assert.Equal(500, world.Saves.GetStrongMoney());

			// Next run: loading the game sends its strong money, then the boards are fetched.
			world = Restart();
			// Loading the game on the new boot sends its 500 strong money to the wolves board,
			// found there by the character id.
			world.Saves.LoadSavedGame(gameId);
			Assert.Equal(500, PlayFabLocalTitle.GetLeaderboard("wolves").Find(e => e.CharacterId == characterId).StatValue);

			TeamsSocialLeaderboardPanel teamsPanel = ShowPanel<TeamsSocialLeaderboardPanel>("teamsSocialLeaderboardPanel");
			// The teams board sums its characters' points: wolves 900 + 500 + 100 = 1500 from
			// three members, bears 300, and the rest follow for six rows in all.
			teamsPanel.PrepareToDisplay();
			List<Transform> teamRows = Rows(teamsPanel);
			Assert.Equal(6, teamRows.Count);
			// Wolves: 900 + 500 + 100 fan points, then the Bears' 300, then the teams nobody plays.
			Assert.Equal("1500", TextOf(teamRows[0], "Points"));
			Assert.Equal("3 members", TextOf(teamRows[0], "Members"));
			Assert.Equal("300", TextOf(teamRows[1], "Points"));
			// Only the player's own team row has its Background image enabled; the bears row stays
			// plain.
			Assert.True(Child(teamRows[0], "Background").GetComponent<Image>().enabled);
			Assert.False(Child(teamRows[1], "Background").GetComponent<Image>().enabled);
			Assert.Equal("1", TextOf(teamsPanel, "PositionData/Position"));
			Assert.Equal("/6", TextOf(teamsPanel, "PositionData/Total"));

			CharactersSocialLeaderboardPanel charactersPanel = ShowPanel<CharactersSocialLeaderboardPanel>("charactersSocialLeaderboardPanel");
			// With -1 the board mixes characters of every team, sorted by points from highest:
			// 900, 500, 300, 100, which puts the player second.
			charactersPanel.PrepareToDisplay(-1);
			List<Transform> rows = Rows(charactersPanel);
			Assert.Equal(new[] { "Ann", "Zoe", "Bob", "Cid" }, rows.ConvertAll(r => TextOf(r, "Name")).ToArray());
			Assert.Equal(new[] { "900", "500", "300", "100" }, rows.ConvertAll(r => TextOf(r, "Points")).ToArray());
			Assert.True(Child(rows[1], "Background").GetComponent<Image>().enabled);
			Assert.Equal("2", TextOf(charactersPanel, "PositionData/Position"));

			// The Bears' board lists only the Bears' characters, and the player has no place on it.
			charactersPanel.OnTeamIdChanged(Bears);
			rows = Rows(charactersPanel);
			Assert.Equal(new[] { "Bob" }, rows.ConvertAll(r => TextOf(r, "Name")).ToArray());
			Assert.False(Child(charactersPanel, "PositionData").gameObject.activeSelf);
		}

		[Fact]
		public void Playfab_TeamsBoardScriptAnsweringNothing_FailsTheRequest_AndTheNextOneIsSentAgain()
		{
			NewMachine();
			// The title's teams points script is replaced with one that answers null, so every
			// teams board request fails.
			PlayFabLocalTitle.RegisterCloudScript("getSharedGoupsPoints", (playFabId, args) => null);
			World world = Boot();
			Assert.True(world.Saves.TryCreateSavedGame("Zoe", Wolves));
			List<bool> answers = new List<bool>();

			// Both calls return true: the first failed request does not leave the manager waiting,
			// so the second is sent and fails as well, giving two false answers.
			Assert.True(world.Global.RefreshTeamsLeaderboard((success, data) => answers.Add(success)));
			Assert.True(world.Global.RefreshTeamsLeaderboard((success, data) => answers.Add(success)));

			Assert.Equal(new[] { false, false }, answers.ToArray());
		}

		// ---- In-app purchases ------------------------------------------------------------

		[Fact]
		public void InAppPurchase_APackBoughtInTheShop_GoesToTheStoreWhichAnswersUnpaid_AndNoMoneyIsGiven()
		{
			NewMachine();
			World world = Boot();
			Assert.True(world.Saves.TryCreateSavedGame("Zoe", Wolves));
			int weakMoney = world.Saves.GetWeakMoney();
			int strongMoney = world.Saves.GetStrongMoney();
			// The shop's small pack of strong money, sold through the store.
			ShopItem pack = world.Shop.GetShopItem(1);
			Assert.Equal(ShopItem.PurchaseType.IN_APP_PURCHASE, pack.ItemPurchaseType);
			int completed = 0;

			world.Shop.TryPurchaseItem(pack, (result, item) => completed++);
			// Three frames give the store time to answer; its receipt is refused, so the
			// completion callback never runs and both moneys are unchanged.
			Engine.Run(3);

			// The store was asked for the pack; its receipt is refused, so nothing is granted.
			Assert.Equal(new[] { "strong_money_pack_small" }, UnityPurchasing.Purchases.ToArray());
			Assert.Equal(0, completed);
			Assert.Equal(weakMoney, world.Saves.GetWeakMoney());
			Assert.Equal(strongMoney, world.Saves.GetStrongMoney());
			// The purchase is over: the shop takes the next one.
			world.Shop.TryPurchaseItem(pack, (result, item) => completed++);
			Assert.Equal(2, UnityPurchasing.Purchases.Count);
			Assert.Equal(0, completed);
		}

		[Fact]
		public void InAppPurchase_OfAnItemTheStoreDoesNotSell_IsRefusedWithoutAskingTheStore()
		{
			NewMachine();
			World world = Boot();
			Assert.True(world.Saves.TryCreateSavedGame("Zoe", Wolves));
			int answers = 0;

			// An id the store does not sell returns false at once, never reaches UnityPurchasing
			// and never calls back.
			Assert.False(world.Store.TryPurchaseItem("no_such_pack", (success, data) => answers++));

			Assert.Empty(UnityPurchasing.Purchases);
			Assert.Equal(0, answers);
			// A sold item still goes through, and its answer comes back once.
			bool? paid = null;
			// A sold item is requested and answered within the call, exactly once, with success
			// false because the payment is refused.
			Assert.True(world.Store.TryPurchaseItem("strong_money_pack_large", (success, data) => { answers++; paid = success; }));
			Assert.Equal(1, answers);
			Assert.False(paid);
		}

		// ---- Facebook ------------------------------------------------------------------------

		private const string AnnId = "200000000000001";
		private const string BobId = "200000000000002";
		private const string CidId = "200000000000003";

		/// <summary>The local user's friends: Ann and Bob play the game (with scores), Cid does not.</summary>
		private static void FacebookFriends()
		{
			// The first two friends have installed the game and have scores; the third has not, so
			// only that one is a target for invitations.
			FacebookLocalGraph.Friends.Add(new FacebookLocalFriend(AnnId, "Ann", true));
			FacebookLocalGraph.Friends.Add(new FacebookLocalFriend(BobId, "Bob", true));
			FacebookLocalGraph.Friends.Add(new FacebookLocalFriend(CidId, "Cid", false));
			FacebookLocalGraph.Scores[AnnId] = 300;
			FacebookLocalGraph.Scores[BobId] = 900;
		}

		[Fact]
		public void Facebook_Login_FriendsScores_InvitationAndFeedShare()
		{
			NewMachine();
			FacebookFriends();
			World world = Boot();
			Assert.True(world.Saves.TryCreateSavedGame("Zoe", Wolves));
			string loggedUser = null;
			world.Social.TryRegisterOnFacebookLoginSuccess((userId, token) => loggedUser = userId, true);

			bool? login = null;
			// TryLoginFacebook returns true when the request starts; its success arrives through
			// the callback a frame later.
			Assert.True(world.Global.TryLoginFacebook((success, data) => login = success));
			// The SDK answers a login or a share on the next frame.
			Engine.Run(1);
			Assert.True(login);
			Assert.Equal(FacebookLocalGraph.LocalUserId, loggedUser);
			Assert.True(world.Social.IsLoggedWithFacebook());

			// The player's score is posted, then read back with the friends' scores.
			bool? posted = null, fetched = null;
			// The score post is answered after a frame; GetFriendsScore answers within its call,
			// giving the friends sorted from highest score, 900 then 300, while the player's own
			// 500 is kept as BestScore.
			world.Social.UpdateFacebookScore(500, (success, data) => posted = success);
			Engine.Run(1);
			FacebookNetworkManager facebook = world.Social.FacebookNetworkManager;
			facebook.GetFriendsScore((success, data) => fetched = success);
			Assert.True(posted);
			Assert.True(fetched);
			Assert.Equal(500, facebook.BestScore);
			Assert.Equal(new[] { "Bob 900", "Ann 300" }, facebook.DescendingScores.ConvertAll(s => s.Value.Name + " " + s.Key).ToArray());

			// An invitation, as GlobalManager sends it: to the friends who do not play yet.
			FacebookAppRequestTask.AppRequestData request = null;
			// The request result is read under the appRequestData key; its users are only the
			// friends who have not installed the game, here one, and the graph records a single
			// request.
			facebook.SendAppRequest((success, data) => request = (FacebookAppRequestTask.AppRequestData)UnityCustom.Framework.ChainableTasks.IChainableTask.GetResultInData(data, "appRequestData"), 0);
			Assert.Equal(new[] { CidId }, request.results.usersIds);
			Assert.Single(FacebookLocalGraph.Requests);

			// The player's place on the global board, shared on the feed.
			bool? shared = null;
			// Sharing the player's position 2 on the global board makes one feed post, answered
			// after a frame.
			Assert.True(world.Social.TryShareGlobalLeaderboard(2, (success, data) => shared = success));
			Engine.Run(1);
			Assert.True(shared);
			Assert.Single(FacebookLocalGraph.Posts);
		}

		[Fact]
		public void Facebook_Invitations_AreCreditedOnceWhenTheInvitedFriendInstallsTheGame()
		{
			NewMachine();
			FacebookFriends();
			World world = Boot();
			Assert.True(world.Saves.TryCreateSavedGame("Zoe", Wolves));
			Assert.True(world.Global.TryLoginFacebook(null));
			Engine.Run(1);
			// The app invites save object at index 0, with the uninstalled friend added as
			// pending, as a sent invitation would leave it.
			AppInvitesDataSaveObject invites = world.Saves.GetAppInvitesDataSaveObject(0);
			invites.TryAddPendingInvites(new[] { CidId });
			List<int> credited = new List<int>();
			// The callback receives a count of credited invitations; recording it shows how many
			// times crediting happens.
			world.Social.TryRegisterOnAppValitedEvent(credited.Add, true);
			FacebookNetworkManager facebook = world.Social.FacebookNetworkManager;

			// Cid has not installed the game yet: nothing is credited.
			facebook.TryValidateAppInvites();
			Assert.Empty(credited);
			Assert.Equal(0, invites.GetValidatedInvitations());

			FacebookLocalGraph.Friends.Find(f => f.Id == CidId).Installed = true;
			// After the install, two validations in a row give one callback with 1 and one
			// validated invitation, so a friend is credited only once.
			facebook.TryValidateAppInvites();
			facebook.TryValidateAppInvites();
			Assert.Equal(new[] { 1 }, credited.ToArray());
			Assert.Equal(1, invites.GetValidatedInvitations());
			// The installed friends list now holds all three, in the graph's order.
			Assert.Equal(new[] { AnnId, BobId, CidId }, facebook.InstalledFriendsIds.ToArray());
		}

		[Fact]
		public void Facebook_LoginWhenAlreadyLoggedIn_IsRefused_AndGameActionsNeedALogin()
		{
			NewMachine();
			World world = Boot();
			Assert.True(world.Saves.TryCreateSavedGame("Zoe", Wolves));
			Assert.True(world.Global.TryLoginFacebook(null));
			Engine.Run(1);

			bool? again = null;
			// A second login while logged in returns false and still calls back, with failure.
			Assert.False(world.Global.TryLoginFacebook((success, data) => again = success));
			Assert.False(again);

			bool? logout = null;
			// Logout answers within the call, and the network then reports the player as logged
			// out.
			Assert.True(world.Global.TryLogoutFacebook((success, data) => logout = success));
			Assert.True(logout);
			Assert.False(world.Social.IsLoggedWithFacebook());
			// Sharing logs the player in again first (the publish rights are asked for).
			bool? shared = null;
			// TryShareGlobalLeaderboard still returns true while logged out, because sharing logs
			// in first; the player is logged in again once the share succeeds.
			Assert.True(world.Social.TryShareGlobalLeaderboard(1, (success, data) => shared = success));
			// A frame for each answer: the read login, the publish login, the share.
			Engine.Run(3);
			Assert.True(shared);
			Assert.True(world.Social.IsLoggedWithFacebook());
		}

		[Fact]
		public void FacebookInvitationPanel_SendsTheInvitation_AndCreditsTheFirstStepWhenTheFriendInstalls()
		{
			// The whole game, as the host starts it, up to the home panel with a new saved game.
			Example.Boot.Start(Path.Combine(Path.GetTempPath(), "online-tests-" + Guid.NewGuid().ToString("N")));
			FacebookFriends();
			NewGamePanel newGame = RunUntilDisplayed<NewGamePanel>(1f / 30f);
			InputField username = Child(newGame, "Username").GetComponent<InputField>();
			username.text = "Zoe";
			username.onEndEdit.Invoke(username.text);
			Tap(newGame, "NewGameButton");
			Assert.True(Engine.RunUntil(Example.MenuScene.IsHomePanelDisplayed, 300));
			// The saves singleton is read once the home panel shows, when the new saved game
			// exists.
			GameSavesManager saves = (GameSavesManager)GameSavesManager.Instance;
			HomePanel home = UnityEngine.Object.FindObjectOfType<HomePanel>();

			Tap(home, "FacebookInvitationsButton");
			FacebookInvitationPanel panel = RunUntilDisplayed<FacebookInvitationPanel>(1f / 30f);
			// The steps of the invitations achievement: 1, 3 and 5 friends; the first one is next.
			Assert.Equal("Invite 1 friends", TextOf(panel, "Invitation1/Description"));
			Assert.Equal("Invite 5 friends", TextOf(panel, "Invitation3/Description"));
			Assert.Equal("0 friends invited", TextOf(panel, "InvitedFriends"));
			Assert.True(Child(panel, "Invitation1/InviteButton").gameObject.activeSelf);
			Assert.False(Child(panel, "Invitation2/InviteButton").gameObject.activeSelf);

			// The invitation goes to the friend who does not play yet.
			Tap(panel, "Invitation1/InviteButton");
			// The Facebook login first, answered on the next frame.
			Engine.Run(1);
			Assert.Single(FacebookLocalGraph.Requests);
			// The tap leads to one request in the graph and one "Facebook Invite" analytics event.
			Assert.Single(Analytics.SentEvents, e => e.Name == "Facebook Invite");

			// Once Cid has installed the game, showing the panel again credits the invitation and
			// gives the first step's reward.
			int weakMoney = saves.GetWeakMoney();
			FacebookLocalGraph.Friends.Find(f => f.Id == CidId).Installed = true;
			// Going back home and reopening the panel is what credits the invitation; two frames
			// let that finish.
			Tap(panel, "BackButton");
			Assert.True(Engine.RunUntil(Example.MenuScene.IsHomePanelDisplayed, 300));
			Tap(home, "FacebookInvitationsButton");
			panel = RunUntilDisplayed<FacebookInvitationPanel>(1f / 30f);
			Engine.Run(2);
			Assert.Equal("1 friends invited", TextOf(panel, "InvitedFriends"));
			Assert.Equal(weakMoney + 100, saves.GetWeakMoney());
			// The first button hides and the second step's appears, as the panel moves on to the
			// next step.
			Assert.False(Child(panel, "Invitation1/InviteButton").gameObject.activeSelf);
			Assert.True(Child(panel, "Invitation2/InviteButton").gameObject.activeSelf);
			Assert.Single(Analytics.SentEvents, e => e.Name == "Facebook Invite Confirmed");
		}

		// ---- Google Play Games and Game Center -----------------------------------------------

		[Fact]
		public void GooglePlayGamesAndGameCenter_SignIn_ThenScoresAndAnAchievementAreReported()
		{
			NewMachine();
			World world = Boot();

			// Game Center signs in at start; Google Play Games from the options panel's button.
			Assert.True(world.Social.IsLoggedWithGameCenter());
			Assert.False(world.Social.IsLoggedWithGoogle());
			string googleUser = null;
			world.Social.TryRegisterOnGooglePlayGamesLoginSuccess((userId, token) => googleUser = userId, true);
			bool? login = null;
			Assert.True(world.Global.TryLoginGooglePlayGames((success, data) => login = success));
			// The client answers the sign-in on the next frame.
			Engine.Run(1);
			Assert.True(login);
			Assert.Equal(PlayGamesPlatform.Instance.GetUserId(), googleUser);

			// A strong money update goes to the global board and the team's board of both.
			world.Social.UpdateLeaderboards(1500, Bears);
			Assert.Equal(1500L, PlayGamesPlatform.Instance.ReportedScores["GPGS_LEADERBOARD_LEAGUE_PLAYERS_ID"]);
			Assert.Equal(1500L, PlayGamesPlatform.Instance.ReportedScores["GPGS_LEADERBOARD_PLAYERS_BEARS_ID"]);
			Assert.Equal(1500L, Social.ReportedScores["grp.leaderboard.league_players"]);
			Assert.Equal(1500L, Social.ReportedScores["grp.leaderboard.players_bears"]);
			Assert.Equal(2, PlayGamesPlatform.Instance.ReportedScores.Count);

			bool? google = null, gameCenter = null;
			// Both unlocks answer within the call and record full progress, 100.0, under the
			// achievement's id.
			world.Social.UnlockGooglePlayGamesAchievement(GPGSIds.achievement_pro_player_i, (success, data) => google = success, true);
			world.Social.UnlockGamecenterAchievement("grp.achievement.pro_player_1", (success, data) => gameCenter = success, true);
			Assert.True(google);
			Assert.True(gameCenter);
			Assert.Equal(100.0, PlayGamesPlatform.Instance.AchievementProgress[GPGSIds.achievement_pro_player_i]);
			Assert.Equal(100.0, Social.AchievementProgress["grp.achievement.pro_player_1"]);
		}

		[Fact]
		public void GooglePlayGames_SignedOut_ReportsThatMustBeLoggedAreDropped_OthersSignInFirst()
		{
			NewMachine();
			World world = Boot();
			bool? unlocked = null;

			// With true as the last argument, a signed-out unlock fails at once and reports
			// nothing; UpdateLeaderboards while signed out records no score either.
			world.Social.UnlockGooglePlayGamesAchievement(GPGSIds.achievement_pro_league_i, (success, data) => unlocked = success, true);
			world.Social.UpdateLeaderboards(700, Wolves);
			Assert.False(unlocked);
			Assert.Empty(PlayGamesPlatform.Instance.AchievementProgress);
			Assert.Empty(PlayGamesPlatform.Instance.ReportedScores);

			// Without that condition, the unlock task's login signs the player in, then reports.
			world.Social.UnlockGooglePlayGamesAchievement(GPGSIds.achievement_pro_league_i, (success, data) => unlocked = success, false);
			Engine.Run(1);
			Assert.True(unlocked);
			Assert.True(world.Social.IsLoggedWithGoogle());
			Assert.Equal(100.0, PlayGamesPlatform.Instance.AchievementProgress[GPGSIds.achievement_pro_league_i]);
		}

		[Fact]
		public void Leaderboards_OfATeamWithNoConfiguredBoard_AreRefused()
		{
			NewMachine();
			World world = Boot();
			Assert.True(world.Global.TryLoginGooglePlayGames(null));
			Engine.Run(1);
			bool? google = null, gameCenter = null;

			// Team 7 has no board on either service: both updates answer false and no score is
			// recorded.
			world.Social.UpdateGooglePlayGamesLeaderboard(400, (success, data) => google = success, 7);
			world.Social.UpdateGameCenterLeaderboard(400, (success, data) => gameCenter = success, 7);

			Assert.False(google);
			Assert.False(gameCenter);
			Assert.Empty(PlayGamesPlatform.Instance.ReportedScores);
			Assert.Empty(Social.ReportedScores);
		}

		[Fact]
		public void SavedGameSync_AfterTheLogin_SendsTheStrongMoney_ThenWaitsBeforeSendingAgain()
		{
			NewMachine();
			World world = Boot();
			// Loading the game tried a sync while signed out: that does not start the wait.
			Assert.True(world.Saves.TryCreateSavedGame("Zoe", Eagles));
			// 250 strong money on an eagles game, so the sync below reports to the eagles board as
			// well as the global one.
			world.Saves.AddAllMoneys(0, 250);
			Assert.True(world.Global.TryLoginGooglePlayGames(null));
			Engine.Run(1);
			AchievementsManager achievements = SerializedFields.Get<AchievementsManager>(world.Global, "m_achievementsManager");
			IDictionary<string, long> reported = PlayGamesPlatform.Instance.ReportedScores;

			// The first sync after the login reports 250 to the global board and the eagles board.
			world.Social.TryUpdateSavedGameDataOnGoogle(achievements, world.Saves);
			Assert.Equal(250L, reported["GPGS_LEADERBOARD_LEAGUE_PLAYERS_ID"]);
			Assert.Equal(250L, reported["GPGS_LEADERBOARD_PLAYERS_EAGLES_ID"]);

			// Recorded scores are cleared and the sync runs again at once; nothing is reported,
			// because the manager waits before sending again.
			reported.Clear();
			world.Social.TryUpdateSavedGameDataOnGoogle(achievements, world.Saves);
			Assert.Empty(reported);
		}

		// ---- Rewarded videos -----------------------------------------------------------------

		[Fact]
		public void RewardedVideo_WatchedToTheEnd_ReachesTheCallerAsFinished()
		{
			NewMachine();
			// Availability and a full watch are set before Boot, so the ads manager starts with an
			// ad ready.
			HZIncentivizedAd.Available = true;
			HZIncentivizedAd.WatchedToTheEnd = true;
			World world = Boot();
			int started = 0;
			world.Ads.AddOnVideoStartedListener(() => started++);
			List<AdShowResult> results = new List<AdShowResult>();

			// DisplayRewardedAd returns true and delivers FINISHED within the call; the start
			// listener fires once, and the time scale is 1 again afterwards.
			Assert.True(world.Global.DisplayRewardedAd(results.Add));

			Assert.Equal(new[] { AdShowResult.FINISHED }, results.ToArray());
			Assert.Equal(1, started);
			Assert.Equal(1, HZIncentivizedAd.ShownCount);
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void RewardedVideo_SkippedOrMissing_IsNotReportedFinished()
		{
			NewMachine();
			HZIncentivizedAd.Available = true;
			World world = Boot();
			List<AdShowResult> results = new List<AdShowResult>();

			// WatchedToTheEnd is not set here, so the one ad shown reports SKIPPED.
			Assert.True(world.Global.DisplayRewardedAd(results.Add));
			Assert.Equal(new[] { AdShowResult.SKIPPED }, results.ToArray());

			// No ad to show: the game is told at once, and its own request fails straight away.
			HZIncentivizedAd.Available = false;
			results.Clear();
			// With no ad, GlobalManager's request returns false without calling back, while the
			// ads manager's own TryDisplayVideoAd returns false and reports FAILED; ShownCount
			// stays 1, from the skipped ad.
			Assert.False(world.Global.DisplayRewardedAd(results.Add));
			Assert.Empty(results);
			Assert.False(world.Ads.TryDisplayVideoAd(results.Add));
			Assert.Equal(new[] { AdShowResult.FAILED }, results.ToArray());
			Assert.Equal(1, HZIncentivizedAd.ShownCount);
		}

		// ---- Analytics -----------------------------------------------------------------------

		[Fact]
		public void Analytics_MatchStart_SendsTheTeamsAndGameMode()
		{
			NewMachine();
			World world = Boot();
			Assert.True(world.Saves.TryCreateSavedGame("Zoe", Wolves));
			// The quick match is prepared first so the launch has teams to report; earlier events
			// are cleared so exactly one is checked.
			world.Modes.PrepareQuickMatch(Wolves, Bears);
			Analytics.SentEvents.Clear();

			world.Modes.OnNewMatchLaunched(null);

			Analytics.SentEvent sent = Assert.Single(Analytics.SentEvents);
			Assert.Equal("On New Match", sent.Name);
			Assert.Equal("Wolves", sent.Parameters["PlayerTeam"]);
			Assert.Equal("Bears", sent.Parameters["AITeam"]);
			Assert.Equal(0, sent.Parameters["GameMode"]);
			// Exactly three parameters: both team names as text and the game mode as a number.
			Assert.Equal(3, sent.Parameters.Count);
		}

		[Fact]
		public void Analytics_ConsecutiveEvents_DoNotShareTheirParameters()
		{
			NewMachine();
			World world = Boot();
			Analytics.SentEvents.Clear();

			// The static helpers are called back to back; each event holds only its own
			// parameters, so Money Earned has a single key and Shoot has none.
			SportsAnalyticsManager.OnNewMatch(Wolves, Bears, 0);
			SportsAnalyticsManager.OnMoneyEarned(50);
			SportsAnalyticsManager.OnShoot();

			Assert.Equal(new[] { "On New Match", "Money Earned", "Shoot" }, Analytics.SentEvents.ConvertAll(e => e.Name).ToArray());
			Assert.Equal(new[] { "Money Amount" }, new List<string>(Analytics.SentEvents[1].Parameters.Keys).ToArray());
			Assert.Equal(50, Analytics.SentEvents[1].Parameters["Money Amount"]);
			Assert.Empty(Analytics.SentEvents[2].Parameters);
		}
	}
}
