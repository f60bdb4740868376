/*
 * Collects match statistics in two forms: per-character counters keyed by character id, and
 * per-team period summaries for team match ids 0 and 1. CreateGameStats must run first. It
 * rebuilds the character table from both teams' selected teammates and creates the summaries if
 * they are missing. The Update methods increment counters for characters found in the table and
 * ignore the rest. ComputeGoalKeepersStops derives keeper stops from opponent counters.
 * UpdateSummaryStats records each period as a difference from running totals, and LoadSummaryStats
 * restores summaries from stored lists.
 */
using UnityEngine;
using System.Collections.Generic;
using LanvaNix.GameConfiguration;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Growth;
using LanvaNix.Database;
using LanvaNix.DatabaseManagement;


namespace LanvaNix.Gameplay.Stats
{

    public class InGameStatsContainer
    {
        /// <summary>
        /// Null until CreateGameStats runs. It is reused and cleared on later calls.
        /// </summary>
        [System.NonSerialized]
        private Dictionary<int, CharacterGameStats> m_charactersGameStats;
        /// <summary>
        /// One entry per team match id. It is created once and not reset by later CreateGameStats
        /// calls.
        /// </summary>
        [System.NonSerialized]
        private SummaryGameStats []m_summaryGameStats;
        public SummaryGameStats[] SummaryGameStats {  get { return m_summaryGameStats; } }

        public void CreateGameStats(GameMatchConfiguration matchConfiguration)
        {
            if (m_charactersGameStats == null)
            {
                m_charactersGameStats = new Dictionary<int, CharacterGameStats>();
            }
            else
            {
                m_charactersGameStats.Clear();
            }

            // Loops over the two teams by team match id. Add throws ArgumentException if one
            // character id is selected more than once across both teams.
            for (int i = 0; i < 2; i++)
            {
                RuntimeTeamConfig teamMatchConfig = matchConfiguration.GetSelectedTeamConfigFromTeamMatchId(i);
                for (int j = teamMatchConfig.GetSelectedCharactersCnt() - 1; j > -1; j--)
                {
                    int characterId = teamMatchConfig.GetSelectionTeammateRuntimeData(j).CharacterId;
                    m_charactersGameStats.Add(characterId, new CharacterGameStats());
                }
            }

            // Unlike the character table, the summaries are only built when missing. Their period
            // count is read from GameManager.Instance's configuration, not from the
            // matchConfiguration argument.
            if (m_summaryGameStats == null)
            {
                m_summaryGameStats = new SummaryGameStats[2];

                GameManager gameManager = GameManager.Instance;
                int periodsAndExtra = gameManager.GameMatchConfig.MatchSettings.GetPeriodsAndExtraTimesCnt();
                for (int i = 0; i < 2; i++)
                {
                    m_summaryGameStats[i] = new SummaryGameStats(periodsAndExtra);
                }
            }

        }

        public CharacterGameStats GetStats(Character character)
        {
            return GetStats(character.CharacterId);
        }

        /// <summary>
        /// Returns null for ids outside the table instead of throwing. The update methods rely on
        /// this to skip unknown characters. Before CreateGameStats the table is null, and this call
        /// throws NullReferenceException.
        /// </summary>
        public CharacterGameStats GetStats(int characterId)
        {
            if (!m_charactersGameStats.ContainsKey(characterId))
            {
                return null;
            }

            return m_charactersGameStats[characterId];
        }



        public void UpdateShootsInBoundsPerformedStats(Character shooter)
        {
            CharacterGameStats shooterStats = GetStats(shooter);
            if (shooterStats != null)
            {
                shooterStats.ShootsInBounds++;
            }
        }

        public void UpdateShootsPerformedStats(Character shooter)
        {
            CharacterGameStats shooterStats = GetStats(shooter);
            if(shooterStats != null)
            {
                shooterStats.TotalShoots++;
            }
        }

        /// <summary>
        /// Records nothing when scorer is null, not even the assist. An own goal increments
        /// OwnGoalsScored instead of GoalsScored. The passer gets an assist whether or not the goal
        /// was an own goal.
        /// </summary>
        public void UpdateGoalScoredStats(Character scorer, Character passer, int scoringTeam, bool isOwnGoal)
        {
            if(scorer != null)
            {
                CharacterGameStats scorerStats = GetStats(scorer);
                if (scorerStats != null)
                {
                    if (!isOwnGoal)
                    {
                        scorerStats.GoalsScored++;
                    }
                    else
                    {
                        scorerStats.OwnGoalsScored++;
                    }

                }

                if (passer != null)
                {
                    scorerStats = GetStats(passer);
                    if (scorerStats != null)
                    {
                        scorerStats.AssistsCnt++;
                    }
                }
            }
        }

        public void UpdateChargePerformedStats(Character charger)
        {
            CharacterGameStats chargerStats = GetStats(charger);
            if (chargerStats != null)
            {
                chargerStats.ChargesCnt++;
            }
        }

        /// <summary>
        /// Increments WasChargedCnt of the character passed in.
        /// </summary>
        public void UpdateChargeTakenStats(Character charger)
        {
            CharacterGameStats chargerStats = GetStats(charger);
            if (chargerStats != null)
            {
                chargerStats.WasChargedCnt++;
            }
        }

        public void UpdateFaceoffPerformedStats(Character faceoffCharacter)
        {
            CharacterGameStats playerStats = GetStats(faceoffCharacter);
            if (playerStats != null)
            {
                playerStats.TotalFaceoffs++;
            }
        }

        public void UpdateFaceoffWonStats(Character faceoffCharacter)
        {
            CharacterGameStats playerStats = GetStats(faceoffCharacter);
            if (playerStats != null)
            {
                playerStats.FaceOffWon++;
            }
        }

        public void UpdateGoalStopStats(Character goalKeeper)
        {
        }


        /// <summary>
        /// For each of the two teams, scans teammates from the end and computes stops for the first
        /// goal keeper found. A team without a goal keeper is skipped.
        /// </summary>
        public void ComputeGoalKeepersStops(TeamData[] teams, GameMatchConfiguration gameMatchConfiguration)
        {
            for (int i=0; i < 2; i++)
            {
                TeamData teamData = teams[i];

                for (int j = teamData.TeamMates.Length - 1; j > -1; j--)
                {
                    if (teamData.TeamMates[j].IsGoalKeeper)
                    {
                        ComputeGoalStops(teamData.TeamMates[j], teams, gameMatchConfiguration);
                        break;
                    }
                }

            }
        }

        /// <summary>
        /// Stops are the opponents' in-bounds shots minus their goals, summed only over opponents
        /// who played this match. For example, 12 in-bounds shots and 3 goals give 9 stops. The
        /// opponent is the other team match id (0 and 1 swap). If the keeper has no stats entry,
        /// the final writes throw NullReferenceException.
        /// </summary>
        public void ComputeGoalStops(Character goalKeeper, TeamData[] teams, GameMatchConfiguration gameMatchConfiguration)
        {
            int teamMatchId = goalKeeper.TeamMatchId;
            RuntimeTeamConfig opponentTeamConfig  = gameMatchConfiguration.GetSelectedTeamConfigFromTeamMatchId(teamMatchId == 0 ? 1 :0);

            int opponentShootsInBounds = 0;
            int opponentGoalsScored = 0;
            for (int i = opponentTeamConfig.GetSelectedCharactersCnt() -1; i > -1; i--)
            {
                CharacterRuntimeData opponentTeammateConfig = opponentTeamConfig.GetSelectionTeammateRuntimeData(i);
                if (!opponentTeammateConfig.HasPlayedCurrentMatch)
                {
                    continue;
                }
                
                CharacterGameStats characterGameStats = GetStats(opponentTeammateConfig.CharacterId);
                if(characterGameStats != null)
                {
                    opponentShootsInBounds += characterGameStats.ShootsInBounds;
                    opponentGoalsScored += characterGameStats.GoalsScored;
                }
            }
            CharacterGameStats goalKeeperGameStats = GetStats(goalKeeper);
            goalKeeperGameStats.ComputedGoalStops = opponentShootsInBounds - opponentGoalsScored;
            goalKeeperGameStats.CumulatedShootsInBounds = opponentShootsInBounds;
        }

        /// <summary>
        /// Meant to be called once per finished period, in order. The period's goals are the
        /// current match score minus the total saved by the previous call. Its shots are
        /// TotalShoots minus the sum of earlier periods. For example, a score of 3 after a saved
        /// total of 1 gives 2 goals. TotalShoots of 10 with 4 and 3 in periods 0 and 1 gives 3
        /// shots for period 2.
        /// </summary>
        public void UpdateSummaryStats(int currentPeriodIdx, GameMatchConfiguration gameMatchConfiguration)
        {
            for (int i = 0; i < 2; i++)
            {
                SummaryGameStats summaryGameStats = m_summaryGameStats[i];

                int teamScoreForMatch = gameMatchConfiguration.Score[i];

                int shootsForPeriodsUntilNow = 0;
                for (int j = 0; j < currentPeriodIdx; j++)
                {
                    shootsForPeriodsUntilNow += summaryGameStats.ShootsPerPeriod[j];
                }

                summaryGameStats.GoalsPerPeriod[currentPeriodIdx] = teamScoreForMatch - summaryGameStats.TotalGoals;
                summaryGameStats.ShootsPerPeriod[currentPeriodIdx] = summaryGameStats.TotalShoots - shootsForPeriodsUntilNow;
              
                // Saving the total last makes the next period's goal difference start from this
                // point.
                summaryGameStats.TotalGoals = teamScoreForMatch;
            }
        }

        /// <summary>
        /// Overwrites the first shootsPerPeriod.Count periods and sets the totals to the sums of
        /// the loaded values. For example, shoots {4, 3} and goals {1, 0} give TotalShoots 7 and
        /// TotalGoals 1. goalsPerPeriod must be at least as long as shootsPerPeriod, and neither
        /// list may exceed the summary's period count. Periods beyond the loaded lists keep their
        /// values but are left out of the totals.
        /// </summary>
        public void LoadSummaryStats(int teamMatchId, List<int> shootsPerPeriod, List<int> goalsPerPeriod)
        {
            SummaryGameStats summaryGameStats = m_summaryGameStats[teamMatchId];

            int c = shootsPerPeriod.Count;
            int shootsCnt = 0;
            int goalsCnt = 0;
            for (int i = 0; i < c; i++)
            {
                summaryGameStats.ShootsPerPeriod[i] = shootsPerPeriod[i];
                shootsCnt +=  summaryGameStats.ShootsPerPeriod[i];

                summaryGameStats.GoalsPerPeriod[i] = goalsPerPeriod[i];
                goalsCnt += summaryGameStats.GoalsPerPeriod[i];
            }

            summaryGameStats.TotalShoots = shootsCnt;
            summaryGameStats.TotalGoals = goalsCnt;
        }
    }
}
