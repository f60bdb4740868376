/*
 * Championship phase settings. MatchCntPerPair sets how many full round-robin passes the
 * championship generator produces: with 6 teams a pass has 5 rounds of 3 matches, so the default
 * of 4 gives 60 matches.
 */
using LanvaNix.GameConfiguration.GameSeriesConfiguration.GameSeriesPhaseConfiguration;
using LanvaNix.Gameplay.Characters.Characteristics;
using UnityEngine;

namespace LanvaNix.GameConfiguration.GameSeriesConfiguration.GameSeriesPhaseConfiguration
{
    [CreateAssetMenu(fileName = "championshipPhaseConfiguration", menuName = "LanvaNix/Game Configuration/Game series configuration/Game Series Phase Configuration/Championship Phase Configuration")]
    public class ChampionshipSeriesPhaseConfiguration : BaseGameSeriesPhaseConfiguration
    {
        [SerializeField, Header("Match count")]
        private int m_matchCntPerPair = 4;
        public int MatchCntPerPair { get { return m_matchCntPerPair; } }
    }
}
