/*
 * Builds the championship table from the leaderboard held by the game modes manager: one row per
 * team in sorted order, ranked from 1. The selected team's row gets its own background. Each
 * column's extreme values are then highlighted through ColorLeaderboardParts. Rows are rebuilt
 * only when the leaderboard object changed or no rows exist.
 */
using System;
using UnityEngine;

using UnityCustom;
using UnityCustom.Saves;
using LanvaNix.GameManagement.GameModes;
using LanvaNix.GameManagement.GameModes.LeaderboardComputing;
using LanvaNix.ResourcesManagement;
using LanvaNix.Saves;

namespace LanvaNix.UI.Menu.MenuPanels.MatchStatistics
{
    public class ChampionshipLeaderboardPartsContainer : TMatchStatsContainer<ChampionshipLeaderboardPart>
    {
        [Header("Leaderboard parts")]
        [SerializeField] GameObject m_leaderboardPartPrefab = null;

        [Header("UI Settings")]
        [SerializeField] ChampionshipLeaderboardUiSettings m_uiSettings;

        // Data
        [NonSerialized] ChampionshipLeaderboardData m_lastLeaderboardData = null;


        /// <summary>
        /// If the same leaderboard object is still shown and rows exist, it returns at once. A new
        /// object destroys the old rows first, and the same object with no rows just rebuilds them.
        /// </summary>
        public void CreateLeaderboardParts()
        {
            var globalManager = GlobalManager.Instance;
            var gameModesManager = globalManager.GameModesManager;
            var leaderboardData = gameModesManager.LeaderboardData as ChampionshipLeaderboardData;

            if (m_lastLeaderboardData == leaderboardData)
            {
                if (m_statsParts != null)
                {
                    return;
                }
            }
            else
            {
                TryDestroyStatsParts();
            }

            // The team id is read from the save manager so that the player's row can be told
            // apart.
            int teamId = (IGameSavesManager.Instance as GameSavesManager).GetSelectedTeamId();

            var sortedTeams = leaderboardData.SortedTeams;

            int teamsCnt = sortedTeams.Length;
            // Allocates the row array before the loop; AddStatsItem fills it by index.
            Init(teamsCnt);
            var teamDatabaseManager = globalManager.TeamDatabaseManager;
            var uiFactoryCenter = ResourcesManager.Instance.UiFactoryCenter;

            for (int teamIdx = 0; teamIdx < teamsCnt; teamIdx++)
            {
                TeamLeaderboardData teamData = sortedTeams[teamIdx];
                ChampionshipLeaderboardPart championshipRankingPart = CreateLeaderboardPart();

                int leaderboardTeamId = teamData.TeamId;
                // The position in SortedTeams gives the rank, so the first entry shows 1.
                championshipRankingPart.Init(teamIdx + 1, sortedTeams[teamIdx],
                                             teamDatabaseManager.GetTeamConfig(leaderboardTeamId),
                                             uiFactoryCenter);

                // Only the row whose team id equals the saved selected team gets the highlight
                // background.
                if (leaderboardTeamId == teamId)
                {
                    championshipRankingPart.ChangeBackgroundColor(m_uiSettings.SelectedTeamBackgroundColor);
                }
                else
                {
                    championshipRankingPart.ChangeBackgroundColor(m_uiSettings.OtherTeamsBackgroundColor);
                }
                
                AddStatsItem(championshipRankingPart, teamIdx);
            }

            // Coloring runs after all rows exist because it walks the whole array.
            ColorLeaderboardParts(leaderboardData);
        }

        private ChampionshipLeaderboardPart CreateLeaderboardPart()
        {
            GameObject leaderboardPartObj = Instantiate(m_leaderboardPartPrefab);
            var leaderboardPart = leaderboardPartObj.GetComponent<ChampionshipLeaderboardPart>();
            return leaderboardPart;
        }

        /// <summary>
        /// Fetches each column's extremes once, then offers both to every row. Wins, points and
        /// scored goals treat the maximum as best. Defeats and conceded goals treat the minimum as
        /// best.
        /// </summary>
        private void ColorLeaderboardParts(ChampionshipLeaderboardData leaderboardData)
        {
            int maxMatchesWon = leaderboardData.GetMaxMatchesWon();
            int minMatchesWon = leaderboardData.GetMinMatchesWon();
            int maxExtratimeMatchesWon = leaderboardData.GetMaxExtraTimeMatchesWon();
            int minExtratimeMatchesWon = leaderboardData.GetMinExtraTimeMatchesWon();

            int maxMatchesLost = leaderboardData.GetMaxMatchesLost();
            int minMatchesLost = leaderboardData.GetMinMatchesLost();
            int maxExtratimeMatchesLost = leaderboardData.GetMaxExtraTimeMatchesLost();
            int minExtratimeMatchesLost = leaderboardData.GetMinExtraTimeMatchesLost();

            int maxPoints = leaderboardData.GetMaxPoints();
            int minPoints = leaderboardData.GetMinPoints();

            int maxScoredGoals = leaderboardData.GetMaxScoredGoals();
            int minScoredGoals = leaderboardData.GetMinScoredGoals();

            int maxConcededGoals = leaderboardData.GetMaxConcededGoals();
            int minConcededGoals = leaderboardData.GetMinConcededGoals();

            for (int i = m_statsParts.Length - 1; i > -1; --i)
            {
                var leaderboardPart = m_statsParts[i];

                // Worst is applied before best, so when all teams share a value the best color
                // wins. For example, at season start every team has 0 wins, min and max are both
                // 0, and every victories cell ends up in the best color.
                leaderboardPart.TryChangeVictoriesColor(minMatchesWon, m_uiSettings.WorstValueColor);
                leaderboardPart.TryChangeVictoriesColor(maxMatchesWon, m_uiSettings.BestValueColor);
                leaderboardPart.TryChangeExtratimeVictoriesColor(minExtratimeMatchesWon, m_uiSettings.WorstValueColor);
                leaderboardPart.TryChangeExtratimeVictoriesColor(maxExtratimeMatchesWon, m_uiSettings.BestValueColor);

                leaderboardPart.TryChangeDefeatsColor(maxMatchesLost, m_uiSettings.WorstValueColor);
                leaderboardPart.TryChangeDefeatsColor(minMatchesLost, m_uiSettings.BestValueColor);
                leaderboardPart.TryChangeExtratimeDefeatsColor(maxExtratimeMatchesLost, m_uiSettings.WorstValueColor);
                leaderboardPart.TryChangeExtratimeDefeatsColor(minExtratimeMatchesLost, m_uiSettings.BestValueColor);

                leaderboardPart.TryChangeTotalPointsColor(minPoints, m_uiSettings.WorstValueColor);
                leaderboardPart.TryChangeTotalPointsColor(maxPoints, m_uiSettings.BestValueColor);
                
                leaderboardPart.TryChangeGoalsScoredColor(minScoredGoals, m_uiSettings.WorstValueColor);
                leaderboardPart.TryChangeGoalsScoredColor(maxScoredGoals, m_uiSettings.BestValueColor);
                leaderboardPart.TryChangeGoalsConcededColor(maxConcededGoals, m_uiSettings.WorstValueColor);
                leaderboardPart.TryChangeGoalsConcededColor(minConcededGoals, m_uiSettings.BestValueColor);
            }
        }
    }
}
