/*
 * Builds the championship leaderboard list from the ChampionshipLeaderboardData held by the game
 * modes manager. There is one row per entry of SortedTeams, ranked by position, and the selected
 * team's row gets its own background. Rows are kept when the data compares equal to
 * m_lastLeaderboardData and rows already exist; other data destroys them before rebuilding. After
 * every row is added, each row is compared with the leaderboard's minimum and maximum for each
 * statistic, and matching cells are tinted with the worst and best colors from the settings asset.
 */
using LanvaNix.DatabaseManagement;
using LanvaNix.GameManagement.GameModes;
using LanvaNix.GameManagement.GameModes.LeaderboardComputing;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.Saves;
using System;
using UnityCustom.Saves;
using UnityEngine;

namespace LanvaNix.UI.Menu.MenuPanels.MatchStatistics
{
    public class ChampionshipLeaderboardPartsContainer : TMatchStatsContainer<ChampionshipLeaderboardPart>
    {
        [Header("Leaderboard parts")]
        [SerializeField]
        private GameObject m_leaderboardPartPrefab;
        [SerializeField]
        [Header("UI Settings")]
        private ChampionshipLeaderboardUiSettings m_uiSettings;

        [NonSerialized]
        private ChampionshipLeaderboardData m_lastLeaderboardData;

        public void CreateLeaderboardParts()
        {
            GlobalManager globalManager = Singleton<GlobalManager>.Instance;
            GameModesManager gameModesManager = globalManager.GameModesManager;
            // The current leaderboard is read as championship data, and its SortedTeams order
            // defines the rows.
            ChampionshipLeaderboardData leaderboardData = gameModesManager.LeaderboardData as ChampionshipLeaderboardData;

            if (m_lastLeaderboardData == leaderboardData)
            {
                // When the data is equal and rows are already built, the rows are kept. When the
                // data is equal but there are no rows, it falls through and builds them.
                if (m_statsParts != null)
                {
                    return;
                }
            }
            else
            {
                // When the data differs, old rows are destroyed and m_statsParts is cleared before
                // Init allocates a new array.
                TryDestroyStatsParts();
            }
            GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
            int selectedTeamId = gameSavesManager.GetSelectedTeamId();

            TeamLeaderboardData[] allTeams = leaderboardData.SortedTeams;
            int teamsCnt = allTeams.Length;
            // Allocates one slot per team; AddStatsItem fills slot k in the loop below.
            Init(teamsCnt);

            TeamsDatabaseManager teamsDatabaseManager = globalManager.TeamDatabaseManager;
            SportsUIFactoryCenter uiFactoryCenter = Singleton<ResourcesManager>.Instance.UiFactoryCenter;
            for(int k = 0; k < teamsCnt; k++)
            {
                TeamLeaderboardData teamLeaderboardData = allTeams[k];
                ChampionshipLeaderboardPart leaderboardPart = CreateLeaderboardPart();
                int teamId = teamLeaderboardData.TeamId;                
                // Rank is the position plus one, so the first entry of SortedTeams shows rank 1.
                leaderboardPart.Init(k + 1, allTeams[k], teamsDatabaseManager.GetTeamConfig(teamId), uiFactoryCenter);
                // The background is chosen by comparing the team id with the saved selected team.
                if(teamId == selectedTeamId)
                {
                    leaderboardPart.ChangeBackgroundColor(m_uiSettings.SelectedTeamBackgroundColor);
                }
                else
                {
                    leaderboardPart.ChangeBackgroundColor(m_uiSettings.OtherTeamsBackgroundColor);
                }
                AddStatsItem(leaderboardPart, k);
            }

            // Runs only after every slot is filled, since the coloring walks the whole
            // m_statsParts array.
            ColorLeaderboardParts(leaderboardData);
        }

        private ChampionshipLeaderboardPart CreateLeaderboardPart()
        {

            GameObject leaderboardPartGo = GameObject.Instantiate(m_leaderboardPartPrefab);
            ChampionshipLeaderboardPart leaderboardPart = leaderboardPartGo.GetComponent<ChampionshipLeaderboardPart>();
            return leaderboardPart;
        }

        /// <summary>
        /// Fetches each statistic's overall minimum and maximum once and passes them to every row.
        /// For wins, extra-time wins, points and scored goals, the maximum is best; for defeats,
        /// extra-time defeats and conceded goals, the maximum is worst. Worst is applied before
        /// best, so when all teams share a value, the best color is what remains. For example,
        /// victories 5, 4, 3 tint 5 as best and 3 as worst, while 4 keeps its color.
        /// </summary>
        private void ColorLeaderboardParts(ChampionshipLeaderboardData leaderboardData)
        {
            int maxMatchesWon = leaderboardData.GetMaxMatchesWon();
            int minMatchesWon = leaderboardData.GetMinMatchesWon();
            int maxExtraTimeMatchesWon = leaderboardData.GetMaxExtraTimeMatchesWon();
            int minExtraTimeMatchesWon = leaderboardData.GetMinExtraTimeMatchesWon();
            int maxMatchesLost = leaderboardData.GetMaxMatchesLost();
            int minMatchesLost = leaderboardData.GetMinMatchesLost();
            int maxExtraTimeMatchesLost = leaderboardData.GetMaxExtraTimeMatchesLost();
            int minExtraTimeMatchesLost = leaderboardData.GetMinExtraTimeMatchesLost();
            int maxTotalPoints = leaderboardData.GetMaxPoints();
            int minTotalPoints = leaderboardData.GetMinPoints();
            int maxScoredGoals = leaderboardData.GetMaxScoredGoals();
            int minScoredGoals = leaderboardData.GetMinScoredGoals();
            int maxConcededGoals = leaderboardData.GetMaxConcededGoals();
            int minConcededGoals = leaderboardData.GetMinConcededGoals();

            for (int k = m_statsParts.Length - 1; k > -1; k--)
            {
                ChampionshipLeaderboardPart streakPart = m_statsParts[k];
                streakPart.TryChangeVictoriesColor(minMatchesWon, m_uiSettings.WorstValueColor);
                streakPart.TryChangeVictoriesColor(maxMatchesWon, m_uiSettings.BestValueColor);

                streakPart.TryChangeExtratimeVictoriesColor(minExtraTimeMatchesWon, m_uiSettings.WorstValueColor);
                streakPart.TryChangeExtratimeVictoriesColor(maxExtraTimeMatchesWon, m_uiSettings.BestValueColor);

                streakPart.TryChangeDefeatsColor(maxMatchesLost, m_uiSettings.WorstValueColor);
                streakPart.TryChangeDefeatsColor(minMatchesLost, m_uiSettings.BestValueColor);

                streakPart.TryChangeExtratimeDefeatsColor(maxExtraTimeMatchesLost, m_uiSettings.WorstValueColor);
                streakPart.TryChangeExtratimeDefeatsColor(minExtraTimeMatchesLost, m_uiSettings.BestValueColor);

                streakPart.TryChangeTotalPointsColor(minTotalPoints, m_uiSettings.WorstValueColor);
                streakPart.TryChangeTotalPointsColor(maxTotalPoints, m_uiSettings.BestValueColor);

                streakPart.TryChangeGoalsScoredColor(minScoredGoals, m_uiSettings.WorstValueColor);
                streakPart.TryChangeGoalsScoredColor(maxScoredGoals, m_uiSettings.BestValueColor);

                streakPart.TryChangeGoalsConcededColor(maxConcededGoals, m_uiSettings.WorstValueColor);
                streakPart.TryChangeGoalsConcededColor(minConcededGoals, m_uiSettings.BestValueColor);
            }
        }
    }
}
