using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using System.Collections.Generic;
using UnityCustom.Framework.ChainableTasks;
using UnityCustom.Social.SocialNetworks.GooglePlayGamesNetwork.NetworkTasks;
using UnityCustom.Social.SocialNetworks.NetworkSettings;

namespace UnityCustom.Social.SocialNetworks.GooglePlayGamesNetwork
{

    /// <summary>
    /// Google Play Games backend. Leaderboard and achievement tasks list the login task as their
    /// child, so each one can sign in before it runs.
    /// </summary>
    public class GooglePlayGamesNetworkManager : ISocialNetworkManager
    {

        public const string C_NETWORK_SETTINGS_ID = "settings"; //!< Parameters sent to the settings of the network.

        public const string C_USE_SILENT_LOGIN = "authenticateSilent"; //!< Parameters key used for Log in with our without UI.

        public const string C_LEARDERBOARD_TO_UPDATE_ID = "leaderboardToUpdate";  //!< Parameters key used to send the leaderboard id to update
        public const string C_LEARDERBOARD_SCORE_ID = "leaderboardScore";  //!< Parameters key used to send the score to update

        public const string C_UNLOCKED_ACHIEVEMENT_ID = "unlockedAchievement"; //!< Parameters key used to send the achievement id to unlock.

        private GooglePlayGamesLoginTask m_loginTask = null;  //!< The login task

        private GooglePlayGamesLeaderboardUpdateTask m_updateLeaderboardTask = null;  //!< Task allowing to update a leaderboard.

        private GooglePlayGamesUnlockAchievementTask m_unlockAchievementTask = null;  //!< Task allowing to unlock an achievement.

        private GooglePlayGamesNetworkSettings m_gpgsNetworkSettings = null; //!< The network instance settings.

        private bool m_isInit = false;  //!< Flag set if the network was initialized.

        private Action<string, string> m_onLoginSuccess = null; //!< Callback called on log in success with user ID and access token.

        /// <summary>
        /// Constructor.
        /// </summary>
        public GooglePlayGamesNetworkManager(SocialNetworksManager parentManager, ISocialNetworkSettings settings) : base(parentManager, settings)
        {
            // This is null when the settings asset is of another type, and every later settings
            // call would then throw.
            m_gpgsNetworkSettings = settings as GooglePlayGamesNetworkSettings;  // Set the social network settings.

            CreateTasks();  //Create all the tasks.
        }

        /// <summary>
        /// Create all networks tasks.
        /// </summary>
        private void CreateTasks()
        {
            m_loginTask = new GooglePlayGamesLoginTask(null, this);

            // The login task is shared as a child, so a score update and an unlock reuse one login
            // instance.
            m_updateLeaderboardTask = new GooglePlayGamesLeaderboardUpdateTask(new IChainableTask[] { m_loginTask }, this);

            m_unlockAchievementTask = new GooglePlayGamesUnlockAchievementTask(new IChainableTask[] { m_loginTask }, this);
        }

        /// <summary>
        /// Initialize the network.
        /// </summary>
        public override void Init(Action<bool, object> callback)
        {

            // Platform setup runs only once; later calls skip straight to the callback, which
            // always reports success.
            if (!IsInit())
            {
                PlayGamesClientConfiguration.Builder builder = new PlayGamesClientConfiguration.Builder();
                // Saved games can only be enabled here, before the configuration is built and
                // handed to the platform.
                if (m_gpgsNetworkSettings.UseCloudSave())
                {
                    builder.EnableSavedGames();
                }

                PlayGamesClientConfiguration config = builder.Build();

                PlayGamesPlatform.InitializeInstance(config);
                
                // Activate makes Play Games the active Social platform; it comes after
                // InitializeInstance so the configuration is in place.
                PlayGamesPlatform.Activate();
                // The flag is set before the silent login, because Login calls Init again when the
                // flag is false.
                m_isInit = true;

                if (m_gpgsNetworkSettings.AutoConnectSilent)
                {
                    // Passes true as data, which Login reads as the silent flag.
                    Login(null, true);
                }
            }

            if (callback != null)
            {
                callback(true, null);
            }
        }

        /// <summary>
        /// Check ifthe network was initialized.
        /// </summary>
        public override bool IsInit()
        {
            return m_isInit;
        }

        /// <summary>
        /// Log in into Google play games.
        /// </summary>
        /// <param name="callBack">The callback will be called on fail or on success.</param>
        /// <param name="data">True to log in silently, without UI.</param>
        public override void Login(Action<bool, object> callBack, object data = null)
        {
            // Check if the network was initialized
            if (!IsInit())
            {
                // Init is given no callback here, and it does not wait for anything before the
                // login task starts.
                Init(null);
            }

            Dictionary<string, object> parameters = new Dictionary<string, object>();

            bool authenticateSilent = false;

            if (data != null)
            {
                // Data must be a boxed bool when it is not null; any other type throws an
                // InvalidCastException.
                authenticateSilent = (bool)data;
            }

            parameters.Add(C_USE_SILENT_LOGIN, authenticateSilent);

            TryLaunchTask(m_loginTask, parameters, callBack);
        }

        /// <summary>
        /// Check if the user is logged in Google play games.
        /// </summary>
        public override bool IsLoggedIn()
        {
            return PlayGamesPlatform.Instance.IsAuthenticated();
        }

        /// <summary>
        /// Called on login success.
        /// </summary>
        /// <param name="userID">The user id.</param>
        /// <param name="accessToken">The access token (String).</param>
        public void OnLoginSuccess(string userID, string accessToken)
        {

            if (m_onLoginSuccess != null)
            {
                m_onLoginSuccess(userID, accessToken);
            }
        }

        /// <summary>
        /// Log out of the network.
        /// </summary>
        /// <param name="callBack">The callback will be called on fail or on success.</param>
        public override void Logout(Action<bool, object> callBack, object data = null)
        {
            if (PlayGamesPlatform.Instance.IsAuthenticated())
            {
                PlayGamesPlatform.Instance.SignOut();

                if (callBack != null)
                {
                    callBack(true, null);
                }
            }
            else
            {
                if (callBack != null)
                {
                    callBack(false, null);
                }
            }
        }

        /// <summary>
        /// Try to update the scoreboard.
        /// </summary>
        /// <param name="bestScore">The best score for the user.</param>
        /// <param name="callBack">The callback will be called on fail or on success.</param>
        /// <param name="leaderboardIdx">Index of the leaderboard to update in the settings.</param>
        public override void UpdateLeaderboardScore(int bestScore, Action<bool, object> callBack, int leaderboardIdx = 0)
        {

            if (!m_gpgsNetworkSettings.UseLeaderboards())
            {
                if (callBack != null)
                {
                    callBack(false, null);
                }
                return;
            }

            // Only the upper bound is checked, so a negative index throws from the array access. A
            // null ID array throws here as well.
            if (leaderboardIdx >= m_gpgsNetworkSettings.LeaderboardsIds.Length)
            {
                if (callBack != null)
                {
                    callBack(false, null);
                }
                return;
            }

            // Prepare task parameters.
            Dictionary<string, object> parameters = new Dictionary<string, object>();

            parameters.Add(C_LEARDERBOARD_TO_UPDATE_ID, m_gpgsNetworkSettings.LeaderboardsIds[leaderboardIdx]);
            parameters.Add(C_LEARDERBOARD_SCORE_ID, bestScore);

            TryLaunchTask(m_updateLeaderboardTask, parameters, callBack);
        }

        /// <summary>
        /// Try display the best score.
        /// </summary>
        /// <param name="callBack">The callback will be called on fail or on success.</param>
        /// <param name="leaderboardIdx">Not needed.</param>
        public override void GetBestScore(Action<bool, object> callBack, int leaderboardIdx = 0)
        {
            // Play Games has no score query here, and callers get an exception instead of a failed
            // callback.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Try to get the score of friends.
        /// </summary>
        /// <param name="callBack">The callback will be called on fail or on success.</param>
        /// <param name="leaderboardIdx">Not needed.</param>
        public override void GetFriendsScore(Action<bool, object> callBack, int leaderboardIdx = 0)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Try show the system leaderboard UI for current leaderboard.
        /// </summary>
        /// <returns>True if the leaderboards are enabled.</returns>
        public bool TryDisplayLeaderboardUi()
        {
            if (!m_gpgsNetworkSettings.UseLeaderboards())
            {
                return false;
            }

            // This shows the list of all leaderboards. It does not check login, unlike the
            // overload that takes an index.
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
            return true;
        }

        /// <summary>
        /// Try show the system leaderboard UI.
        /// </summary>
        /// <param name="leaderboardIdx">Index of leaderboard in settings.</param>
        /// <returns>True if the leaderboards are enabled.</returns>
        public bool TryDisplayLeaderboardUi(int leaderboardIdx)
        {
            // Check if leaderboards are enabled in settings.
            if (!m_gpgsNetworkSettings.UseLeaderboards())
            {
                return false;
            }

            // Check if the user is logged in in Google play games.
            if (!IsLoggedIn())
            {
                // A login is started in place of the screen, and true is still returned; the
                // caller has to open the screen again after signing in.
                Login(null);
                return true;
            }

            // The index is not checked against the ID array here.
            PlayGamesPlatform.Instance.ShowLeaderboardUI(m_gpgsNetworkSettings.LeaderboardsIds[leaderboardIdx]);

            return true;
        }

        /// <summary>
        /// Unlock an achievement.
        /// </summary>
        /// <param name="achievementId">The id of the achievement to unlock.</param>
        /// <param name="callBack">The callback will be called on fail or on success.</param>
        public override void UnlockAchievement(string achievementId, Action<bool, object> callBack)
        {

            if (!m_gpgsNetworkSettings.UseAchievements())
            {
                if (callBack != null)
                {
                    callBack(false, null);
                }
                return;
            }

            // Prepare task parameters.
            Dictionary<string, object> parameters = new Dictionary<string, object>();

            parameters.Add(C_UNLOCKED_ACHIEVEMENT_ID, achievementId);

            TryLaunchTask(m_unlockAchievementTask, parameters, callBack);
        }

        /// <summary>
        /// Try Show achievement UI in Google Play Services.
        /// </summary>
        /// <returns>True if the user achievements are enabled.</returns>
        public bool TryDisplayAchievementUi()
        {
            if (!m_gpgsNetworkSettings.UseAchievements())
            {
                return false;
            }

            // Check if the user is logged in in Google play games.
            if (!IsLoggedIn())
            {
                Login(null);
                return true;
            }

            PlayGamesPlatform.Instance.ShowAchievementsUI();
            return true;
        }

        /// <summary>
        /// A plain setter, so the += and -= in SocialNetworksManager go through get and set and
        /// rebuild the delegate each time.
        /// </summary>
        public Action<string, string> OnGooglePlayGamesLoginSuccess
        {
            get { return m_onLoginSuccess; }
            set { m_onLoginSuccess = value; }
        }
    }

}
