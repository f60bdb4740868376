using UnityEngine;

namespace UnityCustom.Social.SocialNetworks.NetworkSettings
{
    /// <summary>
    /// Class for setting the social network
    /// </summary>
    [CreateAssetMenu(fileName = "SocialNetworkPlatformSettingsContainer", menuName = "UnityCustom/Social/Social Networks/Social Network Platform Settings Container")]
    public class SocialNetworkPlatformSettingsContainer : ScriptableObject
    {
        /// <summary>
        /// Only Android settings exist, so every Use* query returns the Android flags whatever
        /// platform is running.
        /// </summary>
        [SerializeField]
        private SocialNetworkPlatformSettings m_androidSettings = null;  //!< Settings for android

        public SocialNetworkPlatformSettings GetAndroidSettings()
        {
            return m_androidSettings;
        }

        public bool UseNetwork()
        {
            // Throws when no Android settings are assigned.
            return m_androidSettings.UseNetwork;
        }

        /// <summary>
        /// Check if achievement are enabled in settings.
        /// </summary>
        /// <returns>True if the achievements are enabled.</returns>
        public bool UseAchievements()
        {
            return m_androidSettings.UseAchievements;
        }

        /// <summary>
        /// Check if leaderboards are enabled in settings.
        /// </summary>
        /// <returns>True if the leaderboards are enabled.</returns>
        public bool UseLeaderboards()
        {
            return m_androidSettings.UseLeaderboards;
        }

        /// <summary>
        /// Check if cloud save for this network is enabled in settings.
        /// </summary>
        /// <returns>True if the cloud save is enabled.</returns>
        public bool UseCloudSave()
        {
            return m_androidSettings.UseCloudSave;
        }
    }
}
