/*
 * Holds the colors, icon state indices, localized string ids, fade alpha and reward state that
 * MatchStatusPart applies to a championship match row. The values are set in the inspector on an
 * asset created from the menu entry. The class exposes them only through read-only properties, so
 * every row that references the asset reads the same values. Fields are grouped by row state
 * (finished, next and locked) and by result (won and lost).
 */
using LanvaNix.UI.Common.MoneyUI;
using UnityCustom.Localization;
using UnityEngine;
using UnityEngine.Serialization;

namespace LanvaNix.UI.Menu.MenuPanels.Championship
{
    [CreateAssetMenu(fileName = "matchStatusPartUISettings", menuName = "LanvaNix/UI/Championship Parts/Match Status Part UI Settings")]
    public class MatchStatusPartUISettings : ScriptableObject
    {
        [Header("Title part")]
        [SerializeField] private Color m_finishedMatchTitleBackgroundColor;
        [SerializeField] private Color m_finishedMatchTitleTextColor;
        [SerializeField] private Color m_nextMatchTitleBackgroundColor;
        [SerializeField] private Color m_nextMatchTitleTextColor;
        [SerializeField] private Color m_lockedMatchTitleBackgroundColor;
        [SerializeField] private Color m_lockedMatchTitleTextColor;

        [Header("Match presentation", order = 0)]
        [SerializeField] private int m_unplayedMatchState = 0;

        /// <summary>
        /// The order argument sorts stacked headers, so "Team Background color" is drawn above
        /// "Finished matchs".
        /// </summary>
        [Header("Team Background color", order = 0)] [SerializeField]
        [Header("Finished matchs", order = 1)]
        private Color m_victoryColor;

        [SerializeField]
        private Color m_defeatColor;

        [FormerlySerializedAs("m_nextMatchColor")]
        [SerializeField]
        private Color m_nextMatchTeamColor;

        /// <summary>
        /// Followed team's part when the match is locked.
        /// </summary>
        [SerializeField]
        private Color m_lockedMatchTeamColor;

        [SerializeField]
        [FormerlySerializedAs("m_otherTeamColor")]
        private Color m_finishedMatchOtherTeamColor;
        [SerializeField]
        private Color m_nextMatchOtherTeamColor;
        /// <summary>
        /// Opposing team's part when the match is locked.
        /// </summary>
        [SerializeField]
        private Color m_lockedMatchOtherTeamColor;

        [Header("Next matchs", order = 1)]
        [SerializeField] private Color m_currentMatchPlayerTeamColor;
        [SerializeField] private Color m_currentMatchOtherTeamColor;
        [SerializeField] private Color m_lockedMatchColor;

        [Header("Match status background", order = 1)]
        [Header("Match status part", order = 0)]
        [SerializeField] private Color m_statusBackgroundVictoryColor;
        [SerializeField] private Color m_statusTextVictoryColor;
        [SerializeField] private Color m_statusBackgroundDefeatColor;
        [SerializeField] private Color m_statusTextDefeatColor;
        [SerializeField] private Color m_statusBackgroundNextMatchColor;
        [SerializeField] private Color m_statusTextNextMatchColor;
        [SerializeField] private Color m_statusBackgroundLockedColor;
        [SerializeField] private Color m_statusTextLockedColor;

        [Header("Match status strings")]
        [SerializeField] [StringID]
        private int m_matchWonStringId;
        [StringID]
        [SerializeField]
        private int m_matchLostStringId;
        [SerializeField]
        [StringID]
        private int m_nextMatchStringId;
        [SerializeField]
        [StringID]
        private int m_lockedMatchStringId;

        [Header("General")]
        [SerializeField] private float m_alphaWhenLocked = 0.5f;
        /// <summary>
        /// Won and lost icon state indices passed to ChangeState.
        /// </summary>
        [SerializeField] private int m_wonMatchState = 1;
        [SerializeField] private int m_lostMatchState = 2;

        [Header("Reward")]
        [SerializeField]
        private int m_lostMoneyImageState = 1;

        /// <summary>
        /// Getters only, so runtime code can read the asset's values but cannot change them through
        /// this class.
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
                return m_lockedMatchTitleBackgroundColor;
            }
        }

        public Color LockedMatchTitleTextColor
        {
            get
            {
                return m_lockedMatchTitleTextColor;
            }
        }

        /// <summary>
        /// Followed team's background after a win; DefeatColor is used after a loss.
        /// </summary>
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

        /// <summary>
        /// Label id for a won match; MatchLostStringId is used after a loss.
        /// </summary>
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

        /// <summary>
        /// Label ids for unplayed rows: this one for the next match, LockedMatchStringId for locked
        /// ones.
        /// </summary>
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

        /// <summary>
        /// ChangeState index for unplayed rows; defaults to 0.
        /// </summary>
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

        /// <summary>
        /// Status area background after a win; the defeat, next and locked variants follow.
        /// </summary>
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
        /// Read only for locked unplayed rows.
        /// </summary>
        public float AlphaWhenLocked
        {
            get
            {
                return m_alphaWhenLocked;
            }
        }

        /// <summary>
        /// Followed team's part while the match is next; LockedMatchTeamColor is used when it is
        /// locked.
        /// </summary>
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

        /// <summary>
        /// Opposing part color for the next match and also for finished matches in MatchStatusPart.
        /// </summary>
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
