/*
 * Runs the always-visible match HUD: period timer, scores, per-character action and stamina bars,
 * and the team boost indicator. OnMatchStarted must come before timer updates, as it computes the
 * multiplier that stretches the real period time into the configured displayed period length,
 * while the last m_realSpeedRemainingTime seconds count at real speed. Timer text is rewritten
 * only when the displayed whole second changes, and the last minutes and seconds are kept for the
 * elapsed-time queries. Bars are bound to non-goalkeeper characters in team order, again at each
 * new period. UpdateGamePeriod and UpdateShootInBoundsPerformed are empty virtual hooks for
 * derived parts.
 */
using LanvaNix.Gameplay;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.Stats;
using LanvaNix.UI.Common.CharacterDataUI;
using System;
using System.Text;
using UnityCustom;
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.InGame.InGameCanvas
{
	public class GameInfoCanvasPart : MonoBehaviour
	{
		// Serialized variables
		[Header("General UI")]
		[SerializeField] protected CanvasGroup m_canvasGroup = null;
		/// <summary>
		/// Alpha applied by Display(true); Display(false) sets 0.
		/// </summary>
		[SerializeField] private float m_defaultAlpha = 0.8f;

		[Header("Timer")]
		[SerializeField] private Text m_timerMinutesText = null;
		[SerializeField] private Text m_timerSecondsText = null;
		/// <summary>
		/// Remaining seconds at or below this value are shown unscaled, so the countdown ends at
		/// real speed.
		/// </summary>
		[SerializeField] private int m_realSpeedRemainingTime = 20;

		[Header("Score")]
		[SerializeField] private Text m_teamAScore = null;
		[SerializeField] private Text m_teamBScore = null;

        [Header("Actions bars")]
        [SerializeField] private CharacterActionBar[] m_actionBars = null;

        [Header("Stamina bars")]
        [SerializeField] private IStaminaBar[] m_staminaBars = null;

        [Header("Team Boosts")]
        [SerializeField] private TeamBoostIndicator[] m_teamBoostIndicators = null;

        // Non serialized variables
        [NonSerialized] private StringBuilder m_stringBuilder = null;
		/// <summary>
		/// Starts at 0, so a first update whose floored time is 0 writes no text.
		/// </summary>
		[NonSerialized] private int m_lastTimeWritten = 0;
		/// <summary>
		/// Kept with m_lastSeconds for the elapsed-time getters; both become -1 once the period is
		/// infinite.
		/// </summary>
		[NonSerialized] private int m_lastMinutes = 0;
		[NonSerialized] private int m_lastSeconds = 0;
		/// <summary>
		/// Displayed length of one period in seconds; the default is replaced by the match settings
		/// in OnMatchStarted.
		/// </summary>
		[NonSerialized] private int m_displayedTimeByHalf = 1200;
        [NonSerialized] private float m_displayedTimeMuliplier;
		/// <summary>
		/// Once set by OnInfinitePeriodStarted, UpdatePeriodTime returns early and the elapsed
		/// string is "--:--" from then on.
		/// </summary>
		[NonSerialized] private bool m_isPeriodInifinite = false;

		// API
		public void Init()
		{
			// Repeated Init calls keep the existing builder.
			if( m_stringBuilder == null )
			{
				m_stringBuilder = new StringBuilder();
			}
		}

        // Public
        public virtual void OnMatchStarted(GameManager gameManager, int timePerPeriod)
        {
			LanvaNix.GameConfiguration.GameMatchConfiguration gameMatchConfiguration = gameManager.GameMatchConfig;

			m_displayedTimeByHalf = gameMatchConfiguration.MatchSettings.DisplayedPeriodTime;
			// The float cast forces float division. Example: displayed 1200, real-speed 20 and
			// period 300 give (1200 - 20) / (300 - 20) = 1180 / 280, about 4.214.
			m_displayedTimeMuliplier = (float)( m_displayedTimeByHalf - m_realSpeedRemainingTime ) / ( timePerPeriod - m_realSpeedRemainingTime );

			// Score
            UpdateScore(gameMatchConfiguration.Score[0], gameMatchConfiguration.Score[1]);
			UpdateGamePeriod(gameMatchConfiguration.CurrentPeriodIdx);

			// Shoot in bounds
			InGameStatsContainer matchStatsContainer = gameManager.GameActorsManager.StatsContainer;
			// Team 0 and team 1 shot totals come from the match stats summary, in that order.
			UpdateShootInBoundsPerformed(matchStatsContainer.SummaryGameStats[0].TotalShoots, matchStatsContainer.SummaryGameStats[1].TotalShoots);

			InitStaminaBars(gameManager);
            InitActionBars(gameManager);

            InitTeamBoostsIndicators(gameManager);
        }

        /// <summary>
        /// Walks each team's mates in order, skipping goalkeepers, and binds the next bar;
        /// m_staminaBars needs an entry for every non-goalkeeper, so two teams of five with one
        /// keeper each need eight bars.
        /// </summary>
        private void InitStaminaBars(GameManager gameManager)
        {
            int staminaBarIdx = 0;
            GameActorsManager gameActorsManager = gameManager.GameActorsManager;
            int teamsCnt = gameActorsManager.TeamsData.Length;
            for( int tDataIdx = 0; tDataIdx < teamsCnt; tDataIdx++ )
            {
                TeamData teamData = gameActorsManager.TeamsData[tDataIdx];
                int teamsMatesCnt = teamData.TeamMates.Length;
                for( int mateIdx = 0; mateIdx < teamsMatesCnt; mateIdx++ )
                {
                    Character character = teamData.TeamMates[mateIdx];
                    if( character.IsGoalKeeper ) continue;
                    m_staminaBars[staminaBarIdx].Init(character);
                    staminaBarIdx++;
                }
            }
        }

        /// <summary>
        /// Same walk and index rule as InitStaminaBars, so action bar i and stamina bar i are bound
        /// to the same character.
        /// </summary>
        private void InitActionBars(GameManager gameManager)
		{
            int actionBarIdx = 0;
            GameActorsManager gameActorsManager = gameManager.GameActorsManager;
            int teamsCnt = gameActorsManager.TeamsData.Length;
            for( int tDataIdx = 0; tDataIdx < teamsCnt; tDataIdx++ )
            {
                TeamData teamData = gameActorsManager.TeamsData[tDataIdx];
                int teamsMatesCnt = teamData.TeamMates.Length;
                for( int mateIdx = 0; mateIdx < teamsMatesCnt; mateIdx++ )
                {
                    Character character = teamData.TeamMates[mateIdx];
                    if( character.IsGoalKeeper ) continue;
                    m_actionBars[actionBarIdx].Init(character);
                    actionBarIdx++;
                }
            }
        }

        /// <summary>
        /// Only the first team that is not AI-controlled is bound, always to indicator 0; any
        /// further indicators stay unbound.
        /// </summary>
        private void InitTeamBoostsIndicators(GameManager gameManager)
        {
            GameActorsManager gameActorsManager = gameManager.GameActorsManager;
            int teamsCnt = gameActorsManager.TeamsData.Length;
            for( int tDataIdx = 0; tDataIdx < teamsCnt; tDataIdx++ )
            {
                if (gameActorsManager.TeamsData[tDataIdx].IsAiTeam) continue;

                m_teamBoostIndicators[0].Init(gameActorsManager.TeamsData[tDataIdx]);
                break;
            }
        }

        // Public
        public void OnNewGamePeriod(int periodIdx, float periodDuration)
        {
            UpdateGamePeriod(periodIdx);
	        // The infinite flag is set before UpdatePeriodTime, so that call then returns without
	        // overwriting the dashes.
	        if (periodDuration < 0.0f)
	        {
		        OnInfinitePeriodStarted();
	        }
			UpdatePeriodTime(periodDuration);

            GameManager gameManager = Singleton<GameManager>.Instance;

            // The bars are bound again against the current team mates, reading teams from the
            // GameManager singleton.
            InitStaminaBars(gameManager);
            InitActionBars(gameManager);
        }

        // Public
        public void OnGamePeriodEnd()
		{
            ResetActionBars();
		}
	
		// Private
		private void OnInfinitePeriodStarted()
		{
			m_isPeriodInifinite = true;

			m_timerMinutesText.text = "--";
			m_timerSecondsText.text = "--";
			// -1 marks the stored time as unset while no countdown runs.
			m_lastMinutes = -1;
			m_lastSeconds = -1;
		}
	
		// API
		public void UpdatePeriodTime(float newTime)
		{
			if( m_isPeriodInifinite )
			{
				return;
			}

			// Example with threshold 20 and multiplier 4.214: 150 becomes floor(130 * 4.214) + 20
			// = 567, shown 09:27; 15.7 stays as is and shows 00:15.
			if( newTime > m_realSpeedRemainingTime )
			{
				newTime = Mathf.FloorToInt( ( newTime - m_realSpeedRemainingTime ) * m_displayedTimeMuliplier ) + m_realSpeedRemainingTime;
			}

			// Comparing whole seconds avoids rewriting the texts on every frame within the same
			// second.
			int wholeTime = Mathf.FloorToInt(newTime);
			if(wholeTime != m_lastTimeWritten)
			{
				m_lastTimeWritten = wholeTime;

				m_lastMinutes = (int)newTime / 60;
				m_lastSeconds = (int)newTime % 60;
				m_timerMinutesText.text = m_lastMinutes.ToString("D2");
				m_timerSecondsText.text = m_lastSeconds.ToString("D2");
			}
		}

		/// <summary>
		/// Elapsed time is the displayed period length minus the remaining time last written; with
		/// 1200 and 567 remaining this gives 633, formatted "10:33" with a pooled builder that is
		/// released after use.
		/// </summary>
		public string GetPeriodElapsedTimeToString()
		{
			if( m_isPeriodInifinite )
			{
				return "--:--";
			}

			int elapsedTimeInSeconds = m_displayedTimeByHalf - ( m_lastMinutes * 60 + m_lastSeconds );
			StringBuilder sb = StringBuilderPool.GetStringBuilder();
			sb.Append( ( elapsedTimeInSeconds / 60 ).ToString( "00" ) ).Append( ':' ).Append( ( elapsedTimeInSeconds % 60 ).ToString( "00" ) );
			string elapsedTimeStr = sb.ToString();
			StringBuilderPool.ReleaseStringBuilder( sb );

			return elapsedTimeStr;
		}

		public int GetTotalElapsedDisplayedTime(int currentPeriodIdx)
		{
			// Adds full displayed periods before the current one: in the second period (index 1)
			// with 567 remaining, 1200 * 2 - 567 = 1833.
			return m_displayedTimeByHalf * ( currentPeriodIdx + 1 ) - ( m_lastMinutes * 60 + m_lastSeconds );
		}

        // Public
        public void UpdateScore(int teamA, int teamB)
		{
			m_teamAScore.text = teamA.ToString();
			m_teamBScore.text = teamB.ToString();
		}

		// Public
        public void UpdateActionBars()
        {
            // The loop count comes from m_staminaBars, so m_actionBars needs at least as many
            // entries; ResetActionBars below depends on the same rule.
            for (int i = m_staminaBars.Length - 1; i > -1; i--)
            {
                m_actionBars[i].UpdateActionBars();
            }
        }

        public void UpdateStaminaBars()
        {
            for (int i = m_staminaBars.Length - 1; i > -1; i--)
            {
                m_staminaBars[i].UpdateStamina();
            }
        }

        public void UpdateTeamBoostIndicators()
        {
            for(int i = m_teamBoostIndicators.Length - 1; i > -1; i--)
            {
                m_teamBoostIndicators[i].UpdateIndicator();
            }
        }

		// Override
		protected virtual void UpdateGamePeriod(int periodIdx)
		{
		}

		// Override
		public virtual void UpdateShootInBoundsPerformed(int shootsTeamA, int shootsTeamB)
		{
		}

		// Public
        public void ResetActionBars()
        {
            for (int i = m_staminaBars.Length - 1; i > -1; i--)
            {
                m_actionBars[i].Hide();
            }
        }
		
		// Public
		public void Display(bool display)
		{
			// Hiding is done through alpha only; the canvas group's interactable and raycast
			// settings are left untouched.
			m_canvasGroup.alpha = display ? m_defaultAlpha : 0.0f;
		}
	}
}
