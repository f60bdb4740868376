using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Example;
using GooglePlayGames;
using Heyzap;
using HockeyJam.MetaGame.GameStatistics;
using LanvaNix;
using LanvaNix.DatabaseManagement;
using LanvaNix.GameConfiguration;
using LanvaNix.GameManagement;
using LanvaNix.GameManagement.CharactersStamina;
using LanvaNix.GameManagement.GameModes;
using LanvaNix.GameManagement.PlayingLicences;
using LanvaNix.MetaGame.Shopping;
using LanvaNix.Saves;
using LanvaNix.Saves.TeamSaves;
using LanvaNix.UI.Common.AchievementsUI;
using LanvaNix.UI.Common.CharacterFurniture;
using LanvaNix.UI.Common.CharacterDataUI;
using LanvaNix.UI.Common.TeamUi;
using LanvaNix.UI.Menu.MenuPanels;
using LanvaNix.UI.Menu.MenuPanels.SavedGamesUI;
using UnityCustom.CustomUI;
using UnityCustom.CustomUI.GenericCanvas.GameRatings;
using UnityCustom.MetaGame.Achievements;
using UnityCustom.MetaGame.GameStatistics;
using UnityCustom.MetaGame.Shopping;
using UnityCustom.Saves;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Panels;
using Stat = HockeyJam.MetaGame.GameStatistics.HJStatisticsManager.StatisticIds;

namespace Game.Tests
{
	/// <summary>
	/// The meta game: the teams inspector and character purchase, the shop,
	/// playing licences and stamina, achievements, statistics and the
	/// ratings popup, from the boot the host does (example/Boot), through the panels' own
	/// handlers as taps call them and the managers as GlobalManager wires them.
	/// </summary>
	public class MetaGameTests
	{
		private const float Frame = 1f / 30f;

		// Teams of Resources/Teams: the Wolves (101-105) and the Bears (201-205); the Moose
		// (601-606) have a sixth player, 606, locked until bought for 300.
		private const int Wolves = 1;
		private const int Bears = 2;
		private const int Moose = 6;

		// Achievements of Resources/MetaGame/Achievements.
		private const int MatchesPlayedAchievement = 0;
		private const int MatchesWonAchievement = 1;

		private static GameSavesManager Saves
		{
			get { return Singleton<IGameSavesManager>.Instance as GameSavesManager; }
		}

		private static GlobalManager Global
		{
			get { return GlobalManager.Instance; }
		}

		private static float StatValue(Stat stat)
		{
			return Singleton<IStatisticsManager>.Instance.GetStatCurrentValue((int)stat);
		}

		// ---- Set-up: the game as the player starts it ----------------------------------------------

		private static string NewDataFolder()
		{
			return Path.Combine(Path.GetTempPath(), "meta-game-tests-" + Guid.NewGuid().ToString("N"));
		}

		/// <summary>
		/// A first start (the host's boot: GlobalManager and its child managers, started in its
		/// order), then a saved game created from the new game panel for the given team.
		/// </summary>
		private static void StartWithNewGame(int teamId)
		{
			Boot.Start(NewDataFolder());
			NewGamePanel newGame = RunUntilDisplayed<NewGamePanel>(Frame);
			foreach (Transform teamPart in Child(newGame, "Teams/Content"))
				if (teamPart.GetComponent<TeamUiPart>().TeamConfig.TeamId == teamId)
					teamPart.GetComponent<Button>().onClick.Invoke();
			InputField username = Child(newGame, "Username").GetComponent<InputField>();
			username.text = "Alice";
			username.onEndEdit.Invoke(username.text);
			Tap(newGame, "NewGameButton");
			Assert.True(Engine.RunUntil(MenuScene.IsHomePanelDisplayed, 300, Frame));
		}

		/// <summary>The player quits and starts again, then loads the first saved game of the list.</summary>
		private static void RestartAndLoadTheGame()
		{
			Boot.Restart();
			LoadGamePanel loadGame = RunUntilDisplayed<LoadGamePanel>(Frame);
			Child(loadGame, "SavedGames/Content").GetChild(0).GetComponent<Button>().onClick.Invoke();
			Tap(loadGame, "LoadGameButton");
			Assert.True(Engine.RunUntil(MenuScene.IsHomePanelDisplayed, 300, Frame));
			AssertNoFault();
		}

		/// <summary>A quick match against the Bears, ended with the given score and quit, as the game scene ends it.</summary>
		private static void PlayQuickMatch(int goalsFor, int goalsAgainst)
		{
			GameModesManager modes = Global.GameModesManager;
			int teamId = Saves.GetSelectedTeamId();
			modes.PrepareQuickMatch(teamId, teamId == Bears ? Wolves : Bears);
			GameMatchConfiguration config = modes.PlayedGameMatchConfig;
			int teamMatchId = config.GetTeamMatchIdFromTeamId(teamId);
			config.Score[teamMatchId] = goalsFor;
			config.Score[1 - teamMatchId] = goalsAgainst;
			modes.OnMatchQuit(false);
		}

		private static void TapTopBar(string buttonPath)
		{
			Tap(MenuScene.UiManager.TopBarCanvas.Canvas, buttonPath);
		}

		// ---- Statistics ------------------------------------------------------------------

		[Fact]
		public void Statistics_CountedByMatches_AreKeptAcrossARestart()
		{
			StartWithNewGame(Wolves);
			Assert.Equal(0f, StatValue(Stat.MATCHES_PLAYED));

			PlayQuickMatch(3, 0);
			PlayQuickMatch(1, 2);

			Assert.Equal(2f, StatValue(Stat.MATCHES_PLAYED));
			Assert.Equal(1f, StatValue(Stat.MATCHES_WON));
			Assert.Equal(1f, StatValue(Stat.QUICK_MATCHES_WON));
			// Only the 3-0 kept the opponent from scoring.
			Assert.Equal(1f, StatValue(Stat.INVICIBLE_MATCHES));
			Assert.Equal(0f, StatValue(Stat.CHAMPIONSHIP_WON));

			RestartAndLoadTheGame();
			Assert.Equal(2f, StatValue(Stat.MATCHES_PLAYED));
			Assert.Equal(1f, StatValue(Stat.MATCHES_WON));
			Assert.Equal(1f, StatValue(Stat.INVICIBLE_MATCHES));
			Assert.Equal(2, (Singleton<IStatisticsManager>.Instance as HJStatisticsManager).GetPlayedMatches());
			AssertNoFault();
		}

		// ---- The teams inspector ---------------------------------------------------------

		private static List<string> ListedNames(Transform list)
		{
			List<string> names = new List<string>();
			foreach (Transform part in list)
				if (part.GetComponent<CanvasGroup>().alpha > 0f)
					names.Add(TextOf(part, "NameBackground/Name"));
			return names;
		}

		[Fact]
		public void TeamsInspector_ListsTeamsAndPlayers_AndACharacterIsBoughtOnlyWithEnoughMoney()
		{
			StartWithNewGame(Moose);
			TapTopBar("TeamsButton");
			TeamsInspectorPanel panel = RunUntilDisplayed<TeamsInspectorPanel>(Frame);

			// The championship's six teams, the player's own selected and its players shown.
			Transform teams = Child(panel, "Teams/List/Content");
			Assert.Equal(6, teams.childCount);
			Transform players = Child(panel, "Players/List/Content");
			Assert.Equal(new List<string> { "A. Moose1", "S. Moose2", "M. Moose3", "L. Moose4", "T. Moose5", "???" }, ListedNames(players));

			// A card shows the player's characteristics, stamina bars and licences.
			Transform moose2 = players.GetChild(1);
			CharacterRuntimeData moose2Data = moose2.GetComponent<CharacterDataPart>().CharacterRuntimeData;
			Assert.Equal(602, moose2Data.CharacterId);
			Assert.Equal("5", TextOf(moose2, "Characteristics/ShootPower/Value"));
			Assert.Equal(moose2Data.CurrentPlayingLicenses.ToString(), TextOf(moose2, "Licences/Count"));
			// Full stamina (10): every bar of ten is lit.
			Color unlit = SerializedFields.Get<Color>(Child(moose2, "Stamina/Bar").GetComponent<HockeyJam.UI.Common.CharacterDataUI.HJStaminaBar>(), "m_inactiveColor");
			Assert.Equal(10f, moose2Data.CurrentStamina);
			Assert.NotEqual(unlit, Child(moose2, "Stamina/Bar/Bar9").GetComponent<Image>().color);

			// The sixth, locked, costs 300: refused with no money, bought once the money is there.
			Transform locked = players.GetChild(5);
			Assert.True(Child(locked, "Purchase").gameObject.activeSelf);
			Assert.Equal("300", TextOf(locked, "Purchase/Price"));
			Tap(locked, "Purchase/BuyButton");
			Assert.Equal("???", TextOf(locked, "NameBackground/Name"));
			Assert.False(Saves.GetPlayingCharacterSaveObject(606).HasBeenUnlocked);

			Saves.AddAllMoneys(500, 0);
			Tap(locked, "Purchase/BuyButton");
			Assert.Equal("L. Moose6", TextOf(locked, "NameBackground/Name"));
			Assert.False(Child(locked, "Purchase").gameObject.activeSelf);
			Assert.True(Saves.GetPlayingCharacterSaveObject(606).HasBeenUnlocked);
			Assert.Equal(1f, StatValue(Stat.CHARACTER_PURCHASED));
			// 500 - 300, and the "characters purchased" achievement's first reward.
			Assert.Equal(200 + 100, Saves.GetWeakMoney());

			// Another team tapped: its players replace the Moose.
			foreach (Transform teamPart in teams)
				if (teamPart.GetComponent<TeamUiPart>().TeamConfig.TeamId == Wolves)
					teamPart.GetComponent<Button>().onClick.Invoke();
			Assert.Equal(5, ListedNames(players).Count);
			Assert.Equal(101, players.GetChild(0).GetComponent<CharacterDataPart>().CharacterRuntimeData.CharacterId);

			// The purchase is kept.
			RestartAndLoadTheGame();
			Assert.True(Saves.GetPlayingCharacterSaveObject(606).HasBeenUnlocked);
			AssertNoFault();
		}

		// ---- The shop --------------------------------------------------------------------

		[Fact]
		public void ShopPanel_GivesMoneyForAWatchedVideo_AndNothingForAnUnpaidPackOrASkippedVideo()
		{
			StartWithNewGame(Wolves);
			HZIncentivizedAd.Available = true;
			HZIncentivizedAd.WatchedToTheEnd = true;

			TapTopBar("ShopButton");
			ShopPanel shop = RunUntilDisplayed<ShopPanel>(Frame);
			Transform items = Child(shop, "Items/Content");
			Assert.Equal(3, items.childCount);
			Transform video = items.GetChild(0);
			Transform smallPack = items.GetChild(1);
			Assert.Equal("+ 100", TextOf(video, "Value"));
			Assert.Equal("+ 500", TextOf(smallPack, "Value"));
			Assert.Equal("0.99€", TextOf(smallPack, "Price"));

			// A video watched to its end pays its 100 weak money.
			Tap(video, "BuyButton");
			Assert.Equal(1, HZIncentivizedAd.ShownCount);
			Assert.Equal(100, Saves.GetWeakMoney());
			Assert.Equal(1f, StatValue(Stat.VIDEO_AD_WATCHED));

			// The store does not take the payment of a pack: no money.
			Tap(smallPack, "BuyButton");
			Engine.Run(5, Frame);
			Assert.Equal(0, Saves.GetStrongMoney());

			// A skipped video pays nothing; the shop is free for the next purchase afterwards.
			HZIncentivizedAd.WatchedToTheEnd = false;
			Tap(video, "BuyButton");
			Assert.Equal(100, Saves.GetWeakMoney());
			HZIncentivizedAd.WatchedToTheEnd = true;
			Tap(video, "BuyButton");
			Assert.Equal(200, Saves.GetWeakMoney());
			Assert.Equal("200", TextOf(MenuScene.UiManager.TopBarCanvas.Canvas, "Money/WeakMoney"));
			AssertNoFault();
		}

		/// <summary>An item paid in game money, as the shop manager sells it (the menu's shop lists none).</summary>
		private static ShopItem MoneyItem(float weakPrice, float strongValue)
		{
			ShopItem item = ScriptableObject.CreateInstance<ShopItem>();
			SerializedFields.Set(item, "m_shopItemId", 10);
			SerializedFields.Set(item, "m_shopItemFamilyId", (int)ShopManager.ShopItemsFamily.VIRTUAL_CURRENCY);
			SerializedFields.Set(item, "m_purchaseType", ShopItem.PurchaseType.VIRTUAL_CURRENCY);
			SerializedFields.Set(item, "m_purchasePrice", new[] { weakPrice, 0f });
			SerializedFields.Set(item, "m_itemValues", new[] { 0f, strongValue });
			return item;
		}

		[Fact]
		public void ShopManager_TakesTheMoneyPriceOfAnItem_AndRefusesOnePricedPastTheMoney()
		{
			StartWithNewGame(Wolves);
			Saves.AddAllMoneys(150, 0);
			IShopManager shop = Singleton<IShopManager>.Instance;
			List<bool> results = new List<bool>();
			IShopManager.OnPurchaseCompletedDelegate done = (result, item) => results.Add(result.Success);

			shop.TryPurchaseItem(MoneyItem(200f, 5f), done);
			Assert.Equal(new List<bool> { false }, results);
			Assert.Equal(150, Saves.GetWeakMoney());
			Assert.Equal(0, Saves.GetStrongMoney());

			shop.TryPurchaseItem(MoneyItem(100f, 5f), done);
			Assert.Equal(new List<bool> { false, true }, results);
			Assert.Equal(50, Saves.GetWeakMoney());
			Assert.Equal(5, Saves.GetStrongMoney());
			AssertNoFault();
		}

		// ---- Playing licences and stamina ------------------------------------------------

		[Fact]
		public void Match_UsesALicenceAndStamina_StaminaComesBackAfterIt_AndBothAreBoughtWithMoney()
		{
			StartWithNewGame(Wolves);
			UnityEngine.Random.InitState(3);
			GameModesManager modes = Global.GameModesManager;
			modes.PrepareQuickMatch(Wolves, Bears);
			GameMatchConfiguration config = modes.PlayedGameMatchConfig;
			RuntimeTeamConfig team = config.GetSelectedTeamConfigFromTeamMatchId(config.GetTeamMatchIdFromTeamId(Wolves));
			CharacterRuntimeData player = null;
			for (int i = 0; i < team.GetSelectedCharactersCnt(); i++)
				if (team.GetSelectionTeammateRuntimeData(i).CharacterId == 102)
					player = team.GetSelectionTeammateRuntimeData(i);
			Assert.Equal(10f, player.CurrentStamina);
			Assert.Equal(Global.LicensesManager.DefaultStockedLicenses, player.CurrentPlayingLicenses);

			// In the match the player's stick wears until it breaks (a licence), and its charges
			// leave it with 6 stamina points, as the character hands them back when play ends.
			player.OnStartPlaying(null);
			HockeyJam.Gameplay.Characters.SticksDurability.StickDurabilitySettings sticks =
				Resources.Load<HockeyJam.Gameplay.Characters.SticksDurability.StickDurabilitySettings>("Gameplay/Characters/stickDurabilitySettings");
			bool broken = false;
			for (int i = 0; i < 1000 && !broken; i++)
			{
				player.CurrentLicenseUse = 1f;
				broken = sticks.DamageStickFromShoot(1f, player);
			}
			Assert.True(broken);
			player.UpdateStamina(6f);
			config.Score[config.GetTeamMatchIdFromTeamId(Wolves)] = 1;
			modes.OnMatchQuit(false);

			// After the match the inter-match regeneration (2 points) comes back; both are saved.
			Assert.Equal(8f, player.CurrentStamina);
			PlayingCharacterSaveObject saved = Saves.GetPlayingCharacterSaveObject(102);
			Assert.Equal(8f, saved.Stamina);
			Assert.Equal(2, saved.PlayingLicenceses);

			// A licence (50 for a tier 0 player) is refused without the money, bought with it.
			// (The match paid 100: it is spent first.)
			Assert.Equal(100, Saves.GetWeakMoney());
			Saves.AddAllMoneys(-100, 0);
			List<bool> results = new List<bool>();
			PlayingLicensesManager licences = Global.LicensesManager;
			licences.TryPurchaseLicense(player, 0, results.Add);
			Assert.Equal(2, player.CurrentPlayingLicenses);
			Saves.AddAllMoneys(220, 0);
			licences.TryPurchaseLicense(player, 0, results.Add);
			Assert.Equal(3, player.CurrentPlayingLicenses);
			Assert.Equal(3, saved.PlayingLicenceses);
			Assert.Equal(170, Saves.GetWeakMoney());
			Assert.Equal(1f, StatValue(Stat.STICK_PURCHASED));

			// A full stamina restoration costs 150.
			CharactersStaminaManager stamina = Global.StaminaManager;
			stamina.TryRestoreStamina(player, 0, results.Add);
			Assert.Equal(10f, player.CurrentStamina);
			Assert.Equal(10f, saved.Stamina);
			Assert.Equal(20, Saves.GetWeakMoney());
			stamina.TryRestoreStamina(player, 0, results.Add);
			Assert.Equal(new List<bool> { false, true, true, false }, results);
			Assert.Equal(1f, StatValue(Stat.STAMINA_RESTORED));

			RestartAndLoadTheGame();
			saved = Saves.GetPlayingCharacterSaveObject(102);
			Assert.Equal(10f, saved.Stamina);
			Assert.Equal(3, saved.PlayingLicenceses);
			AssertNoFault();
		}

		[Fact]
		public void Licences_AreCappedAtTheStock_AndAdsPayOnlyWhenWatched_StaminaOnlyWhenNotFull()
		{
			StartWithNewGame(Wolves);
			CharacterRuntimeData player = Global.TeamDatabaseManager.GetCharacterRuntimeData(103);
			PlayingLicensesManager licences = Global.LicensesManager;
			CharactersStaminaManager stamina = Global.StaminaManager;
			List<bool> results = new List<bool>();
			Saves.AddAllMoneys(1000, 0);

			// A pack of three at 9 licences fills the stock of 10 and is paid in full (3 x 50).
			player.CurrentPlayingLicenses = 9;
			licences.TryPurchaseLicense(player, 1, results.Add);
			Assert.Equal(10, player.CurrentPlayingLicenses);
			Assert.Equal(850, Saves.GetWeakMoney());
			// A full stock takes no more; an unknown pack is refused.
			licences.TryPurchaseLicense(player, 0, results.Add);
			player.CurrentPlayingLicenses = 4;
			licences.TryPurchaseLicense(player, 7, results.Add);
			Assert.Equal(new List<bool> { true, false, false }, results);

			// The video pack: no ad to show, then a skipped ad, then a watched one.
			results.Clear();
			Assert.False(licences.TryPurchaseLicense(player, 2, results.Add));
			HZIncentivizedAd.Available = true;
			Assert.True(licences.TryPurchaseLicense(player, 2, results.Add));
			HZIncentivizedAd.WatchedToTheEnd = true;
			Assert.True(licences.TryPurchaseLicense(player, 2, results.Add));
			Assert.Equal(new List<bool> { false, false, true }, results);
			Assert.Equal(5, player.CurrentPlayingLicenses);
			Assert.Equal(850, Saves.GetWeakMoney());

			// Stamina: a full player is refused; the video restores 3 points, capped at the max.
			results.Clear();
			stamina.TryRestoreStamina(player, 1, results.Add);
			player.UpdateStamina(8.5f);
			stamina.TryRestoreStamina(player, 1, results.Add);
			Assert.Equal(new List<bool> { false, true }, results);
			Assert.Equal(10f, player.CurrentStamina);
			Assert.Equal(10f, Saves.GetPlayingCharacterSaveObject(103).Stamina);
			AssertNoFault();
		}

		[Fact]
		public void PlayerCard_OpensTheLicenceAndStaminaPopups_WhichSellForMoney()
		{
			StartWithNewGame(Wolves);
			// Player 102 comes back tired (4 stamina points) from a match.
			Saves.GetPlayingCharacterSaveObject(102).UpdateStamina(4f);
			TapTopBar("TeamsButton");
			Transform card = null;
			foreach (Transform part in Child(RunUntilDisplayed<TeamsInspectorPanel>(Frame), "Players/List/Content"))
				if (part.GetComponent<CharacterDataPart>().CharacterRuntimeData.CharacterId == 102) card = part;

			// The licence popup prices a pack of one at 50 and of three at 150 (tier 0).
			Tap(card, "Licences/BuyButton");
			PlayingLicensePurchaseCanvas licences = RunUntilDisplayed<PlayingLicensePurchaseCanvas>(Frame);
			Assert.Equal("50", TextOf(licences, "Purchases/PackOne/Price"));
			Assert.Equal("150", TextOf(licences, "Purchases/PackThree/Price"));
			Assert.EndsWith(" can play.", TextOf(licences, "Status/Text"));
			// Without the money it stays open; with it the licence is added and the popup closes.
			Tap(licences, "Purchases/PackOne");
			Assert.True(licences.IsDisplayed);
			Saves.AddAllMoneys(80, 0);
			Tap(licences, "Purchases/PackOne");
			Assert.False(licences.IsDisplayed);
			Assert.Equal(4, Saves.GetPlayingCharacterSaveObject(102).PlayingLicenceses);
			Assert.Equal("4", TextOf(card, "Licences/Count"));
			Assert.Equal(30, Saves.GetWeakMoney());

			// The tired player's stamina is restored in full for 150.
			Assert.True(Child(card, "Stamina/RestoreButton").GetComponent<Button>().enabled);
			Tap(card, "Stamina/RestoreButton");
			StaminaRestorationCanvas stamina = RunUntilDisplayed<StaminaRestorationCanvas>(Frame);
			Assert.Equal("150", TextOf(stamina, "Purchases/Full/Price"));
			Saves.AddAllMoneys(150, 0);
			Tap(stamina, "Purchases/Full");
			Assert.False(stamina.IsDisplayed);
			Assert.Equal(10f, Saves.GetPlayingCharacterSaveObject(102).Stamina);
			Assert.Equal(30, Saves.GetWeakMoney());
			Assert.NotEqual(SerializedFields.Get<Color>(Child(card, "Stamina/Bar").GetComponent<HockeyJam.UI.Common.CharacterDataUI.HJStaminaBar>(), "m_inactiveColor"),
				Child(card, "Stamina/Bar/Bar9").GetComponent<Image>().color);
			AssertNoFault();
		}

		// ---- Statistics and achievements rules ---------------------------------------------------

		[Fact]
		public void LeaderboardPositions_KeepTheBest_AndCountOnlyOnBigEnoughBoards()
		{
			StartWithNewGame(Wolves);
			HJStatisticsManager statistics = Singleton<IStatisticsManager>.Instance as HJStatisticsManager;
			float start = statistics.GetStatStartValue((int)Stat.TEAM_LEADERBOARDS);
			Assert.Equal(start, StatValue(Stat.TEAM_LEADERBOARDS));

			// Fewer than 200 players on the board: not counted.
			statistics.OnTeamLeaderboardUpdated(1, 199);
			Assert.Equal(start, StatValue(Stat.TEAM_LEADERBOARDS));
			// The best (lowest) position is kept.
			statistics.OnTeamLeaderboardUpdated(12, 500);
			statistics.OnTeamLeaderboardUpdated(30, 500);
			Assert.Equal(12f, StatValue(Stat.TEAM_LEADERBOARDS));
			statistics.OnTeamLeaderboardUpdated(4, 200);
			Assert.Equal(4f, StatValue(Stat.TEAM_LEADERBOARDS));
			AssertNoFault();
		}

		[Fact]
		public void Achievement_PassingSeveralStepsAtOnce_ValidatesEachInOrder_AndPaysEach()
		{
			StartWithNewGame(Moose);
			const int charactersPurchased = 2;
			List<int> steps = new List<int>();
			IAchievementsManager.Instance.OnAchievementValidatedEvent += (id, step) => { if (id == charactersPurchased) steps.Add(step); };

			// The count of bought characters jumps from 0 to 5: steps 1 and 5 are both passed.
			(Singleton<IStatisticsManager>.Instance as HJStatisticsManager).UpdatePurchasedCharactersCnt(5);
			Assert.Equal(new List<int> { 0, 1 }, steps);
			Assert.Equal(1, IAchievementsManager.Instance.GetLastValidatedStep(charactersPurchased));
			Assert.Equal(100 + 500, Saves.GetWeakMoney());
			Assert.Equal(2, Saves.GetStrongMoney());

			// Going down does not take a step back.
			(Singleton<IStatisticsManager>.Instance as HJStatisticsManager).UpdatePurchasedCharactersCnt(0);
			Assert.Equal(1, IAchievementsManager.Instance.GetLastValidatedStep(charactersPurchased));
			Assert.Equal(2, steps.Count);
			AssertNoFault();
		}

		// ---- Achievements ----------------------------------------------------------------

		[Fact]
		public void Achievement_ReachingItsStep_UnlocksOnce_ShowsItsPopup_AndGoesToGooglePlayGames()
		{
			StartWithNewGame(Wolves);
			Assert.True(Global.SocialNetworksManager.TryLoginGooglePlayGames(null, null));
			Engine.Run(1, Frame);
			IDictionary<string, double> google = PlayGamesPlatform.Instance.AchievementProgress;
			List<int> unlocked = new List<int>();
			IAchievementsManager.Instance.OnAchievementValidatedEvent += (id, step) => unlocked.Add(id * 10 + step);

			// A lost first match: "matches played" reaches its first step (1 match); its reward
			// (1 strong money) comes with the match's own reward (20 weak money for a defeat).
			PlayQuickMatch(0, 1);
			Assert.Equal(new List<int> { MatchesPlayedAchievement * 10 }, unlocked);
			Assert.Equal(0, IAchievementsManager.Instance.GetLastValidatedStep(MatchesPlayedAchievement));
			Assert.Equal(-1, IAchievementsManager.Instance.GetLastValidatedStep(MatchesWonAchievement));
			Assert.Equal(20, Saves.GetWeakMoney());
			Assert.Equal(1, Saves.GetStrongMoney());
			Assert.Equal(new Dictionary<string, double> { { "CgkI_matches_played_1", 100.0 } }, google);

			// The popup shows the achievement with its first step marked as validated.
			AchievementUnlockedPopup popup = RunUntilDisplayed<AchievementUnlockedPopup>(Frame);
			Assert.Same(IAchievementsManager.Instance.GetAchievementItem(MatchesPlayedAchievement), Child(popup, "Item").GetComponent<AchievementItemPart>().AchievementItem);
			AchievementItemPartsUiSettings stepsUi = Resources.Load<AchievementItemPartsUiSettings>("UI/Achievements/achievementItemPartsUiSettings");
			Assert.Equal(stepsUi.GetStepSettings(0).StepColor, Child(popup, "Item/Steps/Step0").GetComponent<Image>().color);
			Assert.Equal(stepsUi.DefaultStepIndicatorColor, Child(popup, "Item/Steps/Step1").GetComponent<Image>().color);

			// A second match won: "matches won" unlocks; "matches played" is not unlocked again.
			PlayQuickMatch(2, 0);
			Assert.Equal(new List<int> { MatchesPlayedAchievement * 10, MatchesWonAchievement * 10 }, unlocked);
			Assert.Equal(20 + 100, Saves.GetWeakMoney());
			Assert.Equal(2, Saves.GetStrongMoney());
			Assert.Equal(2, google.Count);
			Assert.Equal(100.0, google["CgkI_matches_won_1"]);

			// The achievements panel lists every achievement with its progress to its next step,
			// and the count of validated steps.
			TapTopBar("AchievementsButton");
			AchievementsPanel panel = RunUntilDisplayed<AchievementsPanel>(Frame);
			Transform list = Child(panel, "Achievements/Content");
			Assert.Equal(IAchievementsManager.Instance.GetAchievementsCnt(), list.childCount);
			Assert.Equal("2/10", TextOf(list.GetChild(0), "Progression/Text"));
			Assert.Equal("1/10", TextOf(list.GetChild(1), "Progression/Text"));
			Assert.Equal("0/1", TextOf(list.GetChild(2), "Progression/Text"));
			int steps = IAchievementsManager.Instance.GetTotalAchievementsStepsCnt();
			Assert.Equal("2/" + steps + " (" + Mathf.RoundToInt(200f / steps) + "%)", TextOf(panel, "Progression"));

			// The unlocked steps are kept: after a restart nothing unlocks again.
			RestartAndLoadTheGame();
			unlocked.Clear();
			IAchievementsManager.Instance.OnAchievementValidatedEvent += (id, step) => unlocked.Add(id * 10 + step);
			Assert.Equal(0, IAchievementsManager.Instance.GetLastValidatedStep(MatchesPlayedAchievement));
			PlayQuickMatch(0, 0);
			Assert.Empty(unlocked);
			AssertNoFault();
		}

		// ---- Ratings popup ---------------------------------------------------------------

		/// <summary>The menu's check runs a second after a saved game is loaded.</summary>
		private static RatingPopup RatingPopupAfterLoading()
		{
			Engine.Run(60, Frame);
			return Displayed<RatingPopup>();
		}

		[Fact]
		public void RatingsPopup_ShowsAfterThreeMatches_AtMostOnceADay_UntilTheGameIsRated()
		{
			StartWithNewGame(Wolves);
			Assert.Null(RatingPopupAfterLoading());

			// Two matches are not enough.
			PlayQuickMatch(1, 0);
			PlayQuickMatch(1, 0);
			RestartAndLoadTheGame();
			Assert.Null(RatingPopupAfterLoading());

			// After the third, the next loading of the game asks for a rating; "later" closes it.
			PlayQuickMatch(1, 0);
			RestartAndLoadTheGame();
			RatingPopup popup = RatingPopupAfterLoading();
			Assert.NotNull(popup);
			Tap(popup, "RateLaterButton");
			Assert.False(popup.IsDisplayed);

			// Not again the same day.
			RestartAndLoadTheGame();
			Assert.Null(RatingPopupAfterLoading());

			// Two days later (the saved time of the last display moved back), it shows again; the
			// player rates the game and the store page opens.
			UserDataSaveObject userData = Saves.GetUserDataSaveObject();
			string timeKey = (userData.MetaSaveObject as UserDataMetaSaveObject).LastRatingPopupDisplayedTimeField.FieldKey;
			new PlayerPrefsSaver().SetDateTime(userData, DateTime.Now.AddDays(-2), timeKey);
			RestartAndLoadTheGame();
			popup = RatingPopupAfterLoading();
			Assert.NotNull(popup);
			Tap(popup, "RateButton");
			Engine.Step(Frame);
			Assert.Equal("market://details?id=com.example.hockey", Application.LastOpenedURL);

			// A rated game is never asked again.
			RestartAndLoadTheGame();
			Assert.Null(RatingPopupAfterLoading());
			AssertNoFault();
		}
	}
}
