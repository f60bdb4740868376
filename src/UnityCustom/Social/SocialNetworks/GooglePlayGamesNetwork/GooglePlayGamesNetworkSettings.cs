/*
 * Serialized Google Play Games settings asset. It inherits the leaderboard ids and per-platform
 * feature flags, adds one flag for silent login at startup, and reports its network type.
 */
using UnityCustom.Social.SocialNetworks.NetworkSettings;
using UnityEngine;

namespace UnityCustom.Social.SocialNetworks.GooglePlayGamesNetwork
{
    [CreateAssetMenu(fileName = "GooglePlayGamesNetworkSettings", menuName = "UnityCustom/Social/Social Networks/Google play games/GooglePlayGames Network Settings")]

    public class GooglePlayGamesNetworkSettings : ISocialNetworkSettings
    {

        [Header("Google play games")]
        [SerializeField]
        private bool m_autoConnectSilent = false;   //!< Flag set to automatically log in on startup in silent mode.

        /// <summary>
        /// Getter on AutoConnectSilent
        /// </summary>
        public bool AutoConnectSilent
        {
            get { return m_autoConnectSilent; }
        }

        public override SocialNetworkType GetNetworkType()
        {
            // SocialNetworksManager.Init switches on this value to build a
            // GooglePlayGamesNetworkManager from this asset.
            return SocialNetworkType.GOOGLE_PLAY_GAMES;
        }
    }

}
