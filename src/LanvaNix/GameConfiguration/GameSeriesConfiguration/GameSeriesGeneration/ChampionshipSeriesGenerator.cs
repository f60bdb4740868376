using LanvaNix.DatabaseManagement;
using LanvaNix.GameConfiguration.GameSeriesConfiguration.GameSeriesPhaseConfiguration;
using LanvaNix.ResourcesManagement.Teams;
using UnityEngine;
using UnityCustom.CustomUtils;

namespace LanvaNix.GameConfiguration.GameSeriesConfiguration.GameSeriesGeneration
{
    [CreateAssetMenu(fileName = "championshipSeriesGenerator", menuName = "LanvaNix/Game Configuration/Game series configuration/Game Series Generation/Championship generator")]
    public class ChampionshipSeriesGenerator : IGameSeriesGenerator
    {
        [SerializeField]
        private bool m_alternateSamePairOrder = true;

        public override void GenerateGameSeriesData(BaseGameSeriesPhaseConfiguration phaseConfiguration, ref GameSeriesData gameSeriesData, int phaseIdx = 0)
        {
            GenerateChampionship(phaseConfiguration as ChampionshipSeriesPhaseConfiguration, ref gameSeriesData, phaseIdx);
        }
        
        // We use the Round robin schedule algorithm : https://en.wikipedia.org/wiki/Round-robin_tournament#Circle_method
        private void GenerateChampionship (ChampionshipSeriesPhaseConfiguration phaseConfiguration, ref GameSeriesData gameSeriesData, int phaseIdx = 0)
        {
            if(gameSeriesData == null)
            {
                gameSeriesData = new GameSeriesData();
            }

            // Get teams and shuffle them
            TeamConfig[] teams = GetInvolvedTeams();
            // This shuffles the cached base team array in place, so the team order seen through
            // TeamsDatabaseManager changes too.
            ArrayUtils.Shuffle(teams, 5); // To be able to have a new order each time we create the championship

            int teamCount = teams.Length;
            // With 6 teams: 5 rounds of 3 matches give 15 matches per pass, and 4 passes per pair
            // give 60 matches. An odd team count leaves one team out of each round, because
            // teamCount / 2 rounds down.
            bool hasBye = teamCount % 2 != 0; // An odd team count uses an empty slot in place of the fixed team
            int roundForAllTeams = hasBye ? teamCount : teamCount -1; // Because each team will face all other teams once (per pair)
            int matchPerRound = teamCount / 2; // Because each pairs of teams meets only once
            int matchesCntInChampionshipPass = roundForAllTeams * matchPerRound;
            int matchDataPerPair = matchesCntInChampionshipPass * phaseConfiguration.MatchCntPerPair; // We play many times per pair
            MatchData[] generatedMatchesData = new MatchData[matchDataPerPair];

            GameSeriesPhaseData phaseData = gameSeriesData.GetPhase(phaseIdx);

            // Create all matches
            int currentPairSeriesIdx = 0; // Current championship pass
            int indexAdder = hasBye ? teamCount : teamCount - 1;
            TeamConfig[] rotatingSchedule = new TeamConfig[indexAdder];
            while (currentPairSeriesIdx < phaseConfiguration.MatchCntPerPair)
            {
                // Shuffle to have new random ordering every time
                ArrayUtils.Shuffle(teams, 1);

                int currentStartPerRoundIdx = currentPairSeriesIdx * matchesCntInChampionshipPass; // Start of the array for the current pair
                for (int roundIndex = 0; roundIndex < roundForAllTeams; roundIndex++) // Loop over all rounds of the matches of a championship pass
                {
                    int currentRoundIdx = currentStartPerRoundIdx + matchPerRound * roundIndex; // start of the array for the current round matches for the current pair
                    int currentMatchIdx = 0; // Free index in the generated matches
                    // Get needed values
                    TeamConfig fixedTeam = teams[0]; // Fixed team which is always at position 0
                    for (int idx = 0; idx < indexAdder; ++idx) // Stock the list of rotating teams
                    {
                        rotatingSchedule[idx] = teams[idx + (hasBye ? 0 : 1)];
                    }

                    for(int entryIdx = hasBye ? 1 : 0; entryIdx < matchPerRound + (hasBye ? 1 : 0); ++entryIdx)
                    {
                        TeamConfig teamA;
                        if (entryIdx == 0)
                        {
                            teamA = fixedTeam;
                        } else
                        {
                            // Both index expressions add indexAdder before taking the modulo so
                            // the value stays non-negative as roundIndex grows.
                            teamA = rotatingSchedule[(indexAdder - 1 + entryIdx - roundIndex) % indexAdder];
                        }

                        TeamConfig teamB = rotatingSchedule[(indexAdder + indexAdder - 1 - entryIdx - roundIndex) % indexAdder];
                        
                        // Looks up the same pairing in the previous pass and swaps sides if it was
                        // played in the same order, so home and away alternate between passes.
                        if(m_alternateSamePairOrder && currentPairSeriesIdx > 0)
                        {
                            int unorderedMatchIdx = GetUnorderedMatchIdx(generatedMatchesData, teamA.TeamId, teamB.TeamId, currentStartPerRoundIdx - matchesCntInChampionshipPass, currentStartPerRoundIdx);
                            if(unorderedMatchIdx > -1)
                            {
                                MatchData matchData = generatedMatchesData[unorderedMatchIdx];
                                if(matchData.TeamIdA == teamA.TeamId) // The order is respecred : we have to invert it
                                {
                                    TeamConfig t = teamA;
                                    teamA = teamB;
                                    teamB = t;
                                }
                            }
                        }

                        // Exploring currently generated matches. We want to find the next free index
                        int finalIdx = currentRoundIdx;
                        // Takes the first empty slot of this round; if none is empty, finalIdx
                        // stays at the start of the round.
                        for (int idx = currentRoundIdx; idx < currentRoundIdx + matchPerRound; ++idx)
                        {
                            if (generatedMatchesData[idx] == null)
                            {
                                finalIdx = idx;
                                break;
                            }
                        }

                        MatchData championshipMatch = new MatchData(finalIdx, teamA.TeamId, teamB.TeamId);
                        generatedMatchesData[finalIdx] = championshipMatch;
                    }
                }

                ++currentPairSeriesIdx;
            }            

            phaseData.GameMatches = generatedMatchesData; // Set new match
        }

        /// <summary>
        /// Returns the first match in [startIdx, endIdx) involving the team, or -1; empty slots are
        /// skipped.
        /// </summary>
        private int GetMatchIdxInvolving (MatchData[] matchesData, int teamId, int startIdx, int endIdx)
        {
            for(int i = startIdx; i < endIdx; ++i)
            {
                MatchData matchData = matchesData[i];
                if(matchData == null)
                {
                    continue;
                } else if(matchData.TeamIdA == teamId || matchData.TeamIdB == teamId)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Looks in [startIdx, endIdx) for the pair in either order and returns the first match
        /// found, or -1.
        /// </summary>
        private int GetUnorderedMatchIdx(MatchData[] matchesData, int teamIdA, int teamIdB, int startIdx, int endIdx)
        {
            for (int i = startIdx; i < endIdx; ++i)
            {
                MatchData matchData = matchesData[i];
                if (matchData == null)
                {
                    continue;
                }
                else if (matchData.TeamIdA == teamIdA && matchData.TeamIdB == teamIdB || matchData.TeamIdA == teamIdB && matchData.TeamIdB == teamIdA)
                {
                    return i;
                }
            }

            return -1;
        }

        private TeamConfig[] GetInvolvedTeams()
        {
            TeamsDatabaseManager teamsDatabaseManager = GlobalManager.Instance.TeamDatabaseManager;
            return teamsDatabaseManager.GetBaseChampionshipTeams();
        }
    }
}
