// Stand-in for UnityEngine.Screen and Resolution (the engine's display): the size set by the host
// or by SetResolution is held (a 1920x1080 full screen at first).
namespace UnityEngine
{
	public partial struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }

		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public static partial class Screen
	{
		private static Resolution s_resolution = new Resolution { width = 1920, height = 1080, refreshRate = 60 };

		public static int width { get { return s_resolution.width; } }

		public static int height { get { return s_resolution.height; } }

		public static Resolution currentResolution { get { return s_resolution; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_resolution.width = width;
			s_resolution.height = height;
		}
	}
}
