using UnityEngine;
using UnityEngine.UI;

using UnityCustom.Localization;

using LanvaNix.BackendServices.PlayfabServices;
using LanvaNix.DatabaseManagement;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;

namespace LanvaNix.UI.Menu.MenuPanels.SocialLeaderboards
{
    public class TeamSocialLeaderboardPart : ISocialLeaderboardPart
	{
		[SerializeField]
		[Header("Team UI")]
		[UnityEngine.Serialization.FormerlySerializedAs("m_teamsNumberText")]
		private Text m_teamsMembersCntText;

		[System.NonSerialized]
		private ResourcesManagement.Teams.TeamConfig m_teamConfig;

		//---------------------------------------------------------------------
		//	Public methods
		//---------------------------------------------------------------------
		public void Init(TeamSocialLeaderboardData teamData, int leaderboardPosition, TeamsDatabaseManager teamsDatabaseManager, SportsUIFactoryCenter uiFactoryCenter,
						 LocalizationManager localizationManager, string membersName)
		{
			// For example, 12 members and a label read from TeamMemberNameId produce "12 "
			// followed by that label.
			m_teamsMembersCntText.text = teamData.MembersCnt + " " + membersName;

			// The data's TeamId is a team group id; the config is kept so the panel can find this
			// row again by PlayfabTeamGroupId.
			m_teamConfig = teamsDatabaseManager.GetChampionshipTeamConfigFromTeamGroupId(teamData.TeamId);
			// The position comes from the caller rather than the data; the name is localized from
			// TeamNameId and the value shown is FanPoints.
			InitPart(leaderboardPosition, uiFactoryCenter.GetTeamLogo(m_teamConfig.LogoSpriteId),
					 localizationManager.GetString(m_teamConfig.TeamNameId), teamData.FanPoints);
		}

		//---------------------------------------------------------------------
		//	Getters & Setters
		//---------------------------------------------------------------------
		public ResourcesManagement.Teams.TeamConfig TeamConfig { get { return m_teamConfig; } }
	}
}
