using System;
using System.Collections.Generic;
using System.IO;
using HockeyJam.Gameplay.Characters;
using HockeyJam.Gameplay.Characters.SticksDurability;
using LanvaNix;
using LanvaNix.DatabaseManagement;
using LanvaNix.GameConfiguration;
using LanvaNix.Gameplay;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.Characters.CharacterControllers;
using LanvaNix.Gameplay.GameFields;
using LanvaNix.Gameplay.GameSequencing;
using LanvaNix.Gameplay.Settings;
using LanvaNix.Gameplay.Stats;
using LanvaNix.Saves;
using LanvaNix.UI.Common.Tutorials;
using LanvaNix.UI.InGame.InGameCanvas;
using UnityCustom.CustomUI;
using UnityCustom.CustomUI.Inputs.Touch;
using UnityCustom.Saves;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The match's characters and AI, then the rules they rest on: stamina and
	/// characteristics, stick durability and the in-game stats.
	/// </summary>
	public class MatchCharactersTests
	{
		// Teams of Resources/Teams: the Wolves (roster 101-105) and the Bears (201-205); the first of
		// each roster is the goalkeeper.
		private const int Wolves = 1;
		private const int Bears = 2;

		/// <summary>The game started on a fresh data folder as the host starts it, until the menu shows.</summary>
		private static GlobalManager Boot()
		{
			GlobalManager global = Example.Boot.Start(Path.Combine(Path.GetTempPath(), "match-characters-tests-" + Guid.NewGuid().ToString("N")));
			Engine.EchoLog = false;
			Assert.True(Engine.RunUntil(() => global.ScenesManager.IsMenuScene() && !global.ScenesManager.IsLoadingScene(), 600));
			return global;
		}

		/// <summary>A character of the roster on the field, with its runtime data, as the game loader links them.</summary>
		private static Character OnField(int characterId, int teamMatchId)
		{
			Character character = new GameObject("Character" + characterId).AddComponent<Character>();
			CharacterRuntimeData runtimeData = GlobalManager.Instance.TeamDatabaseManager.GetCharacterRuntimeData(characterId);
			character.CharacterRuntimeData = runtimeData;
			character.TeamMatchId = teamMatchId;
			character.IsGoalKeeper = runtimeData.IsGoalKeeper;
			return character;
		}

		// ---- A match played ------------------------------------------------------------------

		/// <summary>
		/// A quick match of the Wolves (the player's team) against the Bears: a saved game created,
		/// the match prepared and launched from the menu, until the game scene's GameManager runs it.
		/// </summary>
		private static GameManager StartQuickMatch()
		{
			GlobalManager global = Boot();
			// The AI's choices and the characteristics' rolls are random: one seed, one match.
			UnityEngine.Random.InitState(1);
			Assert.True((Singleton<IGameSavesManager>.Instance as GameSavesManager).TryCreateSavedGame("Player", Wolves));
			Engine.Run(5);
			global.GameModesManager.PrepareQuickMatch(Wolves, Bears);
			Assert.True(global.LaunchMatch());
			Assert.True(Engine.RunUntil(() => GameManager.Instance != null && GameManager.Instance.GameMatchConfig != null, 600));
			return GameManager.Instance;
		}

		/// <summary>
		/// Runs the match through its intro and first face-off (the first game's tutorial closed as
		/// the player closes it) until play starts.
		/// </summary>
		private static void RunUntilPlay(GameManager gameManager)
		{
			Assert.True(Engine.RunUntil(() => gameManager.GameSequencer.GetCurrentState() == (int)GameSequencer.States.FACE_OFF_PREPARATION, 600));
			TutorialPanel tutorial = UnityEngine.Object.FindObjectOfType<TutorialPanel>();
			if (tutorial != null && tutorial.IsDisplayed)
			{
				foreach (Transform child in tutorial.transform)
					if (child.gameObject.name == "CloseButton")
						child.GetComponent<Button>().onClick.Invoke();
			}
			Assert.True(Engine.RunUntil(() => gameManager.GameSequencer.GetCurrentState() == (int)GameSequencer.States.GAME, 900));
		}

		private static PointerEventData Touch(Vector2 position)
		{
			return new PointerEventData(EventSystem.current) { position = position };
		}

		[Fact]
		public void Touch_JoystickSteersThePlayersCharacter_AndTheShootButtonShootsTheHeldPuck()
		{
			GameManager gameManager = StartQuickMatch();
			RunUntilPlay(gameManager);
			GameActorsManager actors = gameManager.GameActorsManager;
			// The quick match gives the player the Wolves' third playing character.
			Character player = actors.TeamsData[0].TeamMates[2];
			Assert.True(player.IsControlledByPlayer);
			Assert.IsType<LocalPlayerCharacterController>(player.Controller);

			// The thumb goes down on the joystick and slides a full range to the right.
			TouchJoystick joystick = UnityEngine.Object.FindObjectOfType<TouchJoystick>();
			DraggableZoneButton joystickZone = UnityEngine.Object.FindObjectOfType<DraggableZoneButton>();
			Image background = SerializedFields.Get<Image>(joystick, "m_joystickBackground");
			Vector2 center = joystick.RenderingCamera.WorldToScreenPoint(background.transform.position);
			Vector3 start = player.Position;
			joystickZone.OnPointerDown(Touch(center));
			joystickZone.OnDrag(Touch(center + new Vector2(200f, 0f)));
			Engine.Run(20);
			Vector3 moved = player.Position - start;
			Assert.True(player.IsRunning);
			Assert.True(moved.x > 1f && Mathf.Abs(moved.z) < moved.x, "moved " + moved);
			joystickZone.OnPointerUp(Touch(center + new Vector2(200f, 0f)));

			// With the puck on its stick, holding then releasing the shoot button shoots it forward.
			Ball ball = actors.Ball;
			if (ball.CurrentOwner != player)
			{
				ball.transform.position = player.transform.TransformPoint(new Vector3(0f, 0f, 0.7f));
				SerializedFields.Get<Rigidbody>(ball, "m_rigidbody").velocity = Vector3.zero;
				ball.ForceOwnBall(player);
			}
			Engine.Run(2);
			Assert.Same(player, ball.CurrentOwner);
			ZoneButton shootButton = SerializedFields.Get<ZoneButton>(UnityEngine.Object.FindObjectOfType<TouchInputsPart>(), "m_shootButton");
			shootButton.OnPointerDown(Touch(Vector2.zero));
			Engine.Run(10);
			Assert.True(player.CharacterCommands.WantsToShoot);
			Assert.Same(player, ball.CurrentOwner);
			shootButton.OnPointerUp(Touch(Vector2.zero));
			Engine.Run(2);
			Assert.Null(player.OwnedBall);
			Assert.True(ball.IsShooting());
			Assert.Same(player, ball.LastShooter);
			Assert.True(Vector3.Dot(ball.LinearVelocity, player.Forward) > 5f, "puck speed " + ball.LinearVelocity);
		}

		[Fact]
		public void Ai_TheBehaviourTreeSendsTheNearestSkaterToTheLoosePuck()
		{
			GameManager gameManager = StartQuickMatch();
			RunUntilPlay(gameManager);
			GameActorsManager actors = gameManager.GameActorsManager;
			TeamData bears = actors.TeamsData[1];
			Assert.True(bears.IsAiTeam);

			// The puck comes loose three strides in front of a Bears skater: nobody holds it and no
			// pass is under way (as GameActorsManager ends a missed pass).
			Ball ball = actors.Ball;
			if (ball.CurrentOwner != null)
				ball.OnBallReleased();
			Engine.Run(2);
			ball.OnPassMissed();
			actors.OnBallOwnedChanged(null);
			Character skater = bears.TeamMates[1];
			ball.transform.position = skater.Position + new Vector3(0f, 0f, 3f);
			SerializedFields.Get<Rigidbody>(ball, "m_rigidbody").velocity = Vector3.zero;

			// The Bears make that skater, the nearest, their ball taker; its tree runs it to the puck
			// until it holds it.
			Assert.True(Engine.RunUntil(() => bears.BallTaker == skater, 90));
			float startDistance = (skater.Position - ball.Position).magnitude;
			Engine.Run(10);
			Vector3 toPuck = ball.Position - skater.Position;
			Vector2 move = skater.CharacterCommands.MoveValues;
			Assert.True(skater.IsRunning);
			Assert.True(Vector3.Dot(new Vector3(move.x, 0f, move.y), toPuck.normalized) > 0.9f, "runs " + move + " to " + toPuck);
			Assert.True(toPuck.magnitude < startDistance);
			Assert.True(Engine.RunUntil(() => ball.CurrentOwner != null, 300));
			Assert.Same(skater, ball.CurrentOwner);
		}

		// ---- Stamina and characteristics ---------------------------------------------------------

		[Fact]
		public void Charges_WearStaminaDownToTheMatchCap_AndCharacteristicsByWholePointsBelowTheMax()
		{
			Boot();
			ICharacterStaminaComputer computer = GlobalManager.Instance.StaminaComputer;
			// A field player (moving 8) who starts the match with 8 of 10 stamina points.
			Character character = OnField(102, 0);
			CharacterCharacteristicsManager characteristics = character.gameObject.AddComponent<CharacterCharacteristicsManager>();
			character.CharacterRuntimeData.UpdateStamina(8f);
			character.CharacterRuntimeData.OnStartPlaying(character);
			characteristics.Init(character, computer);

			// 2 points below the max lower every characteristic by 2 x 6 %: moving 8 reads as 7.04,
			// mapped linearly from 0.5 (value 0) to 1 (value 10).
			Assert.Equal(0.5f + 7.04f * 0.05f, characteristics.GetMovingValue(), 4);

			// A full charge costs 0.5 point; 2.5 below the max still counts as 2 whole points.
			characteristics.OnCharged(1f, 1f);
			Assert.Equal(7.5f, characteristics.CurrentStamina, 4);
			Assert.Equal(0.5f + 7.04f * 0.05f, characteristics.GetMovingValue(), 4);

			// A half charge costs 0.2 + 0.3 x 0.5 = 0.35 point; the next full one makes 3 whole
			// points below the max.
			characteristics.OnCharged(0.5f, 1f);
			Assert.Equal(7.15f, characteristics.CurrentStamina, 4);
			Assert.Equal(0.5f + 7.04f * 0.05f, characteristics.GetMovingValue(), 4);
			characteristics.OnCharged(1f, 1f);
			Assert.Equal(6.65f, characteristics.CurrentStamina, 4);
			Assert.Equal(0.5f + 8f * 0.82f * 0.05f, characteristics.GetMovingValue(), 4);

			// A match costs at most 3 points, whatever the charges taken.
			for (int i = 0; i < 10; i++)
				characteristics.OnCharged(1f, 1f);
			Assert.Equal(5f, characteristics.CurrentStamina, 4);
			Assert.Equal(0.5f + 8f * 0.70f * 0.05f, characteristics.GetMovingValue(), 4);
			Assert.Equal(5f, character.CharacterRuntimeData.CurrentStamina, 4);
		}

		// ---- Stick durability ----------------------------------------------------------------------

		[Fact]
		public void Stick_WearsWithShotsAndStops_AndNothingHappensWithoutLicences()
		{
			Boot();
			StickDurabilitySettings sticks = Resources.Load<StickDurabilitySettings>("Gameplay/Characters/stickDurabilitySettings");
			CharacterRuntimeData player = GlobalManager.Instance.TeamDatabaseManager.GetCharacterRuntimeData(102);
			player.CurrentPlayingLicenses = 3;
			player.CurrentLicenseUse = 0f;
			player.OnStartPlaying(null);

			// Wear at or below 0.2 never breaks: a half-power shot adds 0.00125, a stop of a ball at
			// 17.5 (halfway from 10 to 25) as much, a ball at 40 the strong 0.002.
			Assert.False(sticks.DamageStickFromShoot(0.5f, player));
			Assert.Equal(0.00125f, player.CurrentLicenseUse, 6);
			Assert.False(sticks.DamageStickFromGoalStop(17.5f, player));
			Assert.Equal(0.0025f, player.CurrentLicenseUse, 6);
			Assert.False(sticks.DamageStickFromGoalStop(40f, player));
			Assert.Equal(0.0045f, player.CurrentLicenseUse, 6);
			for (int i = 0; i < 500; i++)
			{
				player.CurrentLicenseUse = 0.2f;
				Assert.False(sticks.DamageStickFromShoot(1f, player));
			}

			// Without licence left, a stick neither wears nor breaks.
			player.CurrentPlayingLicenses = 0;
			player.CurrentLicenseUse = 1f;
			for (int i = 0; i < 500; i++)
				Assert.False(sticks.DamageStickFromShoot(1f, player));
			Assert.Equal(1f, player.CurrentLicenseUse);
			Assert.Equal(0, player.CurrentPlayingLicenses);
		}

		[Fact]
		public void Stick_BreakCostsALicenceAndRestartsWear_AtMostThreeTimesAMatch()
		{
			Boot();
			UnityEngine.Random.InitState(5);
			StickDurabilitySettings sticks = Resources.Load<StickDurabilitySettings>("Gameplay/Characters/stickDurabilitySettings");
			CharacterRuntimeData player = GlobalManager.Instance.TeamDatabaseManager.GetCharacterRuntimeData(102);
			player.CurrentPlayingLicenses = 5;
			player.OnStartPlaying(null);

			// A fully worn stick breaks on a tenth of the shots; each break costs a licence and
			// leaves a new stick. After the third break of the match the stick no longer breaks.
			int breaks = 0;
			for (int i = 0; i < 3000; i++)
			{
				player.CurrentLicenseUse = 1f;
				if (sticks.DamageStickFromShoot(1f, player))
				{
					breaks++;
					Assert.Equal(0f, player.CurrentLicenseUse);
					Assert.Equal(5 - breaks, player.CurrentPlayingLicenses);
				}
			}
			Assert.Equal(3, breaks);
			Assert.Equal(2, player.CurrentPlayingLicenses);
		}

		[Fact]
		public void Stick_BrokenTwiceInTimeoutMode_GivesTheCharacteristicsBackOnReplacement()
		{
			GameManager gameManager = StartQuickMatch();
			RunUntilPlay(gameManager);
			// The Wolves' keeper plays on with a broken stick, weakened, until it is replaced.
			HJCharacter keeper = (HJCharacter)Array.Find(gameManager.GameActorsManager.TeamsData[0].TeamMates, c => c.IsGoalKeeper);
			SerializedFields.Set(keeper, "m_waitTimeoutToReplace", true);
			CharacterRuntimeData data = keeper.CharacterRuntimeData;
			data.CurrentPlayingLicenses += 2;
			int licences = data.CurrentPlayingLicenses;
			float moving = keeper.CharacteristicsManager.GetMovingValue();

			// Its worn stick breaks on a stop, and again on a later stop before the replacement.
			while (data.CurrentPlayingLicenses > licences - 2)
			{
				data.CurrentLicenseUse = 1f;
				keeper.OnGoalShootStop(new Vector3(0f, 0f, 20f));
			}
			Assert.True(keeper.HasBrokenStick);
			Assert.True(keeper.CharacteristicsManager.GetMovingValue() < moving);
			keeper.OnStickReplaced();
			Assert.Equal(moving, keeper.CharacteristicsManager.GetMovingValue(), 4);
			Panels.AssertNoFault();
		}

		// ---- In-game stats -------------------------------------------------------------------------

		[Fact]
		public void Stats_CountGoalsAssistsAndOwnGoals_DeriveKeepersStops_AndSplitThemByPeriod()
		{
			Boot();
			TeamsDatabaseManager teams = GlobalManager.Instance.TeamDatabaseManager;
			RuntimeTeamConfig wolves = new RuntimeTeamConfig();
			wolves.Init(teams.GetTeamConfig(Wolves), 3);
			wolves.LoadTeamComposition(new List<int> { 0, 1, 2, 3, 4 });
			RuntimeTeamConfig bears = new RuntimeTeamConfig();
			bears.Init(teams.GetTeamConfig(Bears), 3);
			bears.LoadTeamComposition(new List<int> { 0, 1, 2, 3, 4 });
			GameMatchConfiguration config = new GameMatchConfiguration();
			config.Init(Resources.Load<GameMatchSettings>("GameModes/MatchSettings/gameMatchSettings"), wolves, bears);

			GameObject scene = new GameObject("GameManager");
			scene.SetActive(false);
			GameManager gameManager = scene.AddComponent<GameManager>();
			GameManager.Instance = gameManager;
			SerializedFields.Set(gameManager, "m_gameMatchConfig", config);

			TeamData[] teamsData = { new TeamData(3, 0, wolves), new TeamData(3, 1, bears) };
			Dictionary<int, Character> on = new Dictionary<int, Character>();
			for (int team = 0; team < 2; team++)
				for (int i = 0; i < 3; i++)
				{
					int id = (team == 0 ? 101 : 201) + i;
					Character character = OnField(id, team);
					character.CharacterRuntimeData.OnStartPlaying(character);
					teamsData[team].TeamMates[i] = character;
					on[id] = character;
				}
			// A Wolves substitute who has not played.
			on[105] = OnField(105, 0);

			InGameStatsContainer stats = new InGameStatsContainer();
			stats.CreateGameStats(config);

			// First period: 102 scores from a pass of 103 after 3 shots on target (103 one); a Bear
			// puts the puck in his own net.
			for (int i = 0; i < 3; i++)
				stats.UpdateShootsInBoundsPerformedStats(on[102]);
			stats.UpdateShootsInBoundsPerformedStats(on[103]);
			stats.UpdateGoalScoredStats(on[102], on[103], 0, false);
			stats.UpdateGoalScoredStats(on[202], null, 0, true);
			stats.UpdateShootsInBoundsPerformedStats(on[105]);
			stats.SummaryGameStats[0].TotalShoots = 4;
			config.Score[0] = 2;
			stats.UpdateSummaryStats(0, config);

			Assert.Equal(1, stats.GetStats(on[102]).GoalsScored);
			Assert.Equal(3, stats.GetStats(on[102]).ShootsInBounds);
			Assert.Equal(1, stats.GetStats(on[103]).AssistsCnt);
			Assert.Equal(0, stats.GetStats(on[202]).GoalsScored);
			Assert.Equal(1, stats.GetStats(on[202]).OwnGoalsScored);
			Assert.Null(stats.GetStats(999));

			// Second period: one more shot and goal of the Wolves, one shot of the Bears.
			stats.UpdateShootsInBoundsPerformedStats(on[103]);
			stats.UpdateGoalScoredStats(on[103], null, 0, false);
			stats.UpdateShootsInBoundsPerformedStats(on[203]);
			stats.SummaryGameStats[0].TotalShoots = 5;
			stats.SummaryGameStats[1].TotalShoots = 1;
			config.Score[0] = 3;
			stats.UpdateSummaryStats(1, config);

			Assert.Equal(new[] { 4, 1, 0, 0 }, stats.SummaryGameStats[0].ShootsPerPeriod);
			Assert.Equal(new[] { 2, 1, 0, 0 }, stats.SummaryGameStats[0].GoalsPerPeriod);
			Assert.Equal(new[] { 0, 1, 0, 0 }, stats.SummaryGameStats[1].ShootsPerPeriod);
			Assert.Equal(3, stats.SummaryGameStats[0].TotalGoals);

			// The Bears' keeper stopped the Wolves' 5 shots on target of the players on the ice but
			// the 2 goals; the Wolves' keeper the Bears' only shot (an own goal is no shot).
			stats.ComputeGoalKeepersStops(teamsData, config);
			Assert.Equal(3, stats.GetStats(on[201]).ComputedGoalStops);
			Assert.Equal(5, stats.GetStats(on[201]).CumulatedShootsInBounds);
			Assert.Equal(1, stats.GetStats(on[101]).ComputedGoalStops);
		}
	}
}
