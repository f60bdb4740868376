namespace LanvaNix.UI.Common
{
	#region Namespaces.
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using UnityCustom.CustomUI.PanelLoading;
	using UnityCustom.CustomUI;
	using LanvaNix.UI.Common.AchievementsUI;
	using UnityCustom.MetaGame.Achievements;
	using UnityCustom.Localization;
	using UnityCustom.Sounds.UISounds;
	using LanvaNix.DatabaseManagement;
	using LanvaNix.GameManagement.PlayingLicences;
	using UnityCustom.UI.PanelsManagement;

	#endregion

	/// <summary>
	/// Common UI Manager. Manages most informations displays throughout the game such as: <br />
	/// - Scene Loading <br />
	/// - Loading Popup <br />
	/// - Achievement unlocked
	/// </summary>
	public class CommonUiManager : IPanelsManager
	{
		#region Fields.
		
		[SerializeField]
		[Header ("Scene loading")]
		private BasePanelInfo m_sceneLoadingPanel;

		[SerializeField]
		[Header ("loading poup")]
		private BasePanelInfo m_loadingPopup;

		[SerializeField]
		[Header ("Achivement Popup")]
		private bool m_autoLoadAchievementPopup = true;
		[SerializeField]
		private BasePanelInfo m_achievementPopup;
		[SerializeField]
		private float m_achievementPopupDisplayTime = 4.0f;
		[SerializeField]
		private float m_achievementPopupHideTime = 2.0f;
		[System.NonSerialized]
		private Coroutine m_achievementPopupCheckRoutine;
		[System.NonSerialized]
		private Queue<AchievementUnlockedPopup.UnlockedAchievementData> m_unlockedAchievementsToDisplay;

		#endregion

		#region Unity Lifetime.
		
		/// <summary>
		/// OnEnable this instance.
		/// </summary>
		private void OnEnable ()
		{
			// Subscribes in OnEnable and unsubscribes in OnDisable, so the manager singleton must
			// exist whenever this component is enabled or disabled.
			Singleton<IAchievementsManager>.Instance.OnAchievementValidatedEvent += OnAchievementValidated;
		}

		/// <summary>
		/// OnDisable this instance.
		/// </summary>
		private void OnDisable ()
		{
			Singleton<IAchievementsManager>.Instance.OnAchievementValidatedEvent -= OnAchievementValidated;
		}
		#endregion

		#region IPanelsManager implementation

		/// <summary>
		/// Creates the panel loader.
		/// </summary>
		protected override void CreatePanelLoader ()
		{
			m_panelLoader = new PanelLoader ();
		}

		/// <summary>
		/// In case the panel hasn't been loaded yet, you can get a default one here while the actual one is being loaded.
		/// </summary>
		/// <returns>The default panel.</returns>
		protected override BaseCanvas GetDefaultPanel ()
		{
			// There is no placeholder, so callers get nothing until the real panel has loaded.
			return null;
		}

		/// <summary>
		/// Init this instance.
		/// </summary>
		public override void Init ()
		{
			base.Init ();

			if (m_autoLoadAchievementPopup)
			{
				LoadAchievementPopup ();
			}
		}

		#endregion

		#region Scene Loading Management.

		/// <summary>
		/// Tries the display scene loading panel.
		/// </summary>
		/// <returns><c>true</c>, if to display scene loading panel was tryed, <c>false</c> otherwise.</returns>
		public bool TryDisplaySceneLoadingPanel (AsyncOperation loadingOperation)
		{
			// Returns false while the panel is already showing, so a second load request never
			// restarts it.
			if (m_sceneLoadingPanel.Canvas != null && m_sceneLoadingPanel.Canvas.IsDisplayed)
			{
				return false;
			}

			if (m_sceneLoadingPanel.Canvas == null)
			{
				// The operation is parked in DisplayParams because the canvas doesn't exist yet.
				// The ready callback applies it once loading finishes.
				m_sceneLoadingPanel.DisplayParams = loadingOperation;
				TryLoadPanel (m_sceneLoadingPanel, OnSceneLoadingPanelReadyToDisplay);
			}
			else
			{
				// DisplayParams is cleared so the ready callback doesn't prepare the canvas a
				// second time after it was prepared just below.
				m_sceneLoadingPanel.DisplayParams = null;
				((AsyncOperationsLoadingCanvas)m_sceneLoadingPanel.Canvas).PrepareToDisplay (loadingOperation);
				OnSceneLoadingPanelReadyToDisplay (m_sceneLoadingPanel);
			}

			return true;
		}

		/// <summary>
		/// Raises the scene loading panel ready to display event.
		/// </summary>
		/// <param name="panelInfo">Panel info.</param>
		private void OnSceneLoadingPanelReadyToDisplay (BasePanelInfo panelInfo)
		{
			// DisplayParams is non-null only on the first-load path. A stale value here would
			// re-prepare the canvas with an old operation.
			if (panelInfo.DisplayParams != null)
			{
				((AsyncOperationsLoadingCanvas)m_sceneLoadingPanel.Canvas).PrepareToDisplay ((AsyncOperation)m_sceneLoadingPanel.DisplayParams);
			}
			
			DisplayPanelDefault (m_sceneLoadingPanel.Canvas);
		}

		/// <summary>
		/// Hides the scene loading panel.
		/// </summary>
		/// <returns><c>true</c>, if scene loading panel was hidden, <c>false</c> otherwise.</returns>
		public bool HideSceneLoadingPanel ()
		{
			if (m_sceneLoadingPanel.Canvas != null && m_sceneLoadingPanel.Canvas.IsDisplayed)
			{
				m_sceneLoadingPanel.Canvas.Hide ();

				return true;
			}

			return false;
		}

		/// <summary>
		/// Sets the loading panel asynchronous operation.
		/// </summary>
		/// <param name="asyncOperation">Async operation.</param>
		public void SetLoadingPanelAsyncOperation (AsyncOperation asyncOperation)
		{
			if (m_sceneLoadingPanel.Canvas != null)
			{
				((AsyncOperationsLoadingCanvas)m_sceneLoadingPanel.Canvas).AsyncOperation = asyncOperation;
			}
		}
		#endregion

		#region Loading Popup Management.

		/// <summary>
		/// Tries the display loading popup.
		/// </summary>
		/// <returns><c>true</c>, if to display loading popup was tryed, <c>false</c> otherwise.</returns>
		public bool TryDisplayLoadingPopup ()
		{
			if (m_loadingPopup.Canvas != null && m_loadingPopup.Canvas.IsDisplayed)
			{
				return false;
			}

			if (m_loadingPopup.Canvas == null)
			{
				// Returns true even though the popup becomes visible only after the asynchronous
				// load completes.
				TryLoadPanel (m_loadingPopup, OnLoadingPopuplReadyToDisplay);
			}
			else
			{
				OnLoadingPopuplReadyToDisplay (m_loadingPopup);
			}

			return true;
		}

		/// <summary>
		/// Raises the loading popup ready to display event.
		/// </summary>
		/// <param name="panelInfo">Panel info.</param>
		private void OnLoadingPopuplReadyToDisplay (BasePanelInfo panelInfo)
		{
			DisplayPanelDefault (m_loadingPopup.Canvas);
		}

		/// <summary>
		/// Tries to hide the loading popup.
		/// </summary>
		/// <returns><c>true</c>, if the loading popup was hidden, <c>false</c> otherwise.</returns>
		public bool TryHideLoadingPopup ()
		{
			if (m_loadingPopup.Canvas != null && m_loadingPopup.Canvas.IsDisplayed)
			{
				HidePanelDefault (m_loadingPopup.Canvas);

				return true;
			}

			return false;
		}

		#endregion

		#region Achievements Management.

		///<summary>
		/// Loads the achievement popup.
		/// </summary>
		private void LoadAchievementPopup ()
		{
			TryLoadPanel (m_achievementPopup);
		}

		/// <summary>
		/// Raises the achievement validated event.
		/// </summary>
		/// <param name="achievementId">Achievement identifier.</param>
		/// <param name="validatedStep">Validated step.</param>
		private void OnAchievementValidated (int achievementId, int validatedStep)
		{
			// Assumes the manager returns an item for every validated id. A null item would throw
			// on the next line.
			AchievementItem achievement = Singleton<IAchievementsManager>.Instance.GetAchievementItem (achievementId);

			// Shows the popup when the step index is past the last defined step, or when that step
			// grants rewards. Steps without rewards get no popup.
			if (validatedStep >= achievement.AchievementSteps.Length ||
			    achievement.AchievementSteps[validatedStep].HasValidationRewards () == true)
			{
				TryDisplayUnlockedAchievementPopup (new AchievementUnlockedPopup.UnlockedAchievementData (achievement, validatedStep));
			}
		}

		/// <summary>
		/// Tries the display unlocked achievement popup.
		/// </summary>
		/// <param name="unlockedAchievementData">Unlocked achievement data.</param>
		private void TryDisplayUnlockedAchievementPopup (AchievementUnlockedPopup.UnlockedAchievementData unlockedAchievementData)
		{
			if (m_unlockedAchievementsToDisplay == null)
			{
				m_unlockedAchievementsToDisplay = new Queue<AchievementUnlockedPopup.UnlockedAchievementData> ();
			}

			// Popups are queued so several unlocks arriving together are shown one after another,
			// not on top of each other.
			m_unlockedAchievementsToDisplay.Enqueue (unlockedAchievementData);

			// Only one drain coroutine runs at a time. The routine clears this field when the
			// queue empties, so the next unlock starts a new one.
			if (m_achievementPopupCheckRoutine == null)
			{
				m_achievementPopupCheckRoutine = StartCoroutine (CheckAchievementPopupsRoutine ());
			}
		}

		/// <summary>
		/// Displays the unlocked achievement popup.
		/// </summary>
		/// <param name="unlockedAchievementData">Unlocked achievement data.</param>
		private bool DisplayUnlockedAchievementPopup (AchievementUnlockedPopup.UnlockedAchievementData unlockedAchievementData)
		{
			// The caller ignores this false result, so an entry dequeued while a popup is still
			// visible is dropped.
			if (m_achievementPopup.Canvas != null && m_achievementPopup.Canvas.IsDisplayed)
			{
				//If the achievement popup is being displayed for now, we tell the manager that the display has failed.
				return false;
			}

			if (m_achievementPopup.Canvas == null)
			{
				// Same deferred-data pattern as the scene loading panel: the data rides in
				// DisplayParams until the canvas has loaded.
				m_achievementPopup.DisplayParams = unlockedAchievementData;

				TryLoadPanel (m_achievementPopup, OnAchievementPopuplReadyToDisplay);
			}
			else
			{
				m_achievementPopup.DisplayParams = null;

				((AchievementUnlockedPopup)m_achievementPopup.Canvas).PrepareToDisplay (unlockedAchievementData);

				OnAchievementPopuplReadyToDisplay (m_achievementPopup);
			}

			return true;
		}

		/// <summary>
		/// Raises the achievement popul ready to display event.
		/// </summary>
		/// <param name="panelInfo">Panel info.</param>
		private void OnAchievementPopuplReadyToDisplay (BasePanelInfo panelInfo)
		{
			if (panelInfo.DisplayParams != null)
			{
				((AchievementUnlockedPopup)m_achievementPopup.Canvas).PrepareToDisplay ((AchievementUnlockedPopup.UnlockedAchievementData)m_achievementPopup.DisplayParams);
			}

			// Keeps the popup alive across scene loads so a queued sequence isn't cut off by a
			// scene change.
			DontDestroyOnLoad (m_achievementPopup.Canvas.gameObject);
			DisplayPanelDefault (m_achievementPopup.Canvas);
		}

		/// <summary>
		/// Hides the achievement popup.
		/// </summary>
		/// <returns><c>true</c>, if achievement popup was hidden, <c>false</c> otherwise.</returns>
		private bool HideAchievementPopup ()
		{
			if (m_achievementPopup.Canvas != null && m_achievementPopup.Canvas.IsDisplayed)
			{
				m_achievementPopup.Canvas.Hide ();

				return true;
			}

			return false;
		}

		/// <summary>
		/// Displays the achievement unlock panel and check if other achievement are valdiated on the background, in this case, displays an other panel saying as well, and so one.
		/// </summary>
		/// <returns>The achievement unlock panel coroutine.</returns>
		private IEnumerator CheckAchievementPopupsRoutine ()
		{
			// Timers are created once per run. Durations changed in the inspector while a run is
			// in progress apply only to the next run.
			WaitForSeconds displayTimer = new WaitForSeconds (m_achievementPopupDisplayTime);
			WaitForSeconds hideTimer = new WaitForSeconds (m_achievementPopupHideTime);

			// Each entry takes display time plus hide time. With the defaults that is 4 + 2 = 6
			// seconds per achievement, and entries added during the run are picked up by this same
			// loop.
			while (m_unlockedAchievementsToDisplay.Count != 0)
			{
				DisplayUnlockedAchievementPopup (m_unlockedAchievementsToDisplay.Dequeue ());

				yield return displayTimer;

				HideAchievementPopup ();

				yield return hideTimer;
			}

			// Cleared only after the queue is empty, so an unlock arriving during the final hide
			// wait is still handled by this run.
			m_achievementPopupCheckRoutine = null;
		}

		#endregion
	}
}
