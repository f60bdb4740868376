// Stand-in for UnityEngine.Input and KeyCode (the engine's keyboard and touch input): no device,
// so no key is ever down; the host says whether the device has a touch screen with
// Input.touchSupported.

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27
	}

	public static partial class Input
	{
		/// <summary>False by default (the stand-in's player is a desktop process); the host may set it.</summary>
		public static bool touchSupported { get; set; }

		/// <summary>False: no key is pressed without a keyboard.</summary>
		public static bool GetKeyDown(KeyCode key) { return false; }
	}
}
