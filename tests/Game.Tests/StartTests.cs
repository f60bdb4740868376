using System;
using System.IO;
using Example;
using HockeyJam.UI.Menu;
using HockeyJam.UI.Menu.MenuPanels;
using LanvaNix;
using LanvaNix.Quality;
using LanvaNix.Saves;
using LanvaNix.UI.Common.Tutorials;
using LanvaNix.UI.Menu;
using LanvaNix.UI.Menu.MenuPanels;
using PlayFab;
using UnityCustom.CustomUI;
using UnityCustom.CustomUI.GenericCanvas.Confirmation;
using UnityCustom.Localization;
using UnityCustom.Quality;
using UnityCustom.Saves;
using UnityCustom.Sounds;
using UnityCustom.Sounds.MusicSounds;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Panels;

namespace Game.Tests
{
	/// <summary>
	/// The start: the boot object starts its child managers and the menu opens on the home
	/// panel; the options, the quality and home's update popup and tutorial, driven from the boot that the host
	/// (example/Boot) does, through the panels' own handlers as taps call them.
	/// </summary>
	public class StartTests
	{
		private const float Frame = 1f / 30f;
		private const int PlayStringId = 64;

		private static string NewDataFolder()
		{
			return Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
		}

		private static GameSavesManager Saves
		{
			get { return Singleton<IGameSavesManager>.Instance as GameSavesManager; }
		}

		private static void TapToggle(Component panel, string buttonPath)
		{
			Child(panel, buttonPath).GetComponent<CustomToggleButton>().OnPointerClick(new PointerEventData(EventSystem.current));
		}

		/// <summary>The first start: the menu asks for a saved game, the player names it and takes the first team.</summary>
		private static GlobalManager StartWithNewGame(string dataFolder)
		{
			GlobalManager globalManager = Boot.Start(dataFolder);
			NewGamePanel newGame = RunUntilDisplayed<NewGamePanel>(Frame);
			InputField username = Child(newGame, "Username").GetComponent<InputField>();
			username.text = "Alice";
			username.onEndEdit.Invoke(username.text);
			Tap(newGame, "NewGameButton");
			Assert.True(Engine.RunUntil(MenuScene.IsHomePanelDisplayed, 300, Frame));
			return globalManager;
		}

		private static float MixerVolume(string parameter)
		{
			AudioMixer mixer = SoundMixingManager.Instance.GetAudioMixerGroup(0).audioMixer;
			float volume;
			Assert.True(mixer.GetFloat(parameter, out volume));
			return volume;
		}

		// ---- The start ------------------------------------------------------------------

		[Fact]
		public void Start_BootsEveryChildManager_AndTheMenuOpensOnTheHomePanel()
		{
			GlobalManager globalManager = Boot.Start(NewDataFolder());

			// GlobalManager.Awake started its children in order: saves and options, localization
			// in the saved language, quality, teams, game modes, common UI, PlayFab login...
			Assert.Same(globalManager, GlobalManager.Instance);
			Assert.Equal("Play", LocalizationManager.Instance.GetString(PlayStringId));
			Assert.Equal("High", QualitySettings.names[QualitySettings.GetQualityLevel()]);
			Assert.NotNull(globalManager.TeamDatabaseManager.GetTeamConfig(1));
			Assert.True(PlayFabLocalTitle.IsSignedIn);
			Assert.Contains(Engine.Log, line => line.StartsWith("Log: Boot: GlobalManager wakes with"));

			// A new install has no saved game: the menu asks for one first.
			NewGamePanel newGame = RunUntilDisplayed<NewGamePanel>(Frame);
			Assert.Equal(Boot.MenuSceneName, SceneManager.GetActiveScene().name);
			Assert.False(MenuScene.IsHomePanelDisplayed());
			InputField username = Child(newGame, "Username").GetComponent<InputField>();
			username.text = "Alice";
			username.onEndEdit.Invoke(username.text);
			Tap(newGame, "NewGameButton");

			Assert.True(Engine.RunUntil(MenuScene.IsHomePanelDisplayed, 300, Frame));
			Assert.False(newGame.IsDisplayed);
			HJMenuUiManager uiManager = MenuScene.UiManager;
			// Home shows the time left in today's daily cup, the top bar the player's money.
			Assert.NotEqual("", Child(uiManager.HomePanel.Canvas, "DailycupRemainingTime").GetComponent<Text>().text);
			Assert.True(uiManager.TopBarCanvas.Canvas.IsDisplayed);
			Assert.Equal("0", Child(uiManager.TopBarCanvas.Canvas, "Money/WeakMoney").GetComponent<Text>().text);
			// The saved sound options are applied a frame after the boot: the music plays.
			Engine.Run(60, Frame);
			Assert.True(SerializedFields.Get<MusicPlayer>(globalManager, "m_musicPlayer").GetComponent<AudioSource>().isPlaying);
			// Home and the top bar show the player's places on the online boards (alone: first player).
			Assert.NotEqual("-", Child(uiManager.HomePanel.Canvas, "TeamsLeaderboardPos").GetComponent<Text>().text);
			Assert.Equal("1", Child(uiManager.HomePanel.Canvas, "CharactersLeaderboardPos").GetComponent<Text>().text);
			Assert.Equal("1", Child(uiManager.TopBarCanvas.Canvas, "CharactersLeaderboard/Pos").GetComponent<Text>().text);
			AssertNoFault();
		}

		[Fact]
		public void Restart_WithSavedGames_OpensOnTheSavedGamesList_ThenHomeOnceOneIsLoaded()
		{
			string dataFolder = NewDataFolder();
			StartWithNewGame(dataFolder);

			Boot.Restart();
			LoadGamePanel loadGame = RunUntilDisplayed<LoadGamePanel>(Frame);
			Assert.False(MenuScene.IsHomePanelDisplayed());
			Assert.False(MenuScene.UiManager.TopBarCanvas.Canvas.IsDisplayed);
			Child(loadGame, "SavedGames/Content").GetChild(0).GetComponent<Button>().onClick.Invoke();
			Tap(loadGame, "LoadGameButton");

			Assert.True(Engine.RunUntil(MenuScene.IsHomePanelDisplayed, 300, Frame));
			Assert.Equal("Alice", Saves.LastLoadedGame.UserName);
			AssertNoFault();
		}

		[Fact]
		public void Menu_GoesHomeFromAnyPanel_AndBackOnHomeAsksToQuit()
		{
			StartWithNewGame(NewDataFolder());
			HJMenuUiManager uiManager = MenuScene.UiManager;
			Assert.False(uiManager.TryDisplayHomePanel());

			// The world cup popup opens over home, once; back closes it.
			HJHomePanel home = Displayed<HJHomePanel>();
			Tap(home, "WorldCupButton");
			HJWorldCupPopup worldCup = Displayed<HJWorldCupPopup>();
			Assert.NotNull(worldCup);
			Assert.True(home.IsDisplayed);
			Assert.False(uiManager.TryDisplayWorldCupPopup());
			// Its links lose their French part for a player who does not play in French.
			Tap(worldCup, "BuyTicketsButton");
			Assert.Equal("https://tickets.iihfworlds2017.com/tickets/", Application.LastOpenedURL);
			Tap(worldCup, "BackButton");
			Assert.False(worldCup.IsDisplayed);
			Assert.True(home.IsDisplayed);
			Assert.True(uiManager.TryDisplayWorldCupPopup());
			Tap(worldCup, "BackButton");

			// A full panel hides home; going home hides it and home takes the navigation back.
			Assert.True(uiManager.TryDisplayOptionsCanvas());
			OptionsPanel options = Displayed<OptionsPanel>();
			Assert.False(home.IsDisplayed);
			Assert.True(uiManager.TryDisplayHomePanel());
			Assert.True(home.IsDisplayed);
			Assert.False(options.IsDisplayed);

			// Back on home cannot hide it: the player is asked whether to quit, and quits.
			Assert.True(uiManager.OnPanelBack(true));
			ConfirmationCanvas confirmation = RunUntilDisplayed<ConfirmationCanvas>(Frame);
			Tap(confirmation, "ValidateButton");
			Assert.True(Engine.QuitRequested);
		}

		[Fact]
		public void LaunchMatch_IsRefusedWhileTheMenuLoads_AndTheLoadGoesThroughTheEmptyScene()
		{
			GlobalManager globalManager = Boot.Start(NewDataFolder());
			Assert.True(globalManager.ScenesManager.IsLoadingScene());
			Assert.False(globalManager.LaunchMatch());

			Engine.Step(Frame);
			Assert.Equal(Boot.EmptySceneName, SceneManager.GetActiveScene().name);
			Assert.True(globalManager.ScenesManager.IsEmptyScene());
			Assert.True(globalManager.ScenesManager.IsLoadingScene());

			Assert.True(Engine.RunUntil(() => globalManager.ScenesManager.IsMenuScene(), 10, Frame));
			Assert.False(globalManager.ScenesManager.IsLoadingScene());
			Assert.NotNull(globalManager.MenuSceneManager);
		}

		// ---- Update popup and tutorial from home -----------------------------------------

		[Fact]
		public void UpdatePopup_OpensOverHome_BreaksItsLinesAFrameLater_AndBackClosesIt()
		{
			StartWithNewGame(NewDataFolder());
			HJHomePanel home = Displayed<HJHomePanel>();
			Tap(home, "NextUpdateButton");
			UpdatePopup update = Displayed<UpdatePopup>();
			Assert.NotNull(update);
			Assert.True(home.IsDisplayed);

			// The localized text is set as it starts; its literal "\n" become line breaks a frame later.
			Engine.Step(Frame);
			Assert.Equal("What's new:\n- the world cup popup\n- the tutorial", Child(update, "Description").GetComponent<Text>().text);

			Tap(update, "BackButton");
			Assert.False(update.IsDisplayed);
			Assert.True(home.IsDisplayed);
			AssertNoFault();
		}

		[Fact]
		public void Tutorial_FromHome_StepsThroughItsPages_AndClosesAtTheEnd()
		{
			StartWithNewGame(NewDataFolder());
			HJHomePanel home = Displayed<HJHomePanel>();
			Tap(home, "TutorialButton");
			TutorialPanel tutorial = RunUntilDisplayed<TutorialPanel>(Frame);
			Text page = Child(tutorial, "PageText").GetComponent<Text>();
			Assert.Equal("1/3", page.text);
			Assert.False(Child(tutorial, "PreviousButton").gameObject.activeSelf);
			Assert.True(Child(tutorial, "Joystick").gameObject.activeSelf);

			Tap(tutorial, "NextButton");
			Assert.Equal("2/3", page.text);
			Assert.False(Child(tutorial, "Joystick").gameObject.activeSelf);
			Assert.True(Child(tutorial, "ShootButton").gameObject.activeSelf);
			Tap(tutorial, "PreviousButton");
			Assert.Equal("1/3", page.text);

			// The last page trades Next for the finish button, which closes the tutorial.
			Tap(tutorial, "NextButton");
			Tap(tutorial, "NextButton");
			Assert.Equal("3/3", page.text);
			Assert.False(Child(tutorial, "NextButton").gameObject.activeSelf);
			Assert.True(Child(tutorial, "HailCrowdFx").GetComponent<ParticleSystem>().isPlaying);
			Tap(tutorial, "FinishButton");
			Assert.False(tutorial.IsDisplayed);
			Assert.True(home.IsDisplayed);

			// Watched again, it starts over at its first page.
			Tap(home, "TutorialButton");
			Assert.Same(tutorial, RunUntilDisplayed<TutorialPanel>(Frame));
			Assert.Equal("1/3", page.text);
			AssertNoFault();
		}

		// ---- Options ---------------------------------------------------------------------

		[Fact]
		public void Options_ChangeMusicQualityAndLanguage_SavedAndAppliedAgainAfterARestart()
		{
			StartWithNewGame(NewDataFolder());
			Assert.Equal(0f, MixerVolume("MusicVolume"));

			// From the top bar: music off, then the low quality, applied as the panel closes.
			Tap(MenuScene.UiManager.TopBarCanvas.Canvas, "OptionsButton");
			OptionsPanel options = Displayed<OptionsPanel>();
			TapToggle(options, "Music/Off");
			Assert.Equal(AudioMixerGroupInfo.MUTED_VOLUME, MixerVolume("MusicVolume"));
			TapToggle(options, "Quality/Low");
			Assert.Equal("High", QualitySettings.names[QualitySettings.GetQualityLevel()]);
			// Facebook, then Google Play Games: the loading popup shows until the login answers.
			TapToggle(options, "FacebookConnect");
			LoadingCanvas loading = UnityEngine.Object.FindObjectOfType<LoadingCanvas>();
			Assert.True(loading.IsDisplayed);
			Engine.Run(1, Frame);
			Assert.False(loading.IsDisplayed);
			TapToggle(options, "GoogleConnect");
			Engine.Run(1, Frame);
			Assert.False(loading.IsDisplayed);
			Assert.True(GlobalManager.Instance.SocialNetworksManager.IsLoggedWithFacebook());
			Assert.True(GlobalManager.Instance.SocialNetworksManager.IsLoggedWithGoogle());
			Tap(options, "BackButton");
			Assert.False(options.IsDisplayed);
			Assert.Equal("Low", QualitySettings.names[QualitySettings.GetQualityLevel()]);
			Assert.Equal(960, Screen.width);

			// French, once confirmed: the menu reloads in French.
			Tap(MenuScene.UiManager.TopBarCanvas.Canvas, "OptionsButton");
			options = Displayed<OptionsPanel>();
			TapToggle(options, "Language/French");
			Tap(RunUntilDisplayed<ConfirmationCanvas>(Frame), "ValidateButton");
			Assert.Equal("Jouer", LocalizationManager.Instance.GetString(PlayStringId));
			Assert.True(Engine.RunUntil(MenuScene.IsHomePanelDisplayed, 300, Frame));

			Boot.Restart();
			Engine.Run(3, Frame);
			GameOptionsSaveObject saved = Saves.GetLocalPlayerGameOptionsSaveObject();
			Assert.True(saved.IsMusicMute);
			Assert.Equal(2, saved.QualitySettingsId);
			Assert.Equal(SystemLanguage.French, saved.LocalizationLanguage);
			Assert.Equal("Jouer", LocalizationManager.Instance.GetString(PlayStringId));
			Assert.Equal(AudioMixerGroupInfo.MUTED_VOLUME, MixerVolume("MusicVolume"));
			Assert.Equal("Low", QualitySettings.names[QualitySettings.GetQualityLevel()]);
			Assert.Equal(960, Screen.width);
			AssertNoFault();
		}

		[Fact]
		public void Options_LanguageChangeCancelled_KeepsTheLanguageAndTheToggle()
		{
			StartWithNewGame(NewDataFolder());
			Tap(MenuScene.UiManager.TopBarCanvas.Canvas, "OptionsButton");
			OptionsPanel options = Displayed<OptionsPanel>();

			TapToggle(options, "Language/French");
			Tap(RunUntilDisplayed<ConfirmationCanvas>(Frame), "CancelButton");

			Assert.Equal("Play", LocalizationManager.Instance.GetString(PlayStringId));
			Assert.Equal(SystemLanguage.English, Saves.GetLocalPlayerGameOptionsSaveObject().LocalizationLanguage);
			Assert.Equal(0, Child(options, "Language").GetComponent<CustomToggleGroup>().ActiveState);
			Assert.True(options.IsDisplayed);
		}

		// ---- Quality ---------------------------------------------------------------------

		[Fact]
		public void Quality_TheSavedConfigIsPickedAtBoot_WithItsResolutionCrowdAndReflections()
		{
			string dataFolder = NewDataFolder();
			Boot.Start(dataFolder);
			SportsQualityManager quality = (SportsQualityManager)QualityManager.Instance;
			Assert.Equal("High", QualitySettings.names[QualitySettings.GetQualityLevel()]);
			Assert.Equal(1920, Screen.width);
			Assert.Equal(512, quality.GetReflectiveSurfaceResolution());
			Assert.False(quality.MustHideCrowd());

			// The medium config caps the height at 720 from the native screen.
			Assert.True(Saves.TryChangeQuality(1));
			Assert.Equal("Medium", QualitySettings.names[QualitySettings.GetQualityLevel()]);
			Assert.Equal(1280, Screen.width);
			Assert.Equal(720, Screen.height);
			Assert.False(Saves.TryChangeQuality(1));

			// Saved, then picked again at the next start, from the device's full screen.
			Assert.True(Saves.TryChangeQuality(2));
			Boot.Restart();
			quality = (SportsQualityManager)QualityManager.Instance;
			Assert.Equal("Low", QualitySettings.names[QualitySettings.GetQualityLevel()]);
			Assert.Equal(960, Screen.width);
			Assert.Equal(540, Screen.height);
			Assert.Equal(128, quality.GetReflectiveSurfaceResolution());
			Assert.True(quality.MustHideCrowd());
			AssertNoFault();
		}

		[Fact]
		public void DebugPanels_ReadTheChosenReflection_AndShowTheFrameRateInItsColour()
		{
			GlobalManager globalManager = Boot.Start(NewDataFolder());
			Assert.True(Engine.RunUntil(() => globalManager.ScenesManager.IsMenuScene(), 10, Frame));
			GameObject debugRoot = new GameObject("Debug");
			Dropdown reflection = Child(Boot.SpawnObject(debugRoot, "UI/Panels/Prefabs/debugQualityPanel").transform, "IceReflection").GetComponent<Dropdown>();
			reflection.value = 1;
			Assert.Equal("256", reflection.options[reflection.value].text);

			GameObject fps = new GameObject("FPS");
			GUIText fpsText = fps.AddComponent<GUIText>();
			fps.AddComponent<FPSDebugScript>();
			Engine.Run(40, 1f / 60f);
			Assert.Equal("60.00 FPS", fpsText.text);
			Assert.Equal(Color.green, fpsText.material.color);
			Engine.Run(20, 1f / 20f);
			Assert.Equal("20.00 FPS", fpsText.text);
			Assert.Equal(Color.yellow, fpsText.material.color);
			AssertNoFault();
		}
	}
}
