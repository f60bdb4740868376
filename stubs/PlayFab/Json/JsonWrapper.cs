// Stand-in for PlayFab.Json.JsonWrapper (the SDK's JSON entry point): reading JSON text into a
// typed object, done by Newtonsoft.Json.
using Newtonsoft.Json;

namespace PlayFab.Json
{
	public static class JsonWrapper
	{
		public static T DeserializeObject<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json);
		}
	}
}
