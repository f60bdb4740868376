// Stand-in for PlayFab.PlayFabSettings (the SDK's static settings): the title id that requests
// use when they do not name one.
namespace PlayFab
{
	public static class PlayFabSettings
	{
		public static string TitleId { get; set; }
	}
}
