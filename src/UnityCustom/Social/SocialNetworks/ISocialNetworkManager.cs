using System;
using UnityCustom.Framework.ChainableTasks;
using UnityCustom.Social.SocialNetworks.NetworkSettings;

namespace UnityCustom.Social.SocialNetworks
{
    /// <summary>
    /// Interface for social network.
    /// </summary>
    public abstract class ISocialNetworkManager : ChainableTasksManager
    {
        /// <summary>
        /// Base for each backend. The settings argument is not stored here; subclasses keep their
        /// own typed copy.
        /// </summary>
        [NonSerialized]
        protected SocialNetworksManager m_parentManager = null;  //!< The parent manager.

        /// <summary>
        /// Settings are passed to the base but ignored, so a subclass that needs them has to cast
        /// and keep them itself.
        /// </summary>
        protected ISocialNetworkManager(SocialNetworksManager parentManager, ISocialNetworkSettings settings)
        {
            m_parentManager = parentManager;
        }

        /// <summary>
        /// Initialize the network.
        /// </summary>
        /// <param name="callback">The callback will be called on fail or on success.</param>
        public abstract void Init(Action<bool, object> callback);

        /// <summary>
        /// Check ifthe network was initialized.
        /// </summary>
        public abstract bool IsInit();

        /// <summary>
        /// The user will be prompt to log in the social network.
        /// </summary>
        /// <param name="callBack">The callback will be called on fail or on success.</param>
        public abstract void Login(Action<bool, object> callBack, object data = null);

        /// <summary>
        /// Check if the user is logged in the network.
        /// </summary>
        public abstract bool IsLoggedIn();

        /// <summary>
        /// Log out of the network.
        /// </summary>
        /// <param name="callBack">The callback will be called on fail or on success.</param>
        public abstract void Logout(Action<bool, object> callBack, object data = null);

        /// <summary>
        /// Update best score on the scoreboard.
        /// </summary>
        /// <param name="bestScore">The best score for the user.</param>
        /// <param name="callBack">The callback will be called on fail or on success.</param>
        /// <param name="leaderboardIdx">Index of the leaderboard to update in the settings</param>
        public abstract void UpdateLeaderboardScore(int bestScore, Action<bool, object> callBack, int leaderboardIdx = 0);

        /// <summary>
        /// Get the best score.
        /// </summary>
        /// <param name="callBack">The callback will be called on fail or on success.</param>
        /// <param name="leaderboardIdx">Index of the leaderboard to get in the settings</param>
        public abstract void GetBestScore(Action<bool, object> callBack, int leaderboardIdx = 0);

        /// <summary>
        /// Get the score of friends.
        /// </summary>
        /// <param name="callBack">The callback will be called on fail or on success.</param>
        /// <param name="leaderboardIdx">Index of the leaderboard to get in the settings</param>
        public abstract void GetFriendsScore(Action<bool, object> callBack, int leaderboardIdx = 0);

        /// <summary>
        /// Unlock an achievement.
        /// </summary>
        /// <param name="achievementId">The id of the achievement to unlock.</param>
        /// <param name="callBack">The callback will be called on fail or on success.</param>
        public abstract void UnlockAchievement(string achievementId, Action<bool, object> callBack);

    }

}
