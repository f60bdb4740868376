/*
 * Base for generator assets. The ref parameter lets an implementation create the GameSeriesData
 * when the caller passes null, and the phase index picks which phase is filled.
 */
using LanvaNix.Gameplay.Settings;
using LanvaNix.GameManagement.GameModes.Playoffs;
using UnityEngine;

using UnityCustom.Saves;
using LanvaNix.Saves;
using LanvaNix.GameConfiguration.GameSeriesConfiguration.GameSeriesPhaseConfiguration;

namespace LanvaNix.GameConfiguration.GameSeriesConfiguration.GameSeriesGeneration
{
    public abstract class IGameSeriesGenerator : ScriptableObject
    {
        public abstract void GenerateGameSeriesData(BaseGameSeriesPhaseConfiguration phaseConfiguration, ref GameSeriesData gameSeriesData, int phaseIdx = 0);
    }
}
