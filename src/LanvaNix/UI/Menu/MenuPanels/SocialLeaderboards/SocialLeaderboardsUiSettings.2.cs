/*
 * Holds the localized string ids and the row colors setting used by the social leaderboard panels,
 * as an asset created from the editor menu.
 */
using UnityCustom.Localization;
using UnityEngine;

namespace LanvaNix.UI.Menu.MenuPanels.SocialLeaderboards
{
	[CreateAssetMenu(fileName = "SocialLeaderboardsUiSettings", menuName = "LanvaNix/Social Leaderboards/Social Leaderboards Ui Settings")]
	public class SocialLeaderboardsUiSettings : ScriptableObject
	{
		/// <summary>
		/// The characters panel picks the title and type pair by team id, using the first of each
		/// pair for the global board and the team variant for a team board.
		/// </summary>
		[Header("Texts")]
		[SerializeField]
		[StringID]
		private int m_characterLeaderboardTitleId;

		[SerializeField]
		[StringID]
		private int m_characterTeamLeaderboardTitleId;

		[SerializeField]
		[StringID]
		private int m_characterLeaderboardTypeId;

		[SerializeField]
		[StringID]
		private int m_characterTeamLeaderboardTypeId;

		/// <summary>
		/// Localized label appended after the member count on each team row.
		/// </summary>
		[SerializeField]
		[StringID]
		private int m_teamMemberNameId;

		//---------------------------------------------------------------------
		//	Getters & Setters
		//---------------------------------------------------------------------
		public int CharacterLeaderboardTitleId			{ get { return m_characterLeaderboardTitleId; } }
		public int CharacterTeamLeaderboardTitleId		{ get { return m_characterTeamLeaderboardTitleId; } }
		public int CharacterLeaderboardTypeId			{ get { return m_characterLeaderboardTypeId; } }
		public int CharacterTeamLeaderboardTypeId		{ get { return m_characterTeamLeaderboardTypeId; } }
		public int TeamMemberNameId						{ get { return m_teamMemberNameId; } }
	}
}
