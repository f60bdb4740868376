// Stand-in for Heyzap.HZIncentivizedAd (the rewarded video ad): no ad is ever fetched, so by
// default it is not available ("fetch_failed", and "failed" on Show). A test may set Available
// (an ad is there to show) and WatchedToTheEnd (the player watches it all: "show",
// "incentivized_result_complete", "hide"; else the ad is skipped: "show",
// "incentivized_result_incomplete", "hide"). Events reach the display listener at once, on the
// caller's thread.
namespace Heyzap
{
	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		private const string C_DEFAULT_TAG = "default";

		private static AdDisplayListener s_listener;

		/// <summary>Set only by tests: an ad is ready to show.</summary>
		public static bool Available { get; set; }

		/// <summary>Set only by tests: a shown ad is watched to its end (else skipped).</summary>
		public static bool WatchedToTheEnd { get; set; }

		/// <summary>How many ads were shown.</summary>
		public static int ShownCount { get; private set; }

		public static void SetDisplayListener(AdDisplayListener listener)
		{
			s_listener = listener;
		}

		public static void Fetch()
		{
			Notify(Available ? "available" : "fetch_failed");
		}

		public static bool IsAvailable()
		{
			return Available;
		}

		public static void Show()
		{
			if (!Available)
			{
				Notify("failed");
				return;
			}
			ShownCount++;
			Notify("show");
			Notify(WatchedToTheEnd ? "incentivized_result_complete" : "incentivized_result_incomplete");
			Notify("hide");
		}

		/// <summary>Back to no ad, no listener.</summary>
		public static void Reset()
		{
			s_listener = null;
			Available = false;
			WatchedToTheEnd = false;
			ShownCount = 0;
		}

		private static void Notify(string state)
		{
			if (s_listener != null)
				s_listener(state, C_DEFAULT_TAG);
		}
	}
}
