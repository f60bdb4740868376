// Stand-in for Facebook.Unity.AccessToken (the signed-in user's token): made locally by the
// stand-in's login; the permissions are a List<string> of those granted so far.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public class AccessToken
	{
		public AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions, DateTime? lastRefresh)
		{
			TokenString = tokenString;
			UserId = userId;
			ExpirationTime = expirationTime;
			Permissions = new List<string>(permissions ?? new string[0]);
			LastRefresh = lastRefresh;
		}

		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; private set; }

		public string UserId { get; private set; }

		public DateTime ExpirationTime { get; private set; }

		public IEnumerable<string> Permissions { get; private set; }

		public DateTime? LastRefresh { get; private set; }
	}
}
