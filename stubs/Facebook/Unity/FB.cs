// Stand-in for Facebook.Unity.FB (the SDK's entry point): no network and no dialog. Init succeeds
// at once. The logins and the feed share answer on the next frame, as the SDK does once its dialog
// closes (the answer is an AsyncOperation's work, run by the engine stand-in's frame loop); the
// logins succeed (the user is FacebookLocalGraph's local user, the token made locally). Graph API
// calls and app requests are answered at once, on the caller's thread. All answer through their
// callbacks, from what FacebookLocalGraph holds (scores the game posted, friends a test set).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		private static bool s_initialized;

		public static bool IsInitialized { get { return s_initialized; } }

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null && AccessToken.CurrentAccessToken.ExpirationTime > DateTime.Now; }
		}

		internal static void ResetState() { s_initialized = false; }

		/// <summary>
		/// Init finishes at once here: onInitComplete runs before Init returns, and onHideUnity and
		/// authResponse are not used. The SDK instead calls onInitComplete only after its platform
		/// layer has initialised.
		/// </summary>
		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			s_initialized = true;
			if (onInitComplete != null)
				onInitComplete();
		}

		/// <summary>
		/// The body is empty, so nothing is recorded; the SDK logs an app-activation event here.
		/// </summary>
		public static void ActivateApp()
		{
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			new AsyncOperation(() => LogIn(permissions, callback));
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			new AsyncOperation(() => LogIn(permissions, callback));
		}

		/// <summary>
		/// Only the static token is cleared, so IsLoggedIn turns false at once.
		/// </summary>
		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		private static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			if (!s_initialized)
			{
				if (callback != null) callback(new LocalLoginResult(null, "FB.Init has not been called", null));
				return;
			}
			List<string> granted = new List<string>();
			if (IsLoggedIn) granted.AddRange(AccessToken.CurrentAccessToken.Permissions);
			if (permissions != null)
				foreach (string permission in permissions)
					if (!granted.Contains(permission)) granted.Add(permission);
			DateTime now = DateTime.Now;
			AccessToken token = new AccessToken("local-" + FacebookLocalGraph.NewId(), FacebookLocalGraph.LocalUserId, now.AddDays(60), granted, now);
			AccessToken.CurrentAccessToken = token;

			Dictionary<string, object> result = new Dictionary<string, object>();
			result["access_token"] = token.TokenString;
			result["user_id"] = token.UserId;
			result["permissions"] = string.Join(",", granted.ToArray());
			result["expiration_timestamp"] = Utilities.TotalSeconds(token.ExpirationTime).ToString();
			if (callback != null) callback(new LocalLoginResult(result, null, token));
		}

		// ---- Graph API ---------------------------------------------------------------------------
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			IGraphResult result = Graph(query, method, formData ?? new Dictionary<string, string>());
			if (callback != null) callback(result);
		}

		/// <summary>
		/// The WWWForm is dropped and the call goes on with a null form, which the other overload
		/// turns into an empty one. A POST to me/scores through this overload therefore fails with
		/// the score-required error. The SDK sends this form as the request body.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
		{
			API(query, method, callback, (IDictionary<string, string>)null);
		}

		private static IGraphResult Graph(string query, HttpMethod method, IDictionary<string, string> form)
		{
			string path = query ?? string.Empty;
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			int question = path.IndexOf('?');
			if (question >= 0)
			{
				foreach (string pair in path.Substring(question + 1).Split('&'))
				{
					int equal = pair.IndexOf('=');
					if (equal > 0) parameters[pair.Substring(0, equal)] = Uri.UnescapeDataString(pair.Substring(equal + 1));
				}
				path = path.Substring(0, question);
			}
			string[] parts = path.Trim('/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length > 0 && parts[0] == "me") parts[0] = FacebookLocalGraph.LocalUserId;

			if (parts.Length == 2 && parts[1] == "picture" && method == HttpMethod.GET)
				return Picture(parameters);
			if (!IsLoggedIn)
				return GraphError("An active access token must be used to query information about the current user.");

			string node = parts.Length > 0 ? parts[0] : string.Empty;
			string edge = parts.Length > 1 ? parts[1] : string.Empty;
			bool isUser = node == FacebookLocalGraph.LocalUserId;

			if (isUser && edge == "scores" && method == HttpMethod.POST)
			{
				string text;
				long score;
				if (!form.TryGetValue("score", out text) || !long.TryParse(text, out score))
					return GraphError("(#100) The score parameter is required");
				FacebookLocalGraph.Scores[node] = score;
				return Answer(Pairs("success", true));
			}
			if ((isUser || node == "app") && edge == "scores" && method == HttpMethod.GET)
			{
				List<KeyValuePair<string, long>> scores = new List<KeyValuePair<string, long>>();
				foreach (KeyValuePair<string, long> pair in FacebookLocalGraph.Scores)
					if (isUser ? pair.Key == node : (pair.Key == FacebookLocalGraph.LocalUserId || FacebookLocalGraph.Friends.Exists(f => f.Id == pair.Key)))
						scores.Add(pair);
				scores.Sort((a, b) => b.Value.CompareTo(a.Value));
				List<object> data = new List<object>();
				foreach (KeyValuePair<string, long> pair in scores)
					data.Add(Pairs("score", pair.Value, "user", Pairs("id", pair.Key, "name", FacebookLocalGraph.NameOf(pair.Key))));
				return Answer(Pairs("data", data));
			}
			if (isUser && (edge == "friends" || edge == "invitable_friends") && method == HttpMethod.GET)
			{
				bool installed = edge == "friends";
				List<object> data = new List<object>();
				foreach (FacebookLocalFriend friend in FacebookLocalGraph.Friends)
					if (friend.Installed == installed)
						data.Add(Pairs("id", friend.Id, "name", friend.Name, "installed", friend.Installed));
				return Answer(Pairs("data", data, "summary", Pairs("total_count", (long)FacebookLocalGraph.Friends.Count)));
			}
			if (parts.Length == 1 && isUser && method == HttpMethod.GET)
				return Answer(Pairs("id", node, "name", FacebookLocalGraph.LocalUserName));
			if (edge == "photos" && method == HttpMethod.POST)
			{
				string id = FacebookLocalGraph.NewId();
				FacebookLocalGraph.Photos[id] = "local://facebook/photo/" + id;
				FacebookLocalGraph.Posts.Add(id);
				return Answer(Pairs("id", id, "post_id", node + "_" + id));
			}
			if (edge == "feed" && method == HttpMethod.POST)
			{
				string id = node + "_" + FacebookLocalGraph.NewId();
				FacebookLocalGraph.Posts.Add(id);
				return Answer(Pairs("id", id));
			}
			string link;
			if (parts.Length == 1 && method == HttpMethod.GET && FacebookLocalGraph.Photos.TryGetValue(node, out link))
				return Answer(Pairs("id", node, "link", link));
			return GraphError("(#803) Unknown path components: /" + path.Trim('/'));
		}

		private static IGraphResult Picture(Dictionary<string, string> parameters)
		{
			int width = 50, height = 50;
			string text;
			if (parameters.TryGetValue("width", out text)) int.TryParse(text, out width);
			if (parameters.TryGetValue("height", out text)) int.TryParse(text, out height);
			return new LocalGraphResult(Pairs("width", (long)width, "height", (long)height), null, new Texture2D(width, height));
		}

		// ---- Dialogs -----------------------------------------------------------------------------
		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			if (!IsLoggedIn)
			{
				if (callback != null) callback(new LocalAppRequestResult(null, "The user is not logged in", null, null));
				return;
			}
			List<string> recipients = new List<string>();
			if (to != null)
				recipients.AddRange(to);
			if (recipients.Count == 0)
			{
				bool usersOnly = false, nonUsersOnly = false;
				if (filters != null)
					foreach (object filter in filters)
					{
						usersOnly |= "app_users".Equals(filter);
						nonUsersOnly |= "app_non_users".Equals(filter);
					}
				foreach (FacebookLocalFriend friend in FacebookLocalGraph.Friends)
					if ((!usersOnly || friend.Installed) && (!nonUsersOnly || !friend.Installed))
						recipients.Add(friend.Id);
			}
			if (excludeIds != null)
				foreach (string excluded in excludeIds)
					recipients.Remove(excluded);
			if (maxRecipients.HasValue && maxRecipients.Value > 0 && recipients.Count > maxRecipients.Value)
				recipients.RemoveRange(maxRecipients.Value, recipients.Count - maxRecipients.Value);

			string requestId = FacebookLocalGraph.NewId();
			FacebookLocalGraph.Requests.Add(requestId);
			if (callback != null) callback(new LocalAppRequestResult(Pairs("request", requestId, "to", recipients), null, requestId, recipients));
		}

		/// <summary>
		/// Only toId and callback reach the post. The link, linkName, linkCaption, linkDescription,
		/// picture and mediaSource arguments are ignored here, whereas the SDK passes them to its
		/// share dialog.
		/// </summary>
		public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
		{
			new AsyncOperation(() => FeedShare(toId, callback));
		}

		private static void FeedShare(string toId, FacebookDelegate<IShareResult> callback)
		{
			if (!IsLoggedIn)
			{
				if (callback != null) callback(new LocalShareResult(null, "The user is not logged in", null));
				return;
			}
			string postId = (string.IsNullOrEmpty(toId) ? FacebookLocalGraph.LocalUserId : toId) + "_" + FacebookLocalGraph.NewId();
			FacebookLocalGraph.Posts.Add(postId);
			if (callback != null) callback(new LocalShareResult(Pairs("id", postId, "posted", true), null, postId));
		}

		// ---- Helpers -----------------------------------------------------------------------------
		private static IGraphResult Answer(Dictionary<string, object> result) { return new LocalGraphResult(result, null, null); }

		private static IGraphResult GraphError(string message) { return new LocalGraphResult(null, message, null); }

		private static Dictionary<string, object> Pairs(params object[] keysAndValues)
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
				result[(string)keysAndValues[i]] = keysAndValues[i + 1];
			return result;
		}
	}
}
