/*
 * Shows a ranked list of players' characters, either across all players or filtered to one team,
 * and reuses row objects between refreshes. PrepareToDisplay sets up the team browser on first
 * use. When the team id changes, it selects that team, asks GlobalManager to fetch the team's
 * characters leaderboard, and sets the titles; the fetch callback then rebuilds the rows from
 * PlayFab's cached data. Rows move between the base class's displayed list and a private stack of
 * hidden parts, so each rebuild starts by hiding the previous rows. m_teamLeaderboardId is shared
 * by the refresh, sharing and platform leaderboard handlers.
 */
using System;
using System.Collections.Generic;
using LanvaNix.DatabaseManagement;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;
using LanvaNix.ResourcesManagement.Teams;
using UnityCustom.Sounds.UISounds;
using LanvaNix.UI.Menu.MenuPanels.TeamsInspection;
using UnityCustom.Social.SocialNetworks;
using UnityEngine;
using UnityCustom.BackendServices.PlayfabServices;
using LanvaNix.BackendServices.PlayfabServices;
using UnityCustom.CustomAnalytics;
using UnityCustom.Localization;

namespace LanvaNix.UI.Menu.MenuPanels.SocialLeaderboards
{
   public class CharactersSocialLeaderboardPanel : ISocialLeaderboardPanel
   {
      #region Serialized Vars

      [Header("Characters leaderboard", order = 0)]
      [Header("Title", order = 1)]
      [SerializeField] private LocalizedUIText m_title = default;
      /// <summary>
      /// Second line of the header; it is switched between the global and team string ids together
      /// with m_title.
      /// </summary>
      [SerializeField] private LocalizedUIText m_leaderboardType = default;
      
      /// <summary>
      /// Its selection callback is wired once in OnFirstDisplay, so clicking a team goes through
      /// OnTeamSelectionClicked.
      /// </summary>
      [SerializeField][Header("Team selection")] private TeamsBrowserPart m_teamBrowserPart = default;
      
      /// <summary>
      /// Rows taken off screen are reparented under m_hiddenPartsParent until RefreshLeaderboard
      /// reuses them.
      /// </summary>
      [Header("Parts")]
      [SerializeField] private Transform m_hiddenPartsParent = default;
      [SerializeField][Header("Social networks")] private GameObject m_socialNetworksButtonsParent = default;

      #endregion


      #region Non-Serialized Vars

      /// <summary>
      /// Pool of rows waiting for reuse. It is null until the first PrepareToDisplay, which is how
      /// first display is detected.
      /// </summary>
      [NonSerialized] private Stack<ISocialLeaderboardPart> m_hiddenParts;

      /// <summary>
      /// Starts at Int32.MinValue so that the first OnTeamIdChanged call sees a different id and
      /// runs. Negative ids pick the global titles.
      /// </summary>
      [NonSerialized] private int m_teamLeaderboardId = Int32.MinValue;

      #endregion

      public void PrepareToDisplay(int teamId)
      {
         // The base call creates m_displayedParts, which HideAllParts and DisplayPart rely on.
         PrepareToDisplay();

         if (m_hiddenParts == null)
         {
            // Runs before the stack is created because the null stack is the only first-display
            // flag.
            OnFirstDisplay();
         }

         if (m_hiddenParts == null)
         {
            m_hiddenParts = new Stack<ISocialLeaderboardPart>();
         }

         // Analytics fire only when the id actually changed, so redisplaying the same team sends
         // nothing. A team event name ends with the id, for example
         // "IndividualTeamSocialLeaderboardScreen7".
         if (OnTeamIdChanged(teamId, true))
         {
            if (teamId < 0)
            {
               AnalyticsManager.SendEvent("IndividualGlobalSocialLeaderboardScreen");
            }
            else
            {
               AnalyticsManager.SendEvent("IndividualTeamSocialLeaderboardScreen" + teamId);
            }
         }
      }

      private void OnFirstDisplay()
      {
         // Team parts are built once and kept for the panel's lifetime.
         m_teamBrowserPart.CreateTeamParts(null);
         m_teamBrowserPart.OnSelectedTeamConfigChanged = OnTeamSelectionClicked;
      }

      /// <summary>
      /// Rebuilds every row from a fetched container. First it pools the old rows, then it decides
      /// whether this is the global board (the team config has an empty PlayfabTeamGroupId) and
      /// whether the board belongs to the player's saved team. Those two flags control filtering,
      /// share buttons and the position/total line.
      /// </summary>
      private void RefreshLeaderboard(CharacterSocialLeaderboardDataContainer charactersLeaderboardDataContainer)
      {
         HideAllParts();

         int charactersCnt = charactersLeaderboardDataContainer.CharactersLeaderboardData.Count;

         SportsUIFactoryCenter uiFactoryCenter = ResourcesManager.Instance.UiFactoryCenter;

         TeamsDatabaseManager teamsDatabaseManager = GlobalManager.Instance.TeamDatabaseManager;

         UnityCustom.Localization.LocalizationManager localizationManager = UnityCustom.Localization.LocalizationManager.Instance;

         TeamConfig teamLeaderboardConfig = teamsDatabaseManager.GetTeamConfig(m_teamLeaderboardId, true);
            
         bool isGlobalLeaderboard = string.IsNullOrEmpty(teamLeaderboardConfig.PlayfabTeamGroupId);

         SportsPlayfabManager playfabManager = PlayfabManager.Instance as SportsPlayfabManager;

         int playerPosition;

         // The player's position is read from the container keyed by the team's group id, or by
         // the empty string for ids of zero or below.
         if (m_teamLeaderboardId > 0)
         {
            playerPosition = playfabManager.GetCharactersLeaderboardData(teamLeaderboardConfig.PlayfabTeamGroupId).LastCharacterPosition;
         }
         else
         {
            playerPosition = playfabManager.GetCharactersLeaderboardData(string.Empty).LastCharacterPosition;
         }

         // The global board always counts as the player's own; a team board counts only when it is
         // the team chosen in the saves.
         bool isCurrentSelectedTeam = isGlobalLeaderboard;

         if (!isCurrentSelectedTeam)
         {
            int selectedTeam = (UnityCustom.Saves.IGameSavesManager.Instance as Saves.GameSavesManager).GetSelectedTeamId();

            if (teamLeaderboardConfig.TeamId == selectedTeam)
            {
               isCurrentSelectedTeam = true;
            }
         }

         for (int i = 0; i < charactersCnt; i++)
         {
            CharacterSocialLeaderboardData characterData = charactersLeaderboardDataContainer.CharactersLeaderboardData[i];

            // Invalid entries are skipped without taking a row.
            if (!characterData.IsDataValid())
            {
               continue;
            }
               
            if (!isGlobalLeaderboard)
            {
               // On a team board, entries whose CharacterType differs from the team's group id are
               // left out, so only that team's characters are listed.
               if (characterData.LeaderboardEntry.CharacterType != teamLeaderboardConfig.PlayfabTeamGroupId)
               {
                  continue;
               }
            }

            // Pooled rows are reused first; a new one is instantiated only when the stack is
            // empty.
            CharacterSocialLeaderboardPart part = GetFreeHiddenPart();

            if (part == null)
            {
               part = CreateSocialLeaderboardPart() as CharacterSocialLeaderboardPart;
            }

            part.Init(characterData, teamsDatabaseManager, uiFactoryCenter, localizationManager);
            part.Display();

            // Entry positions are zero-based and the player's position is compared one higher. An
            // entry at Position 4 (shown as 5th) is highlighted when playerPosition is 5.
            part.SetBackgroundColor(playerPosition == (characterData.LeaderboardEntry.Position + 1), m_uiSettings);

            DisplayPart(part);
         }

         // The net effect is that share buttons show only for the player's own board when the
         // player has a position of zero or more.
         if (playerPosition < 0 && isCurrentSelectedTeam)
         {
            DisplayShareButtons(false);
         }
         else
         {
            DisplayShareButtons(isCurrentSelectedTeam);
         }

         if (isCurrentSelectedTeam)
         {
            SportsPlayfabManager playfabManager2 = PlayfabManager.Instance as SportsPlayfabManager;
            
            // The total comes from the teams leaderboard member count for the same group id. The
            // global board passes an empty group id.
            UpdateLederboardData(charactersLeaderboardDataContainer.LastCharacterPosition,
               playfabManager2.TeamsLeaderboardDataContainer.GetMembersCnt(teamLeaderboardConfig.PlayfabTeamGroupId));
         }
         else
         {
            HideLeaderboardData();
         }
      }

      /// <summary>
      /// Walks backwards and pushes each row. Index 0 is pushed last and so pops first, which means
      /// the next rebuild reuses rows in the same order. For example, rows A, B, C are pushed C, B,
      /// A and pop A, B, C.
      /// </summary>
      private void HideAllParts()
      {
         for (int i = m_displayedParts.Count - 1; i > -1; i--)
         {
            ISocialLeaderboardPart part = m_displayedParts[i];
            m_hiddenParts.Push(part);
            part.transform.SetParent(m_hiddenPartsParent, false);
            part.Hide();
         }

         m_displayedParts.Clear();
      }

      private CharacterSocialLeaderboardPart GetFreeHiddenPart()
      {
         if (m_hiddenParts.Count > 0)
         {
            // The cast gives null if the pooled part is not a character row, and the caller then
            // instantiates a new one.
            return m_hiddenParts.Pop() as CharacterSocialLeaderboardPart;
         }

         return null;
      }

      /// <summary>
      /// Returns false and does nothing when the id is unchanged. Otherwise it stores the id and
      /// starts a fetch. The onDisplay path also moves the browser's selection without raising its
      /// callback, then runs the click handler directly so the click sound still plays.
      /// </summary>
      public bool OnTeamIdChanged(int teamId, bool onDisplay = false)
      {
         if (teamId == m_teamLeaderboardId)
         {
            return false;
         }

         TeamsDatabaseManager teamsDatabaseManager = GlobalManager.Instance.TeamDatabaseManager;

         m_teamLeaderboardId = teamId;

         TeamConfig selectedTeamConfig = teamsDatabaseManager.GetTeamConfig(m_teamLeaderboardId, true);
            
         if (onDisplay)
         {
            m_teamBrowserPart.SelectTeamPart(selectedTeamConfig, false);
            OnTeamSelectionClicked(selectedTeamConfig);
         }
         else
         {
            OnTeamSelectionChanged(selectedTeamConfig);
         }

         return true;
      }

      /// <summary>
      /// Called both from the browser's selection callback and from OnTeamIdChanged on display.
      /// </summary>
      private void OnTeamSelectionClicked(TeamConfig selectedTeamConfig)
      {
         UISoundPlayer.PlayClickSoundOk();
            
         OnTeamSelectionChanged(selectedTeamConfig);
      }

      private void OnTeamSelectionChanged(TeamConfig selectedTeamConfig)
      {
         // Stored again from the config, so a browser click updates the panel's id before the
         // fetch callback reads it.
         m_teamLeaderboardId = selectedTeamConfig.TeamId;
            
         GlobalManager globalManager = GlobalManager.Instance;
            
         // The loading popup is shown only when GlobalManager reports that a fetch was started.
         // OnCharacterLeaderboardFetched hides it again.
         if (globalManager.RefreshCharactersLeaderboard(selectedTeamConfig.PlayfabTeamGroupId, OnCharacterLeaderboardFetched))
         {
            globalManager.TryDisplayLoadingPopup();
         }

         if (m_teamLeaderboardId < 0)
         {
            m_title.RefreshText(m_uiSettings.CharacterLeaderboardTitleId);
            m_leaderboardType.RefreshText(m_uiSettings.CharacterLeaderboardTypeId);
         }
         else
         {
            m_title.RefreshText(m_uiSettings.CharacterTeamLeaderboardTitleId);
            m_leaderboardType.RefreshText(m_uiSettings.CharacterTeamLeaderboardTypeId);
         }
      }

      /// <summary>
      /// success and data are not read. The rows are always rebuilt from the cached data for
      /// whichever team id is current when the callback arrives.
      /// </summary>
      private void OnCharacterLeaderboardFetched(bool success, object data)
      {
         GlobalManager globalManager = GlobalManager.Instance;
         
         globalManager.TryHideLoadingPopup();

         SportsPlayfabManager playfabManager = PlayfabManager.Instance as SportsPlayfabManager;
            
         TeamsDatabaseManager teamsDatabaseManager = globalManager.TeamDatabaseManager;
            
         RefreshLeaderboard(playfabManager.GetCharactersLeaderboardData
            (teamsDatabaseManager.GetTeamConfig(m_teamLeaderboardId, true).PlayfabTeamGroupId));
      }

      #region Sharing

      /// <summary>
      /// Extends the base share button toggle with the group of social network buttons.
      /// </summary>
      protected override void DisplayShareButtons(bool display)
      {
         base.DisplayShareButtons(display);
            
         m_socialNetworksButtonsParent.SetActive(display);
      }

      public override void OnShareButtonClicked()
      {
         GlobalManager globalManager = GlobalManager.Instance;
         SportsSocialNetworksManager socialNetworksManager = globalManager.SocialNetworksManager;
         
         SportsPlayfabManager playfabManager = PlayfabManager.Instance as SportsPlayfabManager;
         
         // Ids above zero share the team board using that team's position. All other ids share the
         // global board.
         if (m_teamLeaderboardId > 0)
         {
            TeamsDatabaseManager teamsDatabaseManager = globalManager.TeamDatabaseManager;

            TeamConfig teamConfig = teamsDatabaseManager.GetTeamConfig(m_teamLeaderboardId);
            
            if (socialNetworksManager.TryShareTeamLeaderboard(
               playfabManager.GetCharactersLeaderboardData(teamConfig.PlayfabTeamGroupId).LastCharacterPosition,
               teamConfig, OnShareCompleted))
            {
               // The loading popup stays up until OnShareCompleted. When the share cannot start,
               // only the error sound plays.
               globalManager.TryDisplayLoadingPopup();
               UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
               UISoundPlayer.PlayClickSoundError();
            }
         }
         else
         {
            if (socialNetworksManager.TryShareGlobalLeaderboard(
               playfabManager.GetCharactersLeaderboardData(string.Empty).LastCharacterPosition, OnShareCompleted))
            {
               globalManager.TryDisplayLoadingPopup();
               UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
               UISoundPlayer.PlayClickSoundError();
            }
         }
      }

      private void OnShareCompleted(bool success, object data)
      {
         GlobalManager.Instance.TryHideLoadingPopup();
      }

      /// <summary>
      /// The team id is passed as is, so the social networks manager decides which platform
      /// leaderboard it maps to. The platform result only chooses the sound.
      /// </summary>
      public void OnGameCenterClicked()
      {
         SportsSocialNetworksManager socialNetworksManager = GlobalManager.Instance.SocialNetworksManager;

         if (socialNetworksManager.TryDisplayGameCenterLeaderboardUiFromTeamId(m_teamLeaderboardId))
         {
            UISoundPlayer.PlayClickSoundOk();
         }
         else
         {
            UISoundPlayer.PlayClickSoundError();
         }
      }

      public void OnGooglePlayGamesClicked()
      {
         SportsSocialNetworksManager socialNetworksManager = GlobalManager.Instance.SocialNetworksManager;

         if (socialNetworksManager.TryDisplayGooglePlayGamesLeaderboardUiFromTeamId(m_teamLeaderboardId))
         {
            UISoundPlayer.PlayClickSoundOk();
         }
         else
         {
            UISoundPlayer.PlayClickSoundError();
         }
      }

      #endregion

      public int TeamLeaderboardId
      {
         get { return m_teamLeaderboardId; }
      }
   }
}
