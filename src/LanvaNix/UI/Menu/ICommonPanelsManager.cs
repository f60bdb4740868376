/*
 * Extends the panels manager with shared popups, each described by a BasePanelInfo set in the
 * inspector: playing license purchase, stamina restoration, match replay, confirmation,
 * information and tutorial. Every TryDisplay method follows one pattern. It refuses when the popup
 * is already shown. If the canvas is not loaded yet, it packs its arguments into DisplayParams and
 * calls TryLoadPanel with a ready callback; otherwise it prepares the canvas directly and calls
 * that callback itself. The callback unpacks DisplayParams when present, prepares the canvas, and
 * shows it with DisplayPanelDefault. Confirmation and information popups take their settings from
 * one shared container keyed by enum value.
 */
using LanvaNix.DatabaseManagement;
using LanvaNix.Saves.MatchSaves;
using LanvaNix.UI.Common.CharacterFurniture;
using LanvaNix.UI.Common.Tutorials;
using LanvaNix.UI.InGame.InGameCanvas;
using System;
using UnityCustom.CustomUI;
using UnityCustom.CustomUI.GenericCanvas.Confirmation;
using UnityCustom.CustomUI.PanelLoading;
using UnityCustom.UI;
using UnityCustom.UI.PanelsManagement;
using UnityEngine;
using UnityEngine.Serialization;

namespace LanvaNix.UI.Menu
{
    public abstract class ICommonPanelsManager : IPanelsManager
    {
        /// <summary>
        /// Defines the id of the confirmation settings that will be used. The settings must be defined in the inspector
        /// </summary>
        public enum ConfirmationSettingsId
        {
            /// <summary>
            /// Each value is cast to int and used as a key into m_confirmationSettingsContainer, so
            /// the numbers, not their order, must match the container entries; QUIT_GAME looks up
            /// 1000.
            /// </summary>
            DELETE_SAVED_GAME = 0,

            CONTINUE_ONGOING_MATCH = 10,
            CONTINUE_ONGOING_QUICK_MATCH = 11,

            QUIT_GAME_AND_GO_TO_MENU = 100,
            
            ACTIVATE_VIDEO_SHARING = 200,

            FACEBOOK_INVITE_CONFIRMATION = 300,

            LANGUAGE_CHANGE = 400,

            QUIT_GAME = 1000,
        }

        /// <summary>
        /// Defines the id of the information settings that will be used. The settings must be defined in the inspector
        /// </summary>
        public enum InformationSettingsId
        {
            /// <summary>
            /// These are looked up in the same container as ConfirmationSettingsId, so a number
            /// shared with that enum would select the same settings; 20 is not used there.
            /// </summary>
            MUST_BUY_STICKS = 20,
        }

        #region params

        /// <summary>
        /// This header and the next both attach to the first purchase field, and their order values
        /// draw Common panels above Purchase popups in the inspector.
        /// </summary>
        [Header("Common panels", order = 0)]

        #region purchase popups
        [Header("Purchase popups", order = 1)]
        [SerializeField] protected BasePanelInfo m_playingLicensesPurchasePopup;
        [SerializeField] protected BasePanelInfo m_staminaRestorationPopup;
        #endregion

        #region replay popup

        [Header("Replay popup")]
        [SerializeField] protected BasePanelInfo m_matchReplayPopup;

        #endregion

        #region confirmation popup
        [Header("Confirmation popup")]
        [FormerlySerializedAs("m_confirmationPopup")]
        [SerializeField] private BasePanelInfo m_confirmationPopupInfo;
        [SerializeField] private BasePanelInfo m_informationPopupInfo;
        #endregion
        #region tutorial
        [Header("Tutorial")]
        [SerializeField] private BasePanelInfo m_tutorialPanel;
        #endregion

        #region confirmation settings container

        [Header("Confirmation settings")]
        [SerializeField] protected ConfirmationCanvasSettingsContainer m_confirmationSettingsContainer;

        #endregion
        #endregion
        #region init

        public override void Init()
        {
            // Base initialization runs before any popup canvas is initialized with m_uiCamera.
            base.Init();

            #region purchase popups init
            // Only canvases already present are initialized here; a null canvas is skipped and its
            // TryDisplay method loads it on demand. The match replay, information and tutorial
            // canvases are not touched here.
            if (m_playingLicensesPurchasePopup.Canvas != null)
            {
                m_playingLicensesPurchasePopup.Canvas.Init(m_uiCamera, true);
            }
            if (m_staminaRestorationPopup.Canvas != null)
            {
                m_staminaRestorationPopup.Canvas.Init(m_uiCamera, true);
            }
            #endregion

            #region confirmation popup init
            if (m_confirmationPopupInfo.Canvas != null)
            {
                m_confirmationPopupInfo.Canvas.Init(m_uiCamera, true);
            }

            #endregion
        }
        #endregion

        #region playing license popup display

        /// <summary>
        /// Returns false only when the popup is already displayed. Otherwise it returns true, which
        /// means a display was requested, since the outcome of TryLoadPanel is not checked.
        /// </summary>
        public bool TryDisplayPlayingLicensePurchasePopup
        (
            CharacterRuntimeData characterRuntimeData,
            Action<bool> onPurchaseComplete
        )
        {
            if(m_playingLicensesPurchasePopup.Canvas != null && m_playingLicensesPurchasePopup.Canvas.IsDisplayed)
            {
                return false;
            }

            if (m_playingLicensesPurchasePopup.Canvas == null)
            {
                // Stored for the ready callback, which casts index 0 to CharacterRuntimeData and
                // index 1 to Action<bool>, so this order must match.
                object[] displayPopupParams = new object[]
                {
                    characterRuntimeData,
                    onPurchaseComplete,
                };

                m_playingLicensesPurchasePopup.DisplayParams = displayPopupParams;

                TryLoadPanel(m_playingLicensesPurchasePopup, OnPlayingLicensePurchasePopupReadyToDisplay);
            }
            else
            {
                // Cleared so the ready callback, called directly below, does not prepare the
                // canvas a second time with arguments left from an earlier load.
                m_playingLicensesPurchasePopup.DisplayParams = null;

                // The assigned canvas must be a PlayingLicensePurchaseCanvas; any other type makes
                // the as cast yield null and the next call throw.
                PlayingLicensePurchaseCanvas panel = m_playingLicensesPurchasePopup.Canvas as PlayingLicensePurchaseCanvas;
                panel.PrepareToDisplay(characterRuntimeData, onPurchaseComplete);

                OnPlayingLicensePurchasePopupReadyToDisplay(m_playingLicensesPurchasePopup);
            }

            return true;
        }

        /// <summary>
        /// Reached from the loader once the canvas exists, or directly from the TryDisplay method;
        /// the null check tells the two apart. The arguments stay in DisplayParams after use until
        /// the next direct display clears them.
        /// </summary>
        private void OnPlayingLicensePurchasePopupReadyToDisplay(BasePanelInfo panelInfo)
        {
            if(panelInfo.DisplayParams != null)
            {
                object[] displayParams = (object[])m_playingLicensesPurchasePopup.DisplayParams;

                PlayingLicensePurchaseCanvas panel = m_playingLicensesPurchasePopup.Canvas as PlayingLicensePurchaseCanvas;
                panel.PrepareToDisplay
                (
                    (CharacterRuntimeData)displayParams[0], 
                    (Action<bool>)displayParams[1]
                );
            }

            DisplayPanelDefault(m_playingLicensesPurchasePopup.Canvas);
        }

        /// <summary>
        /// Returns true only when it hid a displayed popup; a popup that is unloaded or already
        /// hidden gives false.
        /// </summary>
        public bool TryClosePlayingLicensesPurchasePopup()
        {
            if (m_playingLicensesPurchasePopup.Canvas != null && m_playingLicensesPurchasePopup.Canvas.IsDisplayed)
            {
                HidePanelDefault(m_playingLicensesPurchasePopup.Canvas);
                return true;
            }

            return false;
        }

        #endregion
        #region stamina restoration popup display

        /// <summary>
        /// Same flow as the license purchase popup, with a StaminaRestorationCanvas and the same
        /// two arguments in the same order.
        /// </summary>
        public bool TryDisplayStaminaRestorationPopup
        (
            CharacterRuntimeData characterRuntimeData,
            Action<bool> onPurchaseComplete
        )
        {
            if (m_staminaRestorationPopup.Canvas != null && m_staminaRestorationPopup.Canvas.IsDisplayed)
            {
                return false;
            }

            if (m_staminaRestorationPopup.Canvas == null)
            {
                object[] displayPopupParams = new object[]
                {
                    characterRuntimeData,
                    onPurchaseComplete,
                };

                m_staminaRestorationPopup.DisplayParams = displayPopupParams;

                TryLoadPanel(m_staminaRestorationPopup, OnStaminaRestorationPopupReadyToDisplay);
            }
            else
            {
                m_staminaRestorationPopup.DisplayParams = null;

                StaminaRestorationCanvas panel = m_staminaRestorationPopup.Canvas as StaminaRestorationCanvas;
                panel.PrepareToDisplay(characterRuntimeData, onPurchaseComplete);

                OnStaminaRestorationPopupReadyToDisplay(m_staminaRestorationPopup);
            }

            return true;
        }

        /// <summary>
        /// Unpacks the arguments stored by TryDisplayStaminaRestorationPopup only when the canvas
        /// was just loaded, then shows it in either case.
        /// </summary>
        private void OnStaminaRestorationPopupReadyToDisplay(BasePanelInfo panelInfo)
        {
            if (panelInfo.DisplayParams != null)
            {
                object[] displayParams = (object[])m_staminaRestorationPopup.DisplayParams;

                StaminaRestorationCanvas panel = m_staminaRestorationPopup.Canvas as StaminaRestorationCanvas;
                panel.PrepareToDisplay
                (
                    (CharacterRuntimeData)displayParams[0],
                    (Action<bool>)displayParams[1]
                );
            }

            DisplayPanelDefault(m_staminaRestorationPopup.Canvas);
        }

        /// <summary>
        /// True only when a displayed stamina popup was hidden.
        /// </summary>
        public bool TryCloseStaminaRestorationPopup()
        {
            if (m_staminaRestorationPopup.Canvas != null && m_staminaRestorationPopup.Canvas.IsDisplayed)
            {
                HidePanelDefault(m_staminaRestorationPopup.Canvas);
                return true;
            }

            return false;
        }

        #endregion

        #region match replay popup display

        /// <summary>
        /// Unlike the purchase popups, the direct branch leaves DisplayParams as it is; the ready
        /// callback clears them after use, so they are already null here.
        /// </summary>
        public bool TryDisplayMatchReplayPopup
        (
            MatchDataSaveObject matchToReplay,
            int gameModeId,
            Action onCancelClicked
        )
        {
            if (m_matchReplayPopup.Canvas != null && m_matchReplayPopup.Canvas.IsDisplayed)
            {
                return false;
            }

            if (m_matchReplayPopup.Canvas == null)
            {
                // gameModeId is boxed here and unboxed with (int) in the callback, so the element
                // order (save, mode id, cancel action) must stay in step with those casts.
                object[] displayPopupParams = new object[]
                {
                    matchToReplay,
                    gameModeId,
                    onCancelClicked,
                };

                m_matchReplayPopup.DisplayParams = displayPopupParams;

                TryLoadPanel(m_matchReplayPopup, OnMatchReplayPopupReadyToDisplay);
            }
            else
            {
                ReplayMatchCanvas panel = m_matchReplayPopup.Canvas as ReplayMatchCanvas;
                panel.PrepareToDisplay
                (
                    matchToReplay,
                    gameModeId,
                    onCancelClicked
                );

                OnMatchReplayPopupReadyToDisplay(m_matchReplayPopup);
            }

            return true;
        }

        private void OnMatchReplayPopupReadyToDisplay(BasePanelInfo panelInfo)
        {
            // Checks the field rather than the panelInfo argument; arguments are present only
            // after a load.
            if (m_matchReplayPopup.DisplayParams != null)
            {
                object[] displayParams = (object[])m_matchReplayPopup.DisplayParams;

                ReplayMatchCanvas panel = m_matchReplayPopup.Canvas as ReplayMatchCanvas;
                panel.PrepareToDisplay
                (
                    (MatchDataSaveObject)displayParams[0],
                    (int)displayParams[1],
                    (Action)displayParams[2]
                );

                // Cleared after use, so a later display of the loaded canvas skips this block.
                m_matchReplayPopup.DisplayParams = null;
            }

            DisplayPanelDefault(m_matchReplayPopup.Canvas);
        }

        #endregion
        #region confirmation popup display
        /// <summary>
        /// Displays the confirmation popup with the given settings if possible.
        /// </summary>
        /// <param name="onValidate">The function to execute when the validation button is clicked</param>
        /// <param name="onCancel">The function to execute when the cancel button is clicked</param>
        /// <param name="settingsId">Id of the settings that must be used to prepare the confirmation popup (they must be defined in the inspector)</param>
        /// <param name="canBeClosed">True if the popup can also be closed by clicking outside of the confirmation popup content (validation and cancel functions are used in this case)</param>
        /// <returns></returns>
        public bool TryDisplayConfirmationPopup
        (
            ConfirmationCanvas.OnButtonClickedDelegate onValidate,
            ConfirmationCanvas.OnButtonClickedDelegate onCancel,
            ConfirmationSettingsId settingsId,
            bool canBeClosed = false
        )
        {
            // While the popup is shown the request is refused: the caller gets false and its
            // delegates are not used.
            if (m_confirmationPopupInfo.Canvas != null && m_confirmationPopupInfo.Canvas.IsDisplayed)
            {
                return false;
            }

            if (m_confirmationPopupInfo.Canvas == null)
            {
                // The settings are looked up now, at request time, so the callback receives the
                // ConfirmationCanvasSettings object itself. The order validate, cancel, settings,
                // canBeClosed matches the casts in OnConfirmationPanelReadyToDisplay.
                object[] displayPopupParams = new object[]
                {
                    onValidate,
                    onCancel,
                    m_confirmationSettingsContainer.GetConfirmationCanvasSettings((int)settingsId),
                    canBeClosed,
                };
                m_confirmationPopupInfo.DisplayParams = displayPopupParams;

                TryLoadPanel(m_confirmationPopupInfo, OnConfirmationPanelReadyToDisplay);
            }
            else
            {
                // Cleared so the direct call below does not prepare the canvas again from older
                // arguments.
                m_confirmationPopupInfo.DisplayParams = null;

                ConfirmationCanvas panel = m_confirmationPopupInfo.Canvas as ConfirmationCanvas;
                panel.PrepareToDisplay
                (
                    onValidate,
                    onCancel,
                    m_confirmationSettingsContainer.GetConfirmationCanvasSettings((int)settingsId),
                    canBeClosed
                );

                OnConfirmationPanelReadyToDisplay(m_confirmationPopupInfo);
            }

            return true;
        }

        /// <summary>
        /// Prepares from DisplayParams only after a load, then shows the canvas either way.
        /// </summary>
        private void OnConfirmationPanelReadyToDisplay(BasePanelInfo panelInfo)
        {
            if(panelInfo.DisplayParams != null)
            {
                object[] displayParams = (object[])m_confirmationPopupInfo.DisplayParams;

                ConfirmationCanvas panel = m_confirmationPopupInfo.Canvas as ConfirmationCanvas;
                panel.PrepareToDisplay
                (
                    (ConfirmationCanvas.OnButtonClickedDelegate)displayParams[0],
                    (ConfirmationCanvas.OnButtonClickedDelegate)displayParams[1],
                    (ConfirmationCanvasSettings)displayParams[2],
                    (bool)displayParams[3]
                );
            }

            DisplayPanelDefault(m_confirmationPopupInfo.Canvas);
        }
        #endregion

        #region information popup display

        /// <summary>
        /// Also uses a ConfirmationCanvas with the same four arguments. The InformationSettingsId
        /// value is cast to int and looked up in the confirmation settings container; for example,
        /// MUST_BUY_STICKS gives key 20.
        /// </summary>
        public bool TryDisplayInformationPopup
        (
            ConfirmationCanvas.OnButtonClickedDelegate onValidate,
            ConfirmationCanvas.OnButtonClickedDelegate onCancel,
            InformationSettingsId settingsId,
            bool canBeClosed = false
        )
        {
            if (m_informationPopupInfo.Canvas != null && m_informationPopupInfo.Canvas.IsDisplayed)
            {
                return false;
            }

            if (m_informationPopupInfo.Canvas == null)
            {
                object[] displayPopupParams = new object[]
                {
                    onValidate,
                    onCancel,
                    m_confirmationSettingsContainer.GetConfirmationCanvasSettings((int)settingsId),
                    canBeClosed,
                };
                m_informationPopupInfo.DisplayParams = displayPopupParams;

                TryLoadPanel(m_informationPopupInfo, OnInformationPanelReadyToDisplay);
            }
            else
            {
                m_informationPopupInfo.DisplayParams = null;

                ConfirmationCanvas panel = m_informationPopupInfo.Canvas as ConfirmationCanvas;
                panel.PrepareToDisplay
                (
                    onValidate,
                    onCancel,
                    m_confirmationSettingsContainer.GetConfirmationCanvasSettings((int)settingsId),
                    canBeClosed
                );

                OnInformationPanelReadyToDisplay(m_informationPopupInfo);
            }

            return true;
        }

        private void OnInformationPanelReadyToDisplay(BasePanelInfo panelInfo)
        {
            // Unlike the confirmation callback, this checks the field itself. Arguments are kept
            // after use and cleared by the next direct display.
            if (m_informationPopupInfo.DisplayParams != null)
            {
                object[] displayParams = (object[])m_informationPopupInfo.DisplayParams;

                ConfirmationCanvas panel = m_informationPopupInfo.Canvas as ConfirmationCanvas;
                panel.PrepareToDisplay
                (
                    (ConfirmationCanvas.OnButtonClickedDelegate)displayParams[0],
                    (ConfirmationCanvas.OnButtonClickedDelegate)displayParams[1],
                    (ConfirmationCanvasSettings)displayParams[2],
                    (bool)displayParams[3]
                );
            }

            DisplayPanelDefault(m_informationPopupInfo.Canvas);
        }
        #endregion

        #region tutorial panel display
        /// <summary>
        /// Takes no arguments, so nothing is stored in DisplayParams in either branch.
        /// </summary>
        public bool TryDisplayTutorialPanel()
        {
            if (m_tutorialPanel.Canvas != null && m_tutorialPanel.Canvas.IsDisplayed)
            {
                return false;
            }

            if (m_tutorialPanel.Canvas == null)
            {
                TryLoadPanel(m_tutorialPanel, OnTutorialPanelReadyToDisplay);
            }
            else
            {
                OnTutorialPanelReadyToDisplay(m_tutorialPanel);
            }

            return true;
        }

        /// <summary>
        /// Always resets the tutorial to its first page before showing it, so a reopened tutorial
        /// starts over. The canvas must be a TutorialPanel, or the cast yields null and the next
        /// call throws.
        /// </summary>
        private void OnTutorialPanelReadyToDisplay(BasePanelInfo panelInfo)
        {
            TutorialPanel panel = m_tutorialPanel.Canvas as TutorialPanel;
            panel.PrepareForDisplay();

            DisplayPanelDefault(m_tutorialPanel.Canvas);
        }
        #endregion
    }
}
