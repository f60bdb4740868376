/*
 * Forwards match events to the in-game canvas and shows or hides the in-game panels: period end,
 * game stats, game end, pause, goal popup and fade. Init has to run before any other member,
 * because it caches the typed game canvas and initialises every canvas with the UI camera. Each
 * Try/Hide pair checks the canvas's IsDisplayed flag, acts only when the state would change, and
 * returns whether it acted. Content panels are filled through their PrepareForDisplay call before
 * DisplayPanelDefault shows them. The fade canvas is shown and hidden directly, and the pause
 * canvas is closed through back navigation.
 */
using LanvaNix.Gameplay;
using LanvaNix.Gameplay.Characters;
using LanvaNix.MenuManagement;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Characters;
using LanvaNix.UI.InGame.InGameCanvas;
using LanvaNix.UI.InGame.InGameCanvas.GameEnd;
using LanvaNix.UI.InGame.InGameCanvas.GameStats;
using LanvaNix.UI.InGame.InGameCanvas.PeriodEnd;
using LanvaNix.UI.Menu;
using System;
using UnityCustom.CustomUI;
using UnityCustom.CustomUI.GenericCanvas.Confirmation;
using UnityCustom.CustomUI.PanelLoading;
using UnityEngine;

namespace LanvaNix.UI.InGame
{
    /// <summary>
    /// Owns the in-game panels; every panel's canvas comes from one serialized BasePanelInfo field.
    /// </summary>
    public class GameUiManager : ICommonPanelsManager
    {
        /// <summary>
        /// Init dereferences each of these seven panel infos, so all of them must be assigned in
        /// the inspector.
        /// </summary>
        [SerializeField]
        [Header("Game UI")]
        private BasePanelInfo m_gameCanvasInfo = null;

        [SerializeField]
        private BasePanelInfo m_pauseCanvasInfo = null;

        [SerializeField]
        private BasePanelInfo m_periodEndCanvasInfo = null;

        [SerializeField]
        private BasePanelInfo m_gameStatsCanvasInfo = null;

        [SerializeField]
        private BasePanelInfo m_gameEndCanvasInfo = null;

        [SerializeField]
        private BasePanelInfo m_fadeCanvasInfo = null;

        [SerializeField]
        private BasePanelInfo m_goalPopupCanvasInfo = null;

        /// <summary>
        /// Typed cache of the game canvas, filled by Init; members that use it fail with a
        /// NullReferenceException if called before Init.
        /// </summary>
        [NonSerialized]
        private GameCanvas m_gameCanvas = null;

        public void Init(LanvaNix.Gameplay.GameManager gameManager)
        {
            // The base setup runs first, before any canvas receives m_uiCamera.
            base.Init();

            // The cast yields null if the assigned canvas is not a GameCanvas, and the next line
            // would then throw.
            m_gameCanvas = m_gameCanvasInfo.Canvas as GameCanvas;
            // The game canvas is the only canvas that also receives the game manager; the others
            // get only the camera.
            m_gameCanvas.Init(m_uiCamera, gameManager);
            m_goalPopupCanvasInfo.Canvas.Init(m_uiCamera);
            m_periodEndCanvasInfo.Canvas.Init(m_uiCamera);
            m_gameStatsCanvasInfo.Canvas.Init(m_uiCamera);
            m_gameEndCanvasInfo.Canvas.Init(m_uiCamera);
            m_pauseCanvasInfo.Canvas.Init(m_uiCamera);
            m_fadeCanvasInfo.Canvas.Init(m_uiCamera);
        }

        protected override void CreatePanelLoader()
        {
            m_panelLoader = new PanelLoader();
        }

        /// <summary>
        /// The game canvas is the panel the base manager falls back to.
        /// </summary>
        protected override BaseCanvas GetDefaultPanel()
        {
            return m_gameCanvasInfo.Canvas;
        }

        public void UpdateUi()
        {
            m_gameCanvas.UpdateUi();
        }

        #region Game events callbacks
        /// <summary>
        /// The canvas is shown before it is told the match started, so its match-start handling
        /// runs on a displayed panel.
        /// </summary>
        public void OnMatchStarted()
        {
            DisplayGameCanvas();
            m_gameCanvas.OnMatchStarted();
        }

        /// <summary>
        /// The score is updated first; then the goal time is stamped into the goal data and the
        /// popup is attempted.
        /// </summary>
        public void OnGoalScored(int scoreTeamA, int scoreTeamB, Gameplay.Helpers.ScoredGoalData scoredGoalData)
        {
            m_gameCanvas.OnGoalScored(scoreTeamA, scoreTeamB);

            // This must come before TryDisplayGoalInfoPopup, because PrepareForDisplay reads the
            // data when the popup opens.
            scoredGoalData.GoalTimeText = m_gameCanvas.GameInfoCanvasPart.GetPeriodElapsedTimeToString();
            // The result is ignored: if the popup is still up from an earlier goal, this goal gets
            // no popup.
            TryDisplayGoalInfoPopup(scoredGoalData);
        }

        /// <summary>
        /// Delegates to the game canvas's info part, which turns the period index into the
        /// displayed elapsed time.
        /// </summary>
        public int GetTotalElapsedDisplayedTime(int currentPeriodIdx)
        {
            return m_gameCanvas.GameInfoCanvasPart.GetTotalElapsedDisplayedTime(currentPeriodIdx);
        }

        public void OnPlayerAdded(Character playerCharacter, int playerId)
        {
            m_gameCanvas.OnPlayerAdded(playerCharacter, playerId);
        }

        public void OnNewGamePeriod(GameManager gameManager)
        {
            m_gameCanvas.OnNewGamePeriod(gameManager);
        }

        public void OnGameIntroEnd()
        {
            m_gameCanvas.OnGameIntroEnd();
        }

        public void OnShootInBoundsPerformed(int shootsTeamA, int shootsTeamB)
        {
            m_gameCanvas.OnShootInBoundsPerformed(shootsTeamA, shootsTeamB);
        }
        #endregion

        #region Game UI Callbacks
        private void DisplayGameCanvas()
        {
            DisplayPanelDefault(m_gameCanvasInfo.Canvas);
        }

        #region End Periods and Game Stats Canvas

        /// <summary>
        /// Hides the stats canvas first, then the period end canvas; each is hidden only if shown,
        /// so calling this with neither up does nothing.
        /// </summary>
        public void HideCurrentEndPeriodCanvas()
        {
            if (m_gameStatsCanvasInfo.Canvas.IsDisplayed)
            {
                HideGameStatsCanvas();
            }
            if (m_periodEndCanvasInfo.Canvas.IsDisplayed)
            {
                HidePeriodEndCanvas();
            }
        }

        public bool TryDisplayPeriodEndCanvas()
        {
            // The panel content is filled before DisplayPanelDefault, so it never appears with
            // stale data.
            if (!m_periodEndCanvasInfo.Canvas.IsDisplayed)
            {
                (m_periodEndCanvasInfo.Canvas as PeriodEndCanvas).PrepareForDisplay();
                DisplayPanelDefault(m_periodEndCanvasInfo.Canvas);

                return true;
            }
            return false;
        }

        public bool HidePeriodEndCanvas()
        {
            if (m_periodEndCanvasInfo.Canvas.IsDisplayed)
            {
                HidePanelDefault(m_periodEndCanvasInfo.Canvas);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The stats canvas is filled from the match's actors manager and match config before it is
        /// displayed.
        /// </summary>
        public bool TryDisplayGameStatsCanvas(GameManager gameManager)
        {
            if (!m_gameStatsCanvasInfo.Canvas.IsDisplayed)
            {
                (m_gameStatsCanvasInfo.Canvas as GameStatsCanvas).PrepareForDisplay(gameManager.GameActorsManager, gameManager.GameMatchConfig);
                DisplayPanelDefault(m_gameStatsCanvasInfo.Canvas);

                return true;
            }
            return false;
        }

        public bool HideGameStatsCanvas()
        {
            if (m_gameStatsCanvasInfo.Canvas.IsDisplayed)
            {
                HidePanelDefault(m_gameStatsCanvasInfo.Canvas);

                return true;
            }

            return false;
        }

        #endregion

        #region Game End Canvas

        /// <summary>
        /// Returns false without refreshing the content if the game end canvas is already up.
        /// </summary>
        public bool TryDisplayGameEndCanvas(LanvaNix.Gameplay.GameManager gameManager)
        {
            if (!m_gameEndCanvasInfo.Canvas.IsDisplayed)
            {
                (m_gameEndCanvasInfo.Canvas as GameEndCanvas).PrepareForDisplay(gameManager);
                DisplayPanelDefault(m_gameEndCanvasInfo.Canvas);

                return true;
            }
            return false;
        }

        public bool HideGameEndCanvas()
        {
            if (m_gameEndCanvasInfo.Canvas.IsDisplayed)
            {
                HidePanelDefault(m_gameEndCanvasInfo.Canvas);

                return true;
            }

            return false;
        }

        #endregion

        #region Fade
        /// <summary>
        /// Calls Display directly instead of DisplayPanelDefault, so the fade skips the default
        /// panel path and has no IsDisplayed guard.
        /// </summary>
        public void DisplayFade()
        {
            m_fadeCanvasInfo.Canvas.Display();
        }

        public void HideFade()
        {
            m_fadeCanvasInfo.Canvas.Hide();
        }
        #endregion

        #region Pause Canvas

        public bool TryDisplayPausePanel()
        {
            if (!m_pauseCanvasInfo.Canvas.IsDisplayed)
            {
                DisplayPauseCanvas();

                return true;
            }
            return false;
        }

        private void DisplayPauseCanvas()
        {
            DisplayPanelDefault(m_pauseCanvasInfo.Canvas);
        }

        /// <summary>
        /// Closes the pause panel through OnPanelBack(false) rather than HidePanelDefault, so it
        /// leaves like a back press.
        /// </summary>
        public bool TryHidePauseCanvas()
        {
            if (m_pauseCanvasInfo.Canvas.IsDisplayed)
            {
                OnPanelBack(false);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resuming is allowed only while the pause canvas is hidden.
        /// </summary>
        public bool CanResumeGame()
        {
            return !m_pauseCanvasInfo.Canvas.IsDisplayed;
        }
        #endregion

        public bool TryDisplayMenuSceneLoadingConfirmation(ConfirmationCanvas.OnButtonClickedDelegate onMenuSceneLoadingValidated,
                                                           ConfirmationCanvas.OnButtonClickedDelegate onMenuSceneLoadingCancelled)
        {
            // Uses the QUIT_GAME_AND_GO_TO_MENU confirmation settings; the two delegates are
            // handed through unchanged.
            return TryDisplayConfirmationPopup(onMenuSceneLoadingValidated, onMenuSceneLoadingCancelled, ConfirmationSettingsId.QUIT_GAME_AND_GO_TO_MENU, false);
        }

        #region Goal Popup

        /// <summary>
        /// Returns false and leaves the current popup untouched if the goal popup is already shown.
        /// </summary>
        public bool TryDisplayGoalInfoPopup(LanvaNix.Gameplay.Helpers.ScoredGoalData scoredGoalData)
        {
            if (!m_goalPopupCanvasInfo.Canvas.IsDisplayed)
            {
                (m_goalPopupCanvasInfo.Canvas as GoalInfoPopup).PrepareForDisplay(scoredGoalData);
                DisplayPanelDefault(m_goalPopupCanvasInfo.Canvas);

                return true;
            }
            return false;
        }

        public bool HideGoalInfoPopup()
        {
            if (m_goalPopupCanvasInfo.Canvas.IsDisplayed)
            {
                HidePanelDefault(m_goalPopupCanvasInfo.Canvas);
                return true;
            }

            return false;
        }

        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// Read through the game canvas, so this also needs Init to have run.
        /// </summary>
        public TouchInputsPart TouchInputsPart
        {
            get { return m_gameCanvas.TouchInputsPart; }
        }
        #endregion
    }
}
