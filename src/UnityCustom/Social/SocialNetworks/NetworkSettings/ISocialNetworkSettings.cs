using UnityEngine;
using UnityEngine.Serialization;

namespace UnityCustom.Social.SocialNetworks.NetworkSettings
{

    /// <summary>
    /// Base settings asset for one network. The feature flags are forwarded to the platform
    /// container, which must be assigned or every Use* call throws.
    /// </summary>
    public abstract class ISocialNetworkSettings : ScriptableObject
    {

        [Header("Settings per platform")]
        [SerializeField]
        private SocialNetworkPlatformSettingsContainer m_platformSettings = null;  //!< The settings per platform.

        [Header("Leaderboards")]
        [FormerlySerializedAs("m_leaderboardsNames")]
        [SerializeField]
        private string[] m_leaderboardsIds = null;   //!< List of leaderboards.

        /// <summary>
        /// Get the network type
        /// </summary>
        /// <returns>Return the type of the network corresponding to this configuration</returns>
        public abstract SocialNetworkType GetNetworkType();

        /// <summary>
        /// Do we need to init the network?
        /// </summary>
        /// <returns>True if the plateform wants to use the network</returns>
        public bool UseNetwork()
        {
            return m_platformSettings.UseNetwork();
        }

        /// <summary>
        /// Check if achievement are enabled in settings.
        /// </summary>
        /// <returns>True if the achievements are enabled.</returns>
        public bool UseAchievements()
        {
            return m_platformSettings.UseAchievements();
        }

        /// <summary>
        /// Check if leaderboards are enabled in settings.
        /// </summary>
        /// <returns>True if the leaderboards are enabled.</returns>
        public bool UseLeaderboards()
        {
            return m_platformSettings.UseLeaderboards();
        }

        /// <summary>
        /// Check if cloud save for this network is enabled in settings.
        /// </summary>
        /// <returns>True if the cloud save is enabled.</returns>
        public bool UseCloudSave()
        {
            return m_platformSettings.UseCloudSave();
        }

        /// <summary>
        /// Getter on the LeaderboardsIds
        /// </summary>
        public string[] LeaderboardsIds
        {
            // Returns the serialized array itself, not a copy. An index means a position in this
            // array.
            get { return m_leaderboardsIds; }
        }
    }

}
