// Stand-in for UnityEngine.PlayerPrefs (the engine's small key-value store of the player): kept in
// memory and written to playerprefs.json under Application.persistentDataPath on Save and on quit,
// read back from that file when a player starts.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static partial class PlayerPrefs
	{
		private static Dictionary<string, object> s_values;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		private static Dictionary<string, object> Values
		{
			get
			{
				if (s_values == null) Reload();
				return s_values;
			}
		}

		/// <summary>Drops what is in memory and reads the file again, as a new player would.</summary>
		internal static void Reload()
		{
			s_values = File.Exists(FilePath)
				? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
				: new Dictionary<string, object>();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
		}

		public static void SetString(string key, string value) { Values[key] = value; }
		public static void SetInt(string key, int value) { Values[key] = (long)value; }
		public static void SetFloat(string key, float value) { Values[key] = (double)value; }

		public static string GetString(string key, string defaultValue = "")
		{
			object value;
			return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is long ? (int)(long)value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is double ? (float)(double)value : defaultValue;
		}
	}
}
