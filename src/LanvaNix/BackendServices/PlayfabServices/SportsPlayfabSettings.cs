/*
 * An asset that holds the cloud script function names and leaderboard list sizes used by the
 * sports PlayFab tasks. The tasks cast it from the parameter they read as "settings" and get the
 * values through read-only properties. The defaults below apply until they are changed on the
 * asset.
 */
using UnityCustom.BackendServices.PlayfabServices;
using UnityEngine;
using UnityEngine.Purchasing;

namespace LanvaNix.BackendServices.PlayfabServices
{
    /// <summary>
    /// Created from the asset menu, so more than one settings asset can exist; the manager passes
    /// its own m_settings to every task it launches.
    /// </summary>
    [CreateAssetMenu(fileName = "PlayfabSettings", menuName = "LanvaNix/Backend services/Playfab/Sports Playfab Settings")]
    public class SportsPlayfabSettings : global::UnityCustom.BackendServices.PlayfabServices.PlayfabSettings
    {
        /// <summary>
        /// The function names are sent as ExecuteCloudScriptRequest.FunctionName, so each must
        /// match a script function name on the PlayFab title exactly.
        /// </summary>
        [Header("Sports Cloud scripts")]
        [SerializeField]
        private string m_characterUpdateStrongMoneyFunctionName = "updateStrongMoney";
        [Header("Teams leaderboard")]
        [SerializeField]
        private string m_teamsLeaderboardFunctionName = "getSharedGoupsPoints";
        [Header("Characters leaderboard")]
        [SerializeField]
        private string m_charactersLeaderboardFunctionName = "getCharactersLeaderboard";
        [SerializeField]
        private int m_topLeaderboardCharactersCnt = 5;
        [SerializeField]
        private int m_aroundLeaderboardCharactersCnt = 5;
        [Header("Characters removed check")]
        [SerializeField]
        private string m_checkDeletedCharactersFunctionName = "checkDeletedCharacters";


        public string  CharacterUpdateStrongMoneyFunctionName { get { return m_characterUpdateStrongMoneyFunctionName; } }
        public string TeamsLeaderboardFunctionName { get { return m_teamsLeaderboardFunctionName; } }
        public string CharactersLeaderboardFunctionName { get { return m_charactersLeaderboardFunctionName; } }
        public int TopLeaderboardCharactersCnt { get { return m_topLeaderboardCharactersCnt; } }
        public int AroundLeaderboardCharactersCnt { get { return m_aroundLeaderboardCharactersCnt; } }
        public string CheckDeletedCharactersFunctionName { get { return m_checkDeletedCharactersFunctionName; } }
    }
}
