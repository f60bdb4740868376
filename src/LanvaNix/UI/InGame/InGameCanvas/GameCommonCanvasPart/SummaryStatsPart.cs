/*
 * Fills a two-row table, one row per team, with per-period and total shot and goal counts, then
 * recolours the highest and lowest values. Init writes the team names once. Display rewrites every
 * period cell, putting "-" in periods not yet reached, shows or hides the extra-time columns, and
 * resets all text to one colour. ChangeExtremumColors only overwrites the colours of the extreme
 * cells, so it has to run after Display for the other cells to keep the default colour. Position 0
 * and 1 in the stats array map to m_teamStats entries 0 and 1.
 */
using LanvaNix.Gameplay;
using LanvaNix.Gameplay.Stats;
using UnityCustom.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.InGame.InGameCanvas.GameCommonCanvasPart
{
    /// <summary>
    /// Displays Summary stats of a game (exemple: for every period displat stats of both teams) 
    /// </summary>
    public class SummaryStatsPart : MonoBehaviour
    {
        #region Serialize Fields
        /// <summary>
        /// One entry per team, matched by position to TeamsData and to the SummaryGameStats array;
        /// only the first two entries are read.
        /// </summary>
        [SerializeField]
        private TeamStats[] m_teamStats;
        /// <summary>
        /// Entry i groups the objects of extra-time period i; it is shown once at least i + 1 extra
        /// times have started.
        /// </summary>
        [SerializeField]
        private ExtraTimeParts[] m_extraTimesParts; 
        #endregion
        /// <summary>
        /// Display team names. 
        /// </summary>


        public void Init(GameActorsManager gameActorsManager)
        {
            for (int i = 0; i < 2; i++)
            {
                // Team i of the actors manager names row i, so this order must match the order of
                // the stats arrays passed to Display.
                m_teamStats[i].TeamNameText.ForceRefreshText(gameActorsManager.TeamsData[i].TeamConfig.TeamNameId);
            }
        }
        /// <summary>
        /// Displays stats about both teams.
        /// </summary>
        /// <param name="summaryGameStats">Stats to display</param>
        /// <param name="elapsedPeriods">Number of periods to show</param>
        /// <param name="color">Color of texts</param>
        public void Display(SummaryGameStats[] summaryGameStats, int elapsedPeriods, Color color, int extraTimesStarted = 0)
        {
            // Extra-time columns are toggled before the cells are written, so cells for started
            // extra periods are visible.
            DisplayExtraTimesPart(extraTimesStarted);
            for (int i = 0; i < 2; i++)
            {
                SummaryGameStats currentTeamStats = summaryGameStats[i];
                TeamStats currentTeamStatsUi = m_teamStats[i];
                // elapsedPeriods counts periods from 1; the end canvas passes the current
                // zero-based period index plus one, so the period in progress is included.
                for (int j = 0; j < elapsedPeriods; j++)
                {
                    currentTeamStatsUi.PeriodShootStats[j].text = currentTeamStats.ShootsPerPeriod[j].ToString();
                    currentTeamStatsUi.PeriodShootStats[j].color = color;
                    currentTeamStatsUi.PeriodGoalStats[j].text = currentTeamStats.GoalsPerPeriod[j].ToString();
                    currentTeamStatsUi.PeriodGoalStats[j].color = color;
                }
                // The number of period slots comes from the goals array, so the UI text arrays
                // must be at least this long. Example: with GoalsPerPeriod of length 4 and
                // elapsedPeriods 2, cells 0 and 1 show counts and cells 2 and 3 show "-".
                int gameMaxPeriods = currentTeamStats.GoalsPerPeriod.Length;
                for (int j = elapsedPeriods; j < gameMaxPeriods; j++)
                {
                    currentTeamStatsUi.PeriodShootStats[j].text = "-";
                    currentTeamStatsUi.PeriodShootStats[j].color = color;
                    currentTeamStatsUi.PeriodGoalStats[j].text = "-";
                    currentTeamStatsUi.PeriodGoalStats[j].color = color;
                }
                // Totals come straight from TotalGoals and TotalShoots rather than being summed
                // from the cells written above.
                currentTeamStatsUi.TotalGoalStats.text = currentTeamStats.TotalGoals.ToString();
                currentTeamStatsUi.TotalGoalStats.color = color;
                currentTeamStatsUi.TotalShootStats.text = currentTeamStats.TotalShoots.ToString();
                currentTeamStatsUi.TotalShootStats.color = color;
            }

        }
        /// <summary>
        /// Colors the highest and lowest values of both teams.
        /// </summary>
        /// <param name="summaryGameStats">Stats of both teams</param>
        /// <param name="bestColor">Color of the highest values</param>
        /// <param name="worstColor">Color of the lowest values</param>
        public void ChangeExtremumColors(SummaryGameStats[] summaryGameStats, Color bestColor, Color worstColor)
        {
            // The period count is taken from team 0 and used for both teams, and it covers every
            // slot, including those Display shows as "-".
            int numberOfPeriods = summaryGameStats[0].GoalsPerPeriod.Length;

            // Opposite extreme sentinels make the first value read both the current minimum and
            // maximum.
            int maxShootForAPeriod = int.MinValue;
            int minShootForAPeriod = int.MaxValue;
            int maxGoalForAPeriod = int.MinValue;
            int minGoalForAPeriod = int.MaxValue;

            //Get min and max
            for (int i = 0; i < 2; i++)
            {
                SummaryGameStats summaryStats = summaryGameStats[i];

                // Extremes are taken over both teams and all periods together, separately for
                // shots and goals. Example: shots team 0 {3, 5} and team 1 {5, 1} give max 5 and
                // min 1.
                for (int j = 0; j < numberOfPeriods; j++)
                {
                    int shootValue = summaryStats.ShootsPerPeriod[j];
                    if (shootValue > maxShootForAPeriod)
                    {
                        maxShootForAPeriod = shootValue;
                    }
                    if (shootValue < minShootForAPeriod)
                    {
                        minShootForAPeriod = shootValue;
                    }
                    int goalValue = summaryStats.GoalsPerPeriod[j];
                    if (goalValue > maxGoalForAPeriod)
                    {
                        maxGoalForAPeriod = goalValue;
                    }
                    if (goalValue < minGoalForAPeriod)
                    {
                        minGoalForAPeriod = goalValue;
                    }

                }
            }

            //Get color for each team
            for (int i = 0; i < 2; i++)
            {
                SummaryGameStats summaryStats = summaryGameStats[i];
                TeamStats teamStatsUI = m_teamStats[i];
                for (int j = 0; j < numberOfPeriods; j++)
                {
                    int shootValue = summaryStats.ShootsPerPeriod[j];
                    // Every cell equal to the maximum gets bestColor, so ties are all highlighted;
                    // in the example, team 0 period 1 and team 1 period 0 (both 5) get bestColor
                    // and team 1 period 1 gets worstColor.
                    if (shootValue == maxShootForAPeriod)
                    {
                        teamStatsUI.PeriodShootStats[j].color = bestColor;
                    }
                    // When min equals max, for instance no goals in any period, every cell takes
                    // bestColor and the worst test is skipped so no cell is marked worst.
                    if (shootValue == minShootForAPeriod && minShootForAPeriod != maxShootForAPeriod)
                    {
                        teamStatsUI.PeriodShootStats[j].color = worstColor;
                    }
                    int goalValue = summaryStats.GoalsPerPeriod[j];
                    if (goalValue == maxGoalForAPeriod)
                    {
                        teamStatsUI.PeriodGoalStats[j].color = bestColor;
                    }
                    if (goalValue == minGoalForAPeriod && minGoalForAPeriod != maxGoalForAPeriod)
                    {
                        teamStatsUI.PeriodGoalStats[j].color = worstColor;
                    }
                }

            }
            // Totals are compared between the two teams only; on a tie neither branch runs and
            // both keep the colour set by Display.
            if (summaryGameStats[0].TotalGoals > summaryGameStats[1].TotalGoals)
            {
                m_teamStats[0].TotalGoalStats.color = bestColor;
                m_teamStats[1].TotalGoalStats.color = worstColor;
            }
            else if (summaryGameStats[0].TotalGoals < summaryGameStats[1].TotalGoals)
            {
                m_teamStats[1].TotalGoalStats.color = bestColor;
                m_teamStats[0].TotalGoalStats.color = worstColor;
            }
            if (summaryGameStats[0].TotalShoots > summaryGameStats[1].TotalShoots)
            {
                m_teamStats[0].TotalShootStats.color = bestColor;
                m_teamStats[1].TotalShootStats.color = worstColor;
            }
            else if (summaryGameStats[0].TotalShoots < summaryGameStats[1].TotalShoots)
            {
                m_teamStats[1].TotalShootStats.color = bestColor;
                m_teamStats[0].TotalShootStats.color = worstColor;
            }
        }

        /// <summary>
        /// Updates extra period that have been played.
        /// </summary>
        /// <param name="extraTimesStarted">Number of extra periods that have been played</param>
        private void DisplayExtraTimesPart(int extraTimesStarted)
        {
            // Example: with 3 parts and extraTimesStarted 1, part 0 is shown and parts 2 and 1 are
            // hidden; with 0, every part is hidden.
            for (int i = 0; i < extraTimesStarted; i++)
            {
                m_extraTimesParts[i].DisplayParts(true);
            }
            for (int i = m_extraTimesParts.Length - 1; i > extraTimesStarted - 1; i--)
            {
                m_extraTimesParts[i].DisplayParts(false);
            }
        }

        /// <summary>
        /// Inspector-assigned text references for one team's row; the period arrays are indexed by
        /// period like the stats arrays.
        /// </summary>
        [System.Serializable]
        public class TeamStats
        {
            public LocalizedUIText TeamNameText { get { return m_teamNameText; } }
            public Text[] PeriodShootStats { get { return m_periodShootStats; } }
            public Text TotalShootStats { get { return m_totalShootStats; } }
            public Text[] PeriodGoalStats { get { return m_periodGoalStats; } }
            public Text TotalGoalStats { get { return m_totalGoalStats; } }

            [SerializeField]
            private LocalizedUIText m_teamNameText;
            [SerializeField]
            private Text[] m_periodShootStats;
            [SerializeField]
            private Text m_totalShootStats;
            [SerializeField]
            private Text[] m_periodGoalStats;
            [SerializeField]
            private Text m_totalGoalStats;


        }
        /// <summary>
        /// One extra-time column; DisplayParts sets the active state of each of its objects.
        /// </summary>
        [System.Serializable]
        private class ExtraTimeParts
        {
            [SerializeField]
            private GameObject[] m_parts;
            /// <summary>
            /// Display or hide all parts
            /// </summary>
            public void DisplayParts(bool display)
            {
                for (int i = m_parts.Length - 1; i > -1; i--)
                {
                    m_parts[i].SetActive(display);
                }
            }
        }
    }
}
