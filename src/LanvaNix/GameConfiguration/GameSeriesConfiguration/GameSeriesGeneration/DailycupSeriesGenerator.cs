/*
 * Builds a phase with one match per configured level. Each match pits the player's selected team,
 * as team A, against an opponent drawn from that level's candidate ids. The match id equals the
 * level index, and the phase's previous matches are replaced.
 */
using System;
using LanvaNix.GameConfiguration.GameSeriesConfiguration.GameSeriesPhaseConfiguration;
using LanvaNix.Gameplay.Settings;
using LanvaNix.GameManagement.GameModes.GameModesSettings.RewardsSettings;
using LanvaNix.Saves;
using LanvaNix.ResourcesManagement.Teams;
using UnityEngine;
using UnityCustom.Saves;
using LanvaNix.GameManagement.GameModes;

namespace LanvaNix.GameConfiguration.GameSeriesConfiguration.GameSeriesGeneration
{
    [CreateAssetMenu(fileName = "dailycupSeriesGenerator", menuName = "LanvaNix/Game Configuration/Game series configuration/Game Series Generation/Dailycup Generator")]
    public class DailycupSeriesGenerator : IGameSeriesGenerator
    {
        [SerializeField]
        private DailycupLevel[] m_dailycupLevels = null;

        public override void GenerateGameSeriesData(BaseGameSeriesPhaseConfiguration phaseConfiguration, ref GameSeriesData gameSeriesData, int phaseIdx = 0)
        {
            if (gameSeriesData == null)
            {
                gameSeriesData = new GameSeriesData();
            }

            // Generate all datas
            int cnt = m_dailycupLevels.Length;
            MatchData[] generatedMatchesData = new MatchData[cnt];
            GameSeriesPhaseData phaseData = gameSeriesData.GetPhase(phaseIdx);

            // Read once, so every level's match uses the same player team.
            int playerTeamId = (Singleton<IGameSavesManager>.Instance as GameSavesManager).GetSelectedTeamId();
            for(int i = 0; i < cnt; ++i)
                {
                   int possibleTeamCnt = m_dailycupLevels[i].PossibleTeamIds.Length;

                    int selectedTeamId = 0;
                    // A single candidate is taken directly. Otherwise the exclusive upper bound of
                    // Random.Range makes every index reachable: 3 candidates give 0, 1 or 2.
                    if (possibleTeamCnt == 1)
                        {
                            selectedTeamId = m_dailycupLevels[i].PossibleTeamIds[0];
                        }
                   else
                        {
                            selectedTeamId = m_dailycupLevels[i].PossibleTeamIds[UnityEngine.Random.Range(0, possibleTeamCnt)];
                        }
                
                   MatchData matchData = new MatchData(i, playerTeamId, selectedTeamId);
                   generatedMatchesData[i] = matchData;
                }

            phaseData.GameMatches = generatedMatchesData;
        }


        /// <summary>
        /// Candidate opponent team ids for one level, set in the inspector.
        /// </summary>
        [Serializable]
        public class DailycupLevel
        {
            [SerializeField]
            private int[] m_possibleTeamIds = null;
            public int[] PossibleTeamIds { get { return m_possibleTeamIds; } }
        }
    }
}
