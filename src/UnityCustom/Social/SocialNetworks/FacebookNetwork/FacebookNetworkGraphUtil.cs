/*
 * Helpers for reading Graph API answers. A score entry of "/me/scores" or "/app/scores" holds its
 * value under "score", parsed from JSON as a whole number of any integer width.
 */
namespace UnityCustom.Social.SocialNetworks.FacebookNetwork
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Reads values out of Graph API result dictionaries.
	/// </summary>
	public static class FacebookNetworkGraphUtil
	{
		/// <summary>
		/// The score of a score entry, or 0 when the entry has none.
		/// </summary>
		public static int GetScoreFromEntry(Dictionary<string, object> entry)
		{
			object score;
			if (entry == null || !entry.TryGetValue("score", out score) || score == null)
			{
				return 0;
			}

			return Convert.ToInt32(score, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
