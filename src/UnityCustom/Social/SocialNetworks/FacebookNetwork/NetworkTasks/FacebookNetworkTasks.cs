/*
 * Wraps Facebook SDK calls as chainable tasks that each start an asynchronous request in Run and
 * report through OnFinished from the SDK callback. Success needs a result with no error, no cancel
 * flag and a non-empty raw response; anything else fails. The photo tasks chain through shared
 * parameters. The publish task stores the new picture id under "photoToGetId" when "feedData" is
 * present. The get task reads that key, asks for the picture's link and writes it into the feed
 * data's ImageUrl. The app request task stores the returned request id and recipients on the
 * AppRequestData object it was given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityCustom.Framework.ChainableTasks;
using UnityCustom.Social.SocialNetworks;
using UnityEngine;

namespace UnityCustom.Social.SocialNetworks.FacebookNetwork.NetworkTasks
{
  /// <summary>
  /// Facebook login publish permission task.
  /// </summary>
  public class FacebookLoginPublishPermissionTask : IChainableTask
  {
		public FacebookLoginPublishPermissionTask(IChainableTask[] childrenTasks, ISocialNetworkManager parentManager) : base (childrenTasks, parentManager) 
		{
		}

		/// <summary>
		/// Reads the settings before the initialization check, so the publish permission list comes
		/// from the "settings" parameter of the chain.
		/// </summary>
		protected override void Run()
		{
			FacebookNetworkSettings settings = GetParameterFromDictionnary ("settings") as FacebookNetworkSettings;

            // If not initialized, fail the task
			if (FB.IsInitialized == false)
			{
				OnFinished(false);
				return;
			}

			// Try to login with SocialNetworkManager publish action, if already login for publish, skip
			if (FB.IsLoggedIn && FacebookNetworkManager.HavePublishActions)
			{
				// A session that already holds publish actions finishes at once with the current
				// data, and no login dialog is shown.
				OnFinished(true, m_data);
				return;
			}

			// The task stays pending until the SDK calls OnFacebookLoginComplete, which is the
			// only place it finishes from this point on.
			FB.LogInWithPublishPermissions(settings.PublishPermissions, OnFacebookLoginComplete);
		}

		/// <summary>
		/// The checks run in order: null, then error, then cancel, then an empty raw response. Only
		/// a result that passes all four counts as success.
		/// </summary>
		private void OnFacebookLoginComplete(ILoginResult result)
		{	
			// Check is login has a result
			if (result == null)	{
				OnFinished(false);
				return;
			}

			// Check if login returned an error
			if (!string.IsNullOrEmpty(result.Error))	{
				OnFinished(false);
			}
			// Check if user cancelled login (no token case)
			else if (result.Cancelled)
			{
				OnFinished(false);
			}
			// Else if result is valid the task succeeds
			else if(!string.IsNullOrEmpty(result.RawResult))
			{
				OnFinished(true, m_data);
			}
			else
			{
				OnFinished(false);
			}	
		}
  }
  
  /// <summary>
  /// Facebook login read permission task.
  /// </summary>
  public class FacebookLoginReadPermissionTask : IChainableTask
  {
		public FacebookLoginReadPermissionTask(IChainableTask[] childrenTasks, ISocialNetworkManager parentManager) : base (childrenTasks, parentManager) 
		{
		}
		
		/// <summary>
		/// Any existing login counts as success here, even one without publish rights.
		/// </summary>
		protected override void Run()
		{
			FacebookNetworkSettings settings = GetParameterFromDictionnary ("settings") as FacebookNetworkSettings;
			
            // If not initialized, fail the task
			if (FB.IsInitialized == false)
			{
				OnFinished(false);
				return;
			}
			
			// Try to login with SocialNetworkManager read access
			if (FB.IsLoggedIn)
			{
				OnFinished(true, m_data);
				return;
			}
			
			// Uses the read permission list from the same settings object as the publish task.
			FB.LogInWithReadPermissions(settings.ReadPermissions, OnFacebookLoginComplete);
		}
		
		private void OnFacebookLoginComplete(ILoginResult result)
		{	
			// Check is login has a result
			if (result == null)	{
				OnFinished(false);
				return;
			}
			
			// Check if login returned an error
			if (!string.IsNullOrEmpty(result.Error))	{
				OnFinished(false);
			}
			// Check if user cancelled login (no token case)
			else if (result.Cancelled)
			{
				OnFinished(false);
			}
			// Else if result is valid we pass the token to the manager
			else if(!string.IsNullOrEmpty(result.RawResult))
			{
				// The task reports success first, then gives the access token's user id and token
				// string to the parent manager, which must be a FacebookNetworkManager.
				OnFinished(true, m_data);
				(m_parentManager as FacebookNetworkManager).OnLoginSuccess(result.AccessToken.UserId, result.AccessToken.TokenString);
			}
			else
			{
				OnFinished(false);
			}	
		}
  }
  
  /// <summary>
  /// Looks up the public link of an uploaded picture by its Graph id.
  /// </summary>
  public class FacebookGetPhotoTask  : IChainableTask
  {
  	public FacebookGetPhotoTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager) : base (childrenTasks, parentManager) 
  		{}
  
  	protected override void Run () 
  	{	
  		string photoToGetId = (string) GetParameterFromDictionnary("photoToGetId");
  	
  		// For an id of "123" the Graph path is "123/?fields=link". The null cast picks the
  		// overload that takes a string dictionary.
  		FB.API(photoToGetId + "/?fields=link", HttpMethod.GET, OnPhotoFetched, (IDictionary<string, string>) null);
  	}
  	
  	private void OnPhotoFetched(IGraphResult result)
  	{
  		// Check if request has a result
		if (result == null)	{
			OnFinished(false);
			return;
		}
		
		// Check if request returned an error
		if (!string.IsNullOrEmpty(result.Error))	{
			OnFinished(false);
		}
		// Check if request was cancelled
		else if (result.Cancelled)
		{
			OnFinished(false);
		}
		// Else if result is valid we read the photo link
		else if(!string.IsNullOrEmpty(result.RawResult))
		{
			string publishedPictureUrl;
			// A response without a "link" entry still ends in success, and nothing is stored.
			if (Utilities.TryGetValue (result.ResultDictionary, "link", out publishedPictureUrl))	{
				if (IsParameterInDictionnary("feedData"))	{
					FacebookInteractionsSettings.FacebookFeedData feedData = (FacebookInteractionsSettings.FacebookFeedData) GetParameterFromDictionnary("feedData");
					// Writes into the shared feed data object in place, so later tasks holding the
					// same object see the image URL.
					feedData.ImageUrl = publishedPictureUrl;
				}
				else	{
					// With no feed data, the link overwrites the id under the same "photoToGetId"
					// key.
					AddData("photoToGetId", publishedPictureUrl);
				}
			}
			OnFinished(true, m_data);
		}
		else
		{
			OnFinished(false);
		}	
  	}
  }
  
    /// <summary>
    /// Uploads PNG bytes to the "photos" edge of a destination id as a multipart form.
    /// </summary>
    public class FacebookPublishPhotoTask  : IChainableTask
  {
  	public FacebookPublishPhotoTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager) : base (childrenTasks, parentManager) 
  		{}
  
  	protected override void Run ()
  	{	
  		string publishPictureDestId = (string) GetParameterFromDictionnary("publishPictureDestId");
  		bool publishPictureOnWall = (bool) GetParameterFromDictionnary("publishPictureOnWall");
  		
  		byte[] pictureToPublish = (byte[]) GetParameterFromDictionnary("pictureToPublish");
  		string pictureToPublishName = (string) GetParameterFromDictionnary("pictureToPublishName");
  		if (string.IsNullOrEmpty (pictureToPublishName))	{
  			// A missing or empty name falls back to Utilities.TotalSeconds of the current local
  			// time, so the file becomes something like "<seconds>.png".
  			pictureToPublishName = (Utilities.TotalSeconds(System.DateTime.Now)).ToString();
  		}
  	
  		WWWForm form = new WWWForm();
  		form.AddBinaryData("image", pictureToPublish, pictureToPublishName + ".png");
  		// The flag is inverted: publishPictureOnWall false sends no_story "True", and true sends
  		// "False".
  		form.AddField("no_story", (!publishPictureOnWall).ToString());
  		FB.API(publishPictureDestId + "/photos", HttpMethod.POST, OnPusblishComplete, form);
  	}
  
  	private void OnPusblishComplete(IGraphResult result)
  	{
  		// Check if request has a result
		if (result == null)	{
			Debug.LogError("Null Response\n");
			OnFinished(false);
			return;
		}
		
		// Check if request returned an error
		if (!string.IsNullOrEmpty(result.Error))	{
			Debug.LogError("Error Response:\n" + result.Error);
			OnFinished(false);
		}
		// Check if request was cancelled
		else if (result.Cancelled)
		{
			Debug.LogError("Cancelled Response:\n" + result.RawResult);
			OnFinished(false);
		}
		// Else if result is valid we read the published picture id
		else if(!string.IsNullOrEmpty(result.RawResult))
		{
			Debug.LogWarning("Success Response:\n" + result.RawResult);
			string publishedPictureId;
			// Where the id goes decides the next step. With feed data it goes under "photoToGetId"
			// for FacebookGetPhotoTask, otherwise under "publishedPictureId".
			if (Utilities.TryGetValue (result.ResultDictionary, "id", out publishedPictureId))	{
				Debug.Log("Picture id : " + publishedPictureId);
				if (IsParameterInDictionnary("feedData"))	{
					AddData("photoToGetId", publishedPictureId);
				}
				else	{
					 AddData("publishedPictureId", publishedPictureId);
				}
			}
			OnFinished(true, m_data);
		}
		else
		{
			Debug.LogError("Empty Response\n");
			OnFinished(false);
		}	
  	}
  }
  
  /// <summary>
  /// Sends app invitation requests from an AppRequestData parameter and records what the SDK
  /// returned on that same object.
  /// </summary>
  public class FacebookAppRequestTask : IChainableTask
  {
  	/// <summary>
  	/// Filter names for limiting the friend selector to users who have the app or to those who
  	/// don't.
  	/// </summary>
  	public const string C_APP_USERS_FILTER = "app_users"; 
  	public const string C_APP_NON_USERS_FILTER = "app_non_users"; 
  
  	public class AppRequestData	{
  		public string requestMessage = string.Empty;
  		public List<string> requestTo;
  		public List<object> requestFilters;
  		public List<string> requestExcludes;
  		/// <summary>
  		/// Null leaves the recipient limit to the SDK.
  		/// </summary>
  		public int? requestMax;
  		public string requestData = string.Empty;
  		public string requestTitle = string.Empty;
  		public string requestObjectID = string.Empty;
  		
  		public string actionTypeString = string.Empty;
  		/// <summary>
  		/// Left null until a successful response that contains a request id and recipients.
  		/// </summary>
  		public AppRequestResult results;
  	}
  	
  	public class AppRequestResult
  	{
  		public string requestId;
  		public string[] usersIds;
  		
  		public AppRequestResult(string requestId, string[] usersIds)	{
  			this.requestId = requestId;
  			this.usersIds = usersIds;
  		}
  	}
  	
  	public FacebookAppRequestTask (IChainableTask[] childrenTasks, ISocialNetworkManager parentManager) : base (childrenTasks, parentManager) 
  		{}
  	
  	protected override void Run ()
  	{	
  		AppRequestData requestData = (AppRequestData) GetParameterFromDictionnary("appRequestData");
  		// requestObjectID and actionTypeString are not passed to the SDK call.
  		FB.AppRequest(requestData.requestMessage, requestData.requestTo, requestData.requestFilters, 
  			requestData.requestExcludes, requestData.requestMax, requestData.requestData, 
  			requestData.requestTitle, OnAppRequestsSent);
  	}
  	
  	
  	private void OnAppRequestsSent(IAppRequestResult result) 
  	{
  		// Check if request has a result
		if (result == null)	{
			OnFinished(false);
			return;
		}
		
		// Check if request returned an error
		if (!string.IsNullOrEmpty(result.Error))	{
			OnFinished(false);
		}
		// Check if user cancelled the request
		else if (result.Cancelled)
		{
			OnFinished(false);
		}
		// Else if result is valid we store the request results
		else if(!string.IsNullOrEmpty(result.RawResult))
		{
			// Fetches the same object again, so the results land on the instance the caller
			// supplied.
			AppRequestData requestData = (AppRequestData) GetParameterFromDictionnary("appRequestData");
			HandleData(requestData, result.ResultDictionary);
			OnFinished(true, m_data);
		}
		else
		{
			OnFinished(false);
		}	
  	}
  	
  	/// <summary>
  	/// Takes the request id from "request" and the recipients from "to". It returns early on a null
  	/// or empty dictionary, and then results keeps its previous value.
  	/// </summary>
  	private void HandleData(AppRequestData requestData, IDictionary<string, object> requestResults)
  	{
		//Process returned datas  	
		if (requestResults == null || requestResults.Count == 0)	{
			return;
		}

		string requestId = (string) requestResults["request"];
		
		object usersIdsAsObj = requestResults["to"];//Only addresses those who were requested
			
		// "to" may come back as a list of ids or as one string.
		if (usersIdsAsObj is List<string>)
		{
			List<string> uIdsList = (List<string>) usersIdsAsObj;
			
			//Is a list of values
			for (int i = uIdsList.Count - 1 ; i>-1 ;i--)
			{
				requestData.results = new AppRequestResult (requestId, uIdsList.ToArray());		
			}
		}
		else if (usersIdsAsObj is string)
		{
			// A comma-separated string such as "11,22" becomes the ids "11" and "22".
			requestData.results = new AppRequestResult (requestId, ((string)usersIdsAsObj).Split(','));
		}
	}
  }
}
