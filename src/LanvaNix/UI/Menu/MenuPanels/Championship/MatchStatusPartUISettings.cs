/*
 * Editor-made asset holding every look value a match card needs. It covers title, team and status
 * colors for finished, next and locked matches, localized string IDs for the status label, icon
 * state indices, the locked alpha and a money image state. Its fields are private and serialized,
 * and MatchStatusPart reads them only through the read-only getters below. The
 * FormerlySerializedAs attributes let assets saved under the listed field names still load into
 * the renamed fields.
 */
using LanvaNix.GameManagement.GameModes.GameModesSettings;
using UnityCustom.Localization;
using UnityEngine;
using UnityEngine.Serialization;

namespace LanvaNix.UI.Menu.MenuPanels.Championship
{
	/// <summary>
	/// Holds the settings for the "MATCH STATUS PART" UI
	/// </summary>
	[CreateAssetMenu(fileName = "matchStatusPartUISettings", menuName = "LanvaNix/UI/Championship Parts/Match Status Part UI Settings")]
	public class MatchStatusPartUISettings : ScriptableObject
	{
		/// <summary>
		/// Each state (finished, next, locked) has a title background and title text color pair.
		/// </summary>
		[Header("Title part")]
		[SerializeField]
		private Color m_finishedMatchTitleBackgroundColor;
		[SerializeField]
		private Color m_finishedMatchTitleTextColor;

		[SerializeField]
		private Color m_nextMatchTitleBackgroundColor;
		[SerializeField]
		private Color m_nextMatchTitleTextColor;

		[SerializeField]
		private Color m_lockedMatchTitleBackgroundColor;
		[SerializeField]
		private Color m_lockedMatchTitleTextColor;

		/// <summary>
		/// Index passed to ExtendedCustomToggleImage.ChangeState for unplayed matches. It should
		/// differ from the won state (default 1) and the lost state (default 2) so the three icons
		/// stay distinct.
		/// </summary>
		[Header("Match presentation", order = 0)]
		[SerializeField]
		private int m_unplayedMatchState = 0;

		/// <summary>
		/// Victory and defeat color the player's team widget once the match is finished.
		/// </summary>
		[Header("Finished matchs", order = 1)]
		[SerializeField]
		[Header("Team Background color", order = 0)]
		private Color m_victoryColor;
		[SerializeField]
		private Color m_defeatColor;
		/// <summary>
		/// Player-team widget color on the next match; it keeps data stored under m_nextMatchColor.
		/// </summary>
		[SerializeField]
		[FormerlySerializedAs("m_nextMatchColor")]
		private Color m_nextMatchTeamColor;

		/// <summary>
		/// Player-team widget color on a locked match.
		/// </summary>
		[SerializeField]
		private Color m_lockedMatchTeamColor;

		/// <summary>
		/// Reachable through FinishedMatchOtherTeamColor; it keeps data stored under
		/// m_otherTeamColor.
		/// </summary>
		[SerializeField]
		[FormerlySerializedAs("m_otherTeamColor")]
		private Color m_finishedMatchOtherTeamColor;

		/// <summary>
		/// Opponent widget color on the next match.
		/// </summary>
		[SerializeField]
		private Color m_nextMatchOtherTeamColor;

		/// <summary>
		/// Opponent widget color on a locked match.
		/// </summary>
		[SerializeField]
		private Color m_lockedMatchOtherTeamColor;


		/// <summary>
		/// These three colors are exposed only through their getters.
		/// </summary>
		[Header("Next matchs", order = 1)]
		[SerializeField]
		private Color m_currentMatchPlayerTeamColor;
		[SerializeField]
		private Color m_currentMatchOtherTeamColor;

		[SerializeField]
		private Color m_lockedMatchColor;

		[Header("Match status part", order = 0)]
		//Match Status 
		[Header("Match status background", order = 1)]
		[SerializeField]
		private Color m_statusBackgroundVictoryColor;
		/// <summary>
		/// Each status text color is paired with the status background color declared just before
		/// it.
		/// </summary>
		[SerializeField]
		private Color m_statusTextVictoryColor;

		[SerializeField]
		private Color m_statusBackgroundDefeatColor;
		[SerializeField]
		private Color m_statusTextDefeatColor;

		[SerializeField]
		private Color m_statusBackgroundNextMatchColor;
		[SerializeField]
		private Color m_statusTextNextMatchColor;

		/// <summary>
		/// Background of the status area when the match is locked.
		/// </summary>
		[SerializeField]
		private Color m_statusBackgroundLockedColor;
		[SerializeField]
		private Color m_statusTextLockedColor;


		//MATCH STATUS TEXT IDs

		[StringID]
		[SerializeField]
		[Header("Match status strings")]
		private int m_matchWonStringId = 0;

		/// <summary>
		/// StringID marks these ints as localization keys; MatchStatusPart passes them to
		/// LocalizedUIText.RefreshText.
		/// </summary>
		[StringID]
		[SerializeField]
		private int m_matchLostStringId = 0;

		[StringID]
		[SerializeField]
		private int m_nextMatchStringId = 0;

		/// <summary>
		/// Key of the label shown on a locked card.
		/// </summary>
		[StringID]
		[SerializeField]
		private int m_lockedMatchStringId = 0;

		//General settings
		[SerializeField]
		[Header("General")]
		private float m_alphaWhenLocked = 0.5f;

		/// <summary>
		/// ChangeState index used when the player won.
		/// </summary>
		[SerializeField]
		private int m_wonMatchState = 1;

		/// <summary>
		/// ChangeState index used when the player lost.
		/// </summary>
		[SerializeField]
		private int m_lostMatchState = 2;


		/// <summary>
		/// Money image state for a lost match, available through LostMoneyImageState.
		/// </summary>
		[Header("Reward")]
		//reward
		[SerializeField]
		private int m_lostMoneyImageState = 1;


		/// <summary>
		/// All getters are read-only, so cards cannot change the shared asset at runtime.
		/// </summary>
		public Color FinishedMatchTitleBackgroundColor
		{
			get
			{
				return m_finishedMatchTitleBackgroundColor;
			}
		}

		public Color FinishedMatchTitleTextColor
		{
			get
			{
				return m_finishedMatchTitleTextColor;
			}
		}

		public Color NextMatchTitleBackgroundColor
		{
			get
			{
				return m_nextMatchTitleBackgroundColor;
			}
		}

		public Color NextMatchTitleTextColor
		{
			get
			{
				return m_nextMatchTitleTextColor;
			}
		}

		public Color LockedMatchTitleBackgroundColor
		{
			get
			{
				return m_lockedMatchTitleBackgroundColor; ;
			}
		}

		public Color LockedMatchTitleTextColor
		{
			get
			{
				return m_lockedMatchTitleTextColor;
			}
		}

		public Color VictoryColor
		{
			get
			{
				return m_victoryColor;
			}
		}

		public Color DefeatColor
		{
			get
			{
				return m_defeatColor;
			}
		}

		public Color FinishedMatchOtherTeamColor
		{
			get
			{
				return m_finishedMatchOtherTeamColor;
			}
		}

		public Color CurrentMatchPlayerTeamColor
		{
			get
			{
				return m_currentMatchPlayerTeamColor;
			}
		}

		public Color CurrentMatchOtherTeamColor
		{
			get
			{
				return m_currentMatchOtherTeamColor;
			}
		}

		public Color LockedMatchColor
		{
			get
			{
				return m_lockedMatchColor;
			}
		}

		public int MatchWonStringId
		{
			get
			{
				return m_matchWonStringId;
			}
		}

		public int MatchLostStringId
		{
			get
			{
				return m_matchLostStringId;
			}
		}

		public int NextMatchStringId
		{
			get
			{
				return m_nextMatchStringId;
			}
		}

		public int LockedMatchStringId
		{
			get
			{
				return m_lockedMatchStringId;
			}
		}

		public int LostMoneyImageState
		{
			get
			{
				return m_lostMoneyImageState;
			}
		}

		public int UnplayedMatchState
		{
			get
			{
				return m_unplayedMatchState;
			}
		}

		public int WonMatchState
		{
			get
			{
				return m_wonMatchState;
			}
		}

		public int LostMatchState
		{
			get
			{
				return m_lostMatchState;
			}
		}

		public Color StatusBackgroundVictoryColor
		{
			get
			{
				return m_statusBackgroundVictoryColor;
			}
		}

		public Color StatusTextVictoryColor
		{
			get
			{
				return m_statusTextVictoryColor;
			}
		}

		public Color StatusBackgroundDefeatColor
		{
			get
			{
				return m_statusBackgroundDefeatColor;
			}
		}

		public Color StatusTextDefeatColor
		{
			get
			{
				return m_statusTextDefeatColor;
			}
		}

		public Color StatusBackgroundNextMatchColor
		{
			get
			{
				return m_statusBackgroundNextMatchColor;
			}
		}

		public Color StatusTextNextMatchColor
		{
			get
			{
				return m_statusTextNextMatchColor;
			}
		}

		public Color StatusBackgroundLockedColor
		{
			get
			{
				return m_statusBackgroundLockedColor;
			}
		}

		public Color StatusTextLockedColor
		{
			get
			{
				return m_statusTextLockedColor;
			}
		}

		/// <summary>
		/// CanvasGroup alpha for a locked card. 0 hides the card and 1 leaves it fully opaque.
		/// </summary>
		public float AlphaWhenLocked
		{
			get
			{
				return m_alphaWhenLocked;
			}
		}

		public Color NextMatchTeamColor
		{
			get
			{
				return m_nextMatchTeamColor;
			}
		}

		public Color LockedMatchTeamColor
		{
			get
			{
				return m_lockedMatchTeamColor;
			}
		}

		public Color NextMatchOtherTeamColor 
		{
			get
			{
				return m_nextMatchOtherTeamColor;
			}
		}

		public Color LockedMatchOtherTeamColor
		{
			get
			{
				return m_lockedMatchOtherTeamColor;
			}
		}

}
}
