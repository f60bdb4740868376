// Stand-in for Heyzap.HeyzapAds (the ad SDK's start call): nothing to reach; it only records that
// the SDK was started.
namespace Heyzap
{
	public static class HeyzapAds
	{
		public static bool IsStarted { get; private set; }

		public static string PublisherId { get; private set; }

		public static void Start(string publisherId, int options)
		{
			PublisherId = publisherId;
			IsStarted = true;
		}
	}
}
