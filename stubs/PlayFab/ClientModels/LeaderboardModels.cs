// Stand-in for the PlayFab client models of a character leaderboard (PlayFab.ClientModels
// GetCharacterLeaderboardRequest, GetCharacterLeaderboardResult, CharacterLeaderboardEntry).
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	public class GetCharacterLeaderboardRequest
	{
		public string CharacterType;
		public int StartPosition;
		public int? MaxResultsCount;
	}

	public class GetCharacterLeaderboardResult
	{
		public List<CharacterLeaderboardEntry> Leaderboard;
	}

	public class CharacterLeaderboardEntry
	{
		public string PlayFabId;
		public string CharacterId;
		public string CharacterName;
		public string CharacterType;
		public int StatValue;
		/// <summary>Rank from 0 (the best score).</summary>
		public int Position;
	}
}
