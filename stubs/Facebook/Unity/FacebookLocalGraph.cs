// Stand-in for Facebook's servers (no SDK type; the SDK reaches them over the network), kept in
// memory for the process: the local user (an id made on this machine), the friends a test gives
// it, the scores posted through the Graph API, and the posts, photos and app requests made. FB
// answers from it.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Facebook.Unity
{
	public class FacebookLocalFriend
	{
		public FacebookLocalFriend(string id, string name, bool installed)
		{
			Id = id;
			Name = name;
			Installed = installed;
		}

		public string Id { get; private set; }

		public string Name { get; private set; }

		/// <summary>The friend plays the game too (an app user).</summary>
		public bool Installed { get; set; }
	}

	public static class FacebookLocalGraph
	{
		private static int s_nextId = 1;

		/// <summary>The user who signs in on this machine.</summary>
		public static readonly string LocalUserId = MakeDigits(Environment.MachineName + "/" + Environment.UserName);

		public static string LocalUserName = Environment.UserName;

		/// <summary>The local user's friends (none unless a test adds some).</summary>
		public static readonly List<FacebookLocalFriend> Friends = new List<FacebookLocalFriend>();

		/// <summary>The score of each user for this app, by user id, as posted to /me/scores.</summary>
		public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

		/// <summary>Ids of the posts, photos and app requests made, in order.</summary>
		public static readonly List<string> Posts = new List<string>();
		public static readonly Dictionary<string, string> Photos = new Dictionary<string, string>();
		public static readonly List<string> Requests = new List<string>();

		/// <summary>Forgets friends, scores, posts and requests, and signs out.</summary>
		public static void Reset()
		{
			Friends.Clear();
			Scores.Clear();
			Posts.Clear();
			Photos.Clear();
			Requests.Clear();
			s_nextId = 1;
			AccessToken.CurrentAccessToken = null;
			FB.ResetState();
		}

		internal static string NewId()
		{
			return MakeDigits(LocalUserId + "/" + s_nextId++ + "/" + DateTime.UtcNow.Ticks);
		}

		internal static string NameOf(string userId)
		{
			if (userId == LocalUserId) return LocalUserName;
			FacebookLocalFriend friend = Friends.Find(f => f.Id == userId);
			return friend != null ? friend.Name : null;
		}

		/// <summary>A numeric id of 15 digits, as Facebook's are, made from the seed.</summary>
		private static string MakeDigits(string seed)
		{
			using (SHA256 sha = SHA256.Create())
			{
				byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(seed));
				StringBuilder id = new StringBuilder("1");
				for (int i = 0; id.Length < 15; i++)
					id.Append((hash[i] % 10).ToString());
				return id.ToString();
			}
		}
	}
}
