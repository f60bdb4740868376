/*
 * Keeps championship standings per team and ranks them. Init builds one TeamLeaderboardData per
 * team, shared by an id lookup and the array that gets sorted, so sorting never breaks lookups by
 * id. Points depend on the counts gathered by UpdateLeaderboardData, and sorting depends on the
 * points, so the calls go ResetData, then UpdateLeaderboardData for each match, then
 * ComputePoints, then SortTeams. SortTeams writes zero-based positions and marks the table up to
 * date; ResetData and OnLeaderboardOutOfDate clear that mark, and MustUpdateLeaderboard reports
 * it.
 */
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.Saves.MatchSaves;
using System.Collections.Generic;
using UnityEngine;

namespace LanvaNix.GameManagement.GameModes.LeaderboardComputing
{
    public class ChampionshipLeaderboardData : IChampionshipLeaderboardData
    {
        /// <summary>
        /// Holds the same instances as m_sortedTeams, keyed by team id.
        /// </summary>
        private Dictionary<int, TeamLeaderboardData> m_teamIdToData;
        /// <summary>
        /// Reordered in place by SortTeams; before the first sort it keeps the order of the teams
        /// passed to Init.
        /// </summary>
        private TeamLeaderboardData[] m_sortedTeams;

        private bool m_isLeaderboardUpToDate;

        public ChampionshipLeaderboardData()
        {

        }

        /// <summary>
        /// Only the first call builds the table; later calls keep the original teams, even if
        /// different ones are passed. Duplicate team ids make Dictionary.Add throw.
        /// </summary>
        public override void Init(TeamConfig[] championshipTeams)
        {
            if(m_sortedTeams == null)
            {
                int teamsCnt = championshipTeams.Length;
                m_sortedTeams = new TeamLeaderboardData[teamsCnt];
                m_teamIdToData = new Dictionary<int, TeamLeaderboardData>(teamsCnt);

                for(int i = 0; i < teamsCnt; i++)
                {
                    m_sortedTeams[i] = new TeamLeaderboardData(championshipTeams[i].TeamId);
                    m_teamIdToData.Add(championshipTeams[i].TeamId, m_sortedTeams[i]);
                }
            }
        }

        /// <summary>
        /// Zeroes every team's counters and position but keeps the same set of teams.
        /// </summary>
        public override void ResetData()
        {
            for (int i = m_sortedTeams.Length - 1; i > -1; i--)
                m_sortedTeams[i].Reset();

            m_isLeaderboardUpToDate = false;
        }

        /// <summary>
        /// Both team ids must be in the table, or the dictionary lookup throws
        /// KeyNotFoundException. This call does not clear the up-to-date flag.
        /// </summary>
        public override void UpdateLeaderboardData(MatchDataSaveObject match)
        {
            TeamLeaderboardData teamAData = m_teamIdToData[match.TeamIdA];
            TeamLeaderboardData teamBData = m_teamIdToData[match.TeamIdB];

            // Slot 0 is the match's team A and slot 1 is team B, matching TeamIdA and TeamIdB.
            UpdateTeamLeaderboardData(match, teamAData, 0);
            UpdateTeamLeaderboardData(match, teamBData, 1);
        }

        private void UpdateTeamLeaderboardData(MatchDataSaveObject match, TeamLeaderboardData team, int teamMatchId)
        {
            team.GoalsScoredCnt += match.GetScoredGoals(teamMatchId);
            team.GoalsConcededCnt += match.GetConcededGoals(teamMatchId);

            // Extra-time results go to separate counters because ComputePoints weights them
            // differently; any result for which HasTeamWon is false counts as a loss.
            if(match.PlayedExtraTime)
            {
                if (match.HasTeamWon(teamMatchId))
                    team.ExtraTimeMatchesWon++;
                else
                    team.ExtraTimeMatchesLost++;
            }
            else
            {
                if (match.HasTeamWon(teamMatchId))
                    team.MatchesWon++;
                else
                    team.MatchesLost++;
            }

            team.MatchesPlayed++;
        }

        public override void ComputePoints(ChampionshipLeaderboardComputer leaderboardComputer)
        {
            for (int i = m_sortedTeams.Length - 1; i > -1; i--)
            {
                m_sortedTeams[i].ComputePoints(leaderboardComputer);
            }
        }

        /// <summary>
        /// System.Array.Sort is not stable, so teams that are equal on every compared field may
        /// come out in any order.
        /// </summary>
        public override void SortTeams()
        {
            System.Array.Sort(m_sortedTeams, TeamLeaderboardData.CompareTeamLeaderboardData);

            // Position 0 is the leader.
            for (int i = m_sortedTeams.Length - 1; i > -1; i--)
                m_sortedTeams[i].CurrentLeaderboardPosition = i;

            m_isLeaderboardUpToDate = true;
        }

        public override bool MustUpdateLeaderboard()
        {
            return !m_isLeaderboardUpToDate;
        }

        public override void OnLeaderboardOutOfDate()
        {
            m_isLeaderboardUpToDate = false;
        }

        /// <summary>
        /// With no teams this returns int.MinValue; each Min getter likewise returns int.MaxValue.
        /// </summary>
        public int GetMaxPoints()
        {
            int maxPoints = int.MinValue;
            for (int i = m_sortedTeams.Length - 1; i > -1; i--)
                maxPoints = Mathf.Max(maxPoints, m_sortedTeams[i].CurrentPoints);

            return maxPoints;
        }

        public int GetMinPoints()
        {
            int minPoints = int.MaxValue;

            for (int i = m_sortedTeams.Length - 1; i > -1; i--)
                minPoints = Mathf.Min(minPoints, m_sortedTeams[i].CurrentPoints);

            return minPoints;
        }

        public int GetMaxMatchesWon()
        {
            int maxMatchesWon = int.MinValue;
            for (int i = m_sortedTeams.Length - 1; i > -1; i--)
                maxMatchesWon = Mathf.Max(maxMatchesWon, m_sortedTeams[i].MatchesWon);

            return maxMatchesWon;
        }

        public int GetMinMatchesWon()
        {
            int minMatchesWon = int.MaxValue;

            for (int i = m_sortedTeams.Length - 1; i > -1; i--)
                minMatchesWon = Mathf.Min(minMatchesWon, m_sortedTeams[i].MatchesWon);

            return minMatchesWon;
        }

        public int GetMaxExtraTimeMatchesWon()
        {
            int maxMatchesWon = int.MinValue;
            for (int i = m_sortedTeams.Length - 1; i > -1; i--)
                maxMatchesWon = Mathf.Max(maxMatchesWon, m_sortedTeams[i].ExtraTimeMatchesWon);

            return maxMatchesWon;
        }

        public int GetMinExtraTimeMatchesWon()
        {
            int minMatchesWon = int.MaxValue;

            for (int i = m_sortedTeams.Length - 1; i > -1; i--)
                minMatchesWon = Mathf.Min(minMatchesWon, m_sortedTeams[i].ExtraTimeMatchesWon);

            return minMatchesWon;
        }

        public int GetMaxMatchesLost()
        {
            int maxMatchesWon = int.MinValue;
            for (int i = m_sortedTeams.Length - 1; i > -1; i--)
                maxMatchesWon = Mathf.Max(maxMatchesWon, m_sortedTeams[i].MatchesLost);

            return maxMatchesWon;
        }

        public int GetMinMatchesLost()
        {
            int minMatchesWon = int.MaxValue;

            for (int i = m_sortedTeams.Length - 1; i > -1; i--)
                minMatchesWon = Mathf.Min(minMatchesWon, m_sortedTeams[i].MatchesLost);

            return minMatchesWon;
        }

        public int GetMaxExtraTimeMatchesLost()
        {
            int maxMatchesWon = int.MinValue;
            for (int i = m_sortedTeams.Length - 1; i > -1; i--)
                maxMatchesWon = Mathf.Max(maxMatchesWon, m_sortedTeams[i].ExtraTimeMatchesLost);

            return maxMatchesWon;
        }

        public int GetMinExtraTimeMatchesLost()
        {
            int minMatchesWon = int.MaxValue;

            for (int i = m_sortedTeams.Length - 1; i > -1; i--)
                minMatchesWon = Mathf.Min(minMatchesWon, m_sortedTeams[i].ExtraTimeMatchesLost);

            return minMatchesWon;
        }

        public int GetMaxScoredGoals()
        {
            int maxCnt = int.MinValue;

            for (int i = m_sortedTeams.Length - 1; i > -1; i--)
                maxCnt = Mathf.Max(maxCnt, m_sortedTeams[i].GoalsScoredCnt);

            return maxCnt;
        }

        public int GetMinScoredGoals()
        {
            int minCnt = int.MaxValue;

            for (int i = m_sortedTeams.Length - 1; i > -1; i--)
                minCnt = Mathf.Min(minCnt, m_sortedTeams[i].GoalsScoredCnt);

            return minCnt;
        }

        public int GetMaxConcededGoals()
        {
            int maxCnt = int.MinValue;

            for (int i = m_sortedTeams.Length - 1; i > -1; i--)
                maxCnt = Mathf.Max(maxCnt, m_sortedTeams[i].GoalsConcededCnt);

            return maxCnt;
        }

        public int GetMinConcededGoals()
        {
            int minCnt = int.MaxValue;

            for (int i = m_sortedTeams.Length - 1; i > -1; i--)
                minCnt = Mathf.Min(minCnt, m_sortedTeams[i].GoalsConcededCnt);

            return minCnt;
        }

        /// <summary>
        /// Reflects the last SortTeams call; before the first one it is 0 for every team.
        /// </summary>
        public override int GetTeamLeaderboardPosition(int teamId)
        {
            return m_teamIdToData[teamId].CurrentLeaderboardPosition;
        }

        public TeamLeaderboardData[] SortedTeams => m_sortedTeams;

        public override int GetTeamsCount()
        {
            return m_sortedTeams.Length;
        }
    }

    /// <summary>
    /// Counters for one team; UpdateLeaderboardData accumulates them through the public setters.
    /// </summary>
    public class TeamLeaderboardData
    {
        private int m_teamId;

        private int m_currentPoints;

        private int m_goalsScoredCnt;
        private int m_goalsConcededCnt;

        private int m_matchesWon;
        private int m_extraTimeMatchesWon;

        private int m_matchesLost;
        private int m_extraTimeMatchesLost;

        private int m_matchesPlayed;

        private int m_currentLeaderboardPosition;


        #region CONSTRUCTOR
        public TeamLeaderboardData(int teamId)
        {
            m_teamId = teamId;

            Reset();
        }

        /// <summary>
        /// The team id is kept; only the statistics and the position are cleared.
        /// </summary>
        public void Reset()
        {
            m_currentPoints = 0;
            m_goalsScoredCnt = 0;
            m_goalsConcededCnt = 0;

            m_matchesWon = 0;
            m_extraTimeMatchesWon = 0;

            m_matchesLost = 0;
            m_extraTimeMatchesLost = 0;

            m_matchesPlayed = 0;
            m_currentLeaderboardPosition = 0;
        }
        #endregion

        #region ACCESSORS
        /// <summary>
        /// Example with the defaults 3, 2, 0 and 1: 4 wins, 1 extra-time win, 2 losses and 1
        /// extra-time loss give 12 + 2 + 0 + 1 = 15.
        /// </summary>
        public void ComputePoints(ChampionshipLeaderboardComputer leaderboardComputer)
        {
            m_currentPoints = leaderboardComputer.VictoryPoints * m_matchesWon;
            m_currentPoints += leaderboardComputer.ExtraTimeVictoryPoints * m_extraTimeMatchesWon;
            m_currentPoints += leaderboardComputer.DeafeatPoints * m_matchesLost;
            m_currentPoints += leaderboardComputer.ExtraTimeDefeatPoints * m_extraTimeMatchesLost;
        }

        /// <summary>
        /// Comparer for a descending table: a negative result puts teamA first. Ties on points are
        /// broken by goal difference, then goals scored, then regular-time wins; extra-time wins
        /// are not compared.
        /// </summary>
        public static int CompareTeamLeaderboardData(TeamLeaderboardData teamA, TeamLeaderboardData teamB)
        {
            if (teamA.m_currentPoints > teamB.m_currentPoints)
                return -1;
            else if (teamA.m_currentPoints < teamB.m_currentPoints)
                return 1;
            else
            {
                if (teamA.GoalDifference > teamB.GoalDifference)
                    return -1;
                else if (teamA.GoalDifference < teamB.GoalDifference)
                    return 1;
                else
                {
                    if (teamA.m_goalsScoredCnt > teamB.m_goalsScoredCnt)
                        return -1;
                    else if (teamA.m_goalsScoredCnt < teamB.m_goalsScoredCnt)
                        return 1;
                    else
                    {
                        if (teamA.m_matchesWon > teamB.m_matchesWon)
                            return -1;
                        else if(teamA.m_matchesWon < teamB.m_matchesWon)
                            return 1;
                    }
                }
            }

            return 0;
        }

        public int TeamId => m_teamId;

        public int CurrentPoints => m_currentPoints;

        public int GoalsScoredCnt { get => m_goalsScoredCnt; set => m_goalsScoredCnt = value; }
        public int GoalsConcededCnt { get => m_goalsConcededCnt; set => m_goalsConcededCnt = value; }

        public int GoalDifference => m_goalsScoredCnt - m_goalsConcededCnt;

        public int MatchesPlayed { get => m_matchesPlayed; set => m_matchesPlayed = value; }
        public int MatchesWon { get => m_matchesWon; set => m_matchesWon = value; }
        public int MatchesLost { get => m_matchesLost; set => m_matchesLost = value; }
        public int CurrentLeaderboardPosition { get => m_currentLeaderboardPosition; set => m_currentLeaderboardPosition = value; }
        public int ExtraTimeMatchesWon { get => m_extraTimeMatchesWon; set => m_extraTimeMatchesWon = value; }
        public int ExtraTimeMatchesLost { get => m_extraTimeMatchesLost; set => m_extraTimeMatchesLost = value; }

        /// <summary>
        /// Regular plus extra-time wins; MatchesPlayed likewise counts both kinds of result.
        /// </summary>
        public int TotalMatchesWon => m_matchesWon + m_extraTimeMatchesWon;
        #endregion
    }

    /// <summary>
    /// Contract for a leaderboard store; ChampionshipLeaderboardData implements it.
    /// </summary>
    public abstract class IChampionshipLeaderboardData
    {
        public abstract void Init(TeamConfig[] championshipTeams);

        public abstract void SortTeams();
        public abstract void ResetData();

        public abstract void UpdateLeaderboardData(MatchDataSaveObject match);
        public abstract void ComputePoints(ChampionshipLeaderboardComputer leaderboardComputer);

        public abstract bool MustUpdateLeaderboard();
        public abstract void OnLeaderboardOutOfDate();

        public abstract int GetTeamLeaderboardPosition(int teamId);

        public abstract int GetTeamsCount();
    }
}
