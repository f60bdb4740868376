using System;
using System.Collections.Generic;
using System.IO;
using UnityCustom;
using UnityCustom.Localization;
using UnityCustom.MetaGame.GameStatistics;
using UnityCustom.Quality;
using UnityCustom.ResourcesManagement.AsyncResourcesLoading;
using UnityCustom.Saves;
using UnityCustom.Saves.SocialSaves;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The framework parts: saves, localization, resource packs and async
	/// loading.
	/// </summary>
	public class FrameworkTests
	{
		/// <summary>
		/// One frame at 30 frames per second, the step passed to Engine.Step so that coroutines and
		/// pending loads advance.
		/// </summary>
		private const float Frame = 1f / 30f;

		/// <summary>The saves manager of the framework alone: the game's own save objects are not needed here.</summary>
		private class FrameworkSavesManager : IGameSavesManager
		{
			public override void OnMenuSceneLoaded() { }
			/// <summary>
			/// These getters return null; the tests reach achievements through the achievement meta
			/// save object instead.
			/// </summary>
			public override GameStatsSaveObject GetGameStatsSaveObject(int statsId, IStatisticsManager statisticsManager) { return null; }
			public override AchievementSaveObject GetAchievementSaveObject(int achievementId) { return null; }
			public override AppInvitesDataSaveObject GetAppInvitesDataSaveObject(int appInviteType = 0) { return null; }
		}

		private static void AssertNothingWentWrong()
		{
			// Only lines whose prefix is exactly "Error" or "Exception" fail the test; warnings
			// and other log lines pass.
			Assert.DoesNotContain(Engine.Log, line => line.StartsWith("Error", StringComparison.Ordinal) || line.StartsWith("Exception", StringComparison.Ordinal));
		}

		private static void NewPlayer()
		{
			// A new GUID per call gives each test its own folder, so no test reads saves left by
			// another.
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "framework-tests-" + Guid.NewGuid().ToString("N"));
			Engine.Reset();
		}

		/// <summary>Starts the saves manager with the achievement and game options meta save objects, as the boot object would.</summary>
		private static IGameSavesManager StartSavesManager()
		{
			FrameworkSavesManager manager = new GameObject("GameSavesManager").AddComponent<FrameworkSavesManager>();
			// The array's order must agree with the two index fields set just below: the
			// achievement meta save object at 0, the game options one at 1.
			SerializedFields.Set(manager, "m_metaSaveObjects", new IMetaSaveObject[]
			{
				Resources.Load<IMetaSaveObject>("Saves/metaSaveObject-achievement"),
				Resources.Load<IMetaSaveObject>("Saves/metaSaveObject-gameOptions"),
			});
			SerializedFields.Set(manager, "m_achievementsMetaSaveObjectIdx", 0);
			SerializedFields.Set(manager, "m_gameOptionsMetaSaveObjectIdx", 1);
			// Init comes last, after every field it reads has been set.
			manager.Init();
			return manager;
		}

		private static AchievementMetaSaveObject StartSaves()
		{
			return StartSavesManager().GetAchievementMetaSaveObject();
		}

		private static QualityConfig NewQualityConfig(int id, string unityLevel, int reductionPercent, string variant)
		{
			QualityConfig config = ScriptableObject.CreateInstance<QualityConfig>();
			SerializedFields.Set(config, "m_qualityId", id);
			SerializedFields.Set(config, "m_unityQualitySettingsName", unityLevel);
			SerializedFields.Set(config, "m_resolutionReductionPercent", reductionPercent);
			// Each quality uses a single variant, whose name QualityManager reports through
			// OnVariantChangedEvent when that quality is chosen.
			SerializedFields.Set(config, "m_usedVariants", new[] { variant });
			return config;
		}

		/// <summary>A native 1920x1080 screen and the quality manager with a high and a low (half resolution) quality.</summary>
		private static QualityManager StartQuality()
		{
			// The screen is static and outlives Engine.Reset, so it is put back to 1920x1080
			// before the quality manager starts.
			Screen.SetResolution(1920, 1080, true);
			QualityManager quality = new GameObject("QualityManager").AddComponent<QualityManager>();
			// The high quality keeps a reduction of -1, and the low one asks for 50 percent, which
			// the test below traces to 960x540.
			SerializedFields.Set(quality, "m_qualityConfigs", new[] { NewQualityConfig(0, "High", -1, "hd"), NewQualityConfig(1, "Low", 50, "sd") });
			quality.Init();
			return quality;
		}

		private static LocalizationManager StartLocalization(SystemLanguage language)
		{
			GameObject prefab = Resources.Load<GameObject>("Localization/localizationManager");
			// The manager comes from the prefab, so its language data is the one set up in that
			// prefab.
			LocalizationManager manager = ((GameObject)UnityEngine.Object.Instantiate(prefab)).GetComponent<LocalizationManager>();
			manager.Init(language);
			return manager;
		}

		// ---- Saves ----------------------------------------------------------------------------

		[Fact]
		public void SaveObject_WrittenThroughItsMetaSaveObject_IsReadBackAfterARestart()
		{
			NewPlayer();
			AchievementMetaSaveObject meta = StartSaves();
			// An achievement is keyed by game name and id; the same pair later returns the same
			// object, as the Assert.Same below checks.
			AchievementSaveObject achievement = meta.GetAchievement("game1", 3);
			// Nothing validated yet: the last validated step index is -1 (step 0 not reached).
			Assert.Equal(-1, achievement.LastStepValidated);
			Assert.True(achievement.OnAchievementStepValidated(2, true));
			Assert.Same(achievement, meta.GetAchievement("game1", 3));

			// Quit then Reset, with the data folder unchanged, is the restart: the step validated
			// before it must come back from disk.
			Application.Quit();
			Engine.Reset();

			meta = StartSaves();
			Assert.Equal(2, meta.GetAchievement("game1", 3).LastStepValidated);
			// A different id or a different game name gives an achievement of its own, left at -1.
			Assert.Equal(-1, meta.GetAchievement("game1", 4).LastStepValidated);
			Assert.Equal(-1, meta.GetAchievement("game2", 3).LastStepValidated);
			AssertNothingWentWrong();
		}

		[Fact]
		public void PlayerPrefsSaver_FlushesAtOnceAndKeepsListsAndDictionaries()
		{
			NewPlayer();
			AchievementSaveObject achievement = StartSaves().GetAchievement("game1", 1);
			ISaver saver = achievement.MetaSaveObject.MainSaver;
			Assert.IsType<PlayerPrefsSaver>(saver);

			// The written values include an empty array and an empty string, so the read back
			// checks that empty entries keep their place.
			saver.SetListOfIntArrays(achievement, new List<int[]> { new[] { 1, 2 }, new int[0], new[] { 3 } }, "arrays");
			saver.SetDictionnaryStringInt(achievement, new Dictionary<string, int> { { "a", 3 }, { "b", 5 } }, "counts");
			saver.SetStringList(achievement, new List<string> { "x", "", "z" }, "names");
			DateTime when = new DateTime(2021, 3, 4, 5, 6, 7);
			saver.SetDateTime(achievement, when, "when");
			achievement.OnAchievementStepValidated(1, true);

			// No quit: what the saver wrote must already be in the file.
			Engine.Reset();
			// The saver is fetched again after the reset, so every value read below comes from the
			// file and not from memory.
			achievement = StartSaves().GetAchievement("game1", 1);
			saver = achievement.MetaSaveObject.MainSaver;
			Assert.Equal(1, achievement.LastStepValidated);
			Assert.True(saver.GetLastUpdateTime(achievement) > DateTime.MinValue);

			// A value is stored under this key, so the default list given here is not what comes
			// back.
			List<int[]> arrays = saver.GetListOfIntArrays(achievement, "arrays", new List<int[]> { new[] { 9 } });
			Assert.Equal(3, arrays.Count);
			Assert.Equal(new[] { 1, 2 }, arrays[0]);
			Assert.Empty(arrays[1]);
			Assert.Equal(new[] { 3 }, arrays[2]);
			IDictionary<string, int> counts = saver.GetDictionnayStringInt(achievement, "counts", null);
			Assert.Equal(3, counts["a"]);
			Assert.Equal(5, counts["b"]);
			Assert.Equal(new List<string> { "x", "", "z" }, saver.GetStringList(achievement, "names", null));
			Assert.Equal(when, saver.GetDateTime(achievement, "when"));

			// Nothing stored: null, and the given list is left as it was.
			List<int> untouched = new List<int> { 7 };
			// With nothing stored the getter returns null instead of the default it was handed,
			// and leaves that list unchanged.
			Assert.Null(saver.GetIntList(achievement, "missing", untouched));
			Assert.Equal(new List<int> { 7 }, untouched);
			Assert.Equal(DateTime.MinValue, saver.GetDateTime(achievement, "missing"));
			AssertNothingWentWrong();
		}

		[Fact]
		public void QualityManager_AppliesAndSavesTheChosenQuality_WithAReducedResolution()
		{
			NewPlayer();
			// The saves manager is started before the quality manager, as again after the restart
			// below, where the saved quality is applied at start.
			IGameSavesManager saves = StartSavesManager();
			StartQuality();
			// A new player starts on the first config, whose engine quality level is named High.
			Assert.Equal(Array.IndexOf(QualitySettings.names, "High"), QualitySettings.GetQualityLevel());
			Assert.Equal(1080, Screen.height);

			List<string> variants = new List<string>();
			QualityManager.OnVariantChangedDelegate onVariant = variants.Add;
			// The event is static and outlives the test, so the handler is removed in finally even
			// when an assertion throws.
			QualityManager.OnVariantChangedEvent += onVariant;
			try
			{
				Assert.True(saves.TryChangeQuality(1));
				// Asking for the quality already in use returns false and raises no variant event,
				// so the list below holds "sd" only once.
				Assert.False(saves.TryChangeQuality(1));
			}
			finally
			{
				QualityManager.OnVariantChangedEvent -= onVariant;
			}
			Assert.Equal(new List<string> { "sd" }, variants);
			Assert.Equal(Array.IndexOf(QualitySettings.names, "Low"), QualitySettings.GetQualityLevel());
			// 50 percent of the native 1920x1080 gives 960x540.
			Assert.Equal(960, Screen.width);
			Assert.Equal(540, Screen.height);

			Application.Quit();
			Engine.Reset();
			saves = StartSavesManager();
			StartQuality();
			Assert.Equal(1, saves.GetCurrentQuality());
			Assert.Equal(540, Screen.height);
			AssertNothingWentWrong();

			// The screen and the quality level outlive the player: give the next tests the defaults back.
			Screen.SetResolution(1920, 1080, true);
			// QualitySettings is static too, so the High level is set back for the tests that
			// follow.
			QualitySettings.SetQualityLevel(Array.IndexOf(QualitySettings.names, "High"));
		}

		// ---- Localization --------------------------------------------------------------------

		[Fact]
		public void LocalizationManager_GivesTextsByIdAndFormats_InTwoLanguages()
		{
			NewPlayer();
			LocalizationManager localization = StartLocalization(SystemLanguage.English);
			Assert.Same(localization, LocalizationManager.Instance);
			Assert.Equal("Play", localization.GetString((int)GameTextsIds.PLAY));
			Assert.Equal("1st", localization.GetOrdinalNumber(1));
			Assert.Equal("3rd", localization.GetOrdinalNumber(3));
			// Eleven takes "th" and not "st", so the suffix is not chosen from the last digit
			// alone.
			Assert.Equal("11th", localization.GetOrdinalNumber(11));
			// With the flag set, the suffix is wrapped in sup tags.
			Assert.Equal("2<sup>nd</sup>", localization.GetOrdinalNumber(2, true));
			// Minutes are written with two digits: 5 becomes 05.
			Assert.Equal("3:05", localization.GetHoursAndMinutes(3, 5));

			GameObject label = new GameObject("PlayLabel");
			Text text = label.AddComponent<Text>();
			LocalizedUIText localizedText = label.AddComponent<LocalizedUIText>();
			SerializedFields.Set(localizedText, "m_text", text);
			SerializedFields.Set(localizedText, "m_stringID", (int)GameTextsIds.PLAY);
			// The label is filled on a frame of the engine loop, so a single step is needed before
			// its text is read.
			Engine.Step(Frame);
			Assert.Equal("Play", text.text);

			LocalizedTextsContainer shown = null;
			LocalizationManager.OnLanguageChangedDelegate onChanged = (texts, font) => shown = texts;
			LocalizationManager.OnLanguageChanged += onChanged;
			try
			{
				// The handler is removed right after this call, yet the assertion below sees the
				// container, so the event fires during ChangeLanguage itself.
				localization.ChangeLanguage(SystemLanguage.French);
			}
			finally
			{
				LocalizationManager.OnLanguageChanged -= onChanged;
			}
			Assert.Same(localization.CurrentTextsContainer, shown);
			Assert.Equal("Jouer", localization.GetString((int)GameTextsIds.PLAY));
			// The label made earlier follows the language change without any call to it.
			Assert.Equal("Jouer", text.text);
			Assert.Equal("Rejouer", shown.GetString((int)GameTextsIds.REPLAY));
			Assert.Equal("1er", localization.GetOrdinalNumber(1));
			Assert.Equal("3e", localization.GetOrdinalNumber(3));
			// French writes the hour and minutes around an "h".
			Assert.Equal("3h05", localization.GetHoursAndMinutes(3, 5));

			// A hidden label given a raw text to show is shown again.
			localizedText.Hide();
			localizedText.RefreshText("Gratuit", true);
			Assert.True(text.enabled);
			Assert.Equal("Gratuit", text.text);
			AssertNothingWentWrong();
		}

		[Fact]
		public void LocalizationManager_FallsBackToTheFirstLanguage_AndValidatesNames()
		{
			NewPlayer();
			LocalizationManager localization = StartLocalization(SystemLanguage.German);
			// German is not among the prefab's languages, so the manager falls back to English.
			Assert.Equal(SystemLanguage.English, localization.GetUsedLanguage(SystemLanguage.German));
			Assert.Equal("Play", localization.GetString((int)GameTextsIds.PLAY));
			Assert.Equal(1, localization.GetLanguageIdx(SystemLanguage.French));
			// Index 7 is past the languages held, and the first language, English, is returned.
			Assert.Equal(SystemLanguage.English, localization.GetLanguageFromIdx(7));
			// An unknown id gives an empty string.
			Assert.Equal(string.Empty, localization.TryGetString(-1));
			Assert.Equal("Quit the game?", localization.GetString((int)GameTextsIds.QUIT_GAME_TEXT));

			// Letters, digits, a hyphen and a space are all accepted here.
			Assert.True(localization.IsNameValid("Jean-Luc 23"));
			Assert.False(localization.IsNameValid("Jean!"));
			// This name fails on its length alone, at 30 characters.
			Assert.False(localization.IsNameValid("A name far too long to be kept"));
			// A name made only of allowed characters is still rejected when it is on a forbidden
			// list.
			Assert.False(localization.IsNameValid("SuperAdmin"));
			// Every language's list is checked, not only the current one's.
			Assert.False(localization.IsNameValid("Moderateur"));
			AssertNothingWentWrong();
		}

		// ---- Resources -----------------------------------------------------------------------

		[Fact]
		public void ResourcePackContainer_PreloadsAPackAndGivesItsPrefabsFromResources()
		{
			NewPlayer();
			ResourcePackContainer container = Resources.Load<ResourcePackContainer>("ResourcePacks/Props/propsPackContainer");
			// This container is set up from its asset alone; Init gets null.
			container.Init(null);
			Assert.Equal(2, container.GetResourcesCnt());
			Assert.True(container.IsResourceInPackContainer(11));
			Assert.False(container.IsResourceInPackContainer(12));

			// Another level has nothing to preload for this container.
			Assert.True(container.AreAllResourcesLoaded(2));
			// The preload is only requested here: the resources are not loaded until a frame
			// passes.
			container.TryPreloadResources(1);
			Assert.False(container.AreAllResourcesLoaded(1));
			Engine.Step(Frame);

			int startPoolSize, maxPoolSize;
			// Resource 10 is poolable, and its pool sizes come with it.
			GameObject puck = container.GetPoolableResource(10, out startPoolSize, out maxPoolSize);
			Assert.Equal("puck", puck.name);
			Assert.Equal(1, startPoolSize);
			Assert.Equal(4, maxPoolSize);
			Assert.Equal("cone", container.GetResource<GameObject>(11).name);
			Assert.True(container.AreAllResourcesLoaded(1));
			AssertNothingWentWrong();
		}

		[Fact]
		public void SpriteResourcePack_LoadsAChildAsync_FromItsParentInAnAssetBundle()
		{
			NewPlayer();
			FormerAssetBundlesManager bundles = new GameObject("AssetBundlesManager").AddComponent<FormerAssetBundlesManager>();
			// The instance is assigned by hand because the pack reads the manager through
			// FormerAssetBundlesManager.Instance.
			FormerAssetBundlesManager.Instance = bundles;
			SerializedFields.Set(bundles, "m_assetBundles", new[] { new FormerAssetBundlesManager.AssetBundleInfo("sprites", "1") });
			bundles.StartCoroutine(bundles.Init());
			// One frame is enough for Init to load the start bundle listed above.
			Engine.Step(Frame);
			Assert.True(bundles.AreStartBundlesLoaded());

			SpriteResourcePack pack = ScriptableObject.CreateInstance<SpriteResourcePack>();
			pack.m_useAssetBundle = true;
			pack.m_packPath = "sprites";
			pack.m_parentResources = new[] { new ParentResourcePackItem { m_path = "Assets/Sprites/atlas.png" } };
			// The child names its parent by index, 0 here, so the atlas is loaded before the
			// sprite is cut from it.
			pack.m_resources = new[] { new SubResourcePackItem { m_path = "atlas", m_id = 1, m_parentResourceIdx = 0 } };
			pack.Init(null);
			// The load is asked again on each frame, for at most three frames, until the pack
			// reports everything loaded.
			for (int i = 0; i < 3 && !pack.AreAllResourcesLoaded(); i++)
			{
				pack.LoadResourceAsyncByIdx<Sprite>(0);
				Engine.Step(Frame);
			}
			Assert.True(pack.AreAllResourcesLoaded());
			Assert.Equal("atlas", pack.GetResource<Sprite>(1).name);
			AssertNothingWentWrong();
		}

		[Fact]
		public void AsyncLoadingRequestPack_CallsBackOnceAllItsRequestsAreDone()
		{
			NewPlayer();
			AsyncResourcesLoadingManager loading = new AsyncResourcesLoadingManager(-1f, 4, 2);
			List<string> loaded = new List<string>();
			int packCallbacks = 0;
			// The pack's own callback is separate from the callbacks of its requests.
			AsyncResourcesLoadingRequestPack pack = loading.GetNewResourcesLoadingRequestPack(asset => packCallbacks++);
			loading.RequestResourceLoadingAsync(pack, 10, Resources.LoadAsync<GameObject>("ResourcePacks/Props/Prefabs/puck"), asset => loaded.Add(((GameObject)asset).name));
			loading.RequestResourceLoadingAsync(pack, 11, Resources.LoadAsync<GameObject>("ResourcePacks/Props/Prefabs/cone"), asset => loaded.Add(((GameObject)asset).name));

			// Before any frame passes, no request has finished, so neither kind of callback has
			// run.
			loading.UpdateLoading();
			Assert.Empty(loaded);
			Assert.Equal(0, packCallbacks);

			Engine.Step(Frame);
			loading.UpdateLoading();
			// Both loads finish on the same frame, and sorting keeps the check from relying on the
			// order of their callbacks.
			loaded.Sort(StringComparer.Ordinal);
			Assert.Equal(new List<string> { "cone", "puck" }, loaded);
			Assert.Equal(1, packCallbacks);

			// A further update on a finished pack does not call its callback a second time.
			loading.UpdateLoading();
			Assert.Equal(1, packCallbacks);
			AssertNothingWentWrong();
		}
	}
}
