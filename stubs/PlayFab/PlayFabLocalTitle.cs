// Stand-in for the PlayFab title's server side (no SDK type; the SDK reaches it over the network),
// kept in memory for the process: the players signed in on this machine, their characters with
// one score each (the statistic the game's cloud script updates), and the title's cloud scripts,
// run locally by name. The scripts are the ones src/ calls under the default names of its
// settings assets (createCharacter, updateStrongMoney, getSharedGoupsPoints,
// getCharactersLeaderboard, checkDeletedCharacters); RegisterCloudScript adds or replaces one.
// Tests read the stored leaderboard through GetLeaderboard and start over with Reset.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using PlayFab.ClientModels;
using PlayFab.Json;

namespace PlayFab
{
	public static class PlayFabLocalTitle
	{
		private class LocalCharacter
		{
			public string PlayFabId;
			public string CharacterId;
			public string Name;
			public string Type;
			public int StatValue;
		}

		private static readonly HashSet<string> s_players = new HashSet<string>();
		private static readonly List<LocalCharacter> s_characters = new List<LocalCharacter>();
		private static readonly Dictionary<string, Func<string, JsonObject, object>> s_cloudScripts = new Dictionary<string, Func<string, JsonObject, object>>();
		private static int s_nextCharacter = 1;

		/// <summary>The player of the current session (null before a sign-in).</summary>
		public static string SignedInPlayFabId { get; private set; }

		public static bool IsSignedIn { get { return !string.IsNullOrEmpty(SignedInPlayFabId); } }

		static PlayFabLocalTitle()
		{
			RegisterDefaultCloudScripts();
		}

		/// <summary>Forgets the players, characters, scores and session; the default scripts stay.</summary>
		public static void Reset()
		{
			s_players.Clear();
			s_characters.Clear();
			s_cloudScripts.Clear();
			s_nextCharacter = 1;
			SignedInPlayFabId = null;
			RegisterDefaultCloudScripts();
		}

		/// <summary>Adds or replaces a cloud script: it gets the caller's PlayFab id and its
		/// argument (parsed JSON) and returns what the script answers (serialized, then parsed, as
		/// the SDK would).</summary>
		public static void RegisterCloudScript(string functionName, Func<string, JsonObject, object> script)
		{
			s_cloudScripts[functionName] = script;
		}

		/// <summary>The stored characters of a type (all for null or empty), best score first.</summary>
		public static List<CharacterLeaderboardEntry> GetLeaderboard(string characterType)
		{
			List<LocalCharacter> sorted = Sorted(characterType);
			List<CharacterLeaderboardEntry> entries = new List<CharacterLeaderboardEntry>();
			for (int i = 0; i < sorted.Count; i++)
				entries.Add(ToEntry(sorted[i], i));
			return entries;
		}

		// ---- Sessions ----------------------------------------------------------------------------
		/// <summary>The player of a device is known by an id made from the title and the device, so a
		/// sign-in on this machine always finds it; it is new the first time it is seen.</summary>
		internal static string SignIn(string titleId, string deviceId, bool createAccount, out bool newlyCreated)
		{
			string playFabId = MakeId(titleId + "/" + deviceId);
			newlyCreated = s_players.Add(playFabId) && createAccount;
			SignedInPlayFabId = playFabId;
			return playFabId;
		}

		internal static ExecuteCloudScriptResult RunCloudScript(string functionName, object argument)
		{
			ExecuteCloudScriptResult result = new ExecuteCloudScriptResult();
			Func<string, JsonObject, object> script;
			if (functionName == null || !s_cloudScripts.TryGetValue(functionName, out script))
			{
				result.Error = new ScriptExecutionError();
				return result;
			}
			try
			{
				result.FunctionResult = PlayFabJson.RoundTrip(script(SignedInPlayFabId, argument as JsonObject ?? new JsonObject()));
			}
			catch (Exception)
			{
				result.Error = new ScriptExecutionError();
			}
			return result;
		}

		// ---- The title's cloud scripts -------------------------------------------------------------
		private static void RegisterDefaultCloudScripts()
		{
			RegisterCloudScript("createCharacter", CreateCharacter);
			RegisterCloudScript("updateStrongMoney", UpdateStrongMoney);
			RegisterCloudScript("getSharedGoupsPoints", GetTeamsPoints);
			RegisterCloudScript("getCharactersLeaderboard", GetCharactersLeaderboard);
			RegisterCloudScript("checkDeletedCharacters", CheckDeletedCharacters);
		}

		/// <summary>{ name | characterName, type | characterType } gives { CharacterId }.</summary>
		private static object CreateCharacter(string playFabId, JsonObject args)
		{
			LocalCharacter character = new LocalCharacter
			{
				PlayFabId = playFabId,
				CharacterId = MakeId(playFabId + "/character/" + s_nextCharacter++ + "/" + DateTime.UtcNow.Ticks),
				Name = Text(args, "name") ?? Text(args, "characterName"),
				Type = Text(args, "type") ?? Text(args, "characterType"),
			};
			s_characters.Add(character);
			JsonObject answer = new JsonObject();
			answer["CharacterId"] = character.CharacterId;
			return answer;
		}

		/// <summary>{ characterId, teamGroupId, newStrongMoney, ... } stores the character's score and
		/// gives { updated, validatedMoney }; a character this title does not hold is not updated.</summary>
		private static object UpdateStrongMoney(string playFabId, JsonObject args)
		{
			LocalCharacter character = Find(Text(args, "characterId"));
			JsonObject answer = new JsonObject();
			if (character == null || character.PlayFabId != playFabId)
			{
				answer["updated"] = false;
				return answer;
			}
			string team = Text(args, "teamGroupId");
			if (!string.IsNullOrEmpty(team))
				character.Type = team;
			character.StatValue = (int)Number(args, "newStrongMoney");
			answer["updated"] = true;
			answer["validatedMoney"] = character.StatValue;
			return answer;
		}

		/// <summary>{ teamNames } gives, for each team in that order, its fan points (the sum of its
		/// characters' scores) and member count, as shared group data.</summary>
		private static object GetTeamsPoints(string playFabId, JsonObject args)
		{
			JsonArray answer = new JsonArray();
			object names;
			if (!args.TryGetValue("teamNames", out names) || !(names is List<object>))
				return answer;
			foreach (object name in (List<object>)names)
			{
				int points = 0, members = 0;
				foreach (LocalCharacter character in s_characters)
					if (character.Type == (name as string))
					{
						points += character.StatValue;
						members++;
					}
				JsonObject data = new JsonObject();
				data["FanPoints"] = Record(points.ToString());
				data["MembersCnt"] = Record(members.ToString());
				JsonObject group = new JsonObject();
				group["Data"] = data;
				answer.Add(group);
			}
			return answer;
		}

		/// <summary>{ characterId, characterType, nbTop, nbAround } gives the best nbTop entries of
		/// that type, then (nbAround not negative) the nbAround entries on each side of the character.</summary>
		private static object GetCharactersLeaderboard(string playFabId, JsonObject args)
		{
			List<CharacterLeaderboardEntry> board = GetLeaderboard(Text(args, "characterType"));
			int top = (int)Number(args, "nbTop");
			int around = (int)Number(args, "nbAround");
			string characterId = Text(args, "characterId");
			List<CharacterLeaderboardEntry> answer = new List<CharacterLeaderboardEntry>();
			for (int i = 0; i < board.Count && i < top; i++)
				answer.Add(board[i]);
			int position = board.FindIndex(e => e.CharacterId == characterId);
			if (around >= 0 && position >= 0)
				for (int i = Math.Max(0, position - around); i <= Math.Min(board.Count - 1, position + around); i++)
					if (!answer.Contains(board[i]))
						answer.Add(board[i]);
			return answer;
		}

		/// <summary>{ charactersIds } gives { deletedCharactersIds }: those this title does not hold.</summary>
		private static object CheckDeletedCharacters(string playFabId, JsonObject args)
		{
			JsonArray deleted = new JsonArray();
			object ids;
			if (args.TryGetValue("charactersIds", out ids) && ids is List<object>)
				foreach (object id in (List<object>)ids)
					if (Find(id as string) == null)
						deleted.Add(id);
			JsonObject answer = new JsonObject();
			answer["deletedCharactersIds"] = deleted;
			return answer;
		}

		// ---- Helpers -----------------------------------------------------------------------------
		private static List<LocalCharacter> Sorted(string characterType)
		{
			List<LocalCharacter> list = new List<LocalCharacter>();
			foreach (LocalCharacter character in s_characters)
				if (string.IsNullOrEmpty(characterType) || character.Type == characterType)
					list.Add(character);
			// A stable sort: equal scores keep the order the characters were created in.
			List<KeyValuePair<int, LocalCharacter>> indexed = new List<KeyValuePair<int, LocalCharacter>>();
			for (int i = 0; i < list.Count; i++)
				indexed.Add(new KeyValuePair<int, LocalCharacter>(i, list[i]));
			indexed.Sort((a, b) => a.Value.StatValue != b.Value.StatValue ? b.Value.StatValue.CompareTo(a.Value.StatValue) : a.Key.CompareTo(b.Key));
			list.Clear();
			foreach (KeyValuePair<int, LocalCharacter> pair in indexed)
				list.Add(pair.Value);
			return list;
		}

		private static CharacterLeaderboardEntry ToEntry(LocalCharacter character, int position)
		{
			return new CharacterLeaderboardEntry
			{
				PlayFabId = character.PlayFabId,
				CharacterId = character.CharacterId,
				CharacterName = character.Name,
				CharacterType = character.Type,
				StatValue = character.StatValue,
				Position = position
			};
		}

		private static LocalCharacter Find(string characterId)
		{
			if (string.IsNullOrEmpty(characterId)) return null;
			return s_characters.Find(c => c.CharacterId == characterId);
		}

		private static JsonObject Record(string value)
		{
			JsonObject record = new JsonObject();
			record["Value"] = value;
			return record;
		}

		private static string Text(JsonObject args, string key)
		{
			object value;
			return args.TryGetValue(key, out value) && value != null ? value.ToString() : null;
		}

		private static double Number(JsonObject args, string key)
		{
			object value;
			if (!args.TryGetValue(key, out value) || value == null) return 0;
			return Convert.ToDouble(value);
		}

		/// <summary>An id in PlayFab's form (16 upper-case hex digits), made on this machine.</summary>
		private static string MakeId(string seed)
		{
			using (SHA256 sha = SHA256.Create())
			{
				byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(seed));
				StringBuilder id = new StringBuilder();
				for (int i = 0; i < 8; i++)
					id.Append(hash[i].ToString("X2"));
				return id.ToString();
			}
		}
	}
}
