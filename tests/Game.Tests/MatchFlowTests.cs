using System;
using System.Collections.Generic;
using System.IO;
using Example;
using LanvaNix;
using LanvaNix.GameConfiguration;
using LanvaNix.GameManagement.GameModes;
using LanvaNix.Gameplay;
using LanvaNix.Gameplay.GameFields;
using LanvaNix.Gameplay.GameSequencing;
using LanvaNix.Saves;
using LanvaNix.UI.Common.Tutorials;
using LanvaNix.UI.InGame.InGameCanvas;
using LanvaNix.UI.InGame.InGameCanvas.GameEnd;
using LanvaNix.UI.InGame.InGameCanvas.GameStats;
using LanvaNix.UI.InGame.InGameCanvas.PeriodEnd;
using UnityCustom.CustomUI.GenericCanvas.Confirmation;
using UnityCustom.Saves;
using UnityCustom.Social.VideoSharing;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Panels;

namespace Game.Tests
{
	/// <summary>
	/// The match as a flow: a quick match launched into the game scene and played through its
	/// sequence to a result, the end, stats and summary screens and what is saved,
	/// pause, quit, resume and replay, video sharing.
	/// </summary>
	public class MatchFlowTests
	{
		private const float Frame = 0.1f;
		private const int Wolves = 1;
		private const int Bears = 2;

		/// <summary>The game started on a fresh data folder, a saved game created for the team, the menu shown.</summary>
		private static GlobalManager StartGame(int selectedTeamId)
		{
			GlobalManager global = Boot.Start(Path.Combine(Path.GetTempPath(), "match-tests-" + Guid.NewGuid().ToString("N")));
			Engine.EchoLog = false;
			GameSavesManager saves = Singleton<IGameSavesManager>.Instance as GameSavesManager;
			Assert.True(Engine.RunUntil(() => global.ScenesManager.IsMenuScene() && !global.ScenesManager.IsLoadingScene(), 600, Frame));
			Assert.True(saves.TryCreateSavedGame("Player", selectedTeamId));
			Engine.Run(5, Frame);
			return global;
		}

		/// <summary>The quick match of two teams prepared and launched, until the game scene's sequencer starts.</summary>
		private static GameManager LaunchQuickMatch(GlobalManager global, int teamA, int teamB)
		{
			global.GameModesManager.PrepareQuickMatch(teamA, teamB);
			Assert.True(global.LaunchMatch());
			Assert.True(Engine.RunUntil(() => GameManager.Instance != null && GameManager.Instance.GameMatchConfig != null, 600, Frame));
			return GameManager.Instance;
		}

		private static int State(GameManager gameManager)
		{
			return gameManager.GameSequencer.GetCurrentState();
		}

		/// <summary>Runs frames until the condition holds; fails with the sequence state and the log's faults if it never does.</summary>
		private static void RunUntil(Func<bool> condition, int maxFrames, string what)
		{
			if (Engine.RunUntil(condition, maxFrames, Frame))
				return;
			GameManager gameManager = GameManager.Instance;
			string state = gameManager != null && gameManager.GameSequencer != null ? ((GameSequencer.States)State(gameManager)).ToString() : "no game";
			Assert.True(false, what + " never happened (sequence " + state + "); faults: " + string.Join(" | ", Engine.Log.FindAll(line => line.StartsWith("Exception:") || line.StartsWith("Error:")).GetRange(0, Math.Min(3, Engine.Log.FindAll(line => line.StartsWith("Exception:") || line.StartsWith("Error:")).Count))));
		}

		/// <summary>The components of a type on an object and all its descendants.</summary>
		private static List<T> All<T>(Transform root) where T : Component
		{
			List<T> found = new List<T>();
			T own = root.GetComponent<T>();
			if (own != null)
				found.Add(own);
			foreach (Transform child in root)
				found.AddRange(All<T>(child));
			return found;
		}

		/// <summary>
		/// A loose puck pushed over the line of the goal (its detector), as a shot would: the
		/// physics step raises the goal.
		/// </summary>
		internal static void PushPuckIntoGoal(GameManager gameManager, int goalId)
		{
			RunUntil(() => gameManager.GameActorsManager.Ball.CurrentOwner == null, 900, "a loose puck");
			Ball ball = gameManager.GameActorsManager.Ball;
			Collider detector = SerializedFields.Get<Collider>(gameManager.GameActorsManager.GameField.Goals[goalId], "m_goalDetector");
			ball.ResetVelocity();
			ball.transform.position = detector.bounds.center;
		}

		/// <summary>
		/// The period runs out on the clock; the period end screen shows up and the player starts
		/// the next period from it.
		/// </summary>
		internal static void PlayPeriodToItsEnd(GameManager gameManager)
		{
			RunUntil(() => State(gameManager) == (int)GameSequencer.States.GAME_PERIOD_END, 5000, "the period end");
			PeriodEndCanvas periodEnd = UnityEngine.Object.FindObjectOfType<PeriodEndCanvas>();
			RunUntil(() => periodEnd.IsDisplayed, 30, "the period end screen");
			Tap(periodEnd, "NextPeriodButton");
			RunUntil(() => State(gameManager) == (int)GameSequencer.States.GAME_PERIOD_INTERLUDE, 60, "the interlude");
			Assert.False(periodEnd.IsDisplayed);
			RunUntil(() => State(gameManager) == (int)GameSequencer.States.GAME, 200, "the next period's play");
		}

		/// <summary>
		/// Plays the launched match to the end of its last period, won by the team of the given
		/// match slot (or drawn, for -1): the intro, the tutorial of the first game closed, a goal
		/// pushed in for slot 0 in the first period (goal 1 is the one slot 0 attacks), then the
		/// three periods run out by the clock, each next one started from the period end screen.
		/// The AI players score too; in the last period the goals needed for the result are given.
		/// </summary>
		private static void PlayToTheLastPeriodEnd(GameManager gameManager, int winnerSlot)
		{
			RunUntil(() => State(gameManager) == (int)GameSequencer.States.GAME_INTRO_PRESENTATION, 100, "the intro");
			// The intro lasts its state's time (no animator callback is waited for).
			RunUntil(() => State(gameManager) == (int)GameSequencer.States.FACE_OFF_PREPARATION, 300, "the face-off preparation");
			TutorialPanel tutorial = UnityEngine.Object.FindObjectOfType<TutorialPanel>();
			if (tutorial != null && tutorial.IsDisplayed)
				Tap(tutorial, "CloseButton");
			RunUntil(() => State(gameManager) == (int)GameSequencer.States.GAME, 300, "play");
			PushPuckIntoGoal(gameManager, 1);
			RunUntil(() => State(gameManager) == (int)GameSequencer.States.GOAL, 5, "the goal");
			RunUntil(() => State(gameManager) == (int)GameSequencer.States.GAME, 300, "play");
			PlayPeriodToItsEnd(gameManager);
			PlayPeriodToItsEnd(gameManager);
			RunUntil(() =>
			{
				int[] score = gameManager.GameMatchConfig.Score;
				int slotToScore = winnerSlot < 0 ? (score[0] < score[1] ? 0 : score[1] < score[0] ? 1 : -1)
					: (score[winnerSlot] <= score[1 - winnerSlot] ? winnerSlot : -1);
				if (slotToScore > -1 && State(gameManager) == (int)GameSequencer.States.GAME && gameManager.GameActorsManager.Ball.CurrentOwner == null)
					PushPuckIntoGoal(gameManager, slotToScore == 0 ? 1 : 0);
				return State(gameManager) == (int)GameSequencer.States.GAME_END || State(gameManager) == (int)GameSequencer.States.GAME_PERIOD_END;
			}, 5000, "the end of the last period");
		}

		/// <summary>Plays the launched match to its end screen, won by the team of the given match slot.</summary>
		private static GameEndCanvas PlayMatchToItsEnd(GameManager gameManager, int winnerSlot)
		{
			PlayToTheLastPeriodEnd(gameManager, winnerSlot);
			RunUntil(() => State(gameManager) == (int)GameSequencer.States.GAME_END, 5, "the match end");
			GameEndCanvas gameEnd = UnityEngine.Object.FindObjectOfType<GameEndCanvas>();
			RunUntil(() => gameEnd.IsDisplayed, 100, "the game end screen");
			return gameEnd;
		}

		/// <summary>
		/// True when the states follow the match's sequence: the intro, then a face-off after the
		/// intro, each goal and each interlude, play after each face-off, an interlude after each
		/// period end, and the match end last.
		/// </summary>
		private static bool FollowsTheMatchSequence(List<int> states)
		{
			for (int i = 0; i < states.Count - 1; i++)
			{
				int state = states[i], following = states[i + 1];
				bool ok = (state == 0 && following == 5) || (state == 5 && following == 10) || (state == 10 && following == 20)
					|| (state == 20 && (following == 30 || following == 40 || following == 50)) || (state == 30 && following == 5)
					|| (state == 40 && following == 45) || (state == 45 && following == 5);
				if (!ok)
					return false;
			}
			return states.Count > 0 && states[0] == 0 && states[states.Count - 1] == 50;
		}

		[Fact]
		public void QuickMatch_IsLaunchedPlayedThroughItsSequenceAndItsResultHandedBack()
		{
			GlobalManager global = StartGame(Wolves);
			GameSavesManager saves = Singleton<IGameSavesManager>.Instance as GameSavesManager;
			int weakMoneyBefore = saves.GetWeakMoney();
			List<int> sequence = new List<int>();
			Action<int> onSequence = state => sequence.Add(state);
			GameManager.OnGameSequenceChangedEvent += onSequence;
			try
			{
				GameManager gameManager = LaunchQuickMatch(global, Wolves, Bears);
				Assert.True(global.ScenesManager.IsGameScene());
				Assert.Equal(new[] { "Wolves", "Bears" }, new[] { gameManager.GameMatchConfig.GetSelectedTeamConfigFromTeamMatchId(0).TeamConfig.GlobalTeamName, gameManager.GameMatchConfig.GetSelectedTeamConfigFromTeamMatchId(1).TeamConfig.GlobalTeamName });

				GameEndCanvas gameEnd = PlayMatchToItsEnd(gameManager, 0);
				int[] score = gameManager.GameMatchConfig.Score;
				Assert.True(score[0] > score[1]);
				Assert.Equal(2, gameManager.CurrentPeriodIdx);
				Assert.True(FollowsTheMatchSequence(sequence), string.Join(",", sequence));
				Assert.Equal(score[0] + score[1], sequence.FindAll(state => state == 30).Count);
				Assert.Equal(2, sequence.FindAll(state => state == 40).Count);
				AssertNoFault();

				// The player leaves the end screen: the result goes to the game modes manager, then
				// the menu scene loads.
				Tap(gameEnd, "EndGameButton");
				RunUntil(() => global.ScenesManager.IsMenuScene() && !global.ScenesManager.IsLoadingScene(), 300, "the menu");
			}
			finally
			{
				GameManager.OnGameSequenceChangedEvent -= onSequence;
			}
			Assert.Equal(1, saves.GetUserDataSaveObject().TotalPlayedGamesCnt);
			Assert.True(saves.GetWeakMoney() > weakMoneyBefore);
			Assert.False(saves.IsMatchOngoingSaved());
			AssertNoFault();
		}

		[Fact]
		public void MatchEnd_ScreensShowTheMatchStats_AndTheResultAndPlayersDataAreSaved()
		{
			GlobalManager global = StartGame(Wolves);
			GameSavesManager saves = Singleton<IGameSavesManager>.Instance as GameSavesManager;
			GameManager gameManager = LaunchQuickMatch(global, Wolves, Bears);
			GameEndCanvas gameEnd = PlayMatchToItsEnd(gameManager, 0);
			GameActorsManager actors = gameManager.GameActorsManager;
			int[] score = gameManager.GameMatchConfig.Score;

			// The end screen: the score, the goals and shots per period (no extra time) and in
			// all, the won colour on the player's team, the cards of the Wolves who played, the
			// reward.
			Assert.Equal(score[0].ToString(), TextOf(gameEnd, "TeamA/Score"));
			Assert.Equal(score[1].ToString(), TextOf(gameEnd, "TeamB/Score"));
			for (int team = 0; team < 2; team++)
			{
				LanvaNix.Gameplay.Stats.SummaryGameStats teamStats = actors.SummaryGameStats[team];
				Assert.Equal(score[team], teamStats.TotalGoals);
				Assert.Equal(teamStats.TotalGoals.ToString(), TextOf(gameEnd, "SummaryStats/Team" + team + "/TotalGoals"));
				Assert.Equal(teamStats.TotalShoots.ToString(), TextOf(gameEnd, "SummaryStats/Team" + team + "/TotalShoots"));
				for (int period = 0; period < 3; period++)
				{
					Assert.Equal(teamStats.GoalsPerPeriod[period].ToString(), TextOf(gameEnd, "SummaryStats/Team" + team + "/Goals" + period));
					Assert.Equal(teamStats.ShootsPerPeriod[period].ToString(), TextOf(gameEnd, "SummaryStats/Team" + team + "/Shoots" + period));
				}
				Assert.Equal("-", TextOf(gameEnd, "SummaryStats/Team" + team + "/Goals3"));
			}
			Assert.False(Child(gameEnd.transform, "SummaryStats/ExtraTimeTitle").gameObject.activeSelf);
			Assert.Equal(SerializedFields.Get<Color>(gameEnd, "m_matchWonColor"), Child(gameEnd.transform, "TeamA/Background").GetComponent<Image>().color);
			List<string> cards = All<Text>(Child(gameEnd.transform, "Characters")).FindAll(t => t.gameObject.name == "Name").ConvertAll(t => t.text);
			List<string> wolvesWhoPlayed = new List<string>();
			RuntimeTeamConfig wolvesSelection = gameManager.GameMatchConfig.GetSelectedTeamConfigFromTeamMatchId(0);
			for (int i = 0; i < wolvesSelection.OrderedCharactersIdx.Count; i++)
				if (wolvesSelection.GetSelectionTeammateRuntimeData(i).HasPlayedCurrentMatch)
					wolvesWhoPlayed.Add(wolvesSelection.GetSelectionTeammateRuntimeData(i).CharacterData.GetShortFullName(new System.Text.StringBuilder()));
			Assert.True(wolvesWhoPlayed.Count >= 3);
			Assert.Equal(wolvesWhoPlayed, cards);
			int reward = global.GameModesManager.GetLastMatchRewardsData(LanvaNix.GameManagement.GameResultType.VICTORY, Wolves).WeakMoney;
			Assert.Equal(reward.ToString(), TextOf(gameEnd, "Reward/WeakMoney"));

			// The stats screen: a line for each player who played (the starters, and the AI's
			// substitutes sent on between periods), their numbers taken from the match's stats.
			Tap(gameEnd, "StatsButton");
			GameStatsCanvas stats = UnityEngine.Object.FindObjectOfType<GameStatsCanvas>();
			Assert.True(stats.IsDisplayed);
			int played = 0;
			for (int team = 0; team < 2; team++)
			{
				RuntimeTeamConfig teamConfig = gameManager.GameMatchConfig.GetSelectedTeamConfigFromTeamMatchId(team);
				for (int i = 0; i < teamConfig.OrderedCharactersIdx.Count; i++)
					played += teamConfig.GetSelectionTeammateRuntimeData(i).HasPlayedCurrentMatch ? 1 : 0;
			}
			List<CharacterStatsPart> lines = All<CharacterStatsPart>(stats.transform);
			Assert.True(played >= 6);
			Assert.Equal(played, lines.Count);
			foreach (CharacterStatsPart line in lines)
			{
				int goals = (int)GameStatsCanvas.GameStatType.GOAL;
				Assert.True(line.IsGoalKeeper || line.CharacterLineStats[goals].MainValue == actors.GetStats(line.CharaterId).GoalsScored);
			}
			// The field players with the most charges have their count in the best colour.
			int charges = (int)GameStatsCanvas.GameStatType.CHARGE;
			int mostCharges = int.MinValue;
			foreach (CharacterStatsPart line in lines)
				if (!line.IsGoalKeeper)
					mostCharges = Math.Max(mostCharges, line.CharacterLineStats[charges].MainValue);
			foreach (CharacterStatsPart line in lines)
				if (!line.IsGoalKeeper && line.CharacterLineStats[charges].MainValue == mostCharges)
					Assert.Equal(SerializedFields.Get<Color>(stats, "m_bestStatColor"), Child(line, "Stats/Charges/Value").GetComponent<Text>().color);
			Tap(stats, "BackButton");
			Assert.False(stats.IsDisplayed);
			Assert.True(gameEnd.IsDisplayed);

			// Leaving the match saves the result, the money (the reward, and those of the
			// achievements the match completes) and the played characters' data.
			int weakMoney = saves.GetWeakMoney();
			Tap(gameEnd, "EndGameButton");
			RunUntil(() => global.ScenesManager.IsMenuScene() && !global.ScenesManager.IsLoadingScene(), 300, "the menu");
			Assert.True(saves.GetWeakMoney() >= weakMoney + reward);
			weakMoney = saves.GetWeakMoney();
			RuntimeTeamConfig wolves = global.GameModesManager.PlayedGameMatchConfig.GetSelectedTeamConfigFromTeamMatchId(0);
			LanvaNix.DatabaseManagement.CharacterRuntimeData starter = wolves.GetSelectionTeammateRuntimeData(1);
			Assert.Equal(starter.CurrentStamina, saves.GetPlayingCharacterSaveObject(starter.CharacterId).Stamina);

			// The saves outlive a restart.
			string savedGameId = saves.GetUserDataSaveObject().SavedGamesIds[0];
			Boot.Restart();
			Engine.EchoLog = false;
			saves = Singleton<IGameSavesManager>.Instance as GameSavesManager;
			saves.LoadSavedGame(savedGameId);
			Assert.Equal(1, saves.GetUserDataSaveObject().TotalPlayedGamesCnt);
			Assert.Equal(weakMoney, saves.GetWeakMoney());
			Assert.Equal(1, (Singleton<UnityCustom.MetaGame.GameStatistics.IStatisticsManager>.Instance as LanvaNix.MetaGame.GameStatistics.StatisticsManager).GetPlayedMatches());
			AssertNoFault();
		}

		/// <summary>The match launched, its intro over and the tutorial of the first game closed, until play starts.</summary>
		private static void PlayUntilFirstFaceoffIsOver(GameManager gameManager)
		{
			RunUntil(() => State(gameManager) == (int)GameSequencer.States.FACE_OFF_PREPARATION, 400, "the face-off preparation");
			TutorialPanel tutorial = UnityEngine.Object.FindObjectOfType<TutorialPanel>();
			if (tutorial != null && tutorial.IsDisplayed)
				Tap(tutorial, "CloseButton");
			RunUntil(() => State(gameManager) == (int)GameSequencer.States.GAME, 300, "play");
		}

		private static ConfirmationCanvas DisplayedConfirmation()
		{
			ConfirmationCanvas confirmation = null;
			RunUntil(() => (confirmation = UnityEngine.Object.FindObjectOfType<ConfirmationCanvas>()) != null && confirmation.IsDisplayed, 10, "the confirmation popup");
			return confirmation;
		}

		[Fact]
		public void InterruptedMatch_IsPausedQuitSavedAndResumedWhereItWasLeft()
		{
			GlobalManager global = StartGame(Wolves);
			GameSavesManager saves = Singleton<IGameSavesManager>.Instance as GameSavesManager;
			GameManager gameManager = LaunchQuickMatch(global, Wolves, Bears);
			PlayUntilFirstFaceoffIsOver(gameManager);
			PushPuckIntoGoal(gameManager, 1);
			RunUntil(() => State(gameManager) == (int)GameSequencer.States.GAME, 300, "play after the goal");
			PlayPeriodToItsEnd(gameManager);
			// The second period saves the match as it goes.
			Assert.True(saves.IsMatchOngoingSaved());

			// The score as the second period starts, which the ongoing save holds.
			int[] score = (int[])gameManager.GameMatchConfig.Score.Clone();

			// Pause: the game freezes under the pause screen, which shows the score; play resumes it.
			GameCanvas gameCanvas = UnityEngine.Object.FindObjectOfType<GameCanvas>();
			Tap(gameCanvas, "PauseButton");
			PauseCanvas pause = UnityEngine.Object.FindObjectOfType<PauseCanvas>();
			Assert.True(pause.IsDisplayed);
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(new[] { gameManager.GetScore(0).ToString(), gameManager.GetScore(1).ToString() }, new[] { TextOf(pause, "TeamA/Score"), TextOf(pause, "TeamB/Score") });
			float clock = gameManager.GameMatchCoundown.RemainingTime;
			Engine.Run(10, Frame);
			Assert.Equal(clock, gameManager.GameMatchCoundown.RemainingTime);
			Tap(pause, "PlayButton");
			Assert.False(pause.IsDisplayed);
			Assert.Equal(1f, Time.timeScale);
			Engine.Run(10, Frame);
			Assert.True(gameManager.GameMatchCoundown.RemainingTime < clock);

			// Quit cancelled: the pause screen stays, and one tap on play resumes the game.
			Tap(gameCanvas, "PauseButton");
			Tap(pause, "HomeButton");
			Tap(DisplayedConfirmation(), "CancelButton");
			Assert.True(pause.IsDisplayed);
			Assert.Equal(0f, Time.timeScale);
			Tap(pause, "PlayButton");
			Assert.False(pause.IsDisplayed);
			Assert.Equal(1f, Time.timeScale);

			// Quit: from the pause screen, confirmed, back to the menu with the match kept.
			Tap(gameCanvas, "PauseButton");
			Tap(pause, "HomeButton");
			Tap(DisplayedConfirmation(), "ValidateButton");
			RunUntil(() => global.ScenesManager.IsMenuScene() && !global.ScenesManager.IsLoadingScene(), 300, "the menu");
			Assert.True(saves.IsMatchOngoingSaved());
			int scoreA, scoreB;
			saves.OngoingSaveMatchManager.GetOngoinfMatchScore(out scoreA, out scoreB);
			Assert.Equal(score, new[] { scoreA, scoreB });

			// Resume: the menu asks, the player accepts, the match goes on at its second period's
			// face-off with its score, without the intro.
			Assert.True(MenuScene.UiManager.AskFToPlayOngoingMatch());
			Tap(DisplayedConfirmation(), "ValidateButton");
			RunUntil(() => global.ScenesManager.IsGameScene() && !global.ScenesManager.IsLoadingScene() && GameManager.Instance != null, 300, "the game scene");
			gameManager = GameManager.Instance;
			RunUntil(() => State(gameManager) == (int)GameSequencer.States.FACE_OFF_PREPARATION, 100, "the face-off of the resumed match");
			Assert.Equal(1, gameManager.CurrentPeriodIdx);
			Assert.Equal(score, gameManager.GameMatchConfig.Score);
			Assert.Equal(score[0].ToString(), TextOf(UnityEngine.Object.FindObjectOfType<GameCanvas>(), "GameInfo/ScoreA"));
			RunUntil(() => State(gameManager) == (int)GameSequencer.States.GAME, 300, "play of the resumed match");
			AssertNoFault();
		}

		[Fact]
		public void LostMatch_IsReplayedFromTheEndScreen()
		{
			GlobalManager global = StartGame(Wolves);
			GameSavesManager saves = Singleton<IGameSavesManager>.Instance as GameSavesManager;
			GameManager gameManager = LaunchQuickMatch(global, Wolves, Bears);
			GameEndCanvas gameEnd = PlayMatchToItsEnd(gameManager, 1);
			// The end screen shows the defeat's reward, the one the match pays.
			Assert.Equal("20", TextOf(gameEnd, "Reward/WeakMoney"));

			// A lost match offers a replay when the player leaves the end screen.
			Tap(gameEnd, "EndGameButton");
			ReplayMatchCanvas replay = null;
			RunUntil(() => (replay = UnityEngine.Object.FindObjectOfType<ReplayMatchCanvas>()) != null && replay.IsDisplayed, 10, "the replay popup");
			Assert.True(global.ScenesManager.IsGameScene());
			Assert.Equal("200", TextOf(replay, "Cost/WeakMoney"));

			// Without the money, the replay is refused and the popup stays. (The test's own money
			// changes are made persistent, as the replay's payment is, not held by the match.)
			saves.AddAllMoneys(-saves.GetWeakMoney(), 0, true);
			Tap(replay, "ReplayWithMoneyButton");
			Assert.True(replay.IsDisplayed);
			Assert.Equal(0, saves.GetWeakMoney());
			Assert.Same(gameManager, GameManager.Instance);

			// The player pays for a replay of the whole match: a new match of the same teams starts.
			saves.AddAllMoneys(500, 0, true);
			Tap(replay, "ReplayWithMoneyButton");
			Assert.Equal(300, saves.GetWeakMoney());
			RunUntil(() => GameManager.Instance != null && GameManager.Instance != gameManager && GameManager.Instance.GameMatchConfig != null, 300, "the replayed match");
			gameManager = GameManager.Instance;
			Assert.Equal(new[] { 0, 0 }, gameManager.GameMatchConfig.Score);
			Assert.Equal(0, gameManager.CurrentPeriodIdx);
			Assert.Equal(Bears, gameManager.GameMatchConfig.GetSelectedTeamConfigFromTeamMatchId(1).TeamId);
			RunUntil(() => State(gameManager) == (int)GameSequencer.States.GAME, 400, "play of the replayed match");
			AssertNoFault();
		}

		[Fact]
		public void VideoSharing_RecordsThePlayAndSharesItFromTheGoal()
		{
			GlobalManager global = StartGame(Wolves);
			GameSavesManager saves = Singleton<IGameSavesManager>.Instance as GameSavesManager;
			InGameVideoSharingManager videoSharing = global.VideoSharingManager;
			// Turned on in the options (saved with them).
			saves.UseVideoSharing(true);
			Assert.True(saves.IsUsingVideoSharing());
			GameManager gameManager = LaunchQuickMatch(global, Wolves, Bears);
			PlayUntilFirstFaceoffIsOver(gameManager);
			Assert.Equal(InGameVideoSharingManager.RecordingState.RECORDING, videoSharing.CurrentRecordingState);

			// A pause pauses the recording, its end resumes it.
			GameCanvas gameCanvas = UnityEngine.Object.FindObjectOfType<GameCanvas>();
			PauseCanvas pause = UnityEngine.Object.FindObjectOfType<PauseCanvas>();
			Tap(gameCanvas, "PauseButton");
			Assert.Equal(InGameVideoSharingManager.RecordingState.PAUSED, videoSharing.CurrentRecordingState);
			Tap(pause, "PlayButton");
			Assert.Equal(InGameVideoSharingManager.RecordingState.RECORDING, videoSharing.CurrentRecordingState);

			// The goal offers the share button; the share pauses the game until it has started.
			PushPuckIntoGoal(gameManager, 1);
			RunUntil(() => State(gameManager) == (int)GameSequencer.States.GOAL, 5, "the goal");
			GameObject shareButton = Child(gameCanvas.transform, "ShareVideoButton").gameObject;
			Assert.True(shareButton.activeSelf);
			float recorded = videoSharing.RecordedDuration;
			Assert.True(recorded > 0f);
			Tap(gameCanvas, "ShareVideoButton");
			Assert.Equal(0f, Time.timeScale);
			Engine.Run(3, Frame);
			Assert.Equal(1f, Time.timeScale);
			Assert.Single(videoSharing.SharedVideos);
			Assert.True(videoSharing.SharedVideos[0].Duration >= recorded);
			UnityCustom.Localization.LocalizationManager localization = UnityCustom.Localization.LocalizationManager.Instance;
			GameMatchConfiguration match = gameManager.GameMatchConfig;
			Assert.Equal(localization.GetString(match.GetTeamFromId(Wolves).TeamConfig.TeamNameId) + " vs " + localization.GetString(match.GetTeamFromId(Bears).TeamConfig.TeamNameId), videoSharing.SharedVideos[0].Metadata["match_teams"]);
			Assert.Equal("quickMatch", videoSharing.SharedVideos[0].Metadata["game_mode"]);
			Assert.Equal("Player", videoSharing.SharedVideos[0].Metadata["username"]);

			// Leaving the game stops the recording.
			Tap(gameCanvas, "PauseButton");
			Tap(pause, "HomeButton");
			Tap(DisplayedConfirmation(), "ValidateButton");
			Assert.Equal(InGameVideoSharingManager.RecordingState.STOPPED, videoSharing.CurrentRecordingState);
			AssertNoFault();
		}

		[Fact]
		public void DrawnMatch_GoesToAnExtraTimeEndedByAGoldenGoal_OrEndsWithoutOne()
		{
			// Quick matches play an endless extra time when drawn, ended by the first goal.
			GlobalManager global = StartGame(Wolves);
			GameManager gameManager = LaunchQuickMatch(global, Wolves, Bears);
			PlayToTheLastPeriodEnd(gameManager, -1);
			Assert.Equal((int)GameSequencer.States.GAME_PERIOD_END, State(gameManager));
			Assert.True(gameManager.GameMatchConfig.IsDraw());
			PeriodEndCanvas periodEnd = UnityEngine.Object.FindObjectOfType<PeriodEndCanvas>();
			RunUntil(() => periodEnd.IsDisplayed, 30, "the period end screen");
			Tap(periodEnd, "NextPeriodButton");
			RunUntil(() => State(gameManager) == (int)GameSequencer.States.GAME, 300, "the extra time");
			Assert.Equal(3, gameManager.CurrentPeriodIdx);
			Assert.True(gameManager.IsGoldenGoal());
			Assert.Equal("--", TextOf(UnityEngine.Object.FindObjectOfType<GameCanvas>(), "GameInfo/TimerMinutes"));
			// The clock does not end it: two minutes later it is still on, unless a goal ended it.
			Engine.Run(1200, Frame);
			if (State(gameManager) == (int)GameSequencer.States.GAME_END)
				Assert.False(gameManager.GameMatchConfig.IsDraw());
			else
				Assert.Equal(3, gameManager.CurrentPeriodIdx);
			RunUntil(() =>
			{
				if (State(gameManager) == (int)GameSequencer.States.GAME && gameManager.GameActorsManager.Ball.CurrentOwner == null)
					PushPuckIntoGoal(gameManager, 1);
				return State(gameManager) == (int)GameSequencer.States.GAME_END;
			}, 500, "the golden goal's match end");
			Assert.False(gameManager.GameMatchConfig.IsDraw());
			AssertNoFault();

			// Without extra time, a drawn last period ends the match.
			global = StartGame(Wolves);
			gameManager = LaunchQuickMatch(global, Wolves, Bears);
			SerializedFields.Set(gameManager.GameMatchConfig.MatchSettings, "m_useExtratimeIfDraw", false);
			PlayToTheLastPeriodEnd(gameManager, -1);
			Assert.Equal((int)GameSequencer.States.GAME_END, State(gameManager));
			Assert.True(gameManager.GameMatchConfig.IsDraw());
			AssertNoFault();
		}

		[Fact]
		public void IntroAndGoalCanBeSkipped_PlayCannot_AndGoalsCountOnlyDuringPlay()
		{
			GlobalManager global = StartGame(Wolves);
			GameManager gameManager = LaunchQuickMatch(global, Wolves, Bears);
			GameCanvas gameCanvas = UnityEngine.Object.FindObjectOfType<GameCanvas>();
			RunUntil(() => State(gameManager) == (int)GameSequencer.States.GAME_INTRO_PRESENTATION, 100, "the intro");
			// The intro's movie plays on the big screen.
			UnityCustom.MovieTextures.MovieTexturePlayer movie = UnityEngine.Object.FindObjectOfType<UnityCustom.MovieTextures.MovieTexturePlayer>();
			Engine.Run(2, Frame);
			Assert.True(movie.IsPlaying);

			// The skip button jumps to the intro's closing fade, once.
			Assert.True(Child(gameCanvas.transform, "SkipButton").gameObject.activeSelf);
			Assert.True(gameManager.TrySkipSequence());
			Assert.False(gameManager.TrySkipSequence());
			RunUntil(() => State(gameManager) == (int)GameSequencer.States.FACE_OFF_PREPARATION, 15, "the face-off after the skipped intro");
			Assert.False(movie.IsPlaying);
			Assert.False(gameManager.TrySkipSequence());
			TutorialPanel tutorial = UnityEngine.Object.FindObjectOfType<TutorialPanel>();
			if (tutorial != null && tutorial.IsDisplayed)
				Tap(tutorial, "CloseButton");

			// A puck over the line before play does not count.
			Ball ball = gameManager.GameActorsManager.Ball;
			ball.transform.position = SerializedFields.Get<Collider>(gameManager.GameActorsManager.GameField.Goals[1], "m_goalDetector").bounds.center;
			Engine.Run(2, Frame);
			Assert.Equal(new[] { 0, 0 }, gameManager.GameMatchConfig.Score);
			RunUntil(() => State(gameManager) == (int)GameSequencer.States.GAME, 300, "play");
			Assert.False(gameManager.TrySkipSequence());

			// A goal counts once; during its sequence another puck over the line does not count.
			int[] score = (int[])gameManager.GameMatchConfig.Score.Clone();
			PushPuckIntoGoal(gameManager, 1);
			RunUntil(() => State(gameManager) == (int)GameSequencer.States.GOAL, 5, "the goal");
			Assert.Equal(new[] { score[0] + 1, score[1] }, gameManager.GameMatchConfig.Score);
			ball.transform.position = SerializedFields.Get<Collider>(gameManager.GameActorsManager.GameField.Goals[0], "m_goalDetector").bounds.center;
			Engine.Run(2, Frame);
			Assert.Equal(new[] { score[0] + 1, score[1] }, gameManager.GameMatchConfig.Score);
			Assert.True(gameManager.TrySkipSequence());
			RunUntil(() => State(gameManager) == (int)GameSequencer.States.FACE_OFF_PREPARATION, 15, "the face-off after the skipped goal");
			AssertNoFault();
		}

		[Fact]
		public void VideoSharing_OfferedWhileOff_IsTurnedOnFromTheGame()
		{
			GlobalManager global = StartGame(Wolves);
			GameSavesManager saves = Singleton<IGameSavesManager>.Instance as GameSavesManager;
			InGameVideoSharingManager videoSharing = global.VideoSharingManager;
			Assert.False(saves.IsUsingVideoSharing());
			GameManager gameManager = LaunchQuickMatch(global, Wolves, Bears);
			PlayUntilFirstFaceoffIsOver(gameManager);
			// Off: nothing is recorded, and the share button asks to turn sharing on.
			Assert.Equal(InGameVideoSharingManager.RecordingState.IDLE, videoSharing.CurrentRecordingState);
			Assert.False(videoSharing.Share(null, null, null));
			PushPuckIntoGoal(gameManager, 1);
			RunUntil(() => State(gameManager) == (int)GameSequencer.States.GOAL, 5, "the goal");
			GameCanvas gameCanvas = UnityEngine.Object.FindObjectOfType<GameCanvas>();
			Tap(gameCanvas, "ShareVideoButton");
			Assert.Equal(1f, Time.timeScale);
			Tap(DisplayedConfirmation(), "ValidateButton");
			Assert.True(saves.IsUsingVideoSharing());
			Assert.Equal(InGameVideoSharingManager.RecordingState.RECORDING, videoSharing.CurrentRecordingState);
			// Turned off again, the recording is dropped.
			saves.UseVideoSharing(false);
			Assert.Equal(InGameVideoSharingManager.RecordingState.IDLE, videoSharing.CurrentRecordingState);
			Assert.Empty(videoSharing.SharedVideos);
			AssertNoFault();
		}
	}
}
