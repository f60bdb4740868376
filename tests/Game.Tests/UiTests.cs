/*
 * Exercises the UI framework and the sound code without the full boot. Each test builds only the
 * managers it needs, in the order the boot object starts them: a fresh player folder and engine
 * reset, localization, the resources manager with its UI factory center, then the panel managers,
 * whose panel infos are filled through SerializedFields before Init. Panels are requested through
 * the managers' TryDisplay and Hide methods and driven through their buttons with Tap. Engine.Step
 * and Engine.Run advance frames so that loading, progress updates and delayed destruction can be
 * observed.
 */
using System;
using System.IO;
using LanvaNix.MetaGame.Achievements;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;
using LanvaNix.UI.Common;
using LanvaNix.UI.InGame;
using LanvaNix.UI.Menu;
using UnityCustom.CustomUI;
using UnityCustom.CustomUI.GenericCanvas.Confirmation;
using UnityCustom.CustomUI.PanelLoading;
using UnityCustom.Localization;
using UnityCustom.MetaGame.GameStatistics;
using UnityCustom.Saves;
using UnityCustom.Saves.SocialSaves;
using UnityCustom.Sounds;
using UnityCustom.Sounds.MusicSounds;
using UnityCustom.Sounds.UISounds;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Panels;

namespace Game.Tests
{
	/// <summary>
	/// The UI framework and the sounds: confirmation dialogs and loading screens, the UI
	/// sound and music players and their mute options.
	/// </summary>
	public class UiTests
	{
		/// <summary>
		/// Panel ids stored in the BasePanelInfo objects the managers are given. The confirmation
		/// and information ids differ, and the information popup test checks that each gets its own
		/// dialog instance.
		/// </summary>
		private const int ConfirmationPopupId = 100;
		private const int InformationPopupId = 101;
		private const int LoadingPopupId = 110;
		private const int SceneLoadingPanelId = 111;

		/// <summary>The saves manager of the framework alone, for the game options.</summary>
		private class OptionsSavesManager : IGameSavesManager
		{
			/// <summary>
			/// The game-specific members are no-ops or return null, so only the framework's own
			/// game options saving runs; stats, achievements or invites requested through this
			/// manager come back null.
			/// </summary>
			public override void OnMenuSceneLoaded() { }
			public override GameStatsSaveObject GetGameStatsSaveObject(int statsId, IStatisticsManager statisticsManager) { return null; }
			public override AchievementSaveObject GetAchievementSaveObject(int achievementId) { return null; }
			public override AppInvitesDataSaveObject GetAppInvitesDataSaveObject(int appInviteType = 0) { return null; }
		}

		/// <summary>
		/// Sets the persistent data path to a new unique temp folder before resetting the engine,
		/// so every test starts as a first install and no saves carry over between tests.
		/// </summary>
		private static void NewPlayer()
		{
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ui-tests-" + Guid.NewGuid().ToString("N"));
			Engine.Reset();
		}

		private static T Spawn<T>(string prefabPath) where T : Component
		{
			// Instantiates a copy of the Resources prefab and returns the T component on that
			// copy, not on the loaded asset.
			return ((GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>(prefabPath))).GetComponent<T>();
		}

		/// <summary>The resources manager with the UI factory center (panels, sprites, sounds), started as the boot object starts it.</summary>
		private static ResourcesManager StartResources()
		{
			ResourcesManager resources = new GameObject("ResourcesManager").AddComponent<ResourcesManager>();
			// The factory center goes into the private serialized field before Init, as an
			// inspector reference would.
			SerializedFields.Set(resources, "m_uiFactoryCenter", Resources.Load<SportsUIFactoryCenter>("UI/uiFactoryCenter"));
			resources.Init();
			return resources;
		}

		private static void StartLocalization()
		{
			// Starts the localization manager from its prefab in English; the loading popup test
			// is the only one that does without it.
			Spawn<LocalizationManager>("Localization/localizationManager").Init(SystemLanguage.English);
		}

		private static BasePanelInfo PanelInfo(int panelId)
		{
			// Only the private id is set and the canvas is left empty, matching the "none loaded
			// yet" state the managers start from.
			BasePanelInfo info = new BasePanelInfo();
			SerializedFields.Set(info, "m_panelId", panelId);
			return info;
		}

		/// <summary>The in-game panels manager with its common popups, none loaded yet.</summary>
		private static GameUiManager StartGameUiManager()
		{
			GameUiManager manager = new GameObject("GameUiManager").AddComponent<GameUiManager>();
			SerializedFields.Set(manager, "m_playingLicensesPurchasePopup", PanelInfo(120));
			SerializedFields.Set(manager, "m_staminaRestorationPopup", PanelInfo(121));
			SerializedFields.Set(manager, "m_matchReplayPopup", PanelInfo(122));
			SerializedFields.Set(manager, "m_confirmationPopupInfo", PanelInfo(ConfirmationPopupId));
			SerializedFields.Set(manager, "m_informationPopupInfo", PanelInfo(InformationPopupId));
			SerializedFields.Set(manager, "m_tutorialPanel", PanelInfo(112));
			SerializedFields.Set(manager, "m_confirmationSettingsContainer", Resources.Load<ConfirmationCanvasSettingsContainer>("UI/confirmationCanvasSettings"));
			((ICommonPanelsManager)manager).Init();
			return manager;
		}

		/// <summary>The common UI manager of the boot object (which outlives the scene loads), its panels not loaded yet.</summary>
		private static CommonUiManager StartCommonUiManager()
		{
			// The achievements manager is kept across scene loads like the common UI manager, so
			// both survive the scene change in the loading panel test.
			UnityEngine.Object.DontDestroyOnLoad(new GameObject("AchievementsManager").AddComponent<AchievementsManager>().gameObject);
			CommonUiManager commonUi = new GameObject("CommonUiManager").AddComponent<CommonUiManager>();
			UnityEngine.Object.DontDestroyOnLoad(commonUi.gameObject);
			SerializedFields.Set(commonUi, "m_sceneLoadingPanel", PanelInfo(SceneLoadingPanelId));
			SerializedFields.Set(commonUi, "m_loadingPopup", PanelInfo(LoadingPopupId));
			SerializedFields.Set(commonUi, "m_achievementPopup", PanelInfo(130));
			// The achievement popup's automatic loading is turned off, so only panels the tests
			// ask for are loaded.
			SerializedFields.Set(commonUi, "m_autoLoadAchievementPopup", false);
			commonUi.Init();
			return commonUi;
		}

		// ---- Confirmation dialogs ---------------------------------------------------

		[Fact]
		public void ConfirmationPopup_LoadedOnFirstUse_RunsOnlyTheCallbackOfTheTappedButton()
		{
			NewPlayer();
			StartLocalization();
			StartResources();
			GameUiManager manager = StartGameUiManager();
			int validated = 0, cancelled = 0;

			Assert.True(manager.TryDisplayMenuSceneLoadingConfirmation(() => validated++, () => cancelled++));
			// The popup is searched for only after one frame has been stepped following the
			// request.
			Engine.Step(1f / 30f);
			ConfirmationCanvas popup = UnityEngine.Object.FindObjectOfType<ConfirmationCanvas>();
			Assert.NotNull(popup);
			Assert.True(popup.IsDisplayed);
			// This confirmation has no close button, so the player must answer with validate or
			// cancel.
			Assert.False(Child(popup.transform, "CloseButton").gameObject.activeSelf);
			// While it is shown, a second request is refused.
			Assert.False(manager.TryDisplayMenuSceneLoadingConfirmation(() => validated += 10, null));

			// Only the validate callback runs, once, and both the panel and its Canvas component
			// end up hidden.
			Tap(popup, "ValidateButton");
			Assert.Equal(1, validated);
			Assert.Equal(0, cancelled);
			Assert.False(popup.IsDisplayed);
			Assert.False(popup.GetComponent<Canvas>().enabled);

			// The loaded popup is reused with the new callbacks; a second tap runs nothing more.
			Assert.True(manager.TryDisplayMenuSceneLoadingConfirmation(() => validated++, () => cancelled++));
			Assert.Same(popup, UnityEngine.Object.FindObjectOfType<ConfirmationCanvas>());
			Assert.True(popup.IsDisplayed);
			Tap(popup, "CancelButton");
			Tap(popup, "CancelButton");
			Assert.Equal(1, validated);
			Assert.Equal(1, cancelled);

			// A validate callback that asks again: the dialog comes back with its new callback.
			Assert.True(manager.TryDisplayMenuSceneLoadingConfirmation(() => manager.TryDisplayMenuSceneLoadingConfirmation(() => validated++, null), null));
			Tap(popup, "ValidateButton");
			Assert.True(popup.IsDisplayed);
			Tap(popup, "ValidateButton");
			Assert.Equal(2, validated);
		}

		[Fact]
		public void ClosablePopup_ClosedWithoutAnswer_AndInformationPopupWithoutCallbacks()
		{
			NewPlayer();
			StartLocalization();
			StartResources();
			GameUiManager manager = StartGameUiManager();
			int calls = 0;

			// With true as the last argument the close button is active. Closing hides the popup
			// without running either callback, so calls is still 0 at the end.
			Assert.True(manager.TryDisplayConfirmationPopup(() => calls++, () => calls++, ICommonPanelsManager.ConfirmationSettingsId.ACTIVATE_VIDEO_SHARING, true));
			ConfirmationCanvas confirmation = UnityEngine.Object.FindObjectOfType<ConfirmationCanvas>();
			Assert.True(Child(confirmation.transform, "CloseButton").gameObject.activeSelf);
			Tap(confirmation, "CloseButton");
			Assert.False(confirmation.IsDisplayed);

			// The information popup is its own instance of the dialog; it may have no callbacks.
			Assert.True(manager.TryDisplayInformationPopup(null, null, ICommonPanelsManager.InformationSettingsId.MUST_BUY_STICKS));
			// The loaded instance is read back from the manager's private panel info; it is a
			// ConfirmationCanvas but a different object from the confirmation popup.
			BaseCanvas information = SerializedFields.Get<BasePanelInfo>(manager, "m_informationPopupInfo").Canvas;
			Assert.IsType<ConfirmationCanvas>(information);
			Assert.NotSame(confirmation, information);
			Assert.True(information.IsDisplayed);
			// Validate on a popup with null callbacks only hides it.
			Tap(information, "ValidateButton");
			Assert.False(information.IsDisplayed);
			Assert.Equal(0, calls);
		}

		// ---- Loading screens --------------------------------------------------------

		[Fact]
		public void SceneLoadingPanel_FollowsTheSceneLoadToItsEnd_ThenGoesAfterHiding()
		{
			NewPlayer();
			StartLocalization();
			StartResources();
			CommonUiManager commonUi = StartCommonUiManager();
			bool built = false;
			// The build callback sets built, so the test can tell when the scene actually
			// activated.
			Engine.RegisterScene("LoadingTestScene", () => built = true);

			AsyncOperation loading = SceneManager.LoadSceneAsync("LoadingTestScene");
			// With activation held, the async load cannot finish, which lets the test read the
			// panel's progress in the middle of the load.
			loading.allowSceneActivation = false;
			Assert.True(commonUi.TryDisplaySceneLoadingPanel(loading));
			// A second display for the same load is refused while the panel is up.
			Assert.False(commonUi.TryDisplaySceneLoadingPanel(loading));
			AsyncOperationsLoadingCanvas panel = UnityEngine.Object.FindObjectOfType<AsyncOperationsLoadingCanvas>();
			Text progression = Child(panel.transform, "ProgressText").GetComponent<Text>();
			Scrollbar bar = Child(panel.transform, "ProgressBar").GetComponent<Scrollbar>();
			Assert.Equal("0", progression.text);

			// The held scene load stops at 90 %, which is 80 % of the bar's scene share.
			Engine.Run(3);
			Assert.False(loading.isDone);
			// Worked numbers: the held load reports 0.9, and 0.9 times the 80 % the scene takes on
			// the bar gives the 72 shown.
			Assert.Equal("72", progression.text);

			loading.allowSceneActivation = true;
			// Releasing activation lets the load finish. One more frame is stepped so that the
			// text refreshes after the scene is built, reaching 80, with the bar size at 0.8.
			Assert.True(Engine.RunUntil(() => loading.isDone));
			Engine.Step(1f / 30f);
			Assert.True(built);
			Assert.Equal("80", progression.text);
			Assert.Equal(0.8f, bar.size, 3);
			// The panel survived the scene change; the other work fills the rest of the bar.
			panel.IncreaseMiscProgression(1f);
			Engine.Step(1f / 30f);
			Assert.Equal("100", progression.text);

			Assert.True(commonUi.HideSceneLoadingPanel());
			// Hiding succeeds only once; a repeat returns false.
			Assert.False(commonUi.HideSceneLoadingPanel());
			// The panel is destroyed some frames after hiding: it is still alive after 10 frames
			// and gone after 40. Unity's overloaded == makes a destroyed object compare equal to
			// null.
			Engine.Run(10);
			Assert.True(panel != null);
			Engine.Run(30);
			Assert.True(panel == null);
		}

		[Fact]
		public void LoadingPopup_SpinsOnlyWhileShown_AndIsReused()
		{
			NewPlayer();
			StartResources();
			CommonUiManager commonUi = StartCommonUiManager();

			Assert.True(commonUi.TryDisplayLoadingPopup());
			Assert.False(commonUi.TryDisplayLoadingPopup());
			LoadingCanvas popup = UnityEngine.Object.FindObjectOfType<LoadingCanvas>();
			// The spinner component is enabled only while the popup is displayed.
			RotatingImageUI spinner = Child(popup.transform, "Spinner").GetComponent<RotatingImageUI>();
			Assert.True(popup.IsDisplayed);
			Assert.True(spinner.enabled);

			Assert.True(commonUi.TryHideLoadingPopup());
			// Display and hide each succeed only from the opposite state; repeating either one
			// returns false.
			Assert.False(commonUi.TryHideLoadingPopup());
			Assert.False(spinner.enabled);
			// Shown again, the same popup is used.
			Assert.True(commonUi.TryDisplayLoadingPopup());
			// The hidden popup is kept and shown again, so this is the same instance.
			Assert.Same(popup, UnityEngine.Object.FindObjectOfType<LoadingCanvas>());
			Assert.True(spinner.enabled);
		}

		// ---- Sounds -----------------------------------------------------------------

		[Fact]
		public void UiSoundsAndMusic_Play_AndFollowTheSavedMuteOptions()
		{
			NewPlayer();
			ResourcesManager resources = StartResources();
			OptionsSavesManager saves = new GameObject("GameSavesManager").AddComponent<OptionsSavesManager>();
			// Game options saving is wired by reflection: one meta save object from Resources,
			// with index 0 selecting it as the game-options entry.
			SerializedFields.Set(saves, "m_metaSaveObjects", new IMetaSaveObject[] { Resources.Load<IMetaSaveObject>("Saves/metaSaveObject-gameOptions") });
			SerializedFields.Set(saves, "m_gameOptionsMetaSaveObjectIdx", 0);
			saves.Init();
			// Music is muted in the save before any sound manager starts, so the mute has to be
			// applied from the saved options.
			saves.GetLocalPlayerGameOptionsSaveObject().TryChangeMusicMuteState(true);

			// As the boot object starts them: the mixer, then both players on the UI sounds pack.
			SoundMixingManager mixing = Spawn<SoundMixingManager>("Sounds/soundMixingManager");
			MusicPlayer music = Spawn<MusicPlayer>("Sounds/musicPlayer");
			UISoundPlayer uiSounds = Spawn<UISoundPlayer>("Sounds/uiSoundPlayer");
			mixing.Init();
			music.Init(resources.UiFactoryCenter.SoundsPackContainer);
			uiSounds.Init(resources.UiFactoryCenter.SoundsPackContainer);
			// Pushes the saved mute states to the mixer once the mixer and both players are
			// initialised; after 5 frames MusicVolume reads MUTED_VOLUME and SoundFxVolume reads
			// 0.
			saves.InitSoundsOptions();

			AudioSource musicSource = music.GetComponent<AudioSource>();
			AudioSource uiSource = uiSounds.GetComponent<AudioSource>();
			AudioMixer mixer = musicSource.outputAudioMixerGroup.audioMixer;
			float musicVolume, soundFxVolume;
			Engine.Run(5);
			// The music source keeps playing while muted, because muting only changes the mixer's
			// MusicVolume.
			Assert.True(musicSource.isPlaying);
			Assert.False(uiSource.isPlaying);
			Assert.True(mixer.GetFloat("MusicVolume", out musicVolume));
			Assert.Equal(AudioMixerGroupInfo.MUTED_VOLUME, musicVolume);
			Assert.True(mixer.GetFloat("SoundFxVolume", out soundFxVolume));
			Assert.Equal(0f, soundFxVolume);

			// Static call that plays on the UI sound player's source; the clip name shows which
			// sound ran.
			UISoundPlayer.PlayClickSoundError();
			Assert.True(uiSource.isPlaying);
			Assert.Equal("clickError", uiSource.clip.name);

			// The options screen's toggles: music on (state 0), sound fx off (state 1).
			BaseOptionsCanvas options = new GameObject("Options").AddComponent<BaseOptionsCanvas>();
			// Each toggle change plays clickOk, sets the mixer parameter and stores the new flag
			// in the saved options, as the asserts below check.
			options.OnMusicMuteStateChanged(0);
			options.OnSoundFxMuteStateChanged(1);
			Assert.Equal("clickOk", uiSource.clip.name);
			Assert.True(mixer.GetFloat("MusicVolume", out musicVolume));
			Assert.Equal(0f, musicVolume);
			Assert.True(mixer.GetFloat("SoundFxVolume", out soundFxVolume));
			Assert.Equal(AudioMixerGroupInfo.MUTED_VOLUME, soundFxVolume);
			Assert.True(mixing.IsSoundFxMute);
			Assert.False(saves.GetLocalPlayerGameOptionsSaveObject().IsMusicMute);
			Assert.True(saves.GetLocalPlayerGameOptionsSaveObject().IsSoundFxMute);
			Assert.True(musicSource.isPlaying);
		}
	}
}
