/*
 * Options menu panel that shows the local player's saved options in toggle groups and sends
 * changes on to the base class handlers, analytics, localization and social login. OnDisplay reads
 * the options save object and turns video sharing off if the device can't record. It then sets
 * each toggle group and the Google and Facebook buttons from the save and login status, saves, and
 * sends an analytics event. The quality picked while the panel is open is kept in
 * m_newQualitySettingsIdx and passed to OnQualityChanged when the panel hides. A language change
 * waits for a confirmation popup, and social login and logout report back through callbacks that
 * play sounds and reset button state on failure.
 */
using UnityCustom.CustomAnalytics;
using UnityCustom.CustomUI;
using UnityCustom.Localization;
using UnityCustom.Saves;
using UnityCustom.Sounds.UISounds;
using UnityCustom.Social.SocialNetworks;
using UnityCustom.Social.VideoSharing;
using LanvaNix.MenuManagement;
using UnityEngine.UI;
using UnityEngine;
using System;

namespace LanvaNix.UI.Menu.MenuPanels 
{
    public class OptionsPanel : BaseOptionsCanvas 
    {
    #region Fields
        [Header("Options UI")]
        [SerializeField] private CustomToggleGroup m_musicMuteToggleGroup = null;
        [SerializeField] private CustomToggleGroup m_soundMuteToggleGroup = null;
        [SerializeField] private CustomToggleGroup m_graphicQualityToggleGroup = null;
        [SerializeField] private CustomToggleGroup m_videoSharingToggleGroup = null;
        [SerializeField] private CustomToggleGroup m_languageToggleGroup = null;

        /// <summary>
        /// State indices on the Google and Facebook CustomToggleButtons; connect defaults to 1 and
        /// disconnect to 0 unless set in the inspector, and OnDisplay shows the disconnect state
        /// for a network that is logged in.
        /// </summary>
        [Header("Social networks")]
        [SerializeField] private int m_connectNetworkButtonStateIdx = 1;
        [SerializeField] private int m_disconnectNetworkButtonStateIdx;
        [SerializeField] private CustomToggleButton m_googleConnectButton = null;
        [SerializeField] private CustomToggleButton m_facebookConnectButton = null;

        /// <summary>
        /// Optional debug toggle; OnDisplay hides it whenever it is assigned.
        /// </summary>
        [Header("Sports Debug")]
        [SerializeField] private Toggle m_shortGamesButton = null;

        /// <summary>
        /// Quality index pending while the panel is open: seeded from the save in OnDisplay,
        /// changed by OnQualityChangedValue and applied in OnHide.
        /// </summary>
        [NonSerialized] private int m_newQualitySettingsIdx;
        /// <summary>
        /// Set on the first OnDisplay and not cleared in this class, so OnHide applies no quality
        /// if the panel is hidden before it was ever displayed.
        /// </summary>
        [NonSerialized] private bool m_wasDisplayed;
    #endregion

    #region Methods

    #region UI
        /// <summary>
        /// Rebuilds every control from the saved options on each display, so values changed
        /// elsewhere are picked up; a muted flag maps to the off index, an unmuted one to the on
        /// index.
        /// </summary>
        protected override void OnDisplay(int displayType) 
        {
            base.OnDisplay(displayType);

            GameOptionsSaveObject gameOptionsSave = Singleton<IGameSavesManager>.Instance.GetLocalPlayerGameOptionsSaveObject();
            m_musicMuteToggleGroup.Init(gameOptionsSave.IsMusicMute ? m_offToggleStateIdx : m_onToggleStateIdx);
            m_soundMuteToggleGroup.Init(gameOptionsSave.IsSoundFxMute ? m_offToggleStateIdx : m_onToggleStateIdx);

            // The stored quality id becomes a toggle index, and the same index becomes the pending
            // value, so hiding without touching the quality control reapplies the saved setting.
            m_newQualitySettingsIdx = GetQualityIdx(gameOptionsSave.QualitySettingsId);
            m_graphicQualityToggleGroup.Init(m_newQualitySettingsIdx);

            // When the save says sharing is on but recording isn't supported, the saved flag is
            // switched off first so the toggle below is built in the off state.
            if (gameOptionsSave.UseVideoSharing && !Singleton<GlobalManager>.Instance.VideoSharingManager.IsRecordingSupported())
            {
                gameOptionsSave.TryChangeVideoSharingUse(false);
            }
            m_videoSharingToggleGroup.Init(gameOptionsSave.UseVideoSharing ? m_onToggleStateIdx : m_offToggleStateIdx);

            LocalizationManager localizationManager = Singleton<LocalizationManager>.Instance;
            // The saved language is mapped to a toggle index by the localization manager;
            // OnLanguageChangedCancelled uses the same mapping to restore it.
            m_languageToggleGroup.Init(localizationManager.GetLanguageIdx(gameOptionsSave.LocalizationLanguage));

            SportsSocialNetworksManager socialNetworksManager = Singleton<GlobalManager>.Instance.SocialNetworksManager;
            bool isLoggedGoogle = socialNetworksManager.IsLoggedWithGoogle();
            m_googleConnectButton.SetState(isLoggedGoogle ? m_disconnectNetworkButtonStateIdx : m_connectNetworkButtonStateIdx);
            m_facebookConnectButton.SetState(socialNetworksManager.IsLoggedWithFacebook() ? m_disconnectNetworkButtonStateIdx : m_connectNetworkButtonStateIdx);

            if (!m_wasDisplayed)
            {
                m_wasDisplayed = true;
            }

            if (m_shortGamesButton != null)
            {
                m_shortGamesButton.gameObject.SetActive(false);
            }

            // Persists the options object, including a video sharing flag that may have been
            // turned off above.
            gameOptionsSave.TrySaveDataToMainSaver(null);

            AnalyticsManager.SendEvent("OptionsScreen");
        }

        protected override void OnHide(int hideType)
        {
            base.OnHide(hideType);

            // Quality is applied once on hide rather than on each toggle click.
            if (m_wasDisplayed)
            {
                OnQualityChanged(m_newQualitySettingsIdx);
            }
        }

        /// <summary>
        /// Toggle group callback that only records the choice and plays a click; OnHide applies it.
        /// </summary>
        public void OnQualityChangedValue(int qualityIdx)
        {
            m_newQualitySettingsIdx = qualityIdx;
            UISoundPlayer.PlayClickSoundOk();
        }   

        /// <summary>
        /// The ok sound plays when the menu manager accepts the back navigation, the error sound
        /// when it refuses.
        /// </summary>
        public void OnBackClicked() 
        {
            if (Singleton<MenuSceneManager>.Instance.OnPanelBack()) 
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else 
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        /// <summary>
        /// Same sound pattern as OnBackClicked, driven by whether the home panel could be shown.
        /// </summary>
        public void OnHomeClicked() 
        {
            if (Singleton<MenuSceneManager>.Instance.TryDisplayHomePanel()) 
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        /// <summary>
        /// The ok sound plays before the request, whatever TryDisplayTutorial returns.
        /// </summary>
        public void OnPlayTutorialClicked()
        {
            UISoundPlayer.PlayClickSoundOk();
            Singleton<GlobalManager>.Instance.TryDisplayTutorial();
        }
    #endregion

    #region Audio
        /// <summary>
        /// The base handler handles the new state; here the off index counts as muted and is
        /// reported to analytics.
        /// </summary>
        public override void OnMusicMuteStateChanged(int newMuteStateIdx)
        {
            base.OnMusicMuteStateChanged(newMuteStateIdx);

            bool isMusicMute = newMuteStateIdx == m_offToggleStateIdx;
            AnalyticsManager.OnMusicMute(isMusicMute);
        }

        /// <summary>
        /// Same as the music handler: the off index means muted for the analytics call.
        /// </summary>
        public override void OnSoundFxMuteStateChanged(int newMuteStateIdx)
        {
            base.OnSoundFxMuteStateChanged(newMuteStateIdx);

            bool isSoundMute = newMuteStateIdx == m_offToggleStateIdx;
            AnalyticsManager.OnSoundFxMute(isSoundMute);
        }
    #endregion

    #region Language
        /// <summary>
        /// The language is not changed here; a confirmation popup is opened whose callbacks finish
        /// or undo the change, and the error sound plays if the popup can't be shown.
        /// </summary>
        public override void OnLanguageStateChanged(int newLanguageIdx)
        {
            MenuUiManager menuUiManager = Singleton<GlobalManager>.Instance.MenuSceneManager.UiManager;
            bool wasConfirmationCanvasDisplayed = menuUiManager.TryDisplayConfirmationPopup(OnLanguageChangedConfirmed, OnLanguageChangedCancelled, ICommonPanelsManager.ConfirmationSettingsId.LANGUAGE_CHANGE, true);
            if (wasConfirmationCanvasDisplayed) 
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        /// <summary>
        /// Reads the new language from the toggle group's active state, which already holds the
        /// user's pick, stores it in the save, switches localization, then reloads the menu scene.
        /// </summary>
        private void OnLanguageChangedConfirmed()
        {
            UISoundPlayer.PlayClickSoundOk();

            IGameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance;
            GameOptionsSaveObject gameOptionsSave = gameSavesManager.GetLocalPlayerGameOptionsSaveObject();

            LocalizationManager localizationManager = Singleton<LocalizationManager>.Instance;
            SystemLanguage newLanguage = localizationManager.GetLanguageFromIdx(m_languageToggleGroup.ActiveState);
 
            gameOptionsSave.UpdateLanguage(newLanguage);
            localizationManager.ChangeLanguage(newLanguage);
            Singleton<GlobalManager>.Instance.LoadMenuScene();
        }

        /// <summary>
        /// Only the confirm path calls UpdateLanguage, so the save still holds the old language and
        /// the toggle is moved back to its index.
        /// </summary>
        private void OnLanguageChangedCancelled()
        {
            UISoundPlayer.PlayClickSoundOk();

            IGameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance;
            GameOptionsSaveObject gameOptionsSave = gameSavesManager.GetLocalPlayerGameOptionsSaveObject();

            LocalizationManager localizationManager = Singleton<LocalizationManager>.Instance;
            m_languageToggleGroup.TryChangeState(localizationManager.GetLanguageIdx(gameOptionsSave.LocalizationLanguage), false);
        }
    #endregion

    #region Video sharing
        /// <summary>
        /// Does nothing when no InGameVideoSharingManager instance exists. Turning sharing on where
        /// recording isn't supported puts the toggle back to off with the error sound; any other
        /// choice is saved through the saves manager.
        /// </summary>
        public override void OnVideoSharingStateChanged(int newVideoSharingUseStateIdx)
        {
            InGameVideoSharingManager inGameVideoSharingManager = Singleton<InGameVideoSharingManager>.Instance;
            if (inGameVideoSharingManager != null)
            {
                IGameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance;
                bool useVideoSharings = newVideoSharingUseStateIdx == m_onToggleStateIdx;
                if (useVideoSharings && !inGameVideoSharingManager.IsRecordingSupported())
                {
                    m_videoSharingToggleGroup.TryChangeState(m_offToggleStateIdx, false);
                    UISoundPlayer.PlayClickSoundError();
                }
                else
                {
                    gameSavesManager.UseVideoSharing(useVideoSharings);
                    UISoundPlayer.PlayClickSoundOk();
                }
            }
        }
    #endregion

    #region Facebook
        /// <summary>
        /// newStateIdx is the button state after the click; when it equals the disconnect index a
        /// login is requested, and if the request starts a loading popup stays up until
        /// OnFacebookLoggedIn hides it. Any other state requests a logout.
        /// </summary>
        public void OnFacebookConnectClicked(int newStateIdx)
        {
            GlobalManager globalManager = Singleton<GlobalManager>.Instance;
            if (newStateIdx == m_disconnectNetworkButtonStateIdx)
            {
                //On connect clicked
                if (globalManager.TryLoginFacebook(OnFacebookLoggedIn))
                {
                    globalManager.TryDisplayLoadingPopup();

                    UISoundPlayer.PlayClickSoundOk();
                }
            }
            else
            {
                //On disconnect clicked
                globalManager.TryLogoutFacebook(OnFacebookLoggedOut);
            }
        }

        /// <summary>
        /// Hides the loading popup before looking at the result; on failure the button is set to
        /// the disconnect state index.
        /// </summary>
        private void OnFacebookLoggedIn(bool success, object data)
        {
            Singleton<GlobalManager>.Instance.TryHideLoadingPopup();
            if (success)
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();

                m_facebookConnectButton.SetState(m_disconnectNetworkButtonStateIdx);
            }
        }

        /// <summary>
        /// Logout result; on failure the button is set to the connect state index.
        /// </summary>
        private void OnFacebookLoggedOut(bool success, object data)
        {
            if (success)
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();

                m_facebookConnectButton.SetState(m_connectNetworkButtonStateIdx);
            }
        }
    #endregion

    #region Google
        /// <summary>
        /// Same flow as OnFacebookConnectClicked, using the Google Play Games login and logout
        /// calls.
        /// </summary>
        public void OnGoogleConnectClicked(int newStateIdx)
        {
            GlobalManager globalManager = Singleton<GlobalManager>.Instance;
            if (newStateIdx == m_disconnectNetworkButtonStateIdx)
            {
                //On connect clicked
                if (globalManager.TryLoginGooglePlayGames(OnGooleLoggedIn))
                {
                    globalManager.TryDisplayLoadingPopup();

                    UISoundPlayer.PlayClickSoundOk();
                }
            }
            else
            {
                //On disconnect clicked
                globalManager.TryLogoutGooglePlayGames(OnGooleLoggedOut);
            }
        }

        /// <summary>
        /// Mirrors OnFacebookLoggedIn for the Google button.
        /// </summary>
        private void OnGooleLoggedIn(bool success, object data)
        {
            Singleton<GlobalManager>.Instance.TryHideLoadingPopup();
            if (success)
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();

                m_googleConnectButton.SetState(m_disconnectNetworkButtonStateIdx);
            }
        }

        /// <summary>
        /// Mirrors OnFacebookLoggedOut for the Google button.
        /// </summary>
        private void OnGooleLoggedOut(bool success, object data)
        {
            if (success)
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();

                m_googleConnectButton.SetState(m_connectNetworkButtonStateIdx);
            }
        }
    #endregion
    #endregion
    }
}
