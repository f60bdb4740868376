// Stand-in for the Google Play games player-stats binding types that src/Com/Google/Android names
// but does not hold (PlayerStats, Stats_LoadPlayerStatsResultObject): nothing loads player stats,
// so a load result has no status and no stats.
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
	public class PlayerStats
	{
	}

	public class Stats_LoadPlayerStatsResultObject : Stats_LoadPlayerStatsResult
	{
		public Status getStatus() { return null; }

		public PlayerStats getPlayerStats() { return null; }
	}
}
