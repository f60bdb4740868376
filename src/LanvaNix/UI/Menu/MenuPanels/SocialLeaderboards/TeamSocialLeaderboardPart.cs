/*
 * A row for one team on the fan points board. It shows the member count followed by a localized
 * noun, and finds the team's config from its PlayFab group id to get the logo and localized name.
 * The config is kept so the teams panel can find and reuse this row by group id.
 */
using System;
using LanvaNix.BackendServices.PlayfabServices;
using LanvaNix.DatabaseManagement;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;
using LanvaNix.ResourcesManagement.Teams;
using UnityEngine;
using UnityEngine.Serialization;

namespace LanvaNix.UI.Menu.MenuPanels.SocialLeaderboards
{    
    public class TeamSocialLeaderboardPart : ISocialLeaderboardPart
    {
        #region Serialized

        [Header("Team UI")]
        [SerializeField][FormerlySerializedAs("m_teamsNumberText")] private UnityEngine.UI.Text m_teamsMembersCntText = default;
        
        #endregion

        #region Non-Serialized Vars

        /// <summary>
        /// Read by TeamsSocialLeaderboardPanel.GetTeamPart to match rows to incoming data.
        /// </summary>
        [NonSerialized] private TeamConfig m_teamConfig;

        #endregion

        /// <summary>
        /// The position is supplied by the caller instead of being read from teamData.
        /// </summary>
        public void Init(TeamSocialLeaderboardData teamData, int leaderboardPosition, TeamsDatabaseManager teamsDatabaseManager,
            SportsUIFactoryCenter uiFactoryCenter, UnityCustom.Localization.LocalizationManager localizationManager, string membersName)
        {           
           // For example, 42 members with a noun of "members" shows "42 members".
           m_teamsMembersCntText.text = teamData.MembersCnt + " " + membersName;
           
           // teamData.TeamId holds a group id string, not a numeric team id.
           m_teamConfig = teamsDatabaseManager.GetChampionshipTeamConfigFromTeamGroupId(teamData.TeamId);
            
           InitPart(leaderboardPosition, uiFactoryCenter.GetTeamLogo(m_teamConfig.LogoSpriteId), localizationManager.GetString(m_teamConfig.TeamNameId), teamData.FanPoints);
        }

        public TeamConfig TeamConfig
        {
            get { return m_teamConfig; }
        }
    }
}
