/*
 * Abstract base for elimination-style phase configurations; it adds no members to the base phase
 * settings.
 */
using LanvaNix.GameManagement.GameModes;
using LanvaNix.GameManagement.GameModes.LeaderboardComputing;
using LanvaNix.GameManagement.GameModes.Playoffs;

namespace LanvaNix.GameConfiguration.GameSeriesConfiguration.GameSeriesPhaseConfiguration
{
    public abstract class IDirectEliminationPhaseConfiguration : BaseGameSeriesPhaseConfiguration
    {
        
    }
}
