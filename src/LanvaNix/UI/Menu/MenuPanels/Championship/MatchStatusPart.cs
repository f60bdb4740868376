/*
 * Drives one championship match card. Init stores the two teams, the player's side, and the reward
 * type and phase indices, then fills the two team widgets. DisplayMatchData then picks the
 * finished or unfinished look from the saved match. Every color, string ID, icon state and the
 * locked alpha come from the MatchStatusPartUISettings asset, and m_isTeamA decides which team
 * widget gets the player's color. An OngoingMatchStatusPart can be parented under the card to
 * offer continue or replay. DisplayOngoingMatchUI shows the next-match look with the in-progress
 * score from the save manager.
 */
using System;
using System.Text;
using UnityCustom;
using UnityCustom.CustomUI;
using UnityCustom.Localization;
using LanvaNix.GameManagement;
using LanvaNix.GameManagement.GameModes.GameModesSettings;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.Saves;
using LanvaNix.Saves.MatchSaves;
using LanvaNix.UI.Common.MoneyUI;
using LanvaNix.UI.Common.TeamUi;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;


namespace LanvaNix.UI.Menu.MenuPanels.Championship
{
	/// <summary>
	/// Represents one match of a championship season
	/// </summary>
	public class MatchStatusPart : MonoBehaviour
	{

		#region serialized fields

		/// <summary>
		/// Optional; when it is null, the alpha changes for locked and unlocked cards are skipped.
		/// </summary>
		[SerializeField] private CanvasGroup m_canvasGroup = null;

		[Header("Settings")]
		[SerializeField]
		[FormerlySerializedAs("m_mathcStatusUiSettings")]
		[FormerlySerializedAs("m_uiSettings")]
		private MatchStatusPartUISettings m_matchStatusUiSettings = null;

		[Header("UI", order = 0)]
		//Title 
		[Header("General", order = 1)]
		[SerializeField]
		private LocalizedUIText m_titleText = null;

		/// <summary>
		/// Shows the one-based match number set in Init.
		/// </summary>
		[SerializeField]
		[FormerlySerializedAs("m_titleText")]
		private Text m_matchNumberText = null;

		[SerializeField]
		private Image m_titleBackground = null;

		//center icon
		[SerializeField]
		private ExtendedCustomToggleImage m_matchResultIcon = null;

		//teams parts
		[SerializeField]
		private TeamUiPart[] m_teamParts = null;

		//match status 
		[Header("Match result")]
		[SerializeField]
		private LocalizedUIText m_finishedMatchStatusText = null;

		[SerializeField]
		private Text m_finishedMatchScoreText = null;

		[SerializeField]
		private LocalizedUIText m_unfinishedMatchStatusText = null;

		[SerializeField]
		private Graphic m_matchStatusBackground = null;

		//ongoing match part
		[SerializeField]
		private Transform m_ongoingMatchPartParent = null;

		//reward part
		[SerializeField]
		[Header("Reward")]
		private MoneyUIPart m_moneyPart = null;
		#endregion

		#region private parameters

		[System.NonSerialized]
		private TeamConfig m_teamA = null;
		[System.NonSerialized]
		private TeamConfig m_teamB = null;

		[System.NonSerialized]
		private int m_matchId = 0;

		/// <summary>
		/// True when the player's team is team A. It selects index 0 or 1 in m_teamParts and
		/// chooses between HasTeamAWon and HasTeamBWon.
		/// </summary>
		[System.NonSerialized]
		private bool m_isTeamA = false;

		/// <summary>
		/// Together with m_matchType, this is passed to GetMatchRewardsData to look up the reward
		/// shown on the card.
		/// </summary>
		[System.NonSerialized]
		private int m_gameModePhaseIdx = 0;

		[System.NonSerialized]
		private int m_matchType = 0;

		/// <summary>
		/// Part that is used to play the saved/unfinished match
		/// </summary>
		[System.NonSerialized]
		private OngoingMatchStatusPart m_ongoingMatchStatusPart = null;

		#endregion

		/// <summary>
		/// Fired when user clicks on the button to see match summary.
		/// </summary>
		[System.NonSerialized]
		private Action<MatchStatusPart> m_onSummaryButtonClicked = null;

		#region public region

		/// <summary>
		/// Initializes the match status part from the teams
		/// </summary>
		public void Init(TeamConfig teamA, TeamConfig teamB, int matchId, int matchIdx, int gameModePhaseIdx, int matchType, Action<MatchStatusPart> onSummaryButtonClicked, ResourcesManager resourcesManager = null, bool isTeamA = true)
		{
			m_teamA = teamA;
			m_teamB = teamB;

			m_matchId = matchId;
			m_gameModePhaseIdx = gameModePhaseIdx;
			m_matchType = matchType;

			m_isTeamA = isTeamA;

			// matchIdx is zero-based, so match 0 is displayed as "1".
			m_matchNumberText.text = (matchIdx + 1).ToString();

			// With no manager passed in, the team widgets load their resources through the
			// ResourcesManager singleton.
			if (resourcesManager == null)
			{
				resourcesManager = ResourcesManager.Instance as ResourcesManager;
			}
			// m_teamParts needs at least two entries. Index 0 always shows team A and index 1 team
			// B, whichever side the player is on.
			m_teamParts[0].Init(m_teamA, 0, resourcesManager);
			m_teamParts[1].Init(m_teamB, 1, resourcesManager);

			m_onSummaryButtonClicked = onSummaryButtonClicked;
		}

		/// <summary>
		/// This overload sets only the teams, the side and the number. m_matchId,
		/// m_gameModePhaseIdx, m_matchType and the summary callback keep their previous values,
		/// which are zero and null on a fresh part.
		/// </summary>
		public void Init(TeamConfig teamA, TeamConfig teamB, int matchIdx, ResourcesManager resourcesManager = null, bool isTeamA = true)
		{
			m_teamA = teamA;
			m_teamB = teamB;

			m_isTeamA = isTeamA;

			m_matchNumberText.text = (matchIdx + 1).ToString();

			if (resourcesManager == null)
			{
				resourcesManager = ResourcesManager.Instance as ResourcesManager;
			}
			m_teamParts[0].Init(m_teamA, 0, resourcesManager);
			m_teamParts[1].Init(m_teamB, 1, resourcesManager);
		}

		/// <summary>
		/// isNextMatch only matters when the match has not been played yet.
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

		#endregion

		#region private methods
		/// <summary>
		/// Displays a match that was not played yet, either as the next match or as a locked one.
		/// </summary>
		private void DisplayUnfinishedMatch(bool isNextMatch, MatchDataSaveObject matchData, IGameModeSettings gameModeSettings)
		{
			// Resets the icon and hides the score and result label, so nothing from an earlier
			// finished display of this card stays visible.
			m_matchResultIcon.ChangeState(m_matchStatusUiSettings.UnplayedMatchState);
			m_finishedMatchScoreText.enabled = false;
			m_finishedMatchStatusText.Hide();

			if (isNextMatch)
			{
				if (m_canvasGroup != null)
				{
					m_canvasGroup.alpha = 1.0f;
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

				// Example: if the player is team B (m_isTeamA false), index 1 gets
				// NextMatchTeamColor and index 0 gets NextMatchOtherTeamColor.
				m_teamParts[m_isTeamA ? 0 : 1].SetBackgroundColor(m_matchStatusUiSettings.NextMatchTeamColor);
				m_teamParts[m_isTeamA ? 1 : 0].SetBackgroundColor(m_matchStatusUiSettings.NextMatchOtherTeamColor);

			}
			else //locked match
			{

				if (m_canvasGroup != null)
				{
					// The card is dimmed to the asset's locked alpha, which defaults to 0.5.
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

				m_teamParts[m_isTeamA ? 0 : 1].SetBackgroundColor(m_matchStatusUiSettings.LockedMatchTeamColor);
				m_teamParts[m_isTeamA ? 1 : 0].SetBackgroundColor(m_matchStatusUiSettings.LockedMatchOtherTeamColor);
			}

			if (m_moneyPart != null)
			{
				// Unplayed cards pass false for the flag that finished cards set when the match
				// was lost.
				m_moneyPart.UpdateMoney(gameModeSettings.GetMatchRewardsData(1, m_matchType, m_gameModePhaseIdx), false);
			}
		}

		public void DisplayFinishedMatch(MatchDataSaveObject matchData, IGameModeSettings gameModeSettings)
		{
			if (m_canvasGroup != null)
			{
				// Restores full opacity, in case this card was dimmed earlier as locked.
				m_canvasGroup.alpha = 1;
			}

			// The result is read from the player's side, not from team A.
			bool hasWonMatch = m_isTeamA ? matchData.HasTeamAWon() : matchData.HasTeamBWon();


			SetTitleTextsColor(m_matchStatusUiSettings.FinishedMatchTitleTextColor);

			m_teamParts[m_isTeamA ? 1 : 0].SetBackgroundColor(m_matchStatusUiSettings.NextMatchOtherTeamColor);

			// The score is always written team A first. Scores 3 and 1 show "3-1" even when the
			// player is team B.
			DisplayMatchScore(matchData.TeamAScore, matchData.TeamBScore);

			if (m_moneyPart != null)
			{
				MoneyData moneyData = gameModeSettings.GetMatchRewardsData(1, m_matchType, m_gameModePhaseIdx);
	
				// The flag is true on a loss, so the reward is shown in its lost form.
				m_moneyPart.UpdateMoney(moneyData, !hasWonMatch);
			}

			if (hasWonMatch)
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

		private void DisplayMatchScore(int scoreA, int scoreB)
		{
			if (m_unfinishedMatchStatusText != null)
			{
				m_unfinishedMatchStatusText.Hide();
			}

			// Used by both finished and ongoing matches. It hides the unfinished status text and
			// turns the score text back on.
			m_finishedMatchScoreText.enabled = true;

			// The pooled builder is returned right after ToString, so it must not be touched after
			// ReleaseStringBuilder.
			StringBuilder sb = StringBuilderPool.GetStringBuilder();
			sb.Append(scoreA).Append('-').Append(scoreB);
			m_finishedMatchScoreText.text = sb.ToString();
			StringBuilderPool.ReleaseStringBuilder(sb);
		}

		private void SetTitleTextsColor(Color newColor)
		{
			// The localized title and the match number always share one color.
			m_titleText.ChangeTextColor(newColor);
			m_matchNumberText.color = newColor;
		}

		#endregion

		#region UI events

		/// <summary>
		/// Handles the situation where the user wants to see the match's results.
		/// </summary>
		public void OnSummaryButtonClicked()
		{
			// With no callback, for example after the second Init overload, a click does nothing.
			if (m_onSummaryButtonClicked != null)
			{
				m_onSummaryButtonClicked(this);
			}
		}

		#endregion

		#region match playing

		public int MatchId
		{
			get
			{
				return m_matchId;
			}
		}

		public void DisplayOngoingMatchUI(MatchDataSaveObject matchDataSaveObject, IGameModeSettings gameModeSettings)
		{
			// Order matters here. DisplayUnfinishedMatch disables the score text, and
			// DisplayMatchScore then re-enables it with the saved in-progress score.
			this.DisplayUnfinishedMatch(true, matchDataSaveObject, gameModeSettings);

			// The "as" cast yields null if the saves singleton is not a GameSavesManager.
			GameSavesManager gameSavesManager = (UnityCustom.Saves.IGameSavesManager.Instance as GameSavesManager);
			int scoreA, scoreB;
			gameSavesManager.GetOngoinfMatchScore(out scoreA, out scoreB);
			DisplayMatchScore(scoreA, scoreB);
		}


		public void AddOngoingMatchPart(OngoingMatchStatusPart ongoingMatchStatusPart)
		{
			RectTransform ongoingMatchPartTransform = ongoingMatchStatusPart.transform as RectTransform;

			// Passing false keeps the part's local layout rather than its world position. The
			// scale is then forced to one so the parent's scale does not shrink or grow it.
			ongoingMatchPartTransform.SetParent(m_ongoingMatchPartParent, false);
			ongoingMatchPartTransform.localScale = UnityCustom.CustomUtils.Vector3Utils.VECTOR3_ONE;

			m_ongoingMatchStatusPart = ongoingMatchStatusPart;
		}

		public void RemoveOngoingMatchPart()
		{
			// Calling this with no part attached is a no-op.
			if (m_ongoingMatchStatusPart == null)
			{
				return;
			}

			RectTransform ongoingMatchPartTransform = m_ongoingMatchStatusPart.transform as RectTransform;

			// Moves the part to the scene root without destroying it, so the caller still owns the
			// object.
			ongoingMatchPartTransform.SetParent(null, false);
			m_ongoingMatchStatusPart = null;
		}
		#endregion
	}
}
