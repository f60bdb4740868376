// Stand-in for the Google Play games player-stats binding types that src/Com/Google/Android names
// but does not hold (PlayerStats, Stats_LoadPlayerStatsResultObject): a load result answers with
// the status and stats it was made with.
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
	public class PlayerStats
	{
	}

	public class Stats_LoadPlayerStatsResultObject : Stats_LoadPlayerStatsResult
	{
		private readonly Status m_status;
		private readonly PlayerStats m_playerStats;

		public Stats_LoadPlayerStatsResultObject(Status status, PlayerStats playerStats)
		{
			m_status = status;
			m_playerStats = playerStats;
		}

		public Status getStatus() { return m_status; }

		public PlayerStats getPlayerStats() { return m_playerStats; }
	}
}
