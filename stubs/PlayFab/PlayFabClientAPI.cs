// Stand-in for PlayFab.PlayFabClientAPI (the SDK's client calls): no network. Each call is answered
// at once, on the caller's thread, through the callbacks the SDK would use, by the in-memory title
// of PlayFabLocalTitle: a device sign-in succeeds with an id made on this machine, cloud scripts
// run locally, a leaderboard lists the stored scores, a receipt is never valid (nothing is paid).
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using PlayFab.Json;

namespace PlayFab
{
	public static class PlayFabClientAPI
	{
		/// <summary>
		/// In this stub, customData and extraHeaders are ignored, whereas the SDK sends the headers
		/// with the request and gives customData back on the result and the error.
		/// </summary>
		public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			string titleId = string.IsNullOrEmpty(request.TitleId) ? PlayFabSettings.TitleId : request.TitleId;
			if (string.IsNullOrEmpty(titleId))
			{
				Fail(errorCallback, PlayFabErrorCode.InvalidParams, "A title id is needed to sign in");
				return;
			}
			if (string.IsNullOrEmpty(request.AndroidDeviceId))
			{
				Fail(errorCallback, PlayFabErrorCode.InvalidParams, "AndroidDeviceId is missing");
				return;
			}
			bool newlyCreated;
			string playFabId = PlayFabLocalTitle.SignIn(titleId, request.AndroidDeviceId, request.CreateAccount == true, out newlyCreated);
			if (resultCallback != null)
				resultCallback(new LoginResult { PlayFabId = playFabId, NewlyCreated = newlyCreated });
		}

		public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			if (!PlayFabLocalTitle.IsSignedIn)
			{
				// While no player is signed in, the SDK throws instead of calling errorCallback,
				// unlike this stub, which answers here and in the two calls below through the
				// callback.
				Fail(errorCallback, PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
				return;
			}
			ExecuteCloudScriptResult result = PlayFabLocalTitle.RunCloudScript(request.FunctionName, PlayFabJson.RoundTrip(request.FunctionParameter));
			if (resultCallback != null)
				resultCallback(result);
		}

		public static void GetCharacterLeaderboard(GetCharacterLeaderboardRequest request, Action<GetCharacterLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			if (!PlayFabLocalTitle.IsSignedIn)
			{
				Fail(errorCallback, PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
				return;
			}
			List<CharacterLeaderboardEntry> board = PlayFabLocalTitle.GetLeaderboard(request.CharacterType);
			int start = Math.Max(0, Math.Min(request.StartPosition, board.Count));
			int count = board.Count - start;
			if (request.MaxResultsCount.HasValue)
				count = Math.Min(count, Math.Max(0, request.MaxResultsCount.Value));
			if (resultCallback != null)
				resultCallback(new GetCharacterLeaderboardResult { Leaderboard = board.GetRange(start, count) });
		}

		public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			if (!PlayFabLocalTitle.IsSignedIn)
			{
				Fail(errorCallback, PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
				return;
			}
			Fail(errorCallback, PlayFabErrorCode.InvalidReceipt, "Receipt is not valid: no purchase was paid");
		}

		private static void Fail(Action<PlayFabError> errorCallback, PlayFabErrorCode code, string message)
		{
			if (errorCallback != null)
				errorCallback(new PlayFabError { Error = code, ErrorMessage = message });
		}
	}
}
