/*
 * ScriptableObject asset, creatable from the asset menu. It holds the PlayFab shared settings,
 * whose TitleId PlayfabManager.Init applies, and the cloud script function name for character
 * creation, which defaults to createCharacter.
 */
using UnityEngine;

namespace UnityCustom.BackendServices.PlayfabServices
{
    [CreateAssetMenu(fileName = "PlayfabSettings", menuName = "UnityCustom/Backend services/Playfab/Playfab Settings")]
    public class PlayfabSettings : ScriptableObject
    {
        [SerializeField]
        [Header("Shared settings")]
        private PlayFabSharedSettings m_sharedSettings = null;

        [SerializeField]
        [Header("Cloud scripts")]
        private string m_characterCreationFunctionName = "createCharacter";

        public PlayFabSharedSettings SharedSettings { get { return m_sharedSettings; } }

        public string CharacterCreationFunctionName { get { return m_characterCreationFunctionName; } }
    }
}
