using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Example;
using LanvaNix;
using LanvaNix.DatabaseManagement;
using LanvaNix.GameConfiguration;
using LanvaNix.GameManagement;
using LanvaNix.GameManagement.GameModes;
using LanvaNix.GameManagement.GameModes.LeaderboardComputing;
using LanvaNix.GameManagement.GameModes.Playoffs;
using LanvaNix.Gameplay;
using LanvaNix.Gameplay.GameSequencing;
using LanvaNix.Saves;
using LanvaNix.Saves.MatchSaves;
using LanvaNix.UI.Common.CharacterDataUI;
using LanvaNix.UI.Common.TeamUi;
using LanvaNix.UI.Common.Tutorials;
using LanvaNix.UI.InGame.InGameCanvas.GameEnd;
using LanvaNix.UI.Menu.MenuPanels;
using LanvaNix.UI.Menu.MenuPanels.Championship;
using LanvaNix.UI.Menu.MenuPanels.ChampionshipEventsUi;
using UnityCustom.CustomUI;
using UnityCustom.Saves;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Panels;

namespace Game.Tests
{
	/// <summary>
	/// The game modes: the quick match set-up, the championship and the daily cup,
	/// from their panels as taps drive them in the game started by the host's boot
	/// (Example.Boot), then the rules of GameModesManager they rest on.
	/// </summary>
	public class GameModesTests
	{
		// Championship teams of Resources/Teams (ids 1 to 6, the Wolves the strongest, the Moose the weakest).
		private const int Wolves = 1;
		private const int Bears = 2;
		private const int Moose = 6;
		// The teams out of the championship met in the daily cup, from the weakest to the strongest.
		private const int Falcons = 7;
		private const int Bisons = 8;
		private const int Owls = 9;

		private const float Frame = 0.1f;

		private sealed class World
		{
			public GlobalManager Global;
			public GameSavesManager Saves;
			public TeamsDatabaseManager Teams;
			public GameModesManager Modes;
		}

		/// <summary>
		/// A new install started by the host's boot: the player names a new game and picks the
		/// team on the new game panel, and the menu goes on to its home panel.
		/// </summary>
		private static World StartGame(int selectedTeamId)
		{
			GlobalManager global = Boot.Start(Path.Combine(Path.GetTempPath(), "modes-tests-" + Guid.NewGuid().ToString("N")));
			Engine.EchoLog = false;
			NewGamePanel newGame = RunUntilDisplayed<NewGamePanel>(Frame);
			TapTeam(newGame, "Teams/Content", selectedTeamId);
			InputField username = Child(newGame, "Username").GetComponent<InputField>();
			username.text = "Player";
			username.onEndEdit.Invoke(username.text);
			Tap(newGame, "NewGameButton");
			Assert.True(Engine.RunUntil(MenuScene.IsHomePanelDisplayed, 300, Frame));
			return new World
			{
				Global = global,
				Saves = IGameSavesManager.Instance as GameSavesManager,
				Teams = global.TeamDatabaseManager,
				Modes = global.GameModesManager,
			};
		}

		#region Screen helpers
		/// <summary>Taps the part of a team in a list of team parts.</summary>
		private static void TapTeam(Component panel, string listPath, int teamId)
		{
			foreach (Transform teamPart in Child(panel, listPath))
				if (teamPart.GetComponent<TeamUiPart>().TeamConfig.TeamId == teamId)
				{
					teamPart.GetComponent<Button>().onClick.Invoke();
					return;
				}
			Assert.Fail("no part of team " + teamId);
		}

		private static HomePanel Home
		{
			get { return MenuScene.UiManager.HomePanel.Canvas as HomePanel; }
		}

		/// <summary>The match parts listed by a match series panel, in order.</summary>
		private static List<MatchStatusPart> MatchParts(IMatchSeriesPanel panel)
		{
			List<MatchStatusPart> parts = new List<MatchStatusPart>();
			foreach (Transform child in Child(panel, "Matches/Content"))
				if (child.GetComponent<MatchStatusPart>() != null)
					parts.Add(child.GetComponent<MatchStatusPart>());
			return parts;
		}

		/// <summary>
		/// True when the last championship event that popped up was that one (each event has its
		/// own background; the popup hides itself after a few seconds).
		/// </summary>
		private static bool LastEventShown(NarratorHelper.NarratorReplicLabels eventId)
		{
			ChampionshipEventPopup popup = UnityEngine.Object.FindObjectOfType<ChampionshipEventPopup>();
			if (popup == null)
				return false;
			ChampionshipEventsUiSettings settings = SerializedFields.Get<ChampionshipEventsUiSettings>(popup, "m_uiSettings");
			return Child(popup, "Background").GetComponent<Image>().color == settings.GetChampionshipEventSettings((int)eventId).BackgroundColor;
		}
		#endregion

		/// <summary>Runs a coroutine on the host through the frame loop until it ends.</summary>
		private static void Run(MonoBehaviour host, IEnumerator routine)
		{
			bool done = false;
			host.StartCoroutine(Then(routine, () => done = true));
			Assert.True(Engine.RunUntil(() => done, 20000));
		}

		private static IEnumerator Then(IEnumerator routine, Action end)
		{
			yield return routine;
			end();
		}

		/// <summary>The selected team's next match in the current phase, as the championship panel finds it.</summary>
		private static MatchDataSaveObject NextPlayerMatch(World world, MatchSeriesSaveObject series)
		{
			int teamId = world.Saves.GetSelectedTeamId();
			foreach (int matchId in series.MatchIds[series.CurrentPhase])
			{
				MatchDataSaveObject match = world.Saves.GetMatchData(series.SeriesId, matchId);
				if (match.IsTeamPlaying(teamId) && !match.WasMatchPlayed())
					return match;
			}
			return null;
		}

		/// <summary>
		/// The selected team's next championship match: prepared as the panel's play button does,
		/// ended with the given score, then the rest of the round simulated as
		/// GlobalManager.OnChampionshipMatchEnd does.
		/// </summary>
		private static void PlayNextChampionshipMatch(World world, int goalsFor, int goalsAgainst)
		{
			// A match outlasts the event popup of the one before, which hides itself.
			Engine.Run(50, Frame);
			MatchSeriesSaveObject series = world.Saves.GetLastChampionshipSeries();
			world.Modes.OnChampionshipMatchPrepared(series, NextPlayerMatch(world, series));
			GameMatchConfiguration config = world.Modes.PlayedGameMatchConfig;
			int teamMatchId = config.GetTeamMatchIdFromTeamId(world.Saves.GetSelectedTeamId());
			config.Score[teamMatchId] = goalsFor;
			config.Score[1 - teamMatchId] = goalsAgainst;
			world.Modes.OnMatchQuit(false);

			Run(world.Modes, world.Modes.SimulateNextChampionshipMatches());
			world.Modes.UpdateChampionshipLeaderboard();
		}

		/// <summary>
		/// The launched match runs in the game scene through its first period, with a goal; then its
		/// last period ends on the given score, and the player leaves the end screen as after a
		/// played match.
		/// </summary>
		private static void EndLaunchedMatch(World world, int goalsFor, int goalsAgainst)
		{
			Assert.True(Engine.RunUntil(() => GameManager.Instance != null && GameManager.Instance.GameSequencer != null
				&& GameManager.Instance.GameSequencer.GetCurrentState() == (int)GameSequencer.States.FACE_OFF_PREPARATION, 1000, Frame));
			GameManager gameManager = GameManager.Instance;
			// The first match's tutorial is closed.
			TutorialPanel tutorial = Displayed<TutorialPanel>();
			if (tutorial != null)
				Tap(tutorial, "CloseButton");
			Assert.True(Engine.RunUntil(() => gameManager.GameSequencer.GetCurrentState() == (int)GameSequencer.States.GAME, 300, Frame));
			// A goal, then the first period played out: from the second one the match is saved as
			// ongoing until it ends.
			MatchFlowTests.PushPuckIntoGoal(gameManager, 1);
			MatchFlowTests.PlayPeriodToItsEnd(gameManager);
			GameMatchConfiguration config = gameManager.GameMatchConfig;
			int teamMatchId = config.GetTeamMatchIdFromTeamId(world.Saves.GetSelectedTeamId());
			config.Score[teamMatchId] = goalsFor;
			config.Score[1 - teamMatchId] = goalsAgainst;
			config.CurrentPeriodIdx = config.MatchSettings.PeriodsCnt - 1;
			gameManager.OnGameMatchEnd();
			GameEndCanvas gameEnd = RunUntilDisplayed<GameEndCanvas>(Frame);
			Tap(gameEnd, "EndGameButton");
		}

		// ---- Quick match set-up ---------------------------------------------------------

		[Fact]
		public void QuickMatchPanel_TwoTeamsPicked_PreparesTheConfigurationTheGameSceneReads()
		{
			World world = StartGame(Wolves);

			// Home, quick match: the Wolves against an opponent picked in the panel's team list.
			Tap(Home, "QuickMatchButton");
			QuickMatchPanel panel = Displayed<QuickMatchPanel>();
			Assert.NotNull(panel);
			TapTeam(panel, "Opponents/List/Content", Bears);

			GameMatchConfiguration config = world.Modes.PlayedGameMatchConfig;
			Assert.Equal((int)GameModesManager.BaseGameModes.FAST_MATCH, world.Modes.LastMatchGameModeIdx);
			Assert.Equal(3, config.MatchSettings.PeriodsCnt);
			Assert.Equal(new[] { 0, 0 }, config.Score);
			Assert.Equal(0, config.CurrentPeriodIdx);

			RuntimeTeamConfig player = config.GetSelectedTeamConfigFromTeamMatchId(LanvaNixConstants.TEAM_A_INDEX);
			RuntimeTeamConfig opponent = config.GetSelectedTeamConfigFromTeamMatchId(LanvaNixConstants.TEAM_B_INDEX);
			Assert.Equal(Wolves, player.TeamId);
			Assert.Equal(Bears, opponent.TeamId);
			// The local player steers the third playing character of the selected team.
			Assert.False(player.IsAiTeam);
			Assert.Equal(new[] { -1, -1, 0 }, player.PlayersIds);
			Assert.True(opponent.IsAiTeam);
			Assert.Same(player, config.GetFirstPlayerTeam());
			Assert.Same(opponent, config.GetFirstAiTeam());

			// Each team lines up its whole roster, a goalkeeper first, every teammate knowing its side.
			foreach (RuntimeTeamConfig team in new[] { player, opponent })
			{
				Assert.Equal(5, team.GetSelectedCharactersCnt());
				Assert.Equal(3, team.PlayingCharactersCnt);
				Assert.True(team.GetSelectionTeammateRuntimeData(0).IsGoalKeeper);
				for (int i = 0; i < team.GetSelectedCharactersCnt(); i++)
					Assert.Equal(config.GetTeamMatchIdFromTeamId(team.TeamId), team.GetSelectionTeammateRuntimeData(i).TeamMatchId);
			}
			// Only the play-count difficulty applies to a quick match opponent.
			Assert.NotNull(opponent.DifficultyTeamModifier);
			Assert.Null(opponent.AiCharacteristicsGameModeModifier);

			// The panel shows both teams, the Bears' players and the quick match's victory reward.
			Assert.Same(player.TeamConfig, Child(panel, "TeamA").GetComponent<TeamUiPart>().TeamConfig);
			Assert.Same(opponent.TeamConfig, Child(panel, "Opponents/SelectedTeam").GetComponent<TeamUiPart>().TeamConfig);
			Assert.Equal(3, Child(panel, "CharactersB").childCount);
			Assert.Equal(100, world.Modes.GetLastMatchRewardsData(GameResultType.VICTORY, Wolves).WeakMoney);
			Assert.Equal("100", TextOf(panel, "Reward/WeakMoney"));

			// A substitution: the replace button of the Wolves' last playing card brings in their
			// first substitute, in the line-up and on the card.
			int substitute = player.GetCharacterIdFromSelectionOrder(3);
			Tap(Child(panel, "CharactersA").GetChild(2), "Substitution/ReplaceButton");
			Assert.Equal(substitute, player.GetCharacterIdFromSelectionOrder(2));
			Assert.Equal(substitute, Child(panel, "CharactersA").GetChild(2).GetComponent<CharacterDataPart>().CharacterRuntimeData.CharacterId);

			// Play: the match is launched and the game scene starts on this configuration.
			Tap(panel, "PlayButton");
			Assert.True(world.Global.ScenesManager.IsLoadingScene());
			Assert.True(Engine.RunUntil(() => GameManager.Instance != null && GameManager.Instance.GameMatchConfig != null, 600, Frame));
			Assert.Same(config, GameManager.Instance.GameMatchConfig);
			AssertNoFault();
		}

		[Fact]
		public void MatchResult_IsReadFromTheScoreOfTheTeam()
		{
			World world = StartGame(Wolves);
			world.Modes.PrepareQuickMatch(Wolves, Bears);
			GameMatchConfiguration config = world.Modes.PlayedGameMatchConfig;

			Assert.Equal(GameResultType.DRAW, config.GetMatchResult(Bears));
			config.Score[LanvaNixConstants.TEAM_B_INDEX] = 2;
			config.Score[LanvaNixConstants.TEAM_A_INDEX] = 1;
			Assert.Equal(GameResultType.DEFEAT, config.GetMatchResult(Wolves));
			Assert.Equal(GameResultType.VICTORY, config.GetMatchResult(Bears));
			Assert.Equal(20, world.Modes.GetLastMatchRewardsData(config.GetMatchResult(Wolves), Wolves).WeakMoney);
		}

		// ---- Championship ---------------------------------------------------------------

		[Fact]
		public void ChampionshipPanels_SeasonIsGeneratedPlayedSimulatedRankedAndWonThroughThePlayoffs()
		{
			World world = StartGame(Wolves);
			GameModesManager modes = world.Modes;

			// Home, championship: a new saved game has no season yet; it is generated, then the
			// championship panel opens on it and the season's start pops up.
			Tap(Home, "ChampionshipButton");
			ChampionshipPanel panel = RunUntilDisplayed<ChampionshipPanel>(Frame);
			Assert.True(LastEventShown(NarratorHelper.NarratorReplicLabels.CHAMPIONSHIP_START));

			// The first season is the default series: a round robin of the six teams.
			MatchSeriesSaveObject series = world.Saves.GetLastChampionshipSeries();
			Assert.Equal(modes.GetChampionshipModeSettings().FirstSeriesId, world.Saves.GetChampionshipSeasonId());
			Assert.Equal(15, series.MatchIds[0].Length);
			Assert.Equal(2, series.MatchIds.Count);
			Assert.Equal(0, NextPlayerMatch(world, series).MatchId);
			// The series waits on that match: the start's simulation stops before it.
			Assert.Same(NextPlayerMatch(world, series), world.Saves.GetSeriesNextMatchData(series));
			// The panel lists the Wolves' five matches, the first one to play next.
			Assert.Equal(5, MatchParts(panel).Count);
			Assert.Equal(0, MatchParts(panel)[0].MatchId);
			Assert.Equal("1", TextOf(panel, "Status/CurrentMatch"));
			Assert.Equal("/5", TextOf(panel, "Status/TotalMatches"));

			// Next match: its match-up panel; play launches it into the game scene.
			Tap(panel, "PlayNextMatchButton");
			MatchupPanel matchup = Displayed<MatchupPanel>();
			Assert.NotNull(matchup);
			Assert.Equal((int)GameModesManager.BaseGameModes.CHAMPIONSHIP, modes.LastMatchGameModeIdx);
			Assert.Same(NextPlayerMatch(world, series), modes.PlayedGameMatchConfig.MatchDataSaveobject);
			Tap(matchup, "PlayButton");
			Assert.True(world.Global.ScenesManager.IsLoadingScene());

			// The Wolves win 3-1; back in the menu, on the championship panel, the other two
			// matches of the round were simulated.
			EndLaunchedMatch(world, 3, 1);
			panel = RunUntilDisplayed<ChampionshipPanel>(Frame);
			series = world.Saves.GetLastChampionshipSeries();
			for (int m = 0; m < 3; m++)
				Assert.True(world.Saves.GetMatchData(series.SeriesId, m).WasMatchPlayed());
			Assert.False(world.Saves.GetMatchData(series.SeriesId, 3).WasMatchPlayed());
			Assert.Equal("2", TextOf(panel, "Status/CurrentMatch"));
			Assert.Equal("1W", TextOf(panel, "Results/Victories"));

			// The match just played: its status part opens its summary, with its score and goals.
			MatchParts(panel)[0].GetComponent<Button>().onClick.Invoke();
			MatchSummaryPanel summary = Displayed<MatchSummaryPanel>();
			Assert.NotNull(summary);
			MatchDataSaveObject first = world.Saves.GetMatchData(series.SeriesId, 0);
			Assert.Equal(new[] { first.TeamAScore.ToString(), first.TeamBScore.ToString() }, new[] { TextOf(summary, "TeamA/Score"), TextOf(summary, "TeamB/Score") });
			Assert.NotEqual(0, Child(summary, "GoalsA").childCount + Child(summary, "GoalsB").childCount);
			Tap(summary, "BackButton");

			// Its leaderboard: six teams in points order, the six round matches counted.
			Tap(panel, "LeaderboardButton");
			ChampionshipLeaderboardPanel leaderboardPanel = Displayed<ChampionshipLeaderboardPanel>();
			Assert.NotNull(leaderboardPanel);
			ChampionshipLeaderboardData leaderboard = (ChampionshipLeaderboardData)modes.LeaderboardData;
			Transform rows = Child(leaderboardPanel, "Leaderboard/List/Content");
			Assert.Equal(6, rows.childCount);
			int played = 0;
			for (int i = 0; i < leaderboard.SortedTeams.Length; i++)
			{
				played += leaderboard.SortedTeams[i].MatchesPlayed;
				if (i > 0) Assert.True(leaderboard.SortedTeams[i - 1].CurrentPoints >= leaderboard.SortedTeams[i].CurrentPoints);
				Assert.Equal(i, leaderboard.SortedTeams[i].CurrentLeaderboardPosition);
				Assert.Equal((i + 1).ToString(), TextOf(rows.GetChild(i), "Rank"));
				Assert.Equal(leaderboard.SortedTeams[i].CurrentPoints.ToString(), TextOf(rows.GetChild(i), "Points"));
			}
			Assert.Equal(6, played);
			Tap(leaderboardPanel, "BackButton");
			Assert.True(panel.IsDisplayed);

			// Winning every match of the regular season puts the Wolves first and into the playoffs.
			for (int round = 1; round < 5; round++)
				PlayNextChampionshipMatch(world, 4, 0);
			Assert.Equal(0, modes.GetChampionshipLeaderboardPosition(Wolves));
			Assert.Equal(15, leaderboard.SortedTeams[0].CurrentPoints);
			Assert.Equal(1, series.CurrentPhase);
			Assert.True(LastEventShown(NarratorHelper.NarratorReplicLabels.CHAMPIONSHIP_PLAYOFF_QUALIFIED));

			// The first playoff level pairs the best team with the fourth, the second with the third.
			PlayoffResultsData playoffs = modes.GetPlayoffResults(series);
			PlayoffResultsData.MatchSetData[] semiFinals = playoffs.MatchSets[0];
			Assert.Equal(Wolves, semiFinals[0].TeamA.TeamId);
			Assert.Equal(leaderboard.SortedTeams[3].TeamId, semiFinals[0].TeamB.TeamId);
			Assert.Equal(leaderboard.SortedTeams[1].TeamId, semiFinals[1].TeamA.TeamId);
			Assert.Equal(leaderboard.SortedTeams[2].TeamId, semiFinals[1].TeamB.TeamId);
			Assert.Contains(1000, series.MatchIds[1]);
			Assert.Contains(1010, series.MatchIds[1]);
			// The playoff panel shows the bracket by seeds: first against fourth, second against third.
			Tap(panel, "PlayoffButton");
			PlayoffPanel playoffPanel = Displayed<PlayoffPanel>();
			Assert.NotNull(playoffPanel);
			string[] seeds = new string[4];
			for (int slot = 0; slot < 4; slot++)
				seeds[slot] = TextOf(Child(playoffPanel, "Bracket/Slot" + slot).GetChild(0), "Data/PlayoffId");
			Assert.Equal(new[] { "1", "4", "2", "3" }, seeds);
			Tap(playoffPanel, "BackButton");

			// Two wins take each playoff level; the last one pays the championship reward.
			int lastMoney = 0;
			for (int i = 0; i < 4; i++)
			{
				Assert.False(modes.IsCurrentChampionshipFinished());
				Engine.Run(50, Frame);
				MatchSeriesSaveObject current = world.Saves.GetLastChampionshipSeries();
				modes.OnChampionshipMatchPrepared(current, NextPlayerMatch(world, current));
				GameMatchConfiguration config = modes.PlayedGameMatchConfig;
				config.Score[config.GetTeamMatchIdFromTeamId(Wolves)] = 2;
				modes.OnMatchQuit(false);
				lastMoney = world.Saves.GetWeakMoney();
				Run(modes, modes.SimulateNextChampionshipMatches());
				modes.UpdateChampionshipLeaderboard();
			}
			Assert.True(modes.IsCurrentChampionshipFinished());
			Assert.Equal(Wolves, playoffs.GetPlayoffWinner().TeamId);
			Assert.True(LastEventShown(NarratorHelper.NarratorReplicLabels.CHAMPIONSHIP_OVER_WIN));
			Assert.Equal(lastMoney + 400, world.Saves.GetWeakMoney());

			// Back on the championship panel, a finished season offers the next one.
			Tap(panel, "HomeButton");
			Tap(Home, "ChampionshipButton");
			Assert.True(Child(panel, "PlayNewSeasonButton").gameObject.activeSelf);
			Assert.False(Child(panel, "PlayNextMatchButton").gameObject.activeSelf);
			AssertNoFault();
		}

		[Fact]
		public void ChampionshipLeaderboard_CountsExtraTimeResultsAndBreaksTiesOnGoalDifference()
		{
			World world = StartGame(Wolves);
			GameModesManager modes = world.Modes;
			world.Global.OnChampionshipModeChosen();
			Run(modes, modes.GenerateNewChampionshipSeason(world.Saves, null, null));
			MatchSeriesSaveObject series = world.Saves.GetLastChampionshipSeries();

			// Round one, written as played: 1-6 in regular time, 2-5 won by 5 in extra time, 3-4 won by 3 with more goals.
			SetResult(world, series, 0, 2, 1, false);   // Wolves 2 - 1 Moose
			SetResult(world, series, 1, 1, 2, true);    // Bears 1 - 2 Lynx, extra time
			SetResult(world, series, 2, 5, 1, false);   // Eagles 5 - 1 Sharks
			modes.LeaderboardData.OnLeaderboardOutOfDate();
			modes.UpdateChampionshipLeaderboard();

			ChampionshipLeaderboardData leaderboard = (ChampionshipLeaderboardData)modes.LeaderboardData;
			int[] order = new int[6];
			int[] points = new int[6];
			for (int i = 0; i < 6; i++)
			{
				order[i] = leaderboard.SortedTeams[i].TeamId;
				points[i] = leaderboard.SortedTeams[i].CurrentPoints;
			}
			// Eagles and Wolves have 3 points, the goal difference ranks the Eagles first; the extra
			// time winner gets 2 points, its loser 1; a regular-time defeat gives none, and the
			// smaller goal difference ranks the Moose above the Sharks.
			Assert.Equal(new[] { 3, Wolves, 5, Bears }, new[] { order[0], order[1], order[2], order[3] });
			Assert.Equal(new[] { 3, 3, 2, 1, 0, 0 }, points);
			Assert.Equal(new[] { Moose, 4 }, new[] { order[4], order[5] });
		}

		[Fact]
		public void NextSeason_IsGeneratedAsARoundRobinWithHomeAndAwayAlternated()
		{
			World world = StartGame(Wolves);
			GameModesManager modes = world.Modes;
			world.Global.OnChampionshipModeChosen();
			Run(modes, modes.GenerateNewChampionshipSeason(world.Saves, null, null));
			int firstSeason = world.Saves.GetChampionshipSeasonId();

			// Seasons after the first one come from the generator: every pair meets twice, once at home.
			Run(modes, modes.GenerateNewChampionshipSeason(world.Saves, null, null));
			MatchSeriesSaveObject series = world.Saves.GetLastChampionshipSeries();
			Assert.Equal(firstSeason + 1, series.SeriesId);
			Assert.Equal(30, series.MatchIds[0].Length);
			Dictionary<int, int> homeGames = new Dictionary<int, int>();
			Dictionary<int, int> meetings = new Dictionary<int, int>();
			int[] teamMatches = new int[7];
			foreach (int matchId in series.MatchIds[0])
			{
				MatchDataSaveObject match = world.Saves.GetMatchData(series.SeriesId, matchId);
				Assert.NotEqual(match.TeamIdA, match.TeamIdB);
				int pair = Math.Min(match.TeamIdA, match.TeamIdB) * 10 + Math.Max(match.TeamIdA, match.TeamIdB);
				int key = match.TeamIdA * 10 + match.TeamIdB;
				meetings[pair] = meetings.ContainsKey(pair) ? meetings[pair] + 1 : 1;
				homeGames[key] = homeGames.ContainsKey(key) ? homeGames[key] + 1 : 1;
				teamMatches[match.TeamIdA]++;
				teamMatches[match.TeamIdB]++;
			}
			Assert.Equal(15, meetings.Count);
			Assert.All(meetings.Values, count => Assert.Equal(2, count));
			Assert.All(homeGames.Values, count => Assert.Equal(1, count));
			for (int team = 1; team <= 6; team++)
				Assert.Equal(10, teamMatches[team]);

			// The matches before the player's first one are simulated at once.
			MatchDataSaveObject first = NextPlayerMatch(world, series);
			foreach (int matchId in series.MatchIds[0])
			{
				MatchDataSaveObject match = world.Saves.GetMatchData(series.SeriesId, matchId);
				if (match == first) break;
				Assert.True(match.WasMatchPlayed());
			}
			Assert.False(first.WasMatchPlayed());
		}

		private static void SetResult(World world, MatchSeriesSaveObject series, int matchId, int scoreA, int scoreB, bool extraTime)
		{
			MatchDataSaveObject match = world.Saves.GetMatchData(series.SeriesId, matchId);
			match.TeamAScore = scoreA;
			match.TeamBScore = scoreB;
			match.PlayedExtraTime = extraTime;
			match.TrySaveDataToMainSaver();
		}

		// ---- Daily cup -------------------------------------------------------------------

		[Fact]
		public void DailycupPanel_ShowsTodaysCupUntilMidnight_PlaysItsNextMatch_AndANewCupComesOnAnotherDay()
		{
			World world = StartGame(Wolves);
			GameModesManager modes = world.Modes;

			// Home, daily cup: today's cup with its three matches, the first one next, and the time left.
			Tap(Home, "DailycupButton");
			DailycupPanel panel = Displayed<DailycupPanel>();
			Assert.NotNull(panel);
			Dictionary<int, MatchDataSaveObject> matches = new Dictionary<int, MatchDataSaveObject>();
			MatchSeriesSaveObject cup = modes.GetCurrentDailyCupSeries(world.Saves, matches);
			Assert.Equal(new[] { 0, 1, 2 }, MatchParts(panel).ConvertAll(part => part.MatchId).ToArray());
			Assert.NotEqual("", TextOf(panel, "RemainingTime"));
			Assert.True(Child(panel, "PlayNextMatchButton").gameObject.activeSelf);

			// Three matches of the selected team against rising opponents, created today.
			Assert.Equal(modes.GetDailycupModeSettings().FirstSeriesId, cup.SeriesId);
			Assert.Equal(DateTime.Today, cup.SeriesCreationDate.Date);
			Assert.Equal(new[] { 0, 1, 2 }, cup.MatchIds[0]);
			Assert.Equal(3, matches.Count);
			Assert.Equal(new[] { Falcons, Bisons, Owls }, new[] { matches[0].TeamIdB, matches[1].TeamIdB, matches[2].TeamIdB });
			foreach (MatchDataSaveObject match in matches.Values)
			{
				Assert.Equal(Wolves, match.TeamIdA);
				Assert.False(match.WasMatchPlayed());
			}

			// The same day gives the same cup, which ends at the next midnight.
			Assert.Equal(cup.SeriesId, modes.GetCurrentDailyCupSeries(world.Saves).SeriesId);
			TimeSpan remaining = modes.GetDailycupRemainingTime(world.Saves);
			Assert.True(remaining > TimeSpan.Zero && remaining <= TimeSpan.FromDays(1));
			Assert.True(Math.Abs((DateTime.Now + remaining - DateTime.Today.AddDays(1)).TotalSeconds) < 5);

			// Next match: the cup's first match on its match-up panel, with its level's reward.
			Tap(panel, "PlayNextMatchButton");
			MatchupPanel matchup = Displayed<MatchupPanel>();
			Assert.NotNull(matchup);
			Assert.Equal((int)GameModesManager.BaseGameModes.DAILY_CUP, modes.LastMatchGameModeIdx);
			Assert.Equal(matches[0].MatchId, modes.PlayedGameMatchConfig.MatchDataSaveobject.MatchId);
			Assert.Equal(modes.GetLastMatchRewardsData(GameResultType.VICTORY, Wolves).WeakMoney.ToString(), TextOf(matchup, "Reward/WeakMoney"));

			// Each cup match pays the reward of its level.
			modes.OnDailycupMatchPrepared(cup, matches[2]);
			Assert.Equal(300, modes.GetLastMatchRewardsData(GameResultType.VICTORY, Wolves).WeakMoney);

			// Day after day, the cup saved on the day before is replaced by a new one, with the next
			// id, and none of its opponents is the player's own team.
			for (int day = 0; day < 20; day++)
			{
				SerializedFields.Set(cup, "m_seriesCreationDate", DateTime.Now.AddDays(-1));
				cup.TrySaveDataToMainSaver();
				MatchSeriesSaveObject next = modes.GetCurrentDailyCupSeries(world.Saves, matches);
				Assert.Equal(cup.SeriesId + 1, next.SeriesId);
				Assert.Equal(next.SeriesId, world.Saves.GetCurrentDailycupSeriesId());
				Assert.Equal(DateTime.Today, next.SeriesCreationDate.Date);
				Assert.Equal(3, matches.Count);
				foreach (MatchDataSaveObject match in matches.Values)
				{
					Assert.Equal(Wolves, match.TeamIdA);
					Assert.NotEqual(Wolves, match.TeamIdB);
				}
				cup = next;
			}

			// Two wins, then the last match lost: the cup is over and the panel offers no next match.
			for (int matchId = 0; matchId < 3; matchId++)
			{
				modes.OnDailycupMatchPrepared(cup, matches[matchId]);
				GameMatchConfiguration config = modes.PlayedGameMatchConfig;
				int teamMatchId = config.GetTeamMatchIdFromTeamId(Wolves);
				config.Score[teamMatchId] = matchId < 2 ? 2 : 0;
				config.Score[1 - teamMatchId] = matchId < 2 ? 0 : 2;
				modes.OnMatchQuit(false);
			}
			Tap(matchup, "HomeButton");
			Tap(Home, "DailycupButton");
			Assert.Same(panel, Displayed<DailycupPanel>());
			Assert.False(Child(panel, "PlayNextMatchButton").gameObject.activeSelf);
			AssertNoFault();
		}
	}
}
