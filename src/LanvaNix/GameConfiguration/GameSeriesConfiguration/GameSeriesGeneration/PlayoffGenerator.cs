/*
 * Generator asset for playoff phases that generates nothing: every call throws
 * NotSupportedException, so generation fails for any phase configuration that points at it.
 */
using System;
using LanvaNix.GameConfiguration.GameSeriesConfiguration.GameSeriesPhaseConfiguration;
using LanvaNix.Gameplay.Settings;
using LanvaNix.Saves;
using UnityEngine;


namespace LanvaNix.GameConfiguration.GameSeriesConfiguration.GameSeriesGeneration
{
    [CreateAssetMenu(fileName = "playoffSeriesGenerator", menuName = "LanvaNix/Game Configuration/Game series configuration/Game Series Generation/Playoff generator")]
    public class PlayoffGenerator : IGameSeriesGenerator
    {
        public override void GenerateGameSeriesData(BaseGameSeriesPhaseConfiguration phaseConfiguration, ref GameSeriesData gameSeriesData, int phaseIdx = 0)
        {
            throw new NotSupportedException();
        }
    }
}
