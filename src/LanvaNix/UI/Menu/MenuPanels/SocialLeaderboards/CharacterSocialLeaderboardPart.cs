/*
 * A row for one character entry that shows the entry's PlayFab id after a "#". The logo comes from
 * the team whose group id matches the entry's CharacterType, and the rank, name and stat value are
 * passed to the base row.
 */
using LanvaNix.BackendServices.PlayfabServices;
using LanvaNix.DatabaseManagement;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;
using LanvaNix.ResourcesManagement.Teams;
using UnityEngine.UI;

namespace LanvaNix.UI.Menu.MenuPanels.SocialLeaderboards
{
    public class CharacterSocialLeaderboardPart : ISocialLeaderboardPart
    {
        // Serialized

        #region Serialized
        
        [UnityEngine.SerializeField] private UnityEngine.UI.Text m_playfabId = default;

        #endregion

        [System.NonSerialized] private CharacterSocialLeaderboardData m_characterData;

        public void Init(CharacterSocialLeaderboardData characterSocialLeaderboardData,
            TeamsDatabaseManager teamsDatabaseManager, SportsUIFactoryCenter uiFactoryCenter,
            UnityCustom.Localization.LocalizationManager localizationManager)
        {
           // Every character row shows the PlayFab id, prefixed with "#".
           m_playfabId.text = "#" + characterSocialLeaderboardData.LeaderboardEntry.PlayFabId;
           
           // CharacterType is treated as a team group id here, the same value the panel filters
           // on.
           TeamConfig teamConfig = teamsDatabaseManager.GetChampionshipTeamConfigFromTeamGroupId(
              characterSocialLeaderboardData.LeaderboardEntry.CharacterType);
           
           // StatValue fills the points column, and Position stays zero-based for the base row.
           InitPart(characterSocialLeaderboardData.LeaderboardEntry.Position,
              uiFactoryCenter.GetTeamLogo(teamConfig.LogoSpriteId), characterSocialLeaderboardData.LeaderboardEntry.CharacterName, characterSocialLeaderboardData.LeaderboardEntry.StatValue);
        }

        public CharacterSocialLeaderboardData CharacterData
        {
            get { return m_characterData; }
        }
   }
}
