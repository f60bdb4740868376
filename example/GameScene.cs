/*
 * Builds the hockey game scene in code. Build creates four inactive roots (camera, field, UI and
 * manager) and fills each with components, setting their private serialized fields by name through
 * SerializedFields. It then activates the roots in a fixed order. The camera and UI builders run
 * before BuildGameManager because it receives their GameCamera and GameUiManager. Every Resources
 * asset goes through Asset, which throws when one is missing, so a missing asset stops Build
 * before any root is activated. The field names given to Set are plain strings and must match the
 * target components' fields exactly.
 */
using System;
using System.Reflection;
using HockeyJam.Gameplay.GameFields;
using HockeyJam.Gameplay.GameManagement.GameIntroduction;
using HockeyJam.Gameplay.GameManagement.GameSpecialEvents;
using HockeyJam.UI.Common.CharacterDataUI;
using HockeyJam.UI.InGame.InGameCanvas;
using LanvaNix;
using LanvaNix.Gameplay;
using LanvaNix.Gameplay.AI.Pathfinding;
using LanvaNix.Gameplay.Cameras;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.GameFields;
using LanvaNix.Gameplay.GameSequencing;
using LanvaNix.Gameplay.Settings;
using LanvaNix.UI.Common;
using LanvaNix.UI.Common.CharacterDataUI;
using LanvaNix.UI.Common.MoneyUI;
using LanvaNix.UI.Common.TeamUi;
using LanvaNix.UI.InGame;
using LanvaNix.UI.InGame.InGameCanvas;
using LanvaNix.UI.InGame.InGameCanvas.GameCommonCanvasPart;
using LanvaNix.UI.InGame.InGameCanvas.GameEnd;
using LanvaNix.UI.InGame.InGameCanvas.GameStats;
using LanvaNix.UI.InGame.InGameCanvas.PeriodEnd;
using UnityCustom.CustomUI;
using UnityCustom.CustomUI.GenericCanvas.Confirmation;
using UnityCustom.CustomUI.Inputs.Touch;
using UnityCustom.CustomUI.PanelLoading;
using UnityCustom.Graphics.Fx;
using UnityCustom.Localization;
using UnityCustom.MovieTextures;
using UnityCustom.Sounds;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
	/// <summary>
	/// The game scene, as the engine loads it: the rink (goals, rendering, sounds), the game camera,
	/// the GameManager with its child managers (sequencer, actors, loader, pathfinding, sounds,
	/// intro, special events) and the in-game UI (game HUD, pause, period end, stats, game end,
	/// fade and goal popups). The ball and the characters are not part of it: GameLoader creates
	/// them from their factories. The settings assets come from Resources/Gameplay; art is blank.
	/// Each root is built inactive and woken at the end, once its fields are set, as a scene load
	/// does.
	/// </summary>
	public static class GameScene
	{
		/// <summary>Panel ids of the popups that the panels factory loads on first use.</summary>
		public const int ConfirmationPopupId = 100;
		/// <summary>
		/// These ids go into BasePanelInfo entries with a null canvas in BuildGameUi. They lie
		/// apart from the 200 to 206 ids given to the scene's own canvases, and from Boot's 110,
		/// 111 and 130.
		/// </summary>
		public const int InformationPopupId = 101;
		public const int PlayingLicensesPurchasePopupId = 120;
		public const int StaminaRestorationPopupId = 121;
		public const int MatchReplayPopupId = 122;
		public const int TutorialPanelId = 112;

		/// <summary>Goals stand on the x axis, goal 0 on the left facing right, goal 1 mirrored.</summary>
		private const float GoalLineX = 18f;

		/// <summary>
		/// Boot registers this method as the Game scene's builder. Components added to a root or
		/// its children stay asleep until that root is activated at the end of this method.
		/// </summary>
		public static void Build()
		{
			GameObject cameraRoot = Root("GameCamera");
			// Built first so that its GameCamera can be passed to BuildGameManager further down.
			GameCamera gameCamera = BuildGameCamera(cameraRoot);

			GameObject fieldRoot = Root("GameField");
			BuildGameField(fieldRoot);

			GameObject uiRoot = Root("GameUI");
			// The GameUiManager returned here is also handed to BuildGameManager, so the UI must
			// be built before the manager.
			GameUiManager gameUiManager = BuildGameUi(uiRoot);

			GameObject managerRoot = Root("GameManager");
			// Receives the camera and UI references, so it must be called after both are built.
			BuildGameManager(managerRoot, gameCamera, gameUiManager);

			// The scene wakes: the field and camera first, then the UI and the managers.
			fieldRoot.SetActive(true);
			cameraRoot.SetActive(true);
			uiRoot.SetActive(true);
			// Each SetActive(true) wakes that root's whole hierarchy at that moment. The
			// GameManager root is activated last, so its components' Awake and OnEnable run after
			// those of the field, camera and UI.
			managerRoot.SetActive(true);
		}

		#region Game camera
		private static GameCamera BuildGameCamera(GameObject root)
		{
			// The rig root is raised 12 units and pulled back 14. The Camera sits on a child at
			// local zero, so moving the root (m_cameraTransform) moves the lens with it.
			root.transform.localPosition = new Vector3(0f, 12f, -14f);
			GameObject cameraObject = Child(root, "MainCamera");
			Camera camera = cameraObject.AddComponent<Camera>();
			camera.fieldOfView = 45f;

			GameCamera gameCamera = root.AddComponent<GameCamera>();
			Set(gameCamera, "m_linkedCamera", camera);
			Set(gameCamera, "m_cameraTransform", root.transform);
			// Two configs. m_defaultCameraConfigIdx 0 below selects the default one, so the close
			// config is index 1.
			Set(gameCamera, "m_cameraConfigs", new GameCameraConfig[]
			{
				Asset<GameCameraConfig>("Gameplay/Cameras/defaultCameraConfig"),
				Asset<GameCameraConfig>("Gameplay/Cameras/closeCameraConfig"),
			});
			Set(gameCamera, "m_defaultCameraConfigIdx", 0);
			return gameCamera;
		}
		#endregion

		#region Game field
		/// <summary>
		/// The GameField component sits on the root and links the three children built here
		/// (rendering, physics and sounds) and the two goals.
		/// </summary>
		private static GameField BuildGameField(GameObject root)
		{
			// Rendering: stadium, walls, ground, crowd and flags, one renderer each.
			GameObject renderersObject = Child(root, "Renderers");
			HJGameFieldRendering rendering = renderersObject.AddComponent<HJGameFieldRendering>();
			// Each group gets one MeshRenderer from Renderer, which adds a MeshFilter with no mesh
			// assigned. The reflective, mesh and animator arrays are empty, and the big-heads
			// count is 0.
			Set(rendering, "m_stadiumRenderers", new MeshRenderer[] { Renderer(renderersObject, "Stadium") });
			Set(rendering, "m_stadiumWallsRenderers", new MeshRenderer[] { Renderer(renderersObject, "Walls") });
			Set(rendering, "m_groundRenderers", new MeshRenderer[] { Renderer(renderersObject, "Ice") });
			Set(rendering, "m_reflectiveRenderers", new MeshRenderer[0]);
			Set(rendering, "m_localSupporters", new MeshRenderer[] { Renderer(renderersObject, "LocalSupporters") });
			Set(rendering, "m_localSupportersFlags", new MeshRenderer[] { Renderer(renderersObject, "LocalSupportersFlags") });
			Set(rendering, "m_visitorSupporters", new MeshRenderer[] { Renderer(renderersObject, "VisitorSupporters") });
			Set(rendering, "m_visitorSupportersFlags", new MeshRenderer[] { Renderer(renderersObject, "VisitorSupportersFlags") });
			Set(rendering, "m_flagsParents", new GameObject[] { Child(renderersObject, "Flags") });
			// Two containers, A and B. Each is a single ParticleSystem wrapped by Fx.
			Set(rendering, "m_teamBoostsFx", new ParticleSystemsContainer[] { Fx(renderersObject, "TeamBoostFxA"), Fx(renderersObject, "TeamBoostFxB") });
			Set(rendering, "m_homeBigHeadsCnt", 0);
			Set(rendering, "m_meshRenderers", new MeshRenderer[0]);
			Set(rendering, "m_bigHeadsAnimators", new Animator[0]);

			// Physics: the breakable glass panels behind the goals.
			GameObject physicsObject = Child(root, "Physics");
			GameFieldPhysics physics = physicsObject.AddComponent<GameFieldPhysics>();
			HJGameFieldBreakablePartsManager breakableParts = physicsObject.AddComponent<HJGameFieldBreakablePartsManager>();
			// The parts, breaking effects and sound ids are all empty arrays, but the manager is
			// still linked to the physics component below.
			Set(breakableParts, "m_breakableParts", new GameFieldBreakablePart[0]);
			Set(breakableParts, "m_breakingFx", new ParticleSystemsContainer[0]);
			Set(breakableParts, "m_soundsFxIds", new int[0]);
			Set(physics, "m_breakablePartsManager", breakableParts);

			// Sounds: goal horn, period end siren, breaking glass (game field sounds pack).
			GameObject soundsObject = Child(root, "Sounds");
			GameFieldSoundManager soundManager = soundsObject.AddComponent<GameFieldSoundManager>();
			// Sound ids 1, 2 and 3 land at indices 0, 1 and 2. The *Idx fields below are positions
			// in that array, not sound ids. For example, m_goalSoundIdx 0 plays id 1 and
			// m_breakingFirstSoundIdx 2 plays id 3.
			SetSounds(soundManager, soundsObject, 1, 2, 3);
			Set(soundManager, "m_goalSoundIdx", 0);
			Set(soundManager, "m_gamePeriodEndSoundIdx", 1);
			Set(soundManager, "m_breakingFirstSoundIdx", 2);

			GameField gameField = root.AddComponent<GameField>();
			Set(gameField, "m_rendering", rendering);
			Set(gameField, "m_physics", physics);
			Set(gameField, "m_gamefieldSoundManager", soundManager);
			// Two values set symmetrically at -6 and 6, matching the mirrored goals.
			Set(gameField, "m_offsideLinesDistances", new float[] { -6f, 6f });
			// Array index equals goalId. Yaw 90 turns goal 0's local +z toward world +x, so from x
			// = -18 it faces the centre. Yaw -90 turns goal 1 at x = 18 toward -x.
			Set(gameField, "m_goals", new Goal[] { BuildGoal(root, 0, -GoalLineX, 90f), BuildGoal(root, 1, GoalLineX, -90f) });
			// One substitutes spot on each side of the centre, both 9 units along +z.
			Set(gameField, "m_substitutesLocations", new Vector3[] { new Vector3(-5f, 0f, 9f), new Vector3(5f, 0f, 9f) });
			return gameField;
		}

		/// <summary>
		/// A goal at x on the goal line, turned to face the middle of the rink. Its net and posts
		/// stand behind the line (local -z); the detector is the trigger just inside the mouth.
		/// </summary>
		private static Goal BuildGoal(GameObject fieldRoot, int goalId, float x, float yaw)
		{
			// Named Goal0 or Goal1 after its id.
			GameObject goalObject = Child(fieldRoot, "Goal" + goalId);
			goalObject.transform.localPosition = new Vector3(x, 0f, 0f);
			goalObject.transform.localEulerAngles = new Vector3(0f, yaw, 0f);

			// The goal's own object holds its colliders, so that it gets their trigger and
			// collision messages: the posts and the detector just inside the mouth.
			GameObject structure = Child(goalObject, "Structure");
			MeshRenderer frameRenderer = Renderer(structure, "Frame");
			MeshRenderer postsRenderer = Renderer(structure, "Posts");
			// The posts stand at local x ±0.95 and are 0.1 wide, so their inner faces are at ±0.9.
			// They are 1.2 tall from the ground, since centre 0.6 minus half of 1.2 is 0.
			BoxCollider leftPost = goalObject.AddComponent<BoxCollider>();
			leftPost.center = new Vector3(-0.95f, 0.6f, 0f);
			leftPost.size = new Vector3(0.1f, 1.2f, 0.1f);
			BoxCollider rightPost = goalObject.AddComponent<BoxCollider>();
			rightPost.center = new Vector3(0.95f, 0.6f, 0f);
			rightPost.size = new Vector3(0.1f, 1.2f, 0.1f);
			BoxCollider detector = goalObject.AddComponent<BoxCollider>();
			// A trigger, so the ball passes into it and raises trigger messages instead of
			// bouncing off. It spans x -0.9 to 0.9, exactly the gap between the posts, and z -1.1
			// to -0.1.
			detector.isTrigger = true;
			detector.center = new Vector3(0f, 0.5f, -0.6f);
			detector.size = new Vector3(1.8f, 1f, 1f);

			GameObject netObject = Child(goalObject, "Net");
			// The net is a Cloth on its own child and is referenced only as m_goalNet.
			Cloth net = netObject.AddComponent<Cloth>();

			GameObject soundObject = Child(goalObject, "Sounds");
			GoalSoundManager goalSounds = soundObject.AddComponent<GoalSoundManager>();
			// Ids 4 and 5 sit at indices 0 and 1. An index of 0 with a count of 2 covers both
			// collision sounds.
			SetSounds(goalSounds, soundObject, 4, 5);
			Set(goalSounds, "m_ballCollisionSoundIdx", 0);
			Set(goalSounds, "m_ballCollisionSoundsCnt", 2);

			// Shooting spots in front of the goal, left and right of its axis.
			GameObject areasObject = Child(goalObject, "ShootingAreas");
			// Six units along local +z, which the yaw turns toward the rink's centre. m_bounds
			// below is centred on this object and spans 10 by 6 units.
			areasObject.transform.localPosition = new Vector3(0f, 0f, 6f);
			ShootingAreaContainer shootingAreas = areasObject.AddComponent<ShootingAreaContainer>();
			Set(shootingAreas, "m_bounds", new Bounds(Vector3.zero, new Vector3(10f, 1f, 6f)));
			Set(shootingAreas, "m_shootingAreas", new ShootingAreaContainer.ShootingArea[]
			{
				ShootingArea(new Vector3(-3f, 0f, 0f)),
				ShootingArea(new Vector3(0f, 0f, 1f)),
				ShootingArea(new Vector3(3f, 0f, 0f)),
			});
			// Offside sensitivity is turned on for this container, the goal's only one.
			Set(shootingAreas, "m_isSensitiveToOffside", true);

			Goal goal = goalObject.AddComponent<Goal>();
			Set(goal, "m_goalId", goalId);
			// Index 0 is the frame, so m_goalStructureRendererIdx 0 below selects the frame
			// renderer.
			Set(goal, "m_renderers", new Renderer[] { frameRenderer, postsRenderer });
			// Only the two posts are listed. The trigger detector goes into m_goalDetector on its
			// own.
			Set(goal, "m_colliders", new Collider[] { leftPost, rightPost });
			Set(goal, "m_goalDetector", detector);
			Set(goal, "m_goalNet", net);
			// These are plain Bounds values with no transform attached. Here the goal zone spans z
			// 0 to 3 and x -3 to 3, and the patrol zone spans z 0.5 to 1.1. Any mapping to world
			// space is left to Goal.
			Set(goal, "m_goalZone", new Bounds(new Vector3(0f, 0.5f, 1.5f), new Vector3(6f, 1f, 3f)));
			Set(goal, "m_goalPatrolZone", new Bounds(new Vector3(0f, 0f, 0.8f), new Vector3(2.4f, 1f, 0.6f)));
			Set(goal, "m_goalTargetZone", new Bounds(new Vector3(0f, 0.4f, -0.1f), new Vector3(1.6f, 0.8f, 0.2f)));
			Set(goal, "m_goalIntersectionLine", new Bounds(new Vector3(0f, 0f, 0.3f), new Vector3(2f, 1f, 0.1f)));
			Set(goal, "m_shootingAreasContainers", new ShootingAreaContainer[] { shootingAreas });
			Set(goal, "m_soundManager", goalSounds);
			Set(goal, "m_goalStructureRendererIdx", 0);
			return goal;
		}

		/// <summary>
		/// Only m_localCenter is set; every other field of the nested area keeps its default.
		/// </summary>
		private static ShootingAreaContainer.ShootingArea ShootingArea(Vector3 localCenter)
		{
			ShootingAreaContainer.ShootingArea area = new ShootingAreaContainer.ShootingArea();
			Set(area, "m_localCenter", localCenter);
			return area;
		}
		#endregion

		#region Game manager
		/// <summary>
		/// The child managers are created first, and the GameManager added to the root last gets a
		/// reference to each, plus the camera and UI built earlier.
		/// </summary>
		private static GameManager BuildGameManager(GameObject root, GameCamera gameCamera, GameUiManager gameUiManager)
		{
			GameSequencer sequencer = Child(root, "GameSequencer").AddComponent<GameSequencer>();
			// Nine settings assets, listed in the course of a match from waiting on loading to the
			// match end. The sequencer receives them in exactly this order.
			Set(sequencer, "m_sequencesSettings", new ISequenceSettings[]
			{
				Asset<ISequenceSettings>("Gameplay/Sequencing/waitLoadingState"),
				Asset<ISequenceSettings>("Gameplay/Sequencing/gameIntroState"),
				Asset<ISequenceSettings>("Gameplay/Sequencing/faceOffPreparationState"),
				Asset<ISequenceSettings>("Gameplay/Sequencing/faceOffState"),
				Asset<ISequenceSettings>("Gameplay/Sequencing/playGameState"),
				Asset<ISequenceSettings>("Gameplay/Sequencing/goalState"),
				Asset<ISequenceSettings>("Gameplay/Sequencing/gamePeriodEndState"),
				Asset<ISequenceSettings>("Gameplay/Sequencing/gamePeriodInterludeState"),
				Asset<ISequenceSettings>("Gameplay/Sequencing/gameMatchEndState"),
			});

			GameActorsManager actorsManager = Child(root, "GameActorsManager").AddComponent<GameActorsManager>();
			Set(actorsManager, "m_teamStatusSettings", Asset<TeamStatusSettings>("Gameplay/Match/teamStatusSettings"));
			// Both slots are loaded from the same asset path, so the two entries carry identical
			// boost settings.
			Set(actorsManager, "m_teamBoostSettings", new TeamBoostSettings[]
			{
				Asset<TeamBoostSettings>("Gameplay/Match/teamBoostSettings"),
				Asset<TeamBoostSettings>("Gameplay/Match/teamBoostSettings"),
			});
			Set(actorsManager, "m_gameActorLocations", Asset<GameActorsLocations>("Gameplay/Match/gameActorsLocations"));
			Set(actorsManager, "m_charactersInteractionsSettings", Asset<CharactersInteractionsSettings>("Gameplay/Match/charactersInteractionsSettings"));

			GameLoader loader = Child(root, "GameLoader").AddComponent<GameLoader>();
			Set(loader, "m_dummyTextureToLoad", 12020);

			PathfindingManager pathfinding = Child(root, "PathfindingManager").AddComponent<PathfindingManager>();

			GameObject soundsObject = Child(root, "GameSounds");
			GameSoundManager sounds = soundsObject.AddComponent<GameSoundManager>();
			// A single sound, id 6, so m_teamBoostSoundIdx 0 refers to it.
			SetSounds(sounds, soundsObject, 6);
			Set(sounds, "m_teamBoostSoundIdx", 0);

			HJGameIntroductionManager intro = BuildIntroduction(Child(root, "GameIntroduction"));

			HJGameSpecialEventsManager specialEvents = Child(root, "GameSpecialEvents").AddComponent<HJGameSpecialEventsManager>();
			// The hat-trick effect is one ParticleSystem on its own child, wrapped in a
			// one-element array.
			GameObject hatTrickFx = Child(specialEvents.gameObject, "HatTrickFx");
			hatTrickFx.AddComponent<ParticleSystemRenderer>();
			Set(specialEvents, "m_hatTrickFx", new ParticleSystem[] { hatTrickFx.AddComponent<ParticleSystem>() });

			// Added after every child exists, and it stays asleep until the root wakes, so all its
			// references are set by then.
			GameManager gameManager = root.AddComponent<GameManager>();
			Set(gameManager, "m_gameSequencer", sequencer);
			Set(gameManager, "m_gameActorsManager", actorsManager);
			Set(gameManager, "m_gameLoader", loader);
			Set(gameManager, "m_pathfindingManager", pathfinding);
			Set(gameManager, "m_gameCamera", gameCamera);
			Set(gameManager, "m_gameSoundsManager", sounds);
			Set(gameManager, "m_gameIntroductionManager", intro);
			Set(gameManager, "m_gameSpecialEventsManager", specialEvents);
			Set(gameManager, "m_gameUiManager", gameUiManager);
			return gameManager;
		}

		/// <summary>
		/// The arena show before the first face-off: the big-screen movie with its sound, the
		/// projectors tinted with the local team's colours and the flag bearer skating its flag.
		/// </summary>
		private static HJGameIntroductionManager BuildIntroduction(GameObject root)
		{
			// The movie plays once (m_loopPlaylist false) on the screen's MeshRenderer with a
			// loaded material. Its sound is a separate AudioSource holding the intro clip.
			GameObject screen = Child(root, "MovieScreen");
			MeshRenderer movieRenderer = screen.AddComponent<MeshRenderer>();
			movieRenderer.sharedMaterial = Asset<Material>("Gameplay/GameFields/Materials/movieScreen");
			MovieTexturePlayer moviePlayer = screen.AddComponent<MovieTexturePlayer>();
			Set(moviePlayer, "m_movies", new MovieTexture[] { Asset<MovieTexture>("Gameplay/GameFields/Movies/intro") });
			Set(moviePlayer, "m_targetRenderer", movieRenderer);
			Set(moviePlayer, "m_loopPlaylist", false);
			AudioSource movieSound = screen.AddComponent<AudioSource>();
			movieSound.clip = Asset<AudioClip>("Gameplay/GameFields/Sounds/introMovie");

			GameObject projectors = Child(root, "Projectors");
			// One projector and one halo. Only the halo gets a material here.
			MeshRenderer projector = Renderer(projectors, "Projector");
			MeshRenderer halo = Renderer(projectors, "ProjectorHalo");
			halo.sharedMaterial = Asset<Material>("Gameplay/GameFields/Materials/projectorHalo");

			MeshRenderer lightModifier = Renderer(root, "LightModifier");

			// The flag bearer is a character of the scene, dressed in the local team's colours.
			Character flagBearer = Object.Instantiate(Asset<GameObject>("Gameplay/Characters/Prefabs/flagBearer")).GetComponent<Character>();
			// worldPositionStays false keeps the prefab's local values, which are then overwritten
			// to stand the bearer 3 units back on local z.
			flagBearer.transform.SetParent(root.transform, false);
			flagBearer.transform.localPosition = new Vector3(0f, 0f, -3f);

			HJGameIntroductionManager intro = root.AddComponent<HJGameIntroductionManager>();
			// The arena show's Animator sits on a new child with no controller assigned here.
			Set(intro, "m_animators", new Animator[] { Child(root, "ArenaShow").AddComponent<Animator>() });
			Set(intro, "m_movieTexturePlayer", moviePlayer);
			Set(intro, "m_movieRenderer", movieRenderer);
			Set(intro, "m_movieSound", movieSound);
			Set(intro, "m_flagBearer", flagBearer);
			Set(intro, "m_lightModifier", lightModifier);
			Set(intro, "m_projectorsRenderers", new MeshRenderer[] { projector });
			Set(intro, "m_projectorsHaloRenderers", new MeshRenderer[] { halo });
			return intro;
		}
		#endregion

		#region In-game UI
		/// <summary>
		/// An orthographic UI camera and an EventSystem are created beside the canvases. Each
		/// canvas builder gets its own child and returns the component that BuildGameUi then pairs
		/// with a panel id.
		/// </summary>
		private static GameUiManager BuildGameUi(GameObject root)
		{
			GameObject uiCameraObject = Child(root, "UICamera");
			Camera uiCamera = uiCameraObject.AddComponent<Camera>();
			uiCamera.orthographic = true;
			Child(root, "EventSystem").AddComponent<EventSystem>();

			GameCanvas gameCanvas = BuildGameCanvas(Child(root, "GameCanvas"));
			PauseCanvas pauseCanvas = BuildPauseCanvas(Child(root, "PauseCanvas"));
			PeriodEndCanvas periodEndCanvas = BuildPeriodEndCanvas(Child(root, "PeriodEndCanvas"));
			GameStatsCanvas gameStatsCanvas = BuildGameStatsCanvas(Child(root, "GameStatsCanvas"));
			GameEndCanvas gameEndCanvas = BuildGameEndCanvas(Child(root, "GameEndCanvas"));
			GoalInfoPopup goalPopup = BuildGoalInfoPopup(Child(root, "GoalInfoPopup"));
			// The fade canvas is a Canvas with a black Image, plus the GameFadeCanvas component.
			GameObject fadeObject = Child(root, "FadeCanvas");
			fadeObject.AddComponent<Canvas>();
			fadeObject.AddComponent<Image>().color = Color.black;
			GameFadeCanvas fadeCanvas = fadeObject.AddComponent<GameFadeCanvas>();

			GameUiManager manager = root.AddComponent<GameUiManager>();
			Set(manager, "m_uiCamera", uiCamera);
			// The scene's own canvases take ids 200 to 206, each paired with its built canvas.
			Set(manager, "m_gameCanvasInfo", PanelInfo(gameCanvas, 200));
			Set(manager, "m_pauseCanvasInfo", PanelInfo(pauseCanvas, 201));
			Set(manager, "m_periodEndCanvasInfo", PanelInfo(periodEndCanvas, 202));
			Set(manager, "m_gameStatsCanvasInfo", PanelInfo(gameStatsCanvas, 203));
			Set(manager, "m_gameEndCanvasInfo", PanelInfo(gameEndCanvas, 204));
			Set(manager, "m_fadeCanvasInfo", PanelInfo(fadeCanvas, 205));
			Set(manager, "m_goalPopupCanvasInfo", PanelInfo(goalPopup, 206));
			// The common popups come from the panels factory on first use.
			Set(manager, "m_playingLicensesPurchasePopup", PanelInfo(null, PlayingLicensesPurchasePopupId));
			// These entries have no canvas, only an id, which leaves the panels factory to supply
			// the canvas.
			Set(manager, "m_staminaRestorationPopup", PanelInfo(null, StaminaRestorationPopupId));
			Set(manager, "m_matchReplayPopup", PanelInfo(null, MatchReplayPopupId));
			Set(manager, "m_confirmationPopupInfo", PanelInfo(null, ConfirmationPopupId));
			Set(manager, "m_informationPopupInfo", PanelInfo(null, InformationPopupId));
			Set(manager, "m_tutorialPanel", PanelInfo(null, TutorialPanelId));
			// The confirmation settings are a Resources asset, not a built object.
			Set(manager, "m_confirmationSettingsContainer", Asset<ConfirmationCanvasSettingsContainer>("UI/confirmationCanvasSettings"));
			return manager;
		}

		private static GameCanvas BuildGameCanvas(GameObject canvasObject)
		{
			canvasObject.AddComponent<Canvas>();
			GameCanvas canvas = canvasObject.AddComponent<GameCanvas>();

			// Built before the info band, because BuildGameInfo reads this part's
			// m_teamBoostIndicator back through SerializedFields.Get.
			TouchInputsPart touchInputs = BuildTouchInputs(Child(canvasObject, "TouchInputs"));

			// The skip button is stored as its GameObject, while the share, pause and camera
			// buttons are stored as Button components.
			GameObject skipButton = Child(canvasObject, "SkipButton");
			Button(skipButton, canvas.OnSkipButtonClicked);
			Button shareButton = Button(Child(canvasObject, "ShareVideoButton"), canvas.OnShareVideoButtonClicked);
			Button pauseButton = Button(Child(canvasObject, "PauseButton"), canvas.OnPauseButtonClicked);
			Button cameraButton = Button(Child(canvasObject, "ChangeCameraButton"), canvas.OnChangeCameraButtonClicked);

			GameObject faceoffObject = Child(canvasObject, "Faceoff");
			FaceoffCanvasPart faceoff = faceoffObject.AddComponent<FaceoffCanvasPart>();
			// The face-off part gets two sliders and an icon, each on its own child.
			Set(faceoff, "m_faceoffSlider0", Child(faceoffObject, "Slider0").AddComponent<Slider>());
			Set(faceoff, "m_faceoffSlider1", Child(faceoffObject, "Slider1").AddComponent<Slider>());
			Set(faceoff, "m_faceoffIcon", Child(faceoffObject, "Icon").AddComponent<Image>());

			Set(canvas, "m_touchInputsPart", touchInputs);
			Set(canvas, "m_skipButton", skipButton);
			Set(canvas, "m_shareVideoButton", shareButton);
			Set(canvas, "m_pauseButton", pauseButton);
			Set(canvas, "m_changeCameraButton", cameraButton);
			Set(canvas, "m_faceoffPart", faceoff);
			// The team boost button of the controls is the indicator that the info band refreshes.
			Set(canvas, "m_gameInfoCanvasPart", BuildGameInfo(Child(canvasObject, "GameInfo"), SerializedFields.Get<TeamBoostIndicator>(touchInputs, "m_teamBoostIndicator")));
			// A prefab id stored as given.
			Set(canvas, "m_characterPositionIndicatorPrefabId", 1010);
			return canvas;
		}

		/// <summary>
		/// The on-screen controls: the joystick on the left, the shoot, pass, call-for-pass and
		/// charge buttons on the right, the face-off button and the team boost.
		/// </summary>
		private static TouchInputsPart BuildTouchInputs(GameObject partObject)
		{
			// A RectTransform is added so the controls have a UI rect.
			partObject.AddComponent<RectTransform>();
			TouchInputsPart touchInputs = partObject.AddComponent<TouchInputsPart>();

			GameObject joystickObject = Child(partObject, "Joystick");
			Image joystickBackground = Child(joystickObject, "Background").AddComponent<Image>();
			Image joystickKnob = Child(joystickObject, "Knob").AddComponent<Image>();
			GameObject dragZone = Child(joystickObject, "DragZone");
			Image dragZoneImage = dragZone.AddComponent<Image>();
			// The drag zone is a child of the joystick with its own Image. Its activation,
			// deactivation and drag events go to the joystick's touched, released and moved
			// handlers.
			DraggableZoneButton dragButton = dragZone.AddComponent<DraggableZoneButton>();
			TouchJoystick joystick = joystickObject.AddComponent<TouchJoystick>();
			Set(joystick, "m_joystickBackground", joystickBackground);
			Set(joystick, "m_joystickMovingPart", joystickKnob);
			Set(joystick, "m_zoneButton", dragButton);
			Set(dragButton, "m_targetGraphic", dragZoneImage);
			// The drag zone's image is not scaled on touch.
			Set(dragButton, "m_scaleImage", false);
			ZoneEvent(dragButton, "m_onActivationEvent").AddListener(joystick.OnJoystickTouched);
			ZoneEvent(dragButton, "m_onDeactivationEvent").AddListener(joystick.OnJoystickReleased);
			ZoneEvent(dragButton, "m_onDragged").AddListener(joystick.OnJoystickMoved);

			Set(touchInputs, "m_canvasGroup", partObject.AddComponent<CanvasGroup>());
			Set(touchInputs, "m_joystick", joystick);
			// Each button gets an activation and a deactivation handler on touchInputs.
			Set(touchInputs, "m_shootButton", ZoneButton(partObject, "ShootButton", touchInputs.OnShootButtonActivated, touchInputs.OnShootButtonDeactivated));
			Set(touchInputs, "m_passButton", ZoneButton(partObject, "PassButton", touchInputs.OnPassButtonActivated, touchInputs.OnPassButtonDeactivated));
			Set(touchInputs, "m_callForPassButton", ZoneButton(partObject, "CallForPassButton", touchInputs.OnCallForPassButtonActivated, touchInputs.OnCallForPassButtonDeactivated));
			Set(touchInputs, "m_chargeButton", ZoneButton(partObject, "ChargeButton", touchInputs.OnChargeButtonActivated, touchInputs.OnChargeButtonDeactivated));
			// The face-off button has no deactivation handler; ZoneButton skips a null listener.
			Set(touchInputs, "m_faceoffButton", ZoneButton(partObject, "FaceoffButton", touchInputs.OnFaceoffButtonActivated, null));

			// The indicator object also gets a plain Button whose click calls
			// OnTeamBoostButtonPressed. The same indicator is later shared with the info band.
			TeamBoostIndicator teamBoost = TeamBoostIndicator(Child(partObject, "TeamBoostButton"));
			Button(teamBoost.gameObject, touchInputs.OnTeamBoostButtonPressed);
			Set(touchInputs, "m_teamBoostIndicator", teamBoost);
			return touchInputs;
		}

		/// <summary>
		/// The band at the top of the HUD: the clock, the score and the shots of both teams with
		/// their logos, the period icons, and the stamina and action bars of the four skaters.
		/// </summary>
		private static HJGameInfoCanvasPart BuildGameInfo(GameObject partObject, TeamBoostIndicator teamBoostIndicator)
		{
			// All texts here are plain Text components on named children.
			HJGameInfoCanvasPart info = partObject.AddComponent<HJGameInfoCanvasPart>();
			Set(info, "m_canvasGroup", partObject.AddComponent<CanvasGroup>());
			Set(info, "m_timerMinutesText", Text(partObject, "TimerMinutes"));
			Set(info, "m_timerSecondsText", Text(partObject, "TimerSeconds"));
			Set(info, "m_teamAScore", Text(partObject, "ScoreA"));
			Set(info, "m_teamBScore", Text(partObject, "ScoreB"));

			// Index i pairs ActionBar i with StaminaBar i, one pair per skater.
			const int skatersCnt = 4;
			CharacterActionBar[] actionBars = new CharacterActionBar[skatersCnt];
			IStaminaBar[] staminaBars = new IStaminaBar[skatersCnt];
			for (int i = 0; i < skatersCnt; i++)
			{
				actionBars[i] = ActionBar(Child(partObject, "ActionBar" + i));
				staminaBars[i] = StaminaBar(Child(partObject, "StaminaBar" + i));
			}
			Set(info, "m_actionBars", actionBars);
			Set(info, "m_staminaBars", staminaBars);
			// The info band holds a single indicator, the one taken from the touch controls.
			Set(info, "m_teamBoostIndicators", new TeamBoostIndicator[] { teamBoostIndicator });

			Set(info, "m_teamsLogo", new Image[] { Child(partObject, "LogoA").AddComponent<Image>(), Child(partObject, "LogoB").AddComponent<Image>() });
			// Inactive periods are white at 30% alpha; the active one is fully white.
			Set(info, "m_inactivePeriodColor", new Color(1f, 1f, 1f, 0.3f));
			Set(info, "m_activePeriodColor", Color.white);
			// Three period icons, one per regular period.
			Set(info, "m_gamePeriodIcons", new Image[]
			{
				Child(partObject, "Period0").AddComponent<Image>(),
				Child(partObject, "Period1").AddComponent<Image>(),
				Child(partObject, "Period2").AddComponent<Image>(),
			});
			Set(info, "m_shootsTeamA", Text(partObject, "ShootsA"));
			Set(info, "m_shootsTeamB", Text(partObject, "ShootsB"));
			return info;
		}

		/// <summary>Five segments lit up to the skater's stamina, with the skater's name.</summary>
		private static HJStaminaBar StaminaBar(GameObject barObject)
		{
			// Five segments on named children, each an Image.
			HJStaminaBar bar = barObject.AddComponent<HJStaminaBar>();
			Graphic[] segments = new Graphic[5];
			for (int i = 0; i < segments.Length; i++)
				segments[i] = Child(barObject, "Segment" + i).AddComponent<Image>();
			Set(bar, "m_playerName", Text(barObject, "PlayerName"));
			// Unlit segments are tinted grey (0.3, 0.3, 0.3).
			Set(bar, "m_inactiveColor", new Color(0.3f, 0.3f, 0.3f));
			Set(bar, "m_barParts", segments);
			return bar;
		}

		private static CharacterActionBar ActionBar(GameObject barObject)
		{
			// The action image is both m_actionImage and the only entry of m_tintedImages.
			CharacterActionBar bar = barObject.AddComponent<CharacterActionBar>();
			Image actionImage = Child(barObject, "Action").AddComponent<Image>();
			Set(bar, "m_canvasGroup", barObject.AddComponent<CanvasGroup>());
			Set(bar, "m_actionImage", actionImage);
			Set(bar, "m_tintedImages", new Image[] { actionImage });
			Set(bar, "m_slider", Child(barObject, "Slider").AddComponent<Slider>());
			// Two action settings, a yellow one and a red one, set only by colour.
			Set(bar, "m_characterActionsSettings", new CharacterActionBar.CharacterActionSettings[]
			{
				ActionSettings(new Color(1f, 0.8f, 0.1f)),
				ActionSettings(new Color(0.9f, 0.2f, 0.1f)),
			});
			return bar;
		}

		private static CharacterActionBar.CharacterActionSettings ActionSettings(Color color)
		{
			CharacterActionBar.CharacterActionSettings settings = new CharacterActionBar.CharacterActionSettings();
			Set(settings, "m_actionColor", color);
			return settings;
		}

		/// <summary>
		/// The cooldown is an Image on a child. The available effect is built by Fx.
		/// </summary>
		private static TeamBoostIndicator TeamBoostIndicator(GameObject indicatorObject)
		{
			TeamBoostIndicator indicator = indicatorObject.AddComponent<TeamBoostIndicator>();
			Set(indicator, "m_canvasGroup", indicatorObject.AddComponent<CanvasGroup>());
			Image cooldown = Child(indicatorObject, "Cooldown").AddComponent<Image>();
			Set(indicator, "m_cooldownImage", cooldown);
			Set(indicator, "m_boostAvailableFx", Fx(indicatorObject, "AvailableFx"));
			return indicator;
		}

		/// <summary>
		/// Both teams get a TeamUiPart. The share button is stored as a GameObject and still given
		/// a click handler.
		/// </summary>
		private static PauseCanvas BuildPauseCanvas(GameObject canvasObject)
		{
			canvasObject.AddComponent<Canvas>();
			PauseCanvas canvas = canvasObject.AddComponent<PauseCanvas>();
			Set(canvas, "m_teamUiParts", new TeamUiPart[] { TeamUiPart(Child(canvasObject, "TeamA")), TeamUiPart(Child(canvasObject, "TeamB")) });
			GameObject shareButton = Child(canvasObject, "ShareVideoButton");
			Button(shareButton, canvas.OnShareVideoClicked);
			Set(canvas, "m_videoSharingButton", shareButton);
			Button(Child(canvasObject, "PlayButton"), canvas.OnPlayButtonClicked);
			Button(Child(canvasObject, "HomeButton"), canvas.OnGoHomeButtonClicked);
			Button(Child(canvasObject, "ShareSettingsButton"), canvas.OnShareVideoSettingsClicked);
			return canvas;
		}

		/// <summary>
		/// The break between periods: both teams with the cards of their players (the local one
		/// can swap them with its substitutes), the stats and next-period buttons.
		/// </summary>
		private static PeriodEndCanvas BuildPeriodEndCanvas(GameObject canvasObject)
		{
			// Card lists are filled under CharactersA and CharactersB from the loaded prefab.
			// HiddenParts is a separate RectTransform parent.
			canvasObject.AddComponent<Canvas>();
			PeriodEndCanvas canvas = canvasObject.AddComponent<PeriodEndCanvas>();
			Set(canvas, "m_teamParts", new TeamUiPart[] { TeamUiPart(Child(canvasObject, "TeamA")), TeamUiPart(Child(canvasObject, "TeamB")) });
			Set(canvas, "m_characterDataPrefab", Asset<GameObject>("UI/InGame/characterDataPart"));
			Set(canvas, "m_characterListParents", new RectTransform[] { RectChild(canvasObject, "CharactersA"), RectChild(canvasObject, "CharactersB") });
			Set(canvas, "m_hiddenPartsParent", RectChild(canvasObject, "HiddenParts"));
			Button(Child(canvasObject, "NextPeriodButton"), canvas.OnPlayNextPeriodClicked);
			Button(Child(canvasObject, "StatsButton"), canvas.OnStatsButtonClicked);
			return canvas;
		}

		/// <summary>
		/// Each team has a stats parent and a scrollbar, in A/B order. Stat colours are white by
		/// default, green for the best and red for the worst.
		/// </summary>
		private static GameStatsCanvas BuildGameStatsCanvas(GameObject canvasObject)
		{
			canvasObject.AddComponent<Canvas>();
			GameStatsCanvas canvas = canvasObject.AddComponent<GameStatsCanvas>();
			Set(canvas, "m_teamParts", new TeamUiPart[] { TeamUiPart(Child(canvasObject, "TeamA")), TeamUiPart(Child(canvasObject, "TeamB")) });
			Set(canvas, "m_characterStatsPartPrefab", Asset<GameObject>("UI/InGame/characterStatsPart"));
			Set(canvas, "m_characterStatsPartsParents", new RectTransform[] { RectChild(canvasObject, "StatsA"), RectChild(canvasObject, "StatsB") });
			Set(canvas, "m_statsScrollBars", new Scrollbar[] { Child(canvasObject, "ScrollbarA").AddComponent<Scrollbar>(), Child(canvasObject, "ScrollbarB").AddComponent<Scrollbar>() });
			Set(canvas, "m_defaultStatColor", Color.white);
			Set(canvas, "m_bestStatColor", Color.green);
			Set(canvas, "m_worstStatColor", Color.red);
			Button(Child(canvasObject, "BackButton"), canvas.OnBackButtonClicked);
			Button(Child(canvasObject, "PlayButton"), canvas.OnPlayButtonClicked);
			return canvas;
		}

		/// <summary>
		/// Won and lost are shown in green and red tints. The reward part is a money part built by
		/// MoneyPart.
		/// </summary>
		private static GameEndCanvas BuildGameEndCanvas(GameObject canvasObject)
		{
			canvasObject.AddComponent<Canvas>();
			GameEndCanvas canvas = canvasObject.AddComponent<GameEndCanvas>();
			Set(canvas, "m_teamParts", new TeamUiPart[] { TeamUiPart(Child(canvasObject, "TeamA")), TeamUiPart(Child(canvasObject, "TeamB")) });
			Set(canvas, "m_matchWonColor", new Color(0.2f, 0.7f, 0.2f));
			Set(canvas, "m_matchLostColor", new Color(0.7f, 0.2f, 0.2f));
			Set(canvas, "m_summaryStats", SummaryStats(Child(canvasObject, "SummaryStats")));
			Set(canvas, "m_defaultStatColor", Color.white);
			Set(canvas, "m_bestStatColor", Color.green);
			Set(canvas, "m_worstStatColor", Color.red);
			Set(canvas, "m_characterDataPrefab", Asset<GameObject>("UI/InGame/characterDataPart"));
			Set(canvas, "m_characterListParent", RectChild(canvasObject, "Characters"));
			Set(canvas, "m_rewardPart", MoneyPart(Child(canvasObject, "Reward")));
			Button(Child(canvasObject, "StatsButton"), canvas.OnStatsButtonClicked);
			Button(Child(canvasObject, "EndGameButton"), canvas.OnEndGameButtonClicked);
			return canvas;
		}

		/// <summary>
		/// Shots and goals of both teams, per period (three periods and an extra time) and in all.
		/// </summary>
		private static SummaryStatsPart SummaryStats(GameObject partObject)
		{
			// Column index 3 is the extra time, after the three periods.
			SummaryStatsPart summary = partObject.AddComponent<SummaryStatsPart>();
			const int periodsCnt = 4;
			// One entry per team. The extra-time step below reads teamStats[0] and teamStats[1],
			// so it relies on at least two teams.
			SummaryStatsPart.TeamStats[] teamStats = new SummaryStatsPart.TeamStats[LanvaNixConstants.TEAMS_CNT];
			for (int team = 0; team < LanvaNixConstants.TEAMS_CNT; team++)
			{
				GameObject teamObject = Child(partObject, "Team" + team);
				Text[] shoots = new Text[periodsCnt];
				Text[] goals = new Text[periodsCnt];
				for (int period = 0; period < periodsCnt; period++)
				{
					shoots[period] = Text(teamObject, "Shoots" + period);
					goals[period] = Text(teamObject, "Goals" + period);
				}
				SummaryStatsPart.TeamStats stats = new SummaryStatsPart.TeamStats();
				Set(stats, "m_teamNameText", LocalizedText(teamObject, "TeamName"));
				Set(stats, "m_periodShootStats", shoots);
				Set(stats, "m_totalShootStats", Text(teamObject, "TotalShoots"));
				Set(stats, "m_periodGoalStats", goals);
				Set(stats, "m_totalGoalStats", Text(teamObject, "TotalGoals"));
				teamStats[team] = stats;
			}
			// The extra-time column, shown once extra time has started (a private class of the part).
			Type extraTimeType = typeof(SummaryStatsPart).GetNestedType("ExtraTimeParts", BindingFlags.NonPublic);
			// The second argument lets Activator use a non-public constructor of the private
			// nested class.
			object extraTime = Activator.CreateInstance(extraTimeType, true);
			// The extra-time parts are the title plus column 3 of each team's shots texts. The
			// goals column 3 is not in this list.
			Set(extraTime, "m_parts", new GameObject[] { Child(partObject, "ExtraTimeTitle"), teamStats[0].PeriodShootStats[3].gameObject, teamStats[1].PeriodShootStats[3].gameObject });
			// A one-element array whose element type is the private class, built at runtime since
			// the class cannot be named in code.
			Array extraTimesParts = Array.CreateInstance(extraTimeType, 1);
			extraTimesParts.SetValue(extraTime, 0);
			Set(summary, "m_teamStats", teamStats);
			Set(summary, "m_extraTimesParts", extraTimesParts);
			return summary;
		}

		/// <summary>
		/// The popup shows the scorer (name, image and team logo and colour), the shot speed and
		/// the goal time.
		/// </summary>
		private static GoalInfoPopup BuildGoalInfoPopup(GameObject canvasObject)
		{
			canvasObject.AddComponent<Canvas>();
			GoalInfoPopup popup = canvasObject.AddComponent<GoalInfoPopup>();
			Set(popup, "m_teamParts", new TeamUiPart[] { TeamUiPart(Child(canvasObject, "TeamA")), TeamUiPart(Child(canvasObject, "TeamB")) });
			Set(popup, "m_scorerName", Text(canvasObject, "ScorerName"));
			Set(popup, "m_scorerImage", Child(canvasObject, "ScorerImage").AddComponent<Image>());
			Set(popup, "m_shootSpeed", Text(canvasObject, "ShootSpeed"));
			Set(popup, "m_scorerTeamLogo", Child(canvasObject, "ScorerTeamLogo").AddComponent<Image>());
			Set(popup, "m_scorerTeamBackgroundColor", Child(canvasObject, "ScorerTeamBackground").AddComponent<Image>());
			Set(popup, "m_goalTime", Text(canvasObject, "GoalTime"));
			return popup;
		}

		/// <summary>
		/// m_colorBackgroundWithTeamColor true makes the background image take the team's colour.
		/// </summary>
		private static TeamUiPart TeamUiPart(GameObject partObject)
		{
			TeamUiPart part = partObject.AddComponent<TeamUiPart>();
			Set(part, "m_background", Child(partObject, "Background").AddComponent<Image>());
			Set(part, "m_colorBackgroundWithTeamColor", true);
			Set(part, "m_teamNameText", LocalizedText(partObject, "TeamName"));
			Set(part, "m_teamScore", Text(partObject, "Score"));
			Set(part, "m_logoIcon", Child(partObject, "Logo").AddComponent<Image>());
			return part;
		}

		/// <summary>
		/// Weak and strong money each get a toggle icon and an amount text, styled by the loaded
		/// settings.
		/// </summary>
		private static MoneyUIPart MoneyPart(GameObject partObject)
		{
			MoneyUIPart part = partObject.AddComponent<MoneyUIPart>();
			Set(part, "m_uiSettings", Asset<MoneyUISettings>("UI/InGame/moneyUiSettings"));
			Set(part, "m_weakMoneyToggleImage", ToggleImage(Child(partObject, "WeakMoneyIcon")));
			Set(part, "m_weakMoneyAmount", Text(partObject, "WeakMoney"));
			Set(part, "m_strongMoneyToggleImage", ToggleImage(Child(partObject, "StrongMoneyIcon")));
			Set(part, "m_strongMoneyAmount", Text(partObject, "StrongMoney"));
			return part;
		}

		/// <summary>
		/// Sprite index 0 is the money icon and index 1 is the money-lost icon, both on this
		/// object's own Image.
		/// </summary>
		private static CustomToggleImage ToggleImage(GameObject imageObject)
		{
			CustomToggleImage toggleImage = imageObject.AddComponent<CustomToggleImage>();
			Set(toggleImage, "m_iconImage", imageObject.AddComponent<Image>());
			Set(toggleImage, "m_sprites", new Sprite[] { Asset<Sprite>("UI/InGame/Sprites/moneyIcon"), Asset<Sprite>("UI/InGame/Sprites/moneyLostIcon") });
			return toggleImage;
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Roots start inactive, so anything added under them stays asleep until Build activates
		/// them.
		/// </summary>
		private static GameObject Root(string name)
		{
			GameObject root = new GameObject(name);
			root.SetActive(false);
			return root;
		}

		/// <summary>
		/// With worldPositionStays false the child stays at local zero. Under an inactive root it
		/// is inactive in the hierarchy too.
		/// </summary>
		private static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			return child;
		}

		/// <summary>
		/// Adding a RectTransform replaces the child's plain Transform.
		/// </summary>
		private static RectTransform RectChild(GameObject parent, string name)
		{
			return Child(parent, name).AddComponent<RectTransform>();
		}

		/// <summary>
		/// The MeshFilter is added with no mesh, so the renderer has nothing to draw until one is
		/// assigned.
		/// </summary>
		private static MeshRenderer Renderer(GameObject parent, string name)
		{
			GameObject rendererObject = Child(parent, name);
			rendererObject.AddComponent<MeshFilter>();
			return rendererObject.AddComponent<MeshRenderer>();
		}

		/// <summary>
		/// The group is a plain object created with new, while the container is a component on the
		/// new child holding that group.
		/// </summary>
		private static ParticleSystemsContainer Fx(GameObject parent, string name)
		{
			GameObject fxObject = Child(parent, name);
			ParticleSystemGroup group = new ParticleSystemGroup();
			Set(group, "m_particleSystems", new ParticleSystem[] { fxObject.AddComponent<ParticleSystem>() });
			ParticleSystemsContainer container = fxObject.AddComponent<ParticleSystemsContainer>();
			Set(container, "m_particleSystemGroup", group);
			return container;
		}

		private static Text Text(GameObject parent, string name)
		{
			return Child(parent, name).AddComponent<Text>();
		}

		/// <summary>
		/// The Text sits on the same object and is linked as m_text.
		/// </summary>
		private static LocalizedUIText LocalizedText(GameObject parent, string name)
		{
			GameObject textObject = Child(parent, name);
			LocalizedUIText localizedText = textObject.AddComponent<LocalizedUIText>();
			Set(localizedText, "m_text", textObject.AddComponent<Text>());
			return localizedText;
		}

		/// <summary>
		/// The handler is added as a runtime listener, not a serialized one.
		/// </summary>
		private static Button Button(GameObject buttonObject, UnityEngine.Events.UnityAction onClick)
		{
			Button button = buttonObject.AddComponent<Button>();
			button.onClick.AddListener(onClick);
			return button;
		}

		/// <summary>
		/// Each button gets an Image as its target graphic. A null handler is simply not added.
		/// </summary>
		private static ZoneButton ZoneButton(GameObject parent, string name, UnityEngine.Events.UnityAction<PointerEventData> onActivation, UnityEngine.Events.UnityAction<PointerEventData> onDeactivation)
		{
			GameObject buttonObject = Child(parent, name);
			Image image = buttonObject.AddComponent<Image>();
			ZoneButton button = buttonObject.AddComponent<ZoneButton>();
			Set(button, "m_targetGraphic", image);
			if (onActivation != null)
				ZoneEvent(button, "m_onActivationEvent").AddListener(onActivation);
			if (onDeactivation != null)
				ZoneEvent(button, "m_onDeactivationEvent").AddListener(onDeactivation);
			return button;
		}

		/// <summary>A zone button's serialized event, where the scene's listeners are added.</summary>
		private static ZoneButton.ZoneButtonActivationEvent ZoneEvent(ZoneButton button, string field)
		{
			// The listeners are added to the event object already held in the field, so the button
			// raises them.
			return SerializedFields.Get<ZoneButton.ZoneButtonActivationEvent>(button, field);
		}

		/// <summary>A sound player with an audio source and one sound per id of the game field sounds pack.</summary>
		private static void SetSounds(SoundPlayer player, GameObject playerObject, params int[] soundIds)
		{
			// One AudioSource per call. The sound ids keep their order, so an *Idx field set
			// afterwards is a position in soundIds.
			AudioSource audioSource = playerObject.AddComponent<AudioSource>();
			SoundPlayer.AudioSourceData[] sources = new SoundPlayer.AudioSourceData[] { new SoundPlayer.AudioSourceData(audioSource) };
			BaseSoundSettings[] sounds = new BaseSoundSettings[soundIds.Length];
			for (int i = 0; i < soundIds.Length; i++)
			{
				sounds[i] = new BaseSoundSettings();
				Set(sounds[i], "m_soundId", soundIds[i]);
			}
			Set(player, "m_audioSourcesData", sources);
			Set(player, "m_soundsSettings", sounds);
		}

		/// <summary>
		/// The canvas may be null; the game UI then has only the id to go on.
		/// </summary>
		private static BasePanelInfo PanelInfo(BaseCanvas canvas, int panelId)
		{
			BasePanelInfo info = new BasePanelInfo();
			Set(info, "m_canvas", canvas);
			Set(info, "m_panelId", panelId);
			return info;
		}

		private static T Asset<T>(string path) where T : Object
		{
			// Throws with the Resources path and type as soon as a load returns null, instead of
			// returning null.
			T asset = Resources.Load<T>(path);
			if (asset == null)
				throw new InvalidOperationException("The game scene needs the asset Resources/" + path + " (" + typeof(T).Name + ")");
			return asset;
		}

		private static void Set(object target, string field, object value)
		{
			// target may be a component or a plain serialized object such as a panel info or sound
			// setting.
			SerializedFields.Set(target, field, value);
		}
		#endregion
	}
}
