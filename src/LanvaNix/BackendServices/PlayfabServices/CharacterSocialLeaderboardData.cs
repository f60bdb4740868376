/*
 * Wraps one PlayFab CharacterLeaderboardEntry so the leaderboard container can pool, validate and
 * sort it. Init must run before any getter, IsDataValid or the comparison, because each of them
 * reads the wrapped entry.
 */
using PlayFab.ClientModels;

namespace LanvaNix.BackendServices.PlayfabServices
{
	public class CharacterSocialLeaderboardData
	{
		private CharacterLeaderboardEntry m_leaderboardEntry;
		private string m_facebookId;
		
		public CharacterSocialLeaderboardData()
		{
		}
		
		/// <summary>
		/// Binds this instance, new or popped from the container's pool, to an entry and replaces
		/// whatever entry it held before.
		/// </summary>
		public void Init(CharacterLeaderboardEntry leaderboardEntry)
		{
			m_leaderboardEntry = leaderboardEntry;
		}
		
		public string CharacterId
		{
			get { return m_leaderboardEntry.CharacterId; }
		}
		
		/// <summary>
		/// Rejects an entry whose CharacterName or CharacterType is null or empty, or whose
		/// StatValue is negative. A StatValue of exactly zero still passes.
		/// </summary>
		public bool IsDataValid()
		{
			if (string.IsNullOrEmpty(m_leaderboardEntry.CharacterName) || string.IsNullOrEmpty(m_leaderboardEntry.CharacterType))
			{
				return false;
			}
			if (m_leaderboardEntry.StatValue < 0)
			{
				return false;
			}
			return true;
		}
		
		#region properties
		
		public string CharacterName
		{
			get { return m_leaderboardEntry.CharacterName; }
		}

		public CharacterLeaderboardEntry LeaderboardEntry
		{
			get { return m_leaderboardEntry; }
		}
		
		#endregion

		#region Compare methods

#pragma warning disable 1591
		/// <summary>
		/// Comparison for List.Sort that orders by ascending Position, with null placed before any
		/// instance. For example, positions 3 and 0 give a positive result, so the entry at
		/// position 0 sorts first.
		/// </summary>
		public static int CompareTeamsByFanPoints(CharacterSocialLeaderboardData x, CharacterSocialLeaderboardData y)
		{
			if (x == null)
			{
				if (y == null)
				{
					return 0;
				}
				return -1;
			}
			if (y == null)
			{
				return 1;
			}
			return x.m_leaderboardEntry.Position.CompareTo(y.m_leaderboardEntry.Position);
		}
#pragma warning restore 1591
		#endregion
	}
}
