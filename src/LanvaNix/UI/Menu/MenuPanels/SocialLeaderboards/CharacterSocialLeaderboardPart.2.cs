/*
 * Fills one row of the characters leaderboard from a CharacterSocialLeaderboardData entry. It
 * writes the entry's PlayFab id after a '#', uses the entry's CharacterType as a team group id to
 * find the championship team config and its logo, then passes the entry's position, that logo, the
 * character name and the stat value to the base InitPart.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityCustom.Localization;

using LanvaNix.BackendServices.PlayfabServices;
using LanvaNix.DatabaseManagement;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;
using LanvaNix.ResourcesManagement.Teams;

namespace LanvaNix.UI.Menu.MenuPanels.SocialLeaderboards
{
	public class CharacterSocialLeaderboardPart : ISocialLeaderboardPart
	{
		[SerializeField]
		private Text m_playfabId;

		[System.NonSerialized]
		private CharacterSocialLeaderboardData m_characterData;

		//---------------------------------------------------------------------
		//	Public methods
		//---------------------------------------------------------------------
		public void Init(CharacterSocialLeaderboardData characterSocialLeaderboardData, TeamsDatabaseManager teamsDatabaseManager, SportsUIFactoryCenter uiFactoryCenter, LocalizationManager localizationManager)
		{
			m_playfabId.text = "#" + characterSocialLeaderboardData.LeaderboardEntry.PlayFabId;
			// CharacterType is matched against team group ids, and the config found here only
			// supplies LogoSpriteId for the row icon.
			TeamConfig teamConfig = teamsDatabaseManager.GetChampionshipTeamConfigFromTeamGroupId(characterSocialLeaderboardData.LeaderboardEntry.CharacterType);

			// The position is passed through unchanged, so the row shows whatever numbering the
			// entry carries; the panel highlights a row when its Position plus one equals the
			// player's last character position.
			InitPart(characterSocialLeaderboardData.LeaderboardEntry.Position, uiFactoryCenter.GetTeamLogo(teamConfig.LogoSpriteId),
					 characterSocialLeaderboardData.LeaderboardEntry.CharacterName, characterSocialLeaderboardData.LeaderboardEntry.StatValue);
		}

		//---------------------------------------------------------------------
		//	Getters & Setters
		//---------------------------------------------------------------------
		public CharacterSocialLeaderboardData CharacterData { get { return m_characterData; } }
	}
}
