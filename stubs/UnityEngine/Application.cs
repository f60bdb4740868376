// Stand-in for UnityEngine.Application (the engine's view of the running player): paths and
// settings that the host sets; Quit ends the stand-in's frame loop.
namespace UnityEngine
{
	/// <summary>The engine's language ids (same numbers, so saved values stay valid).</summary>
	public enum SystemLanguage { English = 10, French = 14, German = 15, Unknown = 42 }

	public static partial class Application
	{
		public static string dataPath { get; set; } = System.AppContext.BaseDirectory;
		public static string persistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-player");
		public static bool isEditor { get { return false; } }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static int targetFrameRate { get; set; } = -1;

		public static void Quit() { Engine.Quit(); }

		/// <summary>The last link the game asked to open (nothing is opened).</summary>
		public static string LastOpenedURL { get; private set; }
		public static void OpenURL(string url) { LastOpenedURL = url; }
	}
}
