/*
 * Holds the bracket of a knockout playoff: a fixed set of team slots and, for each level, the
 * match sets that pair them, from the opening round down to a single final. The constructor builds
 * 2^levels team slots and fills only the first level's pairings. Later levels get their teams
 * through MatchSetData.SetTeam. The structure starts previsional, and OnPlayoffPhaseStarted must
 * run once play begins to zero the victory counts and clear recorded matches; ResetData forces
 * that initialisation again. Progress is read by finding the first level with an unfinished set,
 * and match records are appended per set through AddMatchData.
 */
using UnityEngine;
using System.Collections.Generic;
using LanvaNix.GameConfiguration;
using LanvaNix.DatabaseManagement;
using LanvaNix.Saves.MatchSaves;

namespace LanvaNix.GameManagement.GameModes.Playoffs
{
    public class PlayoffResultsData
    {
        /// <summary>
        /// One slot per qualified team, shared by reference with the first-level match sets, so
        /// setting a slot's TeamId also sets the team in that pairing.
        /// </summary>
        private PlayoffTeamData[] m_playoffTeams;

        /// <summary>
        /// Indexed [level][set]. Level 0 is the opening round, and the last level holds one set,
        /// the final.
        /// </summary>
        private MatchSetData[][] m_matchSets;


        /// <summary>
        /// True from construction until OnPlayoffPhaseStarted runs. While true, the match sets
        /// still hold their constructor values, with victories at -1.
        /// </summary>
        private bool m_isPrevisional;


        /// <summary>
        /// Phases of the championship series where statistics are kept: the regular season, then
        /// the playoffs.
        /// </summary>
        public enum StatisticLocation
        {
            CHAMPIONSHIP = 0,
            PLAYOFFS = 1
        }


        /// <summary>
        /// Example with playoffLevels = 3: 8 team slots; level 0 gets 2^3/2 = 4 sets, level 1 gets
        /// 2^2/2 = 2, and level 2 gets 2^1/2 = 1. Only level 0 sets receive teams, with set j
        /// taking slots 2j and 2j+1, so set 1 pairs slots 2 and 3. Sets in later levels keep null
        /// teams.
        /// </summary>
        public PlayoffResultsData(int playoffLevels)
        {
            int teamsCnt = GetTeamsCntFromLevels(playoffLevels);

            //Playoff teams:
            m_playoffTeams = new PlayoffTeamData[teamsCnt];
            for (int i = 0; i < teamsCnt; ++i)
            {
                m_playoffTeams[i] = new PlayoffTeamData();
            }

            //Matchsets:
            m_matchSets = new MatchSetData[playoffLevels][];
            for (int i = 0; i < playoffLevels; ++i)
            {
                int matchSetInLevel = GetTeamsCntFromLevels(playoffLevels - i) / 2;
                m_matchSets[i] = new MatchSetData[matchSetInLevel];
                for (int j = 0; j < matchSetInLevel; ++j)
                {
                    //Init MatchSet Data:
                    m_matchSets[i][j] = new MatchSetData();

                    //Assign teams in first Level:
                    if (i == 0)
                    {
                        m_matchSets[i][j].TeamA = m_playoffTeams[j * 2];
                        m_matchSets[i][j].TeamB = m_playoffTeams[j * 2 + 1];
                    }
                }
            }

            //This is previsional playoff structure (after team selection)
            m_isPrevisional = true;
        }


        /// <summary>
        /// Zeroes both victory counters in every set of every level, but keeps the teams, the
        /// finished flags and the recorded matches.
        /// </summary>
        public void ResetVictoriesData()
        {
            for (int i = m_matchSets.Length - 1; i > -1; --i)
            {
                for (int j = m_matchSets[i].Length - 1; j > -1; --j)
                {
                    m_matchSets[i][j].ResetVictoriesData();
                }
            }
        }


        /// <summary>
        /// Sets the flag back to true first so that the guard in OnPlayoffPhaseStarted lets the
        /// initialisation run again.
        /// </summary>
        public void ResetData()
        {
            m_isPrevisional = true;
            OnPlayoffPhaseStarted();
        }


        /// <summary>
        /// Runs once per previsional period: repeat calls do nothing until ResetData or a new
        /// instance sets the flag again. Each set's Init zeroes the victories, clears the finished
        /// flag and empties the match list, but keeps the teams.
        /// </summary>
        public void OnPlayoffPhaseStarted()
        {
            if (!m_isPrevisional)
            {
                return;
            }

            m_isPrevisional = false;

            for (int i = m_matchSets.Length - 1; i > -1; --i)
            {
                for (int j = m_matchSets[i].Length - 1; j > -1; --j)
                {
                    m_matchSets[i][j].Init();
                }
            }
        }


        /// <summary>
        /// Scans from level 0 upward and returns the index of the first level that still has an
        /// unfinished set, or the level count when every set is finished; IsPlayOffFinished tests
        /// for that count. Example with 3 levels, where every level 0 set is done and one level 1
        /// set is not: returns 1.
        /// </summary>
        public int GetPlayoffCurrentLevel()
        {
            int playoffLevelsCnt = m_matchSets.Length;
            for (int i = 0; i < playoffLevelsCnt; ++i)
            {
                MatchSetData[] matchSetsLevel = m_matchSets[i];
                for (int j = matchSetsLevel.Length - 1; j > -1; --j)
                {
                    if (!matchSetsLevel[j].IsMatchSetFinished)
                    {
                        return i;
                    }
                }
            }
            return playoffLevelsCnt;
        }


        /// <summary>
        /// Reads the single set of the last level, so this is null until that set is marked
        /// finished.
        /// </summary>
        public PlayoffTeamData GetPlayoffWinner()
        {
            return m_matchSets[m_matchSets.Length - 1][0].GetWinnerTeam();
        }


        /// <summary>
        /// 2 raised to levels, rounded to an int: 3 levels give 8, and 0 levels give 1.
        /// </summary>
        public static int GetTeamsCntFromLevels(int levels)
        {
            return Mathf.RoundToInt(Mathf.Pow(2f, levels));
        }


        /// <summary>
        /// Linear scan of the team slots by TeamId; slots not yet filled hold -1.
        /// </summary>
        public bool ContainsTeam(int teamId)
        {
            for (int i = m_playoffTeams.Length - 1; i > -1; --i)
            {
                if (m_playoffTeams[i].TeamId == teamId)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Scans the sets at that level from the last one and returns the match list of the first
        /// set with the team on either side. The list is the set's own field, so changes to it
        /// change the set. Returns null when no set at that level has the team.
        /// </summary>
        public List<MatchDataSaveObject> GetMatchsWithTeam(int selectedTeamId, int level)
        {
            MatchSetData[] matchSet = m_matchSets[level];
            for (int i = matchSet.Length - 1; i > -1; --i)
            {
                if (matchSet[i].IsTeamPlayingMatch(selectedTeamId))
                {
                    return matchSet[i].MatchSaveObjects;
                }
            }
            return null;
        }


        /// <summary>
        /// Meant to take the result of GetPlayoffCurrentLevel, which returns the level count once
        /// every set is finished.
        /// </summary>
        public bool IsPlayOffFinished(int currentLevel)
        {
            return currentLevel == GetPlayoffLevelsCnt();
        }


        public int GetPlayoffLevelsCnt()
        {
            return m_matchSets.Length;
        }


        public int GetMatchsetsCntInLevel(int playoffLevel)
        {
            return m_matchSets[playoffLevel].Length;
        }


        public bool IsPrevisional
        {
            get
            {
                return m_isPrevisional;
            }
        }


        public PlayoffTeamData[] PlayoffTeams
        {
            get
            {
                return m_playoffTeams;
            }
        }


        public MatchSetData[][] MatchSets
        {
            get
            {
                return m_matchSets;
            }
        }


        /// <summary>
        /// True when any set at the level has the team on either side; a null side is skipped.
        /// </summary>
        public bool IsTeamPlayingPlayoffLevel(int playoffLevel, int teamId)
        {
            MatchSetData[] matchSetLevel = m_matchSets[playoffLevel];
            for (int i = 0, iMax = matchSetLevel.Length; i < iMax; ++i)
            {
                if (matchSetLevel[i].IsTeamPlayingMatch(teamId))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Returns the team's wins minus its opponent's wins in its set at that level. Returns
        /// int.MinValue when the team plays no set there, so callers can tell absence apart from a
        /// real margin.
        /// </summary>
        public int GetTeamMatchSetDeltaVictories(int playoffLevel, int teamId)
        {
            MatchSetData[] matchSetLevel = m_matchSets[playoffLevel];
            for (int i = 0, iMax = matchSetLevel.Length; i < iMax; ++i)
            {
                if (matchSetLevel[i].IsTeamPlayingMatch(teamId))
                {
                    return matchSetLevel[i].GetDeltaVictories(teamId);
                }
            }
            return int.MinValue;
        }


        /// <summary>
        /// Only finished sets are checked, and the &amp;&amp; short-circuit means IsLastMatch is
        /// never evaluated on a set still in play. Returns true when matchId is the last match
        /// recorded in such a set.
        /// </summary>
        public bool IsLastMatchOfPlayoffFinishedMatchSet(int matchId)
        {
            for (int i = m_matchSets.Length - 1; i > -1; --i)
            {
                MatchSetData[] matchSetLevel = m_matchSets[i];
                for (int j = 0, jMax = matchSetLevel.Length; j < jMax; ++j)
                {
                    MatchSetData matchSet = matchSetLevel[j];
                    if (matchSet.IsMatchSetFinished && matchSet.IsLastMatch(matchId))
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// A team slot; -1 in both ids marks a slot that has not been assigned.
        /// </summary>
        public class PlayoffTeamData
        {
            private int m_teamId;

            private int m_teamPlayoffId;



            public PlayoffTeamData()
            {
                m_teamId = -1;
                m_teamPlayoffId = -1;
            }
            

            public int TeamId
            {
                get
                {
                    return m_teamId;
                }
                set
                {
                    m_teamId = value;
                }
            }


            public int TeamPlayoffId
            {
                get
                {
                    return m_teamPlayoffId;
                }
                set
                {
                    m_teamPlayoffId = value;
                }
            }


            /// <summary>
            /// Fills both ids in one call. The same instance stays referenced by the first-level
            /// sets, so they see the change.
            /// </summary>
            public void Init(int teamId, int teamPlayoffId)
            {
                m_teamId = teamId;
                m_teamPlayoffId = teamPlayoffId;
            }
        }


        /// <summary>
        /// One pairing of two team slots, with its win counts, a finished flag and the ordered list
        /// of matches created for it.
        /// </summary>
        public class MatchSetData
        {
            private PlayoffTeamData m_teamA;

            private PlayoffTeamData m_teamB;


            /// <summary>
            /// Holds -1 until Init; Init and ResetVictoriesData set both counters to 0.
            /// </summary>
            private int m_victoriesA;

            private int m_victoriesB;

            
            /// <summary>
            /// Set only through OnMatchSetFinished and cleared by Init. The winner getters and the
            /// level scans depend on it.
            /// </summary>
            private bool m_isMatchSetFinished;


            /// <summary>
            /// Matches in creation order. The last entry is the one that WasLastMatchPlayed and
            /// IsLastMatch inspect.
            /// </summary>
            private List<MatchDataSaveObject> m_matchSaveObjects;


            public MatchSetData()
            {
                m_teamA = null;
                m_teamB = null;

                m_victoriesA = -1;
                m_victoriesB = -1;

                m_isMatchSetFinished = false;
            
                m_matchSaveObjects = new List<MatchDataSaveObject>();
            }


            public void Init()
            {
                m_victoriesA = 0;
                m_victoriesB = 0;

                m_isMatchSetFinished = false;

                m_matchSaveObjects.Clear();
            }


            public void OnMatchSetFinished()
            {
                m_isMatchSetFinished = true;
            }


            /// <summary>
            /// Returns true when no match exists yet; otherwise returns whether the most recent
            /// match was played.
            /// </summary>
            public bool WasLastMatchPlayed()
            {
                int matchCnt = m_matchSaveObjects.Count;
                if (matchCnt > 0)
                {
                    return m_matchSaveObjects[matchCnt - 1].WasMatchPlayed();
                }

                return true;
            }


            /// <summary>
            /// Unlike GetWinnerTeam, this does not check the finished flag. A tie goes to team B,
            /// so 2 wins to 2 returns B's id.
            /// </summary>
            public int GetWinnerTeamId()
            {
                return (m_victoriesA > m_victoriesB) ? (m_teamA.TeamId) : (m_teamB.TeamId);
            }


            /// <summary>
            /// Side A wins only with strictly more wins, and any other count picks B. Returns null
            /// while the set is unfinished.
            /// </summary>
            public PlayoffTeamData GetWinnerTeam()
            {
                if (!m_isMatchSetFinished) 
                {
                    return null;
                }

                return (m_victoriesA > m_victoriesB) ? (m_teamA) : (m_teamB);
            }


            /// <summary>
            /// 0 fills side A; any other value fills side B.
            /// </summary>
            public void SetTeam(int teamMatchId, PlayoffTeamData teamData) 
            {
                if (teamMatchId == 0) 
                {
                    m_teamA = teamData;
                }
                else 
                {
                    m_teamB = teamData;
                }
            }


            /// <summary>
            /// Counts decided matches from the victory totals, whereas GetMatchCreated counts the
            /// entries in the match list. Before Init, this returns -2.
            /// </summary>
            public int GetMatchPlayed()
            {
                return m_victoriesA + m_victoriesB;
            }


            public int GetMatchCreated()
            {
                return m_matchSaveObjects.Count;
            }


            public void AddMatchData(MatchDataSaveObject matchData)
            {
                m_matchSaveObjects.Add(matchData);
            }


            public PlayoffTeamData TeamA
            {
                get
                {
                    return m_teamA;
                }
                set
                {
                    m_teamA = value;
                }
            }


            public PlayoffTeamData TeamB
            {
                get
                {
                    return m_teamB;
                }
                set
                {
                    m_teamB = value;
                }
            }


            public int VictoriesA
            {
                get
                {
                    return m_victoriesA;
                }
                set
                {
                    m_victoriesA = value;
                }
            }


            public int VictoriesB
            {
                get
                {
                    return m_victoriesB;
                }
                set
                {
                    m_victoriesB = value;
                }
            }


            public bool IsMatchSetFinished
            {
                get
                {
                    return m_isMatchSetFinished;
                }
            }


            public List<MatchDataSaveObject> MatchSaveObjects
            {
                get
                {
                    return m_matchSaveObjects;
                }
            }


            /// <summary>
            /// Null sides are skipped, so a later-level set that has no teams yet matches no id.
            /// </summary>
            public bool IsTeamPlayingMatch(int selectedTeamId)
            {
                if (m_teamA != null && m_teamA.TeamId == selectedTeamId)
                {
                    return true;
                }
                if (m_teamB != null && m_teamB.TeamId == selectedTeamId)
                {
                    return true;
                }
                return false;
            }


            public void ResetVictoriesData()
            {
                m_victoriesA = 0;
                m_victoriesB = 0;
            }


            public bool IsLastMatch(int matchId)
            {
                return m_matchSaveObjects[m_matchSaveObjects.Count - 1].MatchId == matchId;
            }


            /// <summary>
            /// Any id that is not on side A is treated as side B. Example: A has 3 wins and B has
            /// 1; A's id gives 2, and any other id gives -2.
            /// </summary>
            public int GetDeltaVictories(int teamId)
            {
                if (m_teamA != null && m_teamA.TeamId == teamId)
                {
                    return m_victoriesA - m_victoriesB;
                }
                else
                {
                    return m_victoriesB - m_victoriesA;
                }
            }
        }
    }
}
