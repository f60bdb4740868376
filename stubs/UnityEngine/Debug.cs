// Stand-in for UnityEngine.Debug (the engine's console log): lines are written to the host's
// console and kept in Engine.Log so that a host or a test can read them.
namespace UnityEngine
{
	public static partial class Debug
	{
		public static void Log(object message) { Engine.WriteLog("Log", message); }
		public static void LogWarning(object message) { Engine.WriteLog("Warning", message); }
		public static void LogError(object message) { Engine.WriteLog("Error", message); }
		public static void LogException(System.Exception exception) { Engine.WriteLog("Exception", exception); }
		public static void LogException(System.Exception exception, Object context) { Engine.WriteLog("Exception", exception); }
	}
}
