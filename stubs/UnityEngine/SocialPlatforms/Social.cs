// Stand-in for UnityEngine.Social (the engine's social API: Game Center on iOS): no network and no
// UI. The local user signs in at once with an id made on this machine; scores and achievement
// progress reported by the game are kept in memory (ReportedScores: the best score of each
// leaderboard; AchievementProgress: percent by achievement) and each call answers at once, on the
// caller's thread. Reports fail (false) while the user is not signed in.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static partial class Social
	{
		private class LocalUser : ILocalUser
		{
			public string id { get { return authenticated ? s_localUserId : "0"; } }

			public bool authenticated { get; set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				if (callback != null) callback(true);
			}
		}

		private static readonly string s_localUserId = MakeId();
		private static LocalUser s_localUser = new LocalUser();
		private static readonly Dictionary<string, long> s_scores = new Dictionary<string, long>();
		private static readonly Dictionary<string, double> s_achievements = new Dictionary<string, double>();

		public static ILocalUser localUser { get { return s_localUser; } }

		/// <summary>The best score reported to each leaderboard, by leaderboard id.</summary>
		public static IDictionary<string, long> ReportedScores { get { return s_scores; } }

		/// <summary>The progress reported for each achievement, in percent (100: unlocked).</summary>
		public static IDictionary<string, double> AchievementProgress { get { return s_achievements; } }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = s_localUser.authenticated && !string.IsNullOrEmpty(board);
			if (ok)
			{
				long best;
				if (!s_scores.TryGetValue(board, out best) || score > best)
					s_scores[board] = score;
			}
			if (callback != null) callback(ok);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = s_localUser.authenticated && !string.IsNullOrEmpty(achievementID);
			if (ok)
			{
				double current;
				if (!s_achievements.TryGetValue(achievementID, out current) || progress > current)
					s_achievements[achievementID] = Math.Min(100.0, progress);
			}
			if (callback != null) callback(ok);
		}

		/// <summary>Signs the user out and forgets what was reported.</summary>
		public static void Reset()
		{
			s_localUser = new LocalUser();
			s_scores.Clear();
			s_achievements.Clear();
		}

		private static string MakeId()
		{
			using (SHA256 sha = SHA256.Create())
			{
				byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return "G:" + (BitConverter.ToUInt64(hash, 0) % 10000000000UL).ToString("D10");
			}
		}
	}
}
