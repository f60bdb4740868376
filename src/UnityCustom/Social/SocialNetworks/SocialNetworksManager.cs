using System;
using UnityCustom.Social.SocialNetworks.FacebookNetwork;
using UnityCustom.Social.SocialNetworks.GameCenterNetwork;
using UnityCustom.Social.SocialNetworks.GooglePlayGamesNetwork;
using UnityCustom.Social.SocialNetworks.NetworkSettings;
using UnityEngine;

namespace UnityCustom.Social.SocialNetworks
{

    /// <summary>
    /// Manage all social networks. 
    /// </summary>
    public class SocialNetworksManager : Singleton<SocialNetworksManager>
    {
        /// <summary>
        /// Central entry point. Network managers are built lazily the first time any of their
        /// getters is used.
        /// </summary>
        [Header("social network settings")]
        [SerializeField]
        private ISocialNetworkSettings[] m_socialNetworkSettings = null;    //!< Array containing all social network settings.

        [NonSerialized]
        private FacebookNetworkManager m_facebookNetworkManager = null;     //!< Facebook Network manager

        [NonSerialized]
        private GooglePlayGamesNetworkManager m_gpgsNetworkManager = null;  //!< Google play services Network manager

        [NonSerialized]
        private GameCenterNetworkManager m_gamecenterNetworkManager = null; //!< GameCenter Network manager

        [NonSerialized]
        private bool m_wasInit = false;  //!< Flag set if Init was called.

        /// <summary>
        /// Unity callback on application pause or resume.
        /// </summary>
        /// <param name="pauseStatus">True if the application gets paused.</param>
        void OnApplicationPause(bool pauseStatus)
        {
            if (m_facebookNetworkManager != null)
            {
                m_facebookNetworkManager.OnApplicationPause(pauseStatus);
            }
        }

        /// <summary>
        /// Initialize (or not) the social network users want to use
        /// </summary>
        public void Init()
        {
            if (m_wasInit)
            {
                return;
            }

            // Walks the array backwards. Only the first manager built for each type is kept, so
            // the last enabled entry of a type in the array wins.
            for (int i = m_socialNetworkSettings.Length - 1; i > -1; i--)
            {
                if (!m_socialNetworkSettings[i].UseNetwork())
                {
                    continue;
                }

                switch (m_socialNetworkSettings[i].GetNetworkType())
                {
                    case SocialNetworkType.FACEBOOK:
                        {
                            if (m_facebookNetworkManager == null)
                            {
                                m_facebookNetworkManager = new FacebookNetworkManager(this, m_socialNetworkSettings[i]);
                            }
                        }
                        break;

                    case SocialNetworkType.GOOGLE_PLAY_GAMES:
                        {
                            if (m_gpgsNetworkManager == null)
                            {
                                m_gpgsNetworkManager = new GooglePlayGamesNetworkManager(this, m_socialNetworkSettings[i]);
                            }
                        }
                        break;

                    case SocialNetworkType.GAME_CENTER:
                        {
                            if (m_gamecenterNetworkManager == null)
                            {
                                m_gamecenterNetworkManager = new GameCenterNetworkManager(this, m_socialNetworkSettings[i]);
                            }
                        }
                        break;
                }
            }

            // All managers are built before any Init runs, so a network's init callback can
            // already see the other managers.
            if (m_facebookNetworkManager != null)
            {
                m_facebookNetworkManager.Init(OnFacebookInit);
            }

            if (m_gpgsNetworkManager != null)
            {
                m_gpgsNetworkManager.Init(OnGooglePlayGamesInit);
            }

            if (m_gamecenterNetworkManager != null)
            {
                m_gamecenterNetworkManager.Init(OnGameCenterInit);
            }

            // The flag is set only at the end. The getters call Init while it is false, so Init
            // must not use those getters or it will re-enter itself.
            m_wasInit = true;
        }

        /// <summary>
        /// Check if the given network type was setup to be used.
        /// </summary>
        /// <param name="socialNetwork">Network type to check</param>
        public bool IsNetworkUsed(SocialNetworkType socialNetwork)
        {
            // Returns true if any entry for the type is enabled, like Init, so a disabled duplicate
            // does not hide an enabled one.
            for (int i = m_socialNetworkSettings.Length - 1; i > -1; i--)
            {
                if (m_socialNetworkSettings[i].GetNetworkType() == socialNetwork && m_socialNetworkSettings[i].UseNetwork())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>       
        /// Allows to login the user in Facebook.
        /// </summary>
        public bool TryLoginFacebook(Action<bool, object> callback, object data)
        {
            // The Facebook Network Manager is not initialised or the user is already logged with Facebook
            if (FacebookNetworkManager == null || IsLoggedWithFacebook())
            {
                if (callback != null)
                {
                    callback(false, null);
                }
                return false;
            }
            else // Login with facebook
            {
                FacebookNetworkManager.Login(callback, data);
            }
            return true;
        }

        /// <summary>
        /// Allows to logout the user in Facebook.
        /// </summary>
        public bool TryLogoutFacebook(Action<bool, object> callback, object data)
        {
            // The Facebook Network Manager is not initialised or the user is not logged with Facebook
            if (FacebookNetworkManager == null || !IsLoggedWithFacebook())
            {
                if (callback != null)
                {
                    callback(false, null);
                }
                return false;
            }
            else // Logout from facebook
            {
                FacebookNetworkManager.Logout(callback, data);
            }
            return true;
        }

        /// <summary>
        /// Check if the user is logged in Facebook.
        /// </summary>
        public bool IsLoggedWithFacebook()
        {
            if (FacebookNetworkManager != null)
            {
                return FacebookNetworkManager.IsLoggedIn();
            }

            return false;
        }

        /// <summary>
        /// Called on Facebook init end
        /// </summary>
        protected virtual void OnFacebookInit(bool success, object data)
        {
        }


        /// <summary>
        /// Called on Facebook login success.
        /// </summary>
        /// <param name="callback">The callback to be called on Facebook login.</param>
        /// <param name="register">True if the callback shall be registered.</param>
        public void TryRegisterOnFacebookLoginSuccess(Action<string, string> callback, bool register)
        {
            if (FacebookNetworkManager != null)
            {
                if (register)
                {
                    FacebookNetworkManager.OnFacebookLoginSuccess += callback;
                }
                else
                {
                    FacebookNetworkManager.OnFacebookLoginSuccess -= callback;
                }
            }
        }

        /// <summary>
        /// Called when we recived App Invite validation for invited friends.
        /// </summary>
        /// <param name="callback">The callback to be called with the count of validated app invites.</param>
        /// <param name="register">True if the callback shall be registered.</param>
        public void TryRegisterOnAppValitedEvent(Action<int> callback, bool register)
        {
            if (FacebookNetworkManager != null)
            {
                if (register)
                {
                    FacebookNetworkManager.OnAppInvitesValidated += callback;
                }
                else
                {
                    FacebookNetworkManager.OnAppInvitesValidated -= callback;
                }
            }

        }

        /// <summary>
        /// Getter on FacebookNetworkManager
        /// </summary>
        public FacebookNetworkManager FacebookNetworkManager
        {
            // Using this getter triggers Init, which builds and starts every enabled network, not
            // only Facebook.
            get
            {
                // The network has not been built and initialized, we do it.
                if (!m_wasInit)
                {
                    Init();
                }

                return m_facebookNetworkManager;
            }
        }

        /// <summary>       
        /// Allows to login the user in google play games.
        /// </summary>
        public bool TryLoginGooglePlayGames(Action<bool, object> callBack, object data)
        {
            // The Google play games Network Manager is not initialized or the user is already logged with Google play games
            if (GooglePlayGamesNetworkManager == null || IsLoggedWithGoogle())
            {
                if (callBack != null)
                {
                    callBack(false, null);
                }
                return false;
            }
            else // Login with Google play games
            {
                GooglePlayGamesNetworkManager.Login(callBack, data);
            }

            return true;
        }

        /// <summary>
        /// Allows to logout the user in Google play games.
        /// </summary>
        public bool TryLogoutGooglePlayGames(Action<bool, object> callBack, object data)
        {
            // The Google play games Network Manager is not initialized or the user is not logged with Google play games
            if (GooglePlayGamesNetworkManager == null || !IsLoggedWithGoogle())
            {
                if (callBack != null)
                {
                    callBack(false, null);
                }
                return false;
            }
            else // Logout from Google play games
            {
                GooglePlayGamesNetworkManager.Logout(callBack, data);
            }

            return true;
        }

        /// <summary>
        /// Check if the user is logged in Google play games.
        /// </summary>
        public bool IsLoggedWithGoogle()
        {
            if (GooglePlayGamesNetworkManager != null)
            {
                return GooglePlayGamesNetworkManager.IsLoggedIn();
            }

            return false;
        }

        /// <summary>
        /// Called on Google play login success.
        /// </summary>
        /// <param name="callback">The callback to be called on Google play games login.</param>
        /// <param name="register">True if the callback shall be registered.</param>
        public void TryRegisterOnGooglePlayGamesLoginSuccess(Action<string, string> callback, bool register)
        {
            if (GooglePlayGamesNetworkManager != null)
            {
                if (register)
                {
                    // This goes through the property setter, so it replaces the delegate stored in
                    // the network manager.
                    GooglePlayGamesNetworkManager.OnGooglePlayGamesLoginSuccess += callback;
                }
                else
                {
                    GooglePlayGamesNetworkManager.OnGooglePlayGamesLoginSuccess -= callback;
                }
            }
        }

        /// <summary>
        /// Called on Google play games init end
        /// </summary>
        protected virtual void OnGooglePlayGamesInit(bool success, object data)
        {
        }

        /// <summary>
        /// Getter on GooglePlayGamesNetworkManager
        /// </summary>
        public GooglePlayGamesNetworkManager GooglePlayGamesNetworkManager
        {
            get
            {
                // The network has not been built and initialized, we do it.
                if (!m_wasInit)
                {
                    Init();
                }

                return m_gpgsNetworkManager;
            }
        }

        /// <summary>
        /// Called on GameCenter init end
        /// </summary>
        protected virtual void OnGameCenterInit(bool success, object data)
        {
        }

        /// <summary>
        /// Called on GameCenter login success.
        /// </summary>
        /// <param name="callback">The callback to be called on GameCenter login.</param>
        /// <param name="register">True if the callback shall be registered.</param>
        public void TryRegisterOnGameCenterLoginSuccess(Action<string> callback, bool register)
        {
            if (GamecenterNetworkManager != null)
            {
                if (register)
                {
                    GamecenterNetworkManager.OnGameCenterLoginSuccess += callback;
                }
                else
                {
                    GamecenterNetworkManager.OnGameCenterLoginSuccess -= callback;
                }
            }
        }

        /// <summary>
        /// Check if the user is logged in GameCenter.
        /// </summary>
        public bool IsLoggedWithGameCenter()
        {
            if (GamecenterNetworkManager != null)
            {
                return GamecenterNetworkManager.IsLoggedIn();
            }
            return false;
        }

        /// <summary>
        /// Getter on GameCenterNetworkManager
        /// </summary>
        public GameCenterNetworkManager GamecenterNetworkManager
        {
            get
            {
                // The network has not been built and initialized, we do it.
                if (!m_wasInit)
                {
                    Init();
                }

                return m_gamecenterNetworkManager;
            }
        }

        /// <summary>
        /// Update the score to the Facebook ScoreBoard.
        /// </summary>
        /// <param name="bestScore">The score to push on the board.</param>
        public void UpdateFacebookScore(int bestScore, Action<bool, object> callBack)
        {
            if (FacebookNetworkManager != null)
            {
                FacebookNetworkManager.UpdateLeaderboardScore(bestScore, callBack);
            }
        }

        /// <summary>
        /// Update the score on a leaderboard.
        /// </summary>
        /// <param name="bestScore">The score to push on the board.</param>
        /// <param name="callBack">The callback to be called on update end.</param>
        /// <param name="leaderboardIdx">The index of the leaderboard in the settings</param>
        public void UpdateGooglePlayGamesLeaderboard(int bestScore, Action<bool, object> callBack, int leaderboardIdx = 0)
        {
            if (GooglePlayGamesNetworkManager != null)
            {
                GooglePlayGamesNetworkManager.UpdateLeaderboardScore(bestScore, callBack, leaderboardIdx);
            }
        }

        /// <summary>
        /// Update the score on a leaderboard.
        /// </summary>
        /// <param name="bestScore">The score to push on the board.</param>
        /// <param name="callBack">The callback to be called on update end.</param>
        /// <param name="leaderboardIdx">The index of the leaderboard in the settings</param>
        public void UpdateGameCenterLeaderboard(int bestScore, Action<bool, object> callBack, int leaderboardIdx = 0)
        {
            if (GamecenterNetworkManager != null)
            {
                GamecenterNetworkManager.UpdateLeaderboardScore(bestScore, callBack, leaderboardIdx);
            }
        }

        /// <summary>
        /// Try display the system leaderboard UI.
        /// </summary>
        /// <param name="leaderboardIdx">Index of leaderboard in settings.</param>
        /// <returns>True if the leaderboards are enabled.</returns>
        public bool TryDisplayGameCenterLeaderboardUi(int leaderboardIdx)
        {
            if (GamecenterNetworkManager != null)
            {
                return GamecenterNetworkManager.TryDisplayLeaderboardUi(leaderboardIdx);
            }

            return false;
        }

        /// <summary>
        /// Try display the system leaderboard UI.
        /// </summary>
        /// <param name="leaderboardIdx">Index of leaderboard in settings.</param>
        /// <returns>True if the leaderboards are enabled.</returns>
        public bool TryDisplayGooglePlayGamesLeaderboardUi(int leaderboardIdx)
        {
            if (GooglePlayGamesNetworkManager != null)
            {
                return GooglePlayGamesNetworkManager.TryDisplayLeaderboardUi(leaderboardIdx);
            }

            return false;
        }

        /// <summary>
        /// Unlock an achievement on Facebook.
        /// </summary>
        /// <param name="achievementId">The Id of the achievement to unlock.</param>
        /// <param name="callBack">The callback to be called on unlock end.</param>
        public void UnlockFacebookAchievement(string achievementId, Action<bool, object> callBack)
        {
            // Reads the field directly, not the getter, so nothing happens when Init has not run
            // yet.
            if (m_facebookNetworkManager != null)
            {
                m_facebookNetworkManager.UnlockAchievement(achievementId, callBack);
            }
        }

        /// <summary>
        /// Unlock an achievement on Google Play Services.
        /// </summary>
        /// <param name="achievementId">The Id of the achievement to unlock.</param>
        /// <param name="callBack">The callback to be called on unlock end.</param>
        /// <param name="mustBeLogged">Unlock only if we are already logged in.</param>
        public void UnlockGooglePlayGamesAchievement(string achievementId, Action<bool, object> callBack, bool mustBeLogged = false)
        {
            if (GooglePlayGamesNetworkManager != null)
            {
                // Without mustBeLogged, the unlock task starts its child login first, and that may
                // prompt the user.
                if (mustBeLogged && !IsLoggedWithGoogle())
                {
                    if (callBack != null)
                    {
                        callBack(false, null);
                    }
                    return;
                }

                GooglePlayGamesNetworkManager.UnlockAchievement(achievementId, callBack);
            }
        }

        /// <summary>
        /// Unlock an achievement on Gamecenter.
        /// </summary>
        /// <param name="achievementId">The Id of the achievement to unlock.</param>
        /// <param name="callBack">The callback to be called on unlock end.</param>
        /// <param name="mustBeLogged">Unlock only if we are already logged in.</param>
        public void UnlockGamecenterAchievement(string achievementId, Action<bool, object> callBack, bool mustBeLogged = false)
        {
            if (GamecenterNetworkManager != null)
            {
                if (mustBeLogged && !IsLoggedWithGameCenter())
                {
                    if (callBack != null)
                    {
                        callBack(false, null);
                    }
                    return;
                }

                GamecenterNetworkManager.UnlockAchievement(achievementId, callBack);
            }
        }

        /// <summary>
        /// Show achievement UI in GameCenter.
        /// </summary>
        /// <returns>True if the user achievements are enabled.</returns>
        public bool TryDisplayGameCenterAchievementUi()
        {
            if (GamecenterNetworkManager != null)
            {
                return GamecenterNetworkManager.TryDisplayAchievementUi();
            }

            return false;
        }

        /// <summary>
        /// Show achievement UI in Google Play Services.
        /// </summary>
        /// <returns>True if the user achievements are enabled.</returns>
        public bool TryDisplayGooglePlayGamesAchievementUi()
        {
            if (GooglePlayGamesNetworkManager != null)
            {
                return GooglePlayGamesNetworkManager.TryDisplayAchievementUi();
            }

            return false;
        }
    }

}
