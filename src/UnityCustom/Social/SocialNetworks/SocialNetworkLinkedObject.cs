using UnityCustom.Social.SocialNetworks.NetworkSettings;
using UnityEngine;

namespace UnityCustom.Social.SocialNetworks
{
    /// <summary>
    /// Object that is active depending on its associated social network.
    /// </summary>
    public class SocialNetworkLinkedObject : MonoBehaviour
    {

        /// <summary>
        /// The game object is visible only when this network is enabled in the manager settings.
        /// </summary>
        [SerializeField]
        private SocialNetworkType m_linkedSocialNetwork;   //!< The type of network linked to the object.

        /// <summary>
        /// At init.
        /// </summary>
        void Awake()
        {
            // Reading Instance here means the manager singleton must be available at Awake.
            SocialNetworksManager socialNetworkManager = SocialNetworksManager.Instance;

            //Set object active only if settings use the linked social network.
            if (socialNetworkManager.IsNetworkUsed(m_linkedSocialNetwork))
            {
                // Activation runs from Awake, so an object that starts inactive never gets here to
                // turn itself on.
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

}
