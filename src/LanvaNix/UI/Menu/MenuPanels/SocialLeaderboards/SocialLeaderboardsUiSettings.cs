/*
 * Holds the localized string ids for the leaderboard screens, created as an asset from the
 * editor's Create menu. The character panel reads the title and type pair, using the global pair
 * or the team pair depending on its team id. The teams panel reads the member noun that follows
 * each team's member count. Only ids are stored; text is resolved through LocalizationManager
 * where they are used.
 */
using UnityEngine;

namespace LanvaNix.UI.Menu.MenuPanels.SocialLeaderboards
{
   [CreateAssetMenu(fileName = "SocialLeaderboardsUiSettings", menuName = "LanvaNix/Social Leaderboards/Social Leaderboards Ui Settings")]
   public class SocialLeaderboardsUiSettings : ScriptableObject
   {
      #region Serialized

      [Header("Texts")] 
      [UnityCustom.Localization.StringID][SerializeField] private int m_characterLeaderboardTitleId = default;
      [UnityCustom.Localization.StringID][SerializeField] private int m_characterTeamLeaderboardTitleId = default;
      
      [SerializeField][UnityCustom.Localization.StringID] private int m_characterLeaderboardTypeId = default;
      [SerializeField][UnityCustom.Localization.StringID] private int m_characterTeamLeaderboardTypeId = default;
      
      /// <summary>
      /// Resolved once per teams refresh and appended to every team row's member count.
      /// </summary>
      [UnityCustom.Localization.StringID][SerializeField] private int m_teamMemberNameId = default;

      #endregion

      public int CharacterLeaderboardTitleId
      {
         get { return m_characterLeaderboardTitleId; }
      }

      public int CharacterTeamLeaderboardTitleId
      {
         get { return m_characterTeamLeaderboardTitleId; }
      }

      public int CharacterLeaderboardTypeId
      {
         get { return m_characterLeaderboardTypeId; }
      }

      public int CharacterTeamLeaderboardTypeId
      {
         get { return m_characterTeamLeaderboardTypeId; }
      }

      public int TeamMemberNameId
      {
         get { return m_teamMemberNameId; }
      }
   }
}
