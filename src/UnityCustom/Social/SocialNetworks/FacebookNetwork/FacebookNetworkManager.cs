/*
 * Drives all Facebook work for the game through task objects built once in CreateTasks and
 * launched through TryLaunchTask. In that setup the read-permission login lists the init task as
 * its child, and the publish-permission login lists the read login. Score publishing, photo
 * publishing and plain feed sharing list the publish login, while score reading, friends' scores,
 * app requests and installed friends list the read login. Each public call packs the settings and
 * its own inputs into a fresh dictionary keyed by the C_ constants, and each task is built with
 * this manager. Invite crediting compares the saved validated-invite count before and after
 * validation to raise OnAppInvitesValidated.
 */
namespace UnityCustom.Social.SocialNetworks.FacebookNetwork
{
	using System;
	using System.Collections.Generic;

	using UnityEngine;

	using Facebook.Unity;
	using UnityCustom.Framework.ChainableTasks;
	using UnityCustom.Localization;
	using UnityCustom.Saves;
	using UnityCustom.Saves.SocialSaves;
	using UnityCustom.Social.SocialNetworks.FacebookNetwork.FacebookInteractionsSettings;
	using UnityCustom.Social.SocialNetworks.FacebookNetwork.NetworkTasks;
	using UnityCustom.Social.SocialNetworks.NetworkSettings;

	/// <summary>
	/// The main manager of Facebook.
	/// </summary>
	public class FacebookNetworkManager : ISocialNetworkManager
	{
		#region facebook network parameters consts.
		/// <summary>
		/// Identifier for the network settings.
		/// Use the type FacebookNetworkSettings.
		/// </summary>
		public const string C_NETWORK_SETTINGS_ID = "settings";
		/// <summary>
		/// Identifier for the picture publish destination id.
		/// Use the type string.
		/// </summary>
		public const string C_PUBLISH_PICTURE_DESTINATION_ID = "publishPictureDestId";
		/// <summary>
		/// Identifier for if a picture should be published on the user's feed.
		/// Use the type bool.
		/// </summary>
		public const string C_PUBLISH_PICTURE_ON_WALL = "publishPictureOnWall";
		/// <summary>
		/// Identifier for the picture's data to publish.
		/// Used when publishing a picture from bytes.
		/// Use the type byte[].
		/// </summary>
		public const string C_PICTURE_TO_PUBLISH_DATA = "pictureToPublish";
		/// <summary>
		/// Identifier for the picture's name to publish.
		/// Used when publishing a picture from bytes.
		/// Use the type string.
		/// </summary>
		public const string C_PICTURE_TO_PUBLISH_NAME = "pictureToPublishName";
		/// <summary>
		/// Identifier for the picture's id published.
		/// Use the type string.
		/// </summary>
		public const string C_PUBLISHED_PICTURE_ID = "publishedPictureId";
		/// <summary>
		/// Identifier for the photo to get's id.
		/// Use the type string.
		/// </summary>
		public const string C_PHOTO_TO_GET_ID = "photoToGetId";
		/// <summary>
		/// Identifier for the photo's link that is retreived.
		/// Use the type string.
		/// </summary>
		public const string C_PHOTO_LINK_ID = "photoToGetId";
		/// <summary>
		/// Identifier for the feed data to publish.
		/// Use the type FeedShareData.
		/// </summary>
		public const string C_FEED_DATA = "feedData";
		/// <summary>
		/// Identifier for the best score to post on the leaderboard.
		/// Use the type integer.
		/// </summary>
		public const string C_BEST_SCORE_ID = "score";
		/// <summary>
		/// Identifier for the posted score.
		/// Use the type integer.
		/// </summary>
		public const string C_PUBLISHED_SCORE_ID = "publishedScore";
		/// <summary>
		/// Identifier for the app request parameters.
		/// Use the class AppRequestData.
		/// </summary>
		public const string C_APP_REQUEST_DATA_ID = "appRequestData";
		#endregion

		#region facebook network settings/parameters vars.
		/// <summary>
		/// Used for the connection to Facebook.
		/// </summary>
		private FacebookNetworkSettings m_facebookNetworkSettings;
		#endregion

		#region facebook network tasks vars.
		/// <summary>
		/// Task used to initialize Facebook.
		/// </summary>
		private FacebookInitTask m_initTask;
		/// <summary>
		/// Task used to connect to Facebook with read rights.
		/// </summary>
		private FacebookLoginReadPermissionTask m_loginWithReadPermissionTask;
		/// <summary>
		/// Task used to connect to Facebook with publish rights.
		/// </summary>
		private FacebookLoginPublishPermissionTask m_loginPublishPermissionTask;
		/// <summary>
		/// Task used to publish photos.
		/// </summary>
		private FacebookPublishPhotoTask m_publishPhotosTask;
		/// <summary>
		/// Task used to share on the user's facebook feed.
		/// </summary>
		private FacebookFeedShareTask m_feedShareTask;
		/// <summary>
		/// Task used to share on the user's facebook feed with a screenshot.
		/// </summary>
		private FacebookFeedShareTask m_feedShareWithScreenShotTask;
		/// <summary>
		/// Task to publish the user top score.
		/// </summary>
		private FacebookPublishScoreTask m_publishScoreTask;
		/// <summary>
		/// Task that gets the player's score.
		/// </summary>
		private FacebookGetScoreTask m_getScoreTask;
		/// <summary>
		/// Task used to retreive the score of the user's friends.
		/// </summary>
		private FacebookGetFriendsScoreTask m_getFriendsScoreTask;
		/// <summary>
		/// Task used to send app request to the user's friends.
		/// </summary>
		private FacebookAppRequestTask m_appRequestTask;
		/// <summary>
		/// Task used to get the user friends that have already downloaded the game.
		/// </summary>
		private FacebookInstalledFriendsTask m_installedFriendsTask;
		#endregion

		#region facebook network data vars.
		/// <summary>
		/// The Facebook friends of the user.
		/// </summary>
		private Dictionary<string, FacebookNetworkFriend> m_facebookFriends;
		/// <summary>
		/// The user's friends that have already downloaded the game, ids only.
		/// </summary>
		private List<string> m_installedFriendsIds;
		/// <summary>
		/// The user's friends that have already downloaded the game, if they are in the leaderboard, with
		/// their scores.
		/// </summary>
		private List<KeyValuePair<int, FacebookNetworkFriend>> m_descendingScores;
		/// <summary>
		/// The best score of the user.
		/// </summary>
		private int m_bestScore = -1;
		#endregion
		
		#region facebook network events.
		/// <summary>
		/// Event called when the user has logged in Facebook.
		/// string: the facebook user id, string: the facebook user's access token.
		/// </summary>
		private event Action<string, string> m_onLoginSuccess;
		/// <summary>
		/// Event called when app invites are validated after login.
		/// In param: int: the number of app invites validated.
		/// </summary>
		private event Action<int> m_onAppInvitesValidated;
		#endregion

		#region initialization methods.
		/// <summary>
		/// Create all the Facebook's tasks.
		/// </summary>
		private void CreateTasks()
		{
			// Init.
			this.m_initTask = new FacebookInitTask(null, this);

			// Login read permission.
			this.m_loginWithReadPermissionTask = new FacebookLoginReadPermissionTask(new IChainableTask[] { this.m_initTask }, this);

			// Login publish permissions.
			this.m_loginPublishPermissionTask = new FacebookLoginPublishPermissionTask(new IChainableTask[] { this.m_loginWithReadPermissionTask }, this);

			// Publish scores.
			this.m_publishScoreTask = new FacebookPublishScoreTask(new IChainableTask[] { this.m_loginPublishPermissionTask }, this);

			// Get scores.
			this.m_getScoreTask = new FacebookGetScoreTask(new IChainableTask[] { this.m_loginWithReadPermissionTask }, this);

			// Get friends scores.
			this.m_getFriendsScoreTask = new FacebookGetFriendsScoreTask(new IChainableTask[] { this.m_loginWithReadPermissionTask }, this);

			// App request.
			this.m_appRequestTask = new FacebookAppRequestTask(new IChainableTask[] { this.m_loginWithReadPermissionTask }, this);

			// Installed friends.
			this.m_installedFriendsTask = new FacebookInstalledFriendsTask(new IChainableTask[] { this.m_loginWithReadPermissionTask }, this);

			// Publish photos.
			this.m_publishPhotosTask = new FacebookPublishPhotoTask(new IChainableTask[] { this.m_loginPublishPermissionTask }, this);

			// Feed share.
			this.m_feedShareTask = new FacebookFeedShareTask(new IChainableTask[] { this.m_loginPublishPermissionTask }, this);

			// Feed share with screen shot.
			this.m_feedShareWithScreenShotTask = new FacebookFeedShareTask(
				new IChainableTask[] {
					this.m_publishPhotosTask,
					new FacebookGetPhotoTask(null, this)
				},
				this
			);
		}
		#endregion
		
		#region behavior methods.
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="parentManager">The SocialNetworksManager that holds this object.</param>
		/// <param name="settings">The networks settings.</param>
		public FacebookNetworkManager(SocialNetworksManager parentManager, ISocialNetworkSettings settings) : base(parentManager, settings)
		{
			// The as cast stores null rather than throwing when the settings object is not a
			// FacebookNetworkSettings.
			this.m_facebookNetworkSettings = settings as FacebookNetworkSettings;

			// The tasks are built once here, so every later call relaunches these same task
			// instances rather than new ones.
			this.CreateTasks();
		}

		/// <summary>
		/// Called when the game has lost focus or regains it.
		/// </summary>
		/// <param name="pauseStatus">True when the game has lost focus.</param>
		public void OnApplicationPause(bool pauseStatus)
		{
			// Reactivate when the app regains focus.
			if (!pauseStatus && this.m_facebookNetworkSettings != null && this.m_facebookNetworkSettings.AutoActivate)
			{
				// On resume with Facebook already initialized, only the activation call is needed.
				// Otherwise the init task is launched and activation is left to OnInitComplete,
				// which applies the same AutoActivate check.
				if (this.IsInit())
				{
					this.ActivateApp();
				}
				else
				{
					// No callback is passed, so nothing is told whether this initialization
					// succeeds.
					this.Init(null);
				}
			}
		}

		/// <summary>
		/// Initialize the Facebook network.
		/// Call its callback when complete.
		/// </summary>
		/// <param name="callback">The function to call when connection complete.</param>
		public override void Init(Action<bool, object> callback)
		{
			// The init task is the one built with no children, and it is given no parameter
			// dictionary.
			this.TryLaunchTask(this.m_initTask, null, callback);
		}

		/// <summary>
		/// Is Facebook initialized?
		/// </summary>
		/// <returns>True when initialized.</returns>
		public override bool IsInit()
		{
			// Reads the SDK's own flag rather than any state held by this manager.
			return Facebook.Unity.FB.IsInitialized;
		}

		/// <summary>
		/// Called when Facebook has been initialized.
		/// </summary>
		public void OnInitComplete()
		{
			// Tells Facebook the app is active right after initialization when the settings ask
			// for it. OnApplicationPause makes the same call on later resumes.
			if (this.m_facebookNetworkSettings.AutoActivate)
			{
				this.ActivateApp();
			}
		}

		/// <summary>
		/// Informs Facebook that the app has gain focus.
		/// </summary>
		private void ActivateApp()
		{
			Facebook.Unity.FB.ActivateApp();
		}

		/// <summary>
		/// Login the player with its Facebook account.
		/// Call its callback when connection complete.
		/// </summary>
		/// <param name="callBack">The callback function to call after login.</param>
		/// <param name="data">bool: true to obtain the publish login rights, false for read only.
		/// Read only by default.
		/// </param>
		public override void Login(Action<bool, object> callBack, object data = null)
		{
			// Every login passes the settings, which hold both permission lists, under
			// C_NETWORK_SETTINGS_ID.
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add(C_NETWORK_SETTINGS_ID, this.m_facebookNetworkSettings);

			bool askForPublishLogin = false;
			if (data != null)
			{
				// data must be a boxed bool, because any other type makes this cast throw
				// InvalidCastException, while null keeps the read-only default. For example,
				// Login(cb, true) launches the publish-permission task and Login(cb) launches the
				// read task.
				askForPublishLogin = (bool)data;
			}
			if (askForPublishLogin)
			{
				// The publish-permission task was built with the read-permission task as its
				// child.
				this.TryLaunchTask(this.m_loginPublishPermissionTask, parameters, callBack);
			}
			else
			{
				this.TryLaunchTask(this.m_loginWithReadPermissionTask, parameters, callBack);
			}
		}

		/// <summary>
		/// Is the player logged in Facebook?
		/// </summary>
		/// <returns>True when logged in.</returns>
		public override bool IsLoggedIn()
		{
			return Facebook.Unity.FB.IsLoggedIn;
		}

		/// <summary>
		/// Called when the player has logged in Facebook.
		/// </summary>
		/// <param name="userID">The facebook user id.</param>
		/// <param name="accessToken">The facebook user's access token.</param>
		public void OnLoginSuccess(string userID, string accessToken)
		{
			// The null check is needed because invoking an event with no subscribers would throw a
			// NullReferenceException.
			if (this.m_onLoginSuccess != null)
			{
				this.m_onLoginSuccess(userID, accessToken);
			}
		}

		/// <summary>
		/// Logout the player from its Facebook account.
		/// Call its callback when complete.
		/// </summary>
		/// <param name="callBack">The callback function to call after logout.</param>
		/// <param name="data">Unused.</param>
		public override void Logout(Action<bool, object> callBack, object data = null)
		{
			// The callback runs synchronously inside this call. It gets true after FB.LogOut when
			// a session existed, and false when nobody was logged in.
			if (Facebook.Unity.FB.IsLoggedIn)
			{
				Facebook.Unity.FB.LogOut();

				if (callBack != null)
				{
					callBack(true, null);
				}
			}
			else
			{
				if (callBack != null)
				{
					callBack(false, null);
				}
			}
		}

		/// <summary>
		/// Publishes a picture on the player's friend feed.
		/// </summary>
		/// <param name="pictureData">The picture raw data.</param>
		/// <param name="callBack">The callback to call when the operation is complete.</param>
		/// <param name="destinationId">The destination on facebook, can be an ID or GraphAPI
		/// endpoints such as "me".</param>
		/// <param name="publishPictureOnWall">Post the picture on the player's wall ?</param>
		/// <param name="pictureName">The name to give the picture/album on Facebook.</param>
		public void PublishPicture(byte[] pictureData, Action<bool, object> callBack, string destinationId = "me", bool publishPictureOnWall = false, string pictureName = "")
		{
			// A new dictionary per call keeps entries from an earlier publish out of this one.
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add(C_NETWORK_SETTINGS_ID, this.m_facebookNetworkSettings);
			parameters.Add(C_PUBLISH_PICTURE_DESTINATION_ID, destinationId);
			parameters.Add(C_PUBLISH_PICTURE_ON_WALL, publishPictureOnWall);
			parameters.Add(C_PICTURE_TO_PUBLISH_DATA, pictureData);
			parameters.Add(C_PICTURE_TO_PUBLISH_NAME, pictureName);

			this.TryLaunchTask(this.m_publishPhotosTask, parameters, callBack);
		}

		/// <summary>
		/// Post something to Facebook's feed.
		/// </summary>
		/// <param name="feedShareData">The data to post.</param>
		/// <param name="callBack">The callback to call when the operation is complete.</param>
		public void FeedShare(FacebookFeedData feedShareData, Action<bool, object> callBack)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add(C_NETWORK_SETTINGS_ID, this.m_facebookNetworkSettings);
			parameters.Add(C_FEED_DATA, feedShareData);

			// Uses the plain feed task, whose only child is the publish-permission login.
			this.TryLaunchTask(this.m_feedShareTask, parameters, callBack);
		}

		/// <summary>
		/// Post something to Facebook's feed with a screen shot.
		/// </summary>
		/// <param name="pictureData">The picture raw data.</param>
		/// <param name="feedShareData">The data to post.</param>
		/// <param name="callBack">The callback to call when the operation is complete.</param>
		/// <param name="pictureName">The name to give the picture/album on Facebook.</param>
		public void FeedShareWithScreenshot(byte[] pictureData, FacebookFeedData feedShareData, Action<bool, object> callBack, string pictureName = "")
		{
			// The dictionary holds the feed entry and the same picture entries PublishPicture
			// sets, because this chain lists the photo-publishing task as a child.
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add(C_NETWORK_SETTINGS_ID, this.m_facebookNetworkSettings);
			parameters.Add(C_FEED_DATA, feedShareData);
			// The picture goes where the post goes: a null or empty ToId falls back to "me", the
			// player's own account, while a friend's id sends it to that friend.
			parameters.Add(C_PUBLISH_PICTURE_DESTINATION_ID, string.IsNullOrEmpty(feedShareData.ToId) ? "me" : feedShareData.ToId);
			// Wall posting is always off here, unlike PublishPicture where the caller chooses.
			parameters.Add(C_PUBLISH_PICTURE_ON_WALL, false);
			parameters.Add(C_PICTURE_TO_PUBLISH_DATA, pictureData);
			parameters.Add(C_PICTURE_TO_PUBLISH_NAME, pictureName);

			// The screenshot task's children are the photo-publishing task and a get-photo task
			// built with no children.
			this.TryLaunchTask(this.m_feedShareWithScreenShotTask, parameters, callBack);
		}

		/// <summary>
		/// Post the validated score to the defined leaderboard.
		/// </summary>
		/// <param name="bestScore">The player's best score.</param>
		/// <param name="callBack">The callback function to call when after the operation complete.</param>
		/// <param name="leaderboardIdx">The leaderboard defined index in which to update the score.</param>
		public override void UpdateLeaderboardScore(int bestScore, Action<bool, object> callBack, int leaderboardIdx = 0)
		{
			// With leaderboards disabled, the callback gets (false, null) at once and no task is
			// launched.
			if (!this.m_facebookNetworkSettings.UseLeaderboards())
			{
				if (callBack != null)
				{
					callBack(false, null);
				}
				return;
			}

			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add(C_NETWORK_SETTINGS_ID, this.m_facebookNetworkSettings);
			parameters.Add(C_BEST_SCORE_ID, bestScore);
			// The score-publishing task is chained from the publish-permission login, whereas
			// GetBestScore's task is chained from the read login.
			this.TryLaunchTask(this.m_publishScoreTask, parameters, callBack);
		}

		/// <summary>
		/// Gets the player's score of the defined leaderboard.
		/// Call "callBack" when operation is complete.
		/// The "data" callback's param will be the score or -1 as an int when no player's score found.
		/// </summary>
		/// <param name="callBack">The callback function to call when the operation is complete.</param>
		/// <param name="leaderboardIdx">The leaderboard defined index in which to get the score.</param>
		public override void GetBestScore(Action<bool, object> callBack, int leaderboardIdx = 0)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add(C_NETWORK_SETTINGS_ID, this.m_facebookNetworkSettings);
			this.TryLaunchTask(this.m_getScoreTask, parameters, callBack);
		}

		/// <summary>
		/// Retreive the user's friends score from the defined leaderboard, what friends have uninstalled the game
		/// aren't counted.
		/// If the player's has no friends, "data" on the callback will be an empty list.
		/// If no leaderboard with the defined index, "data" on the callback will be null.
		/// If the player has no rights to open a session, "data" on the callback will be null.
		/// Each "FacebookNetworkFriend" object contains its Facebook's user ID, name and best score, plus the now
		/// deprecated picture URL and its picture for backwards compatibility.
		/// </summary>
		/// <param name="callBack">The callback function to call when the operation is complete.</param>
		/// <param name="leaderboardIdx">The leaderboard defined index in which to get the friends scores.</param>
		public override void GetFriendsScore(Action<bool, object> callBack, int leaderboardIdx = 0)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add(C_NETWORK_SETTINGS_ID, this.m_facebookNetworkSettings);

			// Both shared collections are created before the task starts so the task, which holds
			// this manager, finds them allocated. Their existing contents are kept, not cleared.
			if (this.m_facebookFriends == null)
			{
				this.m_facebookFriends = new Dictionary<string, FacebookNetworkFriend>();
			}
			if (this.m_descendingScores == null)
			{
				this.m_descendingScores = new List<KeyValuePair<int, FacebookNetworkFriend>>();
			}

			this.TryLaunchTask(this.m_getFriendsScoreTask, parameters, callBack);
		}

		/// <summary>
		/// Does not do anything on Facebook.
		/// </summary>
		/// <param name="achievementId">The achievement id.</param>
		/// <param name="callBack">The callback function to call when after the operation complete.</param>
		public override void UnlockAchievement(string achievementId, Action<bool, object> callBack)
		{
			if (!this.m_facebookNetworkSettings.UseAchievements())
			{
				if (callBack != null)
				{
					callBack(false, null);
				}
				return;
			}

			if (callBack != null)
			{
				callBack(false, null);
			}
		}

		/// <summary>
		/// Send an app invite to the user's friends.
		/// </summary>
		/// <param name="callBack">The callback to call when the operation is complete.</param>
		/// <param name="requestSettingsIdx">The index of the request settings from the social networks settings to use.</param>
		public void SendAppRequest(Action<bool, object> callBack, int requestSettingsIdx = 0)
		{
			// Builds the request from the settings entry first, then hands the ready data to the
			// other overload.
			this.SendAppRequest(callBack, BuildAppRequestData(requestSettingsIdx));
		}

		/// <summary>
		/// Send an app invite to the user's friends.
		/// </summary>
		/// <param name="callBack">The callback to call when the operation is complete.</param>
		/// <param name="requestData">The data defining the app request to send.</param>
		public void SendAppRequest(Action<bool, object> callBack, FacebookAppRequestTask.AppRequestData requestData)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add(C_NETWORK_SETTINGS_ID, this.m_facebookNetworkSettings);
			// The caller's data is passed as is, so it can be built with BuildAppRequestData and
			// edited before sending.
			parameters.Add(C_APP_REQUEST_DATA_ID, requestData);

			this.TryLaunchTask(this.m_appRequestTask, parameters, callBack);
		}

		/// <summary>
		/// Build the data for an app request based on the defined settings.
		/// </summary>
		/// <param name="requestSettingsIdx">The defined index.</param>
		public FacebookAppRequestTask.AppRequestData BuildAppRequestData(int requestSettingsIdx)
		{
			FacebookAppRequestTask.AppRequestData appRequestData = new FacebookAppRequestTask.AppRequestData();

			// The array is indexed directly, so an index outside RequestsSettings throws
			// IndexOutOfRangeException and there is no fallback entry.
			FacebookRequestSettings requestSettings = this.m_facebookNetworkSettings.RequestsSettings[requestSettingsIdx];
			LocalizationManager locManager = Singleton<LocalizationManager>.Instance;
			// Title and message are stored as localization ids and are resolved through
			// TryGetString each time a request is built.
			appRequestData.requestTitle = locManager.TryGetString(requestSettings.RequestTitleId);
			appRequestData.requestMessage = locManager.TryGetString(requestSettings.RequestMessageId);
			// An empty filter list yields null instead of an empty list. Otherwise each entry is
			// copied into a new List<object>, so three configured filters give a three-item list
			// that is independent of the settings asset.
			if (requestSettings.DefaultFilter.Count > 0)
			{
				int count = requestSettings.DefaultFilter.Count;
				List<object> filters = new List<object>(count);
				for (int cpt = 0; cpt < count; cpt++)
				{
					filters.Add(requestSettings.DefaultFilter[cpt]);
				}
				appRequestData.requestFilters = filters;
			}
			else
			{
				appRequestData.requestFilters = null;
			}
			int? requestMax = null;
			// A negative RequestMax means no limit and becomes null, while zero and above are
			// kept: -1 gives null and 5 gives 5.
			if (requestSettings.RequestMax >= 0)
			{
				requestMax = requestSettings.RequestMax;
			}
			appRequestData.requestMax = requestMax;
			appRequestData.requestData = requestSettings.RequestData;
			appRequestData.requestObjectID = requestSettings.RequestObjectId;
			appRequestData.actionTypeString = requestSettings.ActionTypeString;

			return appRequestData;
		}

		/// <summary>
		/// Load the friend's Facebook profile picture and put the result into its picture URL.
		/// </summary>
		/// <param name="friend">The friend to retreive the picture from.</param>
		/// <param name="pictureSize">The square size of the picture to return or -1 to return default size.</param>
		public void LoadFriendImage(FacebookNetworkFriend friend, int pictureSize = -1)
		{
			// The friend's own OnPictureRequestComplete is the callback, so the Graph result goes
			// straight back to that friend object. A null friend throws on reading FacebookId.
			this.LoadFriendImageFromID(friend.FacebookId, new FacebookDelegate<IGraphResult>(friend.OnPictureRequestComplete), pictureSize);
		}

		/// <summary>
		/// Load the user's Facebook profile picture and put the result into a callback.
		/// </summary>
		/// <param name="userID">The facebook user id.</param>
		/// <param name="callback">The callback to call.</param>
		/// <param name="pictureSize">The square size of the picture to return or -1 to return default size.</param>
		public void LoadFriendImageFromID(string userID, FacebookDelegate<IGraphResult> callback, int pictureSize = -1)
		{
			// Any negative size, not only -1, falls back to PictureDefaultSize, whose field starts
			// at 64.
			if (pictureSize < 0)
			{
				pictureSize = this.m_facebookNetworkSettings.PictureDefaultSize;
			}

			// The same size is used for width and height, giving a square picture. With size 64
			// and id 10, the query is /10/picture?g&width=64&height=64, sent as a GET whose result
			// goes to callback.
			Facebook.Unity.FB.API(
				GetPictureQuery(userID, pictureSize, pictureSize, null, false),
				Facebook.Unity.HttpMethod.GET,
				callback
			);
		}

		/// <summary>
		/// Validate the player's install invites.
		/// </summary>
		public void TryValidateAppInvites()
		{
			// Chains the installed-friends request into OnInstalledFriendsCompleted, which does
			// the crediting.
			this.GetInstalledFriends(this.OnInstalledFriendsCompleted);
		}

		/// <summary>
		/// Retreive the user's friends that have installed the game and fill the callback invocation with its
		/// friends Facebook's user ids (as string).
		/// The data returned is a list of ids (false or empty if no installed friend).
		/// </summary>
		/// <param name="callBack">The callback to call when operation ended.</param>
		public void GetInstalledFriends(Action<bool, object> callBack)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add(C_NETWORK_SETTINGS_ID, this.m_facebookNetworkSettings);

			this.TryLaunchTask(this.m_installedFriendsTask, parameters, callBack);
		}

		/// <summary>
		/// Called when the operation for getting all the friends that have installed the game is complete.
		/// </summary>
		/// <param name="success">True if operation successfull.</param>
		/// <param name="data">The user's Facebook friends that have installed the game
		/// (as List of string).</param>
		private void OnInstalledFriendsCompleted(bool success, object data)
		{
			// The validated count is read before anything changes, so that the difference after
			// TryValidateInvitations gives the number newly credited.
			AppInvitesDataSaveObject appInvitesData = this.GetFacebookAppInvitesData();
			int lastValidatedInvitesCount = appInvitesData.GetValidatedInvitations();
			// The list checked is the manager's InstalledFriendsIds field, not the callback's data
			// or success flag. A null or empty list ends here with nothing validated and no event
			// raised.
			if (this.m_installedFriendsIds == null || this.m_installedFriendsIds.Count == 0)
			{
				return;
			}
			
			appInvitesData.TryValidateInvitations(this.m_installedFriendsIds);
			// If new invites have been validated.
			if (appInvitesData.GetValidatedInvitations() != lastValidatedInvitesCount)
			{
				// The handler is copied to a local before the null check, and only a changed count
				// raises it. With 2 invites validated before and 5 after, handlers receive 3.
				Action<int> onAppInvitesValidated = this.OnAppInvitesValidated;
				if (onAppInvitesValidated != null)
				{
					onAppInvitesValidated(appInvitesData.GetValidatedInvitations() - lastValidatedInvitesCount);
				}
			}
		}
		#endregion

		#region Retreive networks managers data methods.
		/// <summary>
		/// Get the saves object of the app invites.
		/// </summary>
		/// <returns>The saves object of the app invites.</returns>
		private AppInvitesDataSaveObject GetFacebookAppInvitesData()
		{
			// Looks the saves manager singleton up on every call rather than caching the save
			// object.
			return Singleton<IGameSavesManager>.Instance.GetAppInvitesDataSaveObject(0);
		}
		#endregion

		#region static properties/functions.
		/// <summary>
		/// Does the player have the publish rights on Facebook?
		/// </summary>
		/// <value>True if yes.</value>
		public static bool HavePublishActions
		{
			get
			{
				// && short-circuits, so the current access token is only read while logged in. Its
				// permission list is then cast to List<string> and searched for publish_actions.
				return
					Facebook.Unity.FB.IsLoggedIn &&
					((List<string>)Facebook.Unity.AccessToken.CurrentAccessToken.Permissions).Contains("publish_actions");
			}
			private set { ; }
		}

		/// <summary>
		/// Get the full path to get the profile picture of a user.
		/// </summary>
		/// <param name="facebookID">The user id on Facebook (or short cut like "me").</param>
		/// <param name="width">The picture target width.</param>
		/// <param name="height">The picture target height.</param>
		/// <param name="type">The picture type.</param>
		/// <param name="onlyURL">True to return only the urk of the picture.</param>
		/// <returns>The string of the query.</returns>
		public static string GetPictureQuery(string facebookID, int? width = null, int? height = null,
			string type = null, bool onlyURL = false)
		{
			// Each supplied option adds an &name=value pair, and when any were added they are
			// appended after ?g. For example, ("me", 50, null, "large", true) gives
			// /me/picture?g&width=50&type=large&redirect=false, while ("me") alone gives
			// /me/picture.
			string query = string.Format("/{0}/picture", facebookID);
			string extraParamsString = width.HasValue ? ("&width=" + width.ToString()) : string.Empty;
			extraParamsString += height.HasValue ? ("&height=" + height.ToString()) : string.Empty;
			extraParamsString += type != null ? ("&type=" + type) : string.Empty;
			// redirect=false makes the Graph picture endpoint return the picture's details instead
			// of redirecting to the image itself.
			extraParamsString += onlyURL ? "&redirect=false" : string.Empty;
			if (extraParamsString != string.Empty)
			{
				query += ("?g" + extraParamsString);
			}

			return query;
		}
		#endregion

		#region properties.
		/// <summary>
		/// The best score of the user.
		/// </summary>
		/// <value>The best score.</value>
		public int BestScore
		{
			// -1 is the starting value, the same value GetBestScore's contract uses for no score
			// found. Within this class, only this setter writes it.
			get { return this.m_bestScore; }
			set { this.m_bestScore = value; }
		}

		/// <summary>
		/// The Facebook friends of the user.
		/// </summary>
		/// <value>A dictionary which key is the user's Facebook id (as string) and value its FacebookFriend
		/// object.</value>
		public Dictionary<string, FacebookNetworkFriend> FacebookFriends
		{
			get
			{
				// Created on first access so callers never see null. GetFriendsScore allocates the
				// same field.
				if (this.m_facebookFriends == null)
				{
					this.m_facebookFriends = new Dictionary<string, FacebookNetworkFriend>();
				}

				return this.m_facebookFriends;
			}
		}

		/// <summary>
		/// The user's friends that have already downloaded the game, if they are in the leaderboard, with
		/// their scores. In descending order.
		/// </summary>
		/// <value>The descending scores list.
		/// The list's key is the score, the value is the FacebookFriend object.</value>
		public List<KeyValuePair<int, FacebookNetworkFriend>> DescendingScores
		{
			get
			{
				// Created on first access. This getter neither sorts nor clears the list, so its
				// order is whatever its filler left.
				if (this.m_descendingScores == null)
				{
					this.m_descendingScores = new List<KeyValuePair<int, FacebookNetworkFriend>>();
				}

				return this.m_descendingScores;
			}
		}

		/// <summary>
		/// Event called when the user has logged in Facebook.
		/// string: the facebook user id, string: the facebook user's access token.
		/// </summary>
		/// <value>The on facebook login success action.</value>
		public Action<string, string> OnFacebookLoginSuccess
		{
			get
			{
				return this.m_onLoginSuccess;
			}
			set
			{
				// Assigning replaces every existing handler, because the setter writes the event's
				// backing field instead of adding to it.
				this.m_onLoginSuccess = value;
			}
		}
		/// <summary>
		/// Event called when app invites are validated after login.
		/// In param: int: the number of app invites validated.
		/// </summary>
		/// <value>The on app invites validated action.</value>
		public Action<int> OnAppInvitesValidated
		{
			get
			{
				return this.m_onAppInvitesValidated;
			}
			set
			{
				// Same replace-on-assign behaviour. OnInstalledFriendsCompleted reads this
				// property when new invites get credited.
				this.m_onAppInvitesValidated = value;
			}
		}
		/// <summary>
		/// The user's friends that have installed the game (ids only).
		/// </summary>
		public List<string> InstalledFriendsIds
		{
			get
			{
				// Created on first access, but OnInstalledFriendsCompleted reads the field
				// directly, so a list never created is treated there as empty.
				if (this.m_installedFriendsIds == null)
				{
					this.m_installedFriendsIds = new List<string>();
				}

				return this.m_installedFriendsIds;
			}
		}

		/// <summary>
		/// The Facebook's network settings.
		/// </summary>
		public FacebookNetworkSettings FacebookNetworkSettings
		{
			get { return this.m_facebookNetworkSettings; }
		}
		#endregion
	}
}
