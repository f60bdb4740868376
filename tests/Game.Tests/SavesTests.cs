using System;
using System.Collections.Generic;
using System.IO;
using Example;
using LanvaNix.GameManagement;
using LanvaNix.MenuManagement;
using LanvaNix.Saves;
using LanvaNix.Saves.MatchSaves;
using LanvaNix.Saves.OngoingMatch;
using LanvaNix.UI.Common.TeamUi;
using LanvaNix.UI.Menu.MenuPanels;
using LanvaNix.UI.Menu.MenuPanels.SavedGamesUI;
using UnityCustom.CustomUI;
using UnityCustom.CustomUI.GenericCanvas.Confirmation;
using UnityCustom.CustomUtils;
using UnityCustom.Saves;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Panels;

namespace Game.Tests
{
	/// <summary>
	/// The saved games: a new game made from its panel, saved games listed, loaded and
	/// deleted from theirs and kept over a restart, and the money of a saved game.
	/// The game is started by the host's boot (Example.Boot) and its menu opens.
	/// </summary>
	public class SavesTests
	{
		// Teams of Resources/Teams.
		private const int Wolves = 1;
		private const int Bears = 2;

		private const float Frame = 1f / 30f;

		private static GameSavesManager Saves
		{
			get { return IGameSavesManager.Instance as GameSavesManager; }
		}

		/// <summary>A new install: the game starts from the boot object and the menu opens.</summary>
		private static void StartGame()
		{
			Boot.Start(Path.Combine(Path.GetTempPath(), "saves-tests-" + Guid.NewGuid().ToString("N")));
			OpenMenu();
		}

		/// <summary>The player quits (the prefs are written) and starts the game again (they are read back), with no fault logged.</summary>
		private static void RestartGame()
		{
			Boot.Restart();
			OpenMenu();
			AssertNoFault();
		}

		private static void OpenMenu()
		{
			Assert.True(Engine.RunUntil(() => MenuSceneManager.Instance != null && (Displayed<NewGamePanel>() != null || Displayed<LoadGamePanel>() != null), 600));
		}

		/// <summary>The saved game parts under the list's content, in order.</summary>
		private static List<SavedGamePart> ListedParts(LoadGamePanel panel)
		{
			List<SavedGamePart> parts = new List<SavedGamePart>();
			foreach (Transform child in Child(panel, "SavedGames/Content"))
				parts.Add(child.GetComponent<SavedGamePart>());
			return parts;
		}

		// ---- A new saved game --------------------------------------------------------

		[Fact]
		public void NewGamePanel_WithANameAndATeam_CreatesSavesAndLoadsTheGame()
		{
			StartGame();
			// A new install opens on the new game panel.
			NewGamePanel panel = Displayed<NewGamePanel>();
			Assert.NotNull(panel);

			// The player taps the Bears among the teams, types a name and taps "new game".
			foreach (Transform teamPart in Child(panel, "Teams/Content"))
				if (teamPart.GetComponent<TeamUiPart>().TeamConfig.TeamId == Bears)
					teamPart.GetComponent<Button>().onClick.Invoke();
			InputField username = Child(panel, "Username").GetComponent<InputField>();
			username.text = "Alice";
			username.onEndEdit.Invoke(username.text);
			Tap(panel, "NewGameButton");

			Assert.True(Saves.WasGameLoaded());
			SavedGameSaveObject game = Saves.LastLoadedGame;
			Assert.Equal("Alice", game.UserName);
			Assert.Equal(Bears, Saves.GetSelectedTeamId());
			Assert.Equal(new List<string> { game.SavedGameId }, Saves.GetUserDataSaveObject().SavedGamesIds);
			// The id is "seconds-team-random".
			Assert.Equal(Bears.ToString(), game.SavedGameId.Split('-')[1]);
			// The menu goes on to its home panel.
			Assert.Null(Displayed<NewGamePanel>());
			Assert.NotNull(Displayed<HomePanel>());

			// The cloud character of the game is created under the user name.
			Assert.True(Engine.RunUntil(() => game.IsLinkedToPlayfabCharacter(), 300));

			// Saved at once: the next start finds it.
			RestartGame();
			Assert.NotNull(Displayed<LoadGamePanel>());
			SavedGameSaveObject saved = Saves.GetSavedGameSaveObject(game.SavedGameId);
			Assert.Equal("Alice", saved.UserName);
			Assert.Equal(Bears, saved.SelectedTeamId);
			Assert.Equal(game.PlayfabCharacterId, saved.PlayfabCharacterId);
			Assert.Equal(1, saved.ChampionshipSeasonId);

			// One game per team: from the saved games list to a new game, whose random start (seeded
			// on the Bears) moves on to a free team, and a tap on the taken Bears is refused.
			UnityEngine.Random.InitState(1);
			Tap(Displayed<LoadGamePanel>(), "NewGameButton");
			panel = RunUntilDisplayed<NewGamePanel>(Frame);
			foreach (Transform teamPart in Child(panel, "Teams/Content"))
				if (teamPart.GetComponent<TeamUiPart>().TeamConfig.TeamId == Bears)
					teamPart.GetComponent<Button>().onClick.Invoke();
			username = Child(panel, "Username").GetComponent<InputField>();
			username.text = "Bob";
			username.onEndEdit.Invoke(username.text);
			Tap(panel, "NewGameButton");
			Assert.Equal("Bob", Saves.LastLoadedGame.UserName);
			Assert.NotEqual(Bears, Saves.GetSelectedTeamId());
		}

		[Fact]
		public void NewGamePanel_WithAnEmptyName_RefusesToCreateAGame()
		{
			StartGame();
			NewGamePanel panel = Displayed<NewGamePanel>();

			InputField username = Child(panel, "Username").GetComponent<InputField>();
			username.onEndEdit.Invoke(username.text);
			Tap(panel, "NewGameButton");

			Assert.False(Saves.WasGameLoaded());
			Assert.False(Saves.HasFoundGameSaves());
			Assert.NotNull(Displayed<NewGamePanel>());
			// The field turns to its incorrect colour.
			Assert.Equal(SerializedFields.Get<Color>(panel, "m_incorrectInputFieldColor"), username.GetComponent<Image>().color);
		}

		// ---- Load or delete a saved game ---------------------------------------------

		[Fact]
		public void LoadGamePanel_DeletesOneGameAndLoadsTheOther_AndTheKeptOneSurvivesARestart()
		{
			StartGame();
			Assert.True(Saves.TryCreateSavedGame("Alice", Wolves));
			Assert.True(Saves.TryCreateSavedGame("Bob", Bears));
			string aliceId = Saves.GetUserDataSaveObject().SavedGamesIds[0];
			string bobId = Saves.GetUserDataSaveObject().SavedGamesIds[1];

			// With saved games and none loaded, the menu opens on the saved games list.
			RestartGame();
			LoadGamePanel panel = Displayed<LoadGamePanel>();
			Assert.NotNull(panel);
			List<SavedGamePart> parts = ListedParts(panel);
			Assert.Equal(new[] { aliceId, bobId }, parts.ConvertAll(part => part.SavedGameId));
			Assert.Equal("Alice", Child(parts[0], "Username").GetComponent<Text>().text);
			Assert.Equal("Bob", Child(parts[1], "Username").GetComponent<Text>().text);

			// Bob's game is deleted: its delete button, then the confirmation's validate button.
			Tap(parts[1], "DeleteButton");
			Engine.Step(Frame);
			ConfirmationCanvas confirmation = Displayed<ConfirmationCanvas>();
			Assert.NotNull(confirmation);
			Tap(confirmation, "ValidateButton");
			Engine.Step(Frame);
			Assert.Equal(new[] { aliceId }, ListedParts(panel).ConvertAll(part => part.SavedGameId));
			Assert.Equal(new List<string> { aliceId }, Saves.GetUserDataSaveObject().SavedGamesIds);

			// Alice's game is selected and loaded; the menu goes on to its home panel.
			parts[0].GetComponent<Button>().onClick.Invoke();
			Assert.True(Child(parts[0], "Selected").GetComponent<Toggle>().isOn);
			Tap(panel, "LoadGameButton");
			Assert.Equal(aliceId, Saves.LastLoadedGame.SavedGameId);
			Assert.Equal(Wolves, Saves.GetSelectedTeamId());
			Assert.NotNull(Displayed<HomePanel>());

			RestartGame();
			Assert.Equal(new[] { aliceId }, ListedParts(Displayed<LoadGamePanel>()).ConvertAll(part => part.SavedGameId));
			Saves.LoadSavedGame(aliceId);
			Assert.Equal("Alice", Saves.LastLoadedGame.UserName);
			Assert.Equal(Wolves, Saves.GetSelectedTeamId());
		}

		[Fact]
		public void LoadGamePanel_LoadWithoutSelection_AndACancelledDelete_ChangeNothing()
		{
			StartGame();
			Assert.True(Saves.TryCreateSavedGame("Alice", Wolves));
			RestartGame();
			LoadGamePanel panel = Displayed<LoadGamePanel>();

			Tap(panel, "LoadGameButton");
			Assert.False(Saves.WasGameLoaded());

			Tap(ListedParts(panel)[0], "DeleteButton");
			Engine.Step(Frame);
			Tap(Displayed<ConfirmationCanvas>(), "CancelButton");
			Engine.Step(Frame);
			Assert.Single(ListedParts(panel));
			Assert.Single(Saves.GetUserDataSaveObject().SavedGamesIds);
		}

		[Fact]
		public void TryCreateSavedGame_GivesEachGameItsOwnId_AndCanCreateGameRefusesATakenTeam()
		{
			StartGame();
			Assert.True(Saves.CanCreateGame(Wolves));
			Assert.True(Saves.TryCreateSavedGame("Alice", Wolves));
			Assert.True(Saves.TryCreateSavedGame("Bob", Wolves));

			List<string> ids = Saves.GetUserDataSaveObject().SavedGamesIds;
			Assert.Equal(2, ids.Count);
			Assert.NotEqual(ids[0], ids[1]);
			Assert.False(Saves.CanCreateGame(Wolves));
			Assert.True(Saves.CanCreateGame(Bears));
			// The last created game is the loaded one.
			Assert.Equal("Bob", Saves.LastLoadedGame.UserName);
		}

		// ---- Money ------------------------------------------------------------------

		[Fact]
		public void Moneys_AddedAndSpent_AreKept_WithTheStrongMoneyInItsEncryptedField()
		{
			StartGame();
			Assert.True(Saves.TryCreateSavedGame("Alice", Wolves));
			string gameId = Saves.LastLoadedGame.SavedGameId;
			Assert.Equal(0, Saves.GetWeakMoney());

			Assert.True(Saves.AddAllMoneys(100, 5));
			MoneyData price = new MoneyData();
			price.WeakMoney = 30;
			price.StrongMoney = 2;
			Assert.True(Saves.HasEnoughMoney(price));
			Assert.True(Saves.SubstractAllMoneys(price));
			Assert.Equal(70, Saves.GetWeakMoney());
			Assert.Equal(3, Saves.GetStrongMoney());

			// More than there is cannot be paid.
			Assert.False(Saves.HasEnoughMoney(71, 0));
			Assert.False(Saves.HasEnoughMoney(0, 4));
			Assert.True(Saves.HasEnoughMoney(70, 3));
			// Nothing to add is refused.
			Assert.False(Saves.AddAllMoneys(0, 0));

			// The strong money is kept in its encrypted field too.
			Assert.Equal("3", EncryptionUtils.SimpleDecrypt(PlayerPrefs.GetString("moneyStrongEncrypted/" + gameId)));

			RestartGame();
			Saves.LoadSavedGame(gameId);
			Assert.Equal(70, Saves.GetWeakMoney());
			Assert.Equal(3, Saves.GetStrongMoney());
		}

		[Fact]
		public void StrongMoney_ChangedOutsideTheGame_IsSetBackFromItsEncryptedCopy()
		{
			StartGame();
			Assert.True(Saves.TryCreateSavedGame("Alice", Wolves));
			string gameId = Saves.LastLoadedGame.SavedGameId;
			Saves.AddAllMoneys(0, 8);

			// The player edits the stored strong money.
			PlayerPrefs.SetInt("moneyStrong/" + gameId, 9999);
			RestartGame();
			Saves.LoadSavedGame(gameId);

			// Before the money is sent to the backend it is checked against its encrypted copy.
			Saves.SaveMoney();
			Assert.Equal(8, Saves.GetStrongMoney());
			Assert.Equal(8, PlayerPrefs.GetInt("moneyStrong/" + gameId));
		}

		[Fact]
		public void Moneys_SpentDuringAPlayedMatch_AreHeldBackUnlessForced()
		{
			StartGame();
			Assert.True(Saves.TryCreateSavedGame("Alice", Wolves));
			Saves.AddAllMoneys(100, 0);

			Saves.PrepareOngoingMatch();
			Assert.True(Saves.IsMoneyLinkedToOngoingMatch());
			Assert.True(Saves.AddAllMoneys(-30, 0));
			// Held back: the stored balance is untouched, the match counts what was spent.
			Assert.Equal(100, Saves.GetMoney((int)GameSavesManager.MoneyType.WEAK_MONEY));
			Assert.Equal(30, Saves.OngoingSaveMatchManager.OngoingMatchMoneySpent.WeakMoney);

			// Forced persistent: paid at once.
			Saves.AddAllMoneys(-10, 0, true);
			Assert.Equal(90, Saves.GetMoney((int)GameSavesManager.MoneyType.WEAK_MONEY));
		}

		// ---- The ongoing match record ---------------------------------------

		[Fact]
		public void OngoingMatch_IsSavedFromInitUntilFinished_AndThenLinkedToItsMatch()
		{
			StartGame();
			Assert.True(Saves.TryCreateSavedGame("Alice", Wolves));
			string gameId = Saves.LastLoadedGame.SavedGameId;
			OngoingMatchSaveObject ongoing = Saves.GetLocalOngoingMatchSaveObject();
			Assert.False(ongoing.IsOngoingMatchSaved());

			MatchDataSaveObject match = Saves.GetMatchData(1, 7);
			ongoing.OngoingMatchPrepared();
			ongoing.Init(3, Wolves, Bears, match);
			ongoing.OnPlayingLicensesPurchased(2);
			ongoing.OnStaminaRestored();
			Assert.True(Saves.IsMatchOngoingSaved());
			// A match still being played is not the latest finished one.
			Assert.False(ongoing.IsLinkedToMatchData(match));

			RestartGame();
			Saves.LoadSavedGame(gameId);
			ongoing = Saves.GetLocalOngoingMatchSaveObject();
			Assert.True(ongoing.IsOngoingMatchSaved());
			Assert.Equal(3, ongoing.GameModeId);
			Assert.Equal(Bears, ongoing.TeamIdB);
			Assert.Equal(1, ongoing.MatchSeries);
			Assert.Equal(7, ongoing.MatchId);
			Assert.Equal(2, ongoing.PlayingLicensesPurchased);
			Assert.Equal(1, ongoing.StaminaRestored);

			ongoing.OnOngoingMatchFinished();
			Assert.False(Saves.IsMatchOngoingSaved());
			Assert.True(ongoing.IsLinkedToMatchData(Saves.GetMatchData(1, 7)));
			Assert.False(ongoing.IsLinkedToMatchData(Saves.GetMatchData(1, 8)));
			Assert.Equal(0, ongoing.PlayingLicensesPurchased);
		}
	}
}
