// Stand-in for PlayFab.PlayFabError (what an API call's error callback receives) and the error
// codes the stand-in answers with.
namespace PlayFab
{
	public enum PlayFabErrorCode
	{
		InvalidParams = 1000,
		NotAuthenticated = 1074,
		InvalidReceipt = 1080
	}

	public class PlayFabError
	{
		public PlayFabErrorCode Error;
		public string ErrorMessage;

		public string GenerateErrorReport()
		{
			return ErrorMessage + " (" + Error + ")";
		}

		public override string ToString() { return GenerateErrorReport(); }
	}
}
