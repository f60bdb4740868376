// Stand-in for PlayFab's JSON types (PlayFab.Json.JsonObject and JsonArray): what a cloud script's
// answer parses to. A JSON object is a string-keyed dictionary, an array a List<object>; numbers
// are ulong (whole, not negative), long (whole, negative) or double; ToString gives the JSON text.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PlayFab.Json
{
	public class JsonObject : Dictionary<string, object>
	{
		public override string ToString() { return JsonConvert.SerializeObject(this); }
	}

	public class JsonArray : List<object>
	{
		public override string ToString() { return JsonConvert.SerializeObject(this); }
	}

	/// <summary>The stand-in's reading of JSON text into the types above.</summary>
	internal static class PlayFabJson
	{
		public static object Parse(string json)
		{
			if (string.IsNullOrEmpty(json)) return null;
			return FromToken(JToken.Parse(json));
		}

		/// <summary>A value of the game's (anonymous objects, lists, numbers) as the server gets it.</summary>
		public static object RoundTrip(object value)
		{
			return value == null ? null : Parse(JsonConvert.SerializeObject(value));
		}

		private static object FromToken(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					JsonObject obj = new JsonObject();
					foreach (JProperty property in ((JObject)token).Properties())
						obj[property.Name] = FromToken(property.Value);
					return obj;
				case JTokenType.Array:
					JsonArray array = new JsonArray();
					foreach (JToken item in (JArray)token)
						array.Add(FromToken(item));
					return array;
				case JTokenType.Integer:
					long whole = token.Value<long>();
					if (whole >= 0) return (ulong)whole;
					return whole;
				case JTokenType.Float:
					return token.Value<double>();
				case JTokenType.Boolean:
					return token.Value<bool>();
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				default:
					return token.ToString();
			}
		}
	}
}
