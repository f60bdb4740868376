/*
 * Playoff phase settings: the number of levels, the victories needed per level, and the match id
 * offsets within and between levels. FillSelectedTeams seeds the bracket from a sorted
 * championship leaderboard.
 */
using LanvaNix.GameConfiguration.GameSeriesConfiguration.GameSeriesPhaseConfiguration;
using LanvaNix.GameManagement.GameModes.LeaderboardComputing;
using LanvaNix.GameManagement.GameModes.Playoffs;
using UnityEngine;

namespace LanvaNix.GameConfiguration.GameSeriesConfiguration.GameSeriesPhaseConfiguration
{
    [CreateAssetMenu(fileName = "playoffPhaseConfiguration", menuName = "LanvaNix/Game Configuration/Game series configuration/Game Series Phase Configuration/Playoff Phase Configuration")]
    public class PlayoffSeriesPhaseConfiguration : IDirectEliminationPhaseConfiguration
    {
        [Header("Playoff levels")]
        [SerializeField]
        private int m_levelsCnt = 4;

        [Header("Match count")]
        [SerializeField]
        private int m_requiredVictoriesPerLevel = 4; // Best of

        [SerializeField]
        private int m_matchIdOffsetInSameLevel = 10;

        [SerializeField]
        private int m_matchIdOffsetByLevel = 100;

        /// <summary>
        /// Seeds best against worst in adjacent slots: with 8 slots, slots 0 and 1 get ranks 0 and
        /// 7, slots 2 and 3 get ranks 1 and 6, and so on, each slot also receiving its rank index.
        /// The leaderboard needs at least as many sorted teams as there are slots, and with an odd
        /// slot count the last slot is left untouched.
        /// </summary>
        public void FillSelectedTeams(PlayoffResultsData.PlayoffTeamData[] playoffTeams, ChampionshipLeaderboardData leaderboardData)
        {
            int playoffTeamsCnt = playoffTeams.Length;
            for (int i = 0; i < playoffTeamsCnt / 2; ++i) // Fill at left first, than at right
            {
                int teamIdx = i; // From the best team
                playoffTeams[i * 2].Init(leaderboardData.SortedTeams[teamIdx].TeamId, teamIdx);

                teamIdx = playoffTeamsCnt - 1 - i; // From the worst team
                playoffTeams[i * 2 + 1].Init(leaderboardData.SortedTeams[teamIdx].TeamId, teamIdx); 
            }
        }

        public int RequiredVictoriesPerLevel
        {
            get
            { return m_requiredVictoriesPerLevel; }
        }

        public int LevelsCnt
        {
            get
            { return m_levelsCnt; }
        }

        public int MatchIdOffsetInSameLevel
        {
            get
            { return m_matchIdOffsetInSameLevel; }
        }

        public int MatchIdOffsetByLevel
        {
            get
            { return m_matchIdOffsetByLevel; }
        }
    }
}
