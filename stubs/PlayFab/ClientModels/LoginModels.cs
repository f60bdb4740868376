// Stand-in for the PlayFab client models of a device sign-in (PlayFab.ClientModels
// LoginWithAndroidDeviceIDRequest and LoginResult): only the fields src/ sets or reads.
namespace PlayFab.ClientModels
{
	public class LoginWithAndroidDeviceIDRequest
	{
		public string TitleId;
		public string AndroidDeviceId;
		public string OS;
		public string AndroidDevice;
		public bool? CreateAccount;
	}

	public class LoginResult
	{
		public string PlayFabId;
		public bool NewlyCreated;
	}
}
