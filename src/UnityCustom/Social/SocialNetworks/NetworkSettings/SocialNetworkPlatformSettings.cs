using System;
using UnityEngine;

namespace UnityCustom.Social.SocialNetworks.NetworkSettings
{
    /// <summary>
    /// Class for setting the social network
    /// </summary>
    [Serializable]
    public class SocialNetworkPlatformSettings
    {
        /// <summary>
        /// Feature flags for one platform. All of them default to false, so a new asset turns
        /// everything off.
        /// </summary>
        [SerializeField]
        private bool m_useNetwork = false;  //!< Flag set if we want to use the network

        [SerializeField]
        private bool m_useLeaderboards = false; //!< Flag set if the platform use leaderboards

        [SerializeField]
        private bool m_useAchievements = false; //!< Flag set if the platform use user achievements

        [SerializeField]
        private bool m_useCloudSave = false;    //!< Flag set if the platform use cloud save

        /// <summary>
        /// Getter on m_useLeaderboards.
        /// </summary>
        public bool UseLeaderboards
        {
            get { return m_useLeaderboards; }
        }

        /// <summary>
        /// Getter on m_useAchievements.
        /// </summary>
        public bool UseAchievements
        {
            get { return m_useAchievements; }
        }

        /// <summary>
        /// Getter on m_useCloudSave.
        /// </summary>
        public bool UseCloudSave
        {
            get { return m_useCloudSave; }
        }

        /// <summary>
        /// Getter on m_useNetwork.
        /// </summary>
        public bool UseNetwork
        {
            get { return m_useNetwork; }
        }
    }
}
