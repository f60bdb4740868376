// Stand-in for GooglePlayGames.PlayGamesPlatform (the Play Games client): no network and no UI.
// Sign-in succeeds on the next frame, as the client answers once it is done (the answer is an
// AsyncOperation's work, run by the engine stand-in's frame loop), with a player id made on this
// machine; scores and achievement progress reported by the game are kept in memory
// (ReportedScores: the best score of each leaderboard; AchievementProgress: percent by
// achievement) and each report answers at once, on the caller's thread. Reports fail (false)
// while signed out.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		private static PlayGamesPlatform s_instance;

		private bool m_authenticated;
		private readonly Dictionary<string, long> m_scores = new Dictionary<string, long>();
		private readonly Dictionary<string, double> m_achievements = new Dictionary<string, double>();

		private PlayGamesPlatform() { }

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (s_instance == null)
					s_instance = new PlayGamesPlatform();
				return s_instance;
			}
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			s_instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			return Instance;
		}

		/// <summary>Forgets the instance, its sign-in and what was reported.</summary>
		public static void Reset()
		{
			s_instance = null;
		}

		/// <summary>The best score reported to each leaderboard, by leaderboard id.</summary>
		public IDictionary<string, long> ReportedScores { get { return m_scores; } }

		/// <summary>The progress reported for each achievement, in percent (100: unlocked).</summary>
		public IDictionary<string, double> AchievementProgress { get { return m_achievements; } }

		// ---- Sign-in -------------------------------------------------------------------------------
		public void Authenticate(Action<bool> callback, bool silent)
		{
			new AsyncOperation(() =>
			{
				m_authenticated = true;
				if (callback != null) callback(true);
			});
		}

		public bool IsAuthenticated() { return m_authenticated; }

		public void SignOut() { m_authenticated = false; }

		/// <summary>The local player's id, made on this machine ("0" while signed out).</summary>
		public string GetUserId()
		{
			if (!m_authenticated) return "0";
			using (SHA256 sha = SHA256.Create())
			{
				byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return "g" + (BitConverter.ToUInt64(hash, 0) % 100000000000000000UL).ToString("D17");
			}
		}

		public string GetAccessToken()
		{
			return m_authenticated ? "local-token-" + GetUserId() : null;
		}

		// ---- Leaderboards and achievements ---------------------------------------------------------
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = m_authenticated && !string.IsNullOrEmpty(board);
			if (ok)
			{
				long best;
				if (!m_scores.TryGetValue(board, out best) || score > best)
					m_scores[board] = score;
			}
			if (callback != null) callback(ok);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = m_authenticated && !string.IsNullOrEmpty(achievementID);
			if (ok)
			{
				double current;
				if (!m_achievements.TryGetValue(achievementID, out current) || progress > current)
					m_achievements[achievementID] = Math.Min(100.0, progress);
			}
			if (callback != null) callback(ok);
		}

		// ---- The SDK's own screens (there is nothing to show) ----------------------------------------
		public void ShowLeaderboardUI()
		{
			Debug.Log("PlayGamesPlatform: leaderboards screen (not shown by the stand-in)");
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			Debug.Log("PlayGamesPlatform: leaderboard " + leaderboardId + " screen (not shown by the stand-in)");
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("PlayGamesPlatform: achievements screen (not shown by the stand-in)");
		}
	}
}
