// Stand-in for PlayFab.PlayFabError (what an API call's error callback receives) and the error
// codes the stand-in answers with.
using System.Collections.Generic;

namespace PlayFab
{
	public enum PlayFabErrorCode
	{
		Unknown = 1,
		InvalidParams = 1000,
		NotAuthenticated = 1074,
		InvalidReceipt = 1080,
		CloudScriptNotFound = 1123
	}

	public class PlayFabError
	{
		public int HttpCode;
		public string HttpStatus;
		public PlayFabErrorCode Error;
		public string ErrorMessage;
		public Dictionary<string, List<string>> ErrorDetails;
		public object CustomData;

		public string GenerateErrorReport()
		{
			return ErrorMessage + " (" + Error + ")";
		}

		public override string ToString() { return GenerateErrorReport(); }
	}
}
