// Stand-in for UnityEngine.Input and KeyCode (the engine's keyboard and touch input): no device;
// the host or a test presses a key for the next frame with Input.PressKey, and says whether the
// device has a touch screen with Input.touchSupported.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static partial class Input
	{
		private static readonly Dictionary<KeyCode, int> s_pressFrames = new Dictionary<KeyCode, int>();

		/// <summary>False by default (the stand-in's player is a desktop process); the host may set it.</summary>
		public static bool touchSupported { get; set; }

		/// <summary>True during the frame in which the key was pressed.</summary>
		public static bool GetKeyDown(KeyCode key)
		{
			int frame;
			return s_pressFrames.TryGetValue(key, out frame) && frame == Time.frameCount;
		}

		/// <summary>Host side: the key goes down in the next frame the Engine runs.</summary>
		public static void PressKey(KeyCode key) { s_pressFrames[key] = Time.frameCount + 1; }
	}
}
