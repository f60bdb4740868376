/*
 * Renders one championship match row: two team parts, a 1-based match number, a status area and a
 * money reward. The status area shows either a final score with a won or lost icon, or a
 * next-match or locked label. Init stores the teams, side and reward context that the display
 * methods read, so Init has to run first. DisplayMatchData picks the finished or unfinished layout
 * from WasMatchPlayed, and every color, icon state, alpha and string id comes from the
 * MatchStatusPartUISettings asset. An OngoingMatchStatusPart can be parented under the row and
 * later detached, and DisplayOngoingMatchUI overlays the ongoing score read from the save manager.
 */
using LanvaNix.GameManagement;
using LanvaNix.GameManagement.Championships;
using LanvaNix.GameManagement.GameModes.GameModesSettings;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.Saves;
using LanvaNix.Saves.MatchSaves;
using LanvaNix.UI.Common.MoneyUI;
using LanvaNix.UI.Common.TeamUi;
using System;
using System.Text;
using UnityCustom;
using UnityCustom.CustomUI;
using UnityCustom.CustomUtils;
using UnityCustom.Localization;
using UnityCustom.Saves;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace LanvaNix.UI.Menu.MenuPanels.Championship
{
    public class MatchStatusPart : MonoBehaviour
    {
        /// <summary>
        /// Optional: when assigned, its alpha fades locked rows and is set back to 1 for next and
        /// finished matches.
        /// </summary>
        [SerializeField]
        private CanvasGroup m_canvasGroup;

        [FormerlySerializedAs("m_uiSettings")]
        [SerializeField]
        [Header("Settings")]
        [FormerlySerializedAs("m_mathcStatusUiSettings")]
        private MatchStatusPartUISettings m_matchStatusUiSettings;

        [Header("UI", order = 0)]
        [SerializeField]
        [Header("General", order = 1)]
        private LocalizedUIText m_titleText;

        [FormerlySerializedAs("m_titleText")]
        [SerializeField]
        private Text m_matchNumberText;

        [SerializeField]
        private Image m_titleBackground;

        /// <summary>
        /// Icon switched between the unplayed, won and lost states, whose indices come from the
        /// settings asset.
        /// </summary>
        [SerializeField]
        private ExtendedCustomToggleImage m_matchResultIcon;

        [SerializeField]
        private TeamUiPart[] m_teamParts;

        [Header("Match result")]
        [SerializeField]
        private LocalizedUIText m_finishedMatchStatusText;

        /// <summary>
        /// Score text, enabled only through DisplayMatchScore.
        /// </summary>
        [SerializeField]
        private Text m_finishedMatchScoreText;

        [SerializeField]
        private LocalizedUIText m_unfinishedMatchStatusText;

        /// <summary>
        /// Not null-checked, so it must be assigned before any display call.
        /// </summary>
        [SerializeField]
        private Graphic m_matchStatusBackground;
        [SerializeField]
        private Transform m_ongoingMatchPartParent;

        [Header("Reward")]
        [SerializeField]
        private MoneyUIPart m_moneyPart;
        
        [NonSerialized]
        private TeamConfig m_teamA;
        [NonSerialized]
        private TeamConfig m_teamB;
        [NonSerialized]
        private int m_matchId;
        /// <summary>
        /// True when team A is the side whose result is reported as won or lost and gets the
        /// highlight colors; false selects team B.
        /// </summary>
        [NonSerialized]
        private bool m_isTeamA;
        /// <summary>
        /// Together with the championship mode, the phase index and the match type below select the
        /// reward that GetMatchRewardsData returns.
        /// </summary>
        [NonSerialized]
        private int m_gameModePhaseIdx;
        [NonSerialized]
        private int m_matchType;

        /// <summary>
        /// Part currently attached under m_ongoingMatchPartParent, or null.
        /// </summary>
        [NonSerialized]
        private OngoingMatchStatusPart m_ongoingMatchStatusPart;

        /// <summary>
        /// Handler invoked by OnSummaryButtonClicked; only the full Init sets it.
        /// </summary>
        [NonSerialized]
        private Action<MatchStatusPart> m_onSummaryButtonClicked; 

        /// <summary>
        /// Full setup: stores the match context used by the reward lookup and MatchId, fills both
        /// team parts and keeps the summary callback. A null resourcesManager falls back to
        /// ResourcesManager.Instance before the team parts are initialized.
        /// </summary>
        public void Init(TeamConfig teamA, TeamConfig teamB, int matchId, int matchIdx, int gameModePhaseIdx, int matchType, Action<MatchStatusPart> onSummaryButtonClicked, ResourcesManager resourcesManager = null, bool isTeamA = true)
        {
            m_teamA = teamA;
            m_teamB = teamB;
            m_matchId = matchId;
            m_gameModePhaseIdx = gameModePhaseIdx;
            m_matchType = matchType;
            m_isTeamA = isTeamA;

            // matchIdx is 0-based, so matchIdx 2 shows "3".
            m_matchNumberText.text = (matchIdx+1).ToString();

            if (resourcesManager == null)
            {
                resourcesManager = ResourcesManager.Instance;
            }

            m_teamParts[0].Init(m_teamA, 0, resourcesManager);
            m_teamParts[1].Init(m_teamB, 1, resourcesManager);

            m_onSummaryButtonClicked = onSummaryButtonClicked;
        }

        /// <summary>
        /// Lighter setup that sets only the teams, the side and the number; the match id, phase,
        /// type and summary callback keep whatever values they already had.
        /// </summary>
        public void Init(TeamConfig teamA, TeamConfig teamB, int matchIdx, ResourcesManager resourcesManager = null, bool isTeamA=true)
        {
            m_teamA = teamA;
            m_teamB = teamB;
            m_isTeamA = isTeamA;

            m_matchNumberText.text = (matchIdx + 1).ToString();

            if (resourcesManager == null)
            {
                resourcesManager = ResourcesManager.Instance;
            }

            m_teamParts[0].Init(m_teamA, 0, resourcesManager);
            m_teamParts[1].Init(m_teamB, 1, resourcesManager);
        }

        /// <summary>
        /// isNextMatch is only consulted when the match has not been played.
        /// </summary>
        public void DisplayMatchData(MatchDataSaveObject matchData, bool isNextMatch, IGameModeSettings gameModeSettings)
        {
            if (matchData.WasMatchPlayed())
            {
                DisplayFinishedMatch(matchData, gameModeSettings);
            }
            else
            {
                DisplayUnfinishedMatch(isNextMatch, matchData, gameModeSettings);
            }
        }

        private void DisplayUnfinishedMatch(bool isNextMatch, MatchDataSaveObject matchData, IGameModeSettings gameModeSettings)
        {
            // Reset to the unplayed icon, score text off and result label hidden, so a row that
            // earlier showed a finished match shows no old result.
            m_matchResultIcon.ChangeState(m_matchStatusUiSettings.UnplayedMatchState);
            m_finishedMatchScoreText.enabled = false;
            m_finishedMatchStatusText.Hide();

            // The next match is fully opaque, with the next-match label and colors; any other
            // unplayed match is drawn as locked and faded to AlphaWhenLocked.
            if (isNextMatch)
            {
                if (m_canvasGroup != null)
                {
                    m_canvasGroup.alpha = 1f;
                }
                if (m_unfinishedMatchStatusText != null)
                {
                    m_unfinishedMatchStatusText.RefreshText(m_matchStatusUiSettings.NextMatchStringId);
                    m_unfinishedMatchStatusText.ChangeTextColor(m_matchStatusUiSettings.StatusTextNextMatchColor);
                }
                SetTitleTextsColor(m_matchStatusUiSettings.NextMatchTitleTextColor);


                if (m_titleBackground != null)
                {
                    m_titleBackground.color = m_matchStatusUiSettings.NextMatchTitleBackgroundColor;
                }
                m_matchStatusBackground.color = m_matchStatusUiSettings.StatusBackgroundNextMatchColor;

                // The followed side gets the team color and the other index gets the other-team
                // color; with m_isTeamA false, part 1 gets NextMatchTeamColor and part 0 gets
                // NextMatchOtherTeamColor.
                m_teamParts[m_isTeamA? 0 : 1].SetBackgroundColor(m_matchStatusUiSettings.NextMatchTeamColor);
                m_teamParts[m_isTeamA ? 1 : 0].SetBackgroundColor(m_matchStatusUiSettings.NextMatchOtherTeamColor);
            }
            else
            {
                if (m_canvasGroup != null)
                {
                    m_canvasGroup.alpha = m_matchStatusUiSettings.AlphaWhenLocked;
                }
                if (m_unfinishedMatchStatusText != null)
                {
                    m_unfinishedMatchStatusText.RefreshText(m_matchStatusUiSettings.LockedMatchStringId);
                    m_unfinishedMatchStatusText.ChangeTextColor(m_matchStatusUiSettings.LockedMatchTitleTextColor);
                }
                SetTitleTextsColor(m_matchStatusUiSettings.LockedMatchTitleTextColor);

                if (m_titleBackground != null)
                {
                    m_titleBackground.color = m_matchStatusUiSettings.LockedMatchTitleBackgroundColor;
                }
                m_matchStatusBackground.color = m_matchStatusUiSettings.StatusBackgroundLockedColor;

                // Same index choice as in the next-match branch, using the locked colors.
                m_teamParts[m_isTeamA ? 0 : 1].SetBackgroundColor(m_matchStatusUiSettings.LockedMatchTeamColor);
                m_teamParts[m_isTeamA ? 1 : 0].SetBackgroundColor(m_matchStatusUiSettings.LockedMatchOtherTeamColor);
            }


            // The reward for this match type and phase is shown with false, where a finished match
            // passes true after a loss.
            if (m_moneyPart != null)
            {
                m_moneyPart.UpdateMoney(gameModeSettings.GetMatchRewardsData(GameModeType.CHAMPIONSHIP, m_matchType, m_gameModePhaseIdx), false);
            }
        }

        /// <summary>
        /// Shows the final score and the won or lost state from the followed side's view; callers
        /// can also use it directly, bypassing the WasMatchPlayed check in DisplayMatchData.
        /// </summary>
        public void DisplayFinishedMatch(MatchDataSaveObject matchData, IGameModeSettings gameModeSettings)
        {
            if (m_canvasGroup != null)
            {
                m_canvasGroup.alpha = 1f;
            }

            // Example: with m_isTeamA false and HasTeamBWon true, hasWon is true, so part 1 gets
            // VictoryColor and the icon switches to WonMatchState.
            bool hasWon = m_isTeamA ? matchData.HasTeamAWon() : matchData.HasTeamBWon();

            SetTitleTextsColor(m_matchStatusUiSettings.FinishedMatchTitleTextColor);

            // Within this method the opposing part gets NextMatchOtherTeamColor whatever the
            // result.
            m_teamParts[m_isTeamA ? 1 : 0].SetBackgroundColor(m_matchStatusUiSettings.NextMatchOtherTeamColor);

            // The score is written team A first, regardless of m_isTeamA.
            DisplayMatchScore(matchData.TeamAScore, matchData.TeamBScore);
            
            if (m_moneyPart != null)
            {
                MoneyData moneyData = gameModeSettings.GetMatchRewardsData(GameModeType.CHAMPIONSHIP, m_matchType, m_gameModePhaseIdx);
                // The second argument is true on a loss.
                m_moneyPart.UpdateMoney(moneyData, !hasWon);
            }

            if (hasWon)
            {
                m_matchResultIcon.ChangeState(m_matchStatusUiSettings.WonMatchState);
                m_finishedMatchStatusText.RefreshText(m_matchStatusUiSettings.MatchWonStringId);
                m_teamParts[m_isTeamA ? 0 : 1].SetBackgroundColor(m_matchStatusUiSettings.VictoryColor);
                
                m_matchStatusBackground.color = m_matchStatusUiSettings.StatusBackgroundVictoryColor;
            }
            else
            {
                m_matchResultIcon.ChangeState(m_matchStatusUiSettings.LostMatchState);
                m_finishedMatchStatusText.RefreshText(m_matchStatusUiSettings.MatchLostStringId);
                m_teamParts[m_isTeamA ? 0 : 1].SetBackgroundColor(m_matchStatusUiSettings.DefeatColor);

                m_matchStatusBackground.color = m_matchStatusUiSettings.StatusBackgroundDefeatColor;
            }
        }

        /// <summary>
        /// Replaces the next or locked label with a score; scoreA 3 and scoreB 1 give "3-1".
        /// </summary>
        private void DisplayMatchScore(int scoreA, int scoreB)
        {
            if (m_unfinishedMatchStatusText != null)
            {
                m_unfinishedMatchStatusText.Hide();
            }
            m_finishedMatchScoreText.enabled = true;
            // Pooled builder: it is released only after ToString has produced the string, and it
            // must not be used after release.
            StringBuilder stringBuilder = StringBuilderPool.GetStringBuilder();
            stringBuilder.Append(scoreA).Append('-').Append(scoreB);
            m_finishedMatchScoreText.text = stringBuilder.ToString();
            StringBuilderPool.ReleaseStringBuilder(stringBuilder);
        }

        /// <summary>
        /// Keeps the title label and the match number in the same color.
        /// </summary>
        private void SetTitleTextsColor(Color newColor)
        {
            m_titleText.ChangeTextColor(newColor);
            m_matchNumberText.color = newColor;
        }

        #region BUTTON EVENTS

        /// <summary>
        /// Passes this row so the handler can read MatchId; does nothing when no callback was
        /// given, as after the lighter Init.
        /// </summary>
        public void OnSummaryButtonClicked()
        {
            if (m_onSummaryButtonClicked != null)
            {
                m_onSummaryButtonClicked(this);
            }
        }

        #endregion

        /// <summary>
        /// Draws the row as the next match first, then overlays the ongoing score.
        /// </summary>
        public void DisplayOngoingMatchUI(MatchDataSaveObject matchDataSaveObject, IGameModeSettings gameModeSettings)
        {
            // This call disables the score text, so DisplayMatchScore has to come after it to turn
            // the score back on.
            DisplayUnfinishedMatch(true, matchDataSaveObject, gameModeSettings);

            // Requires the save manager instance to be a GameSavesManager; otherwise the cast
            // yields null and the next call throws.
            GameSavesManager gameSaveManager = IGameSavesManager.Instance as GameSavesManager;

            int scoreA, scoreB;
            gameSaveManager.GetOngoinfMatchScore(out scoreA, out scoreB);
            DisplayMatchScore(scoreA, scoreB);
        }

        public void AddOngoingMatchPart(OngoingMatchStatusPart ongoingMatchStatusPart)
        {
            // The part's transform is cast to RectTransform, so the part must be a UI element.
            RectTransform ongoingMatchStatusRectTransform = ongoingMatchStatusPart.transform as RectTransform;

            // worldPositionStays false keeps the part's local layout values under the new parent
            // instead of its world placement; the scale is then reset to one.
            ongoingMatchStatusRectTransform.SetParent(m_ongoingMatchPartParent, false);
            ongoingMatchStatusRectTransform.localScale = Vector3Utils.VECTOR3_ONE;
            // Remembered so that RemoveOngoingMatchPart can detach it.
            m_ongoingMatchStatusPart = ongoingMatchStatusPart;
        }

        public void RemoveOngoingMatchPart()
        {
            // Calling again after a removal does nothing.
            if (m_ongoingMatchStatusPart == null)
            {
                return;
            }
            RectTransform ongoingMatchStatusRectTransform = m_ongoingMatchStatusPart.transform as RectTransform;
            // Only detaches the part to the scene root; the object stays alive and the caller
            // keeps ownership of it.
            ongoingMatchStatusRectTransform.SetParent(null, false);

            m_ongoingMatchStatusPart = null;
        }

        /// <summary>
        /// Set only by the full Init; it stays 0 on a fresh row set up with the lighter overload.
        /// </summary>
        public int MatchId
        {
            get
            {
                return m_matchId;
            }
        }
    }
}
