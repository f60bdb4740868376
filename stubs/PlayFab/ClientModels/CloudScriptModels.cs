// Stand-in for the PlayFab client models of a cloud script call (PlayFab.ClientModels
// ExecuteCloudScriptRequest, ExecuteCloudScriptResult, ScriptExecutionError).
namespace PlayFab.ClientModels
{
	public class ExecuteCloudScriptRequest
	{
		public string FunctionName;
		public object FunctionParameter;
		public bool? GeneratePlayStreamEvent;
	}

	public class ExecuteCloudScriptResult
	{
		/// <summary>The script's answer as parsed JSON (PlayFab.Json.JsonObject, JsonArray, a number...).</summary>
		public object FunctionResult;
		/// <summary>Set when the script failed; the call itself still reaches the success callback.</summary>
		public ScriptExecutionError Error;
	}

	public class ScriptExecutionError
	{
	}
}
