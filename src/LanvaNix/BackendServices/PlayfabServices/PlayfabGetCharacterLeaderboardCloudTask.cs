/*
 * Fetches a character leaderboard by running a PlayFab cloud script with ids, type and counts read
 * from the task's parameter dictionary. The callback fills the SportsPlayfabManager container
 * keyed by the leaderboard type, or marks it not updated on any failure. It then ends the chained
 * task with a success flag. Both callbacks look up the container by the same key, so success and
 * failure always touch the same cache entry.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using UnityCustom.BackendServices.PlayfabServices;
using UnityCustom.Framework.ChainableTasks;

namespace LanvaNix.BackendServices.PlayfabServices
{
	public class PlayfabGetCharacterLeaderboardCloudTask : IChainableTask
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PlayfabGetCharacterLeaderboardCloudTask"/> class.
		/// </summary>
		/// <param name="childrenTasks">Child tasks.</param>
		/// <param name="parentManager">Parent manager. Task is the top.</param>
		public PlayfabGetCharacterLeaderboardCloudTask(IChainableTask[] childrenTasks, ChainableTasksManager 
			parentManager) 
			: base(childrenTasks, parentManager)
		{
		}
		
		/// <summary>
		/// Run used for task.
		/// </summary>
		protected override void Run()
		{
			// The settings supply the cloud function name and the top and around counts. The
			// remaining values are the player's own character type and the target leaderboard's
			// type and character id.
			SportsPlayfabSettings settings = GetParameterFromDictionnary("settings") as SportsPlayfabSettings;
			string characterType = (string) GetParameterFromDictionnary("characterType");
			string leaderboardCharacterType = (string) GetParameterFromDictionnary("leaderboardCharacterType");
			string leaderboardCharacterId = (string) GetParameterFromDictionnary("leaderboardCharacterId");
			
			int nbTopToShow = settings.TopLeaderboardCharactersCnt;
			int nbAroundToShow = settings.AroundLeaderboardCharactersCnt;
			// When a leaderboard of a different, non-empty type is requested, nbAround is sent as
			// -1 instead of the configured count. For example, character type A with leaderboard
			// type B sends -1, while an empty leaderboard type keeps the setting.
			if (!string.IsNullOrEmpty(leaderboardCharacterType) && leaderboardCharacterType != characterType)
			{
				nbAroundToShow = -1;
			}
			
			ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest()
			{
				FunctionName = settings.CharactersLeaderboardFunctionName,
				FunctionParameter = new
				{
					characterId = leaderboardCharacterId,
					characterType = leaderboardCharacterType,
					nbTop = nbTopToShow,
					nbAround = nbAroundToShow,
				},
				GeneratePlayStreamEvent = true,
			};

			// The outcome arrives through one of the two callbacks below, and each of them calls
			// OnFinished.
			PlayFabClientAPI.ExecuteCloudScript(request, OnCharacterLeaderboardFetched, OnCharacterLeaderboardError);
		}

		/// <summary>
		/// Playfab leaderboard on success. Populates local data with data fetch.
		/// </summary>
		/// <param name="result">Playfab execute cloud script result.</param>
		private void OnCharacterLeaderboardFetched(ExecuteCloudScriptResult result)
		{
			// The leaderboard type is read again from the parameters to find the container that
			// Run's request was meant to fill.
			SportsPlayfabManager sportsPlayfabManager = PlayfabManager.Instance as SportsPlayfabManager;
			string leaderboardCharacterType = (string) GetParameterFromDictionnary("leaderboardCharacterType");
			CharacterSocialLeaderboardDataContainer characterSocialLeaderboard = 
				sportsPlayfabManager.GetCharactersLeaderboardData(leaderboardCharacterType);

			// On a script error, OnDataNotUpdated clears the request time so a retry is not
			// throttled. The cached entries stay as they were.
			if (result.Error != null)
			{
				characterSocialLeaderboard.OnDataNotUpdated();
				OnFinished(false, m_data);
				return;
			}

			// A missing result is treated the same way as a script error, so the existing data
			// survives.
			if (result.FunctionResult == null)
			{
				characterSocialLeaderboard.OnDataNotUpdated();
				OnFinished(false, m_data);
				return;
			}
			
			// The cast expects FunctionResult to be a List<object> with one element per
			// leaderboard entry.
			List<object> objects = (List<object>) result.FunctionResult;
			// Clearing sends the old wrappers back to the pool before the list is refilled.
			characterSocialLeaderboard.Clear();
			// The loop runs backwards, and TryAddEntryToEnd keeps the first id it sees. Of two
			// server elements with the same id, the later one in the array is therefore the one
			// kept. The final order comes from the sort in OnDataUpdated, not from this loop.
			for (int i = objects.Count - 1; i > -1; --i)
			{
				// Each element's string form is parsed as JSON into a CharacterLeaderboardEntry.
				CharacterLeaderboardEntry characterLeaderboardEntry =
					JsonWrapper.DeserializeObject<CharacterLeaderboardEntry>(objects[i].ToString());
				characterSocialLeaderboard.TryAddEntryToEnd(characterLeaderboardEntry);
			}
			string characterId = (string) GetParameterFromDictionnary("leaderboardCharacterId");
			// Sorts the list and records the rank of the requested character, which ends up as -1
			// if the results did not include that character.
			characterSocialLeaderboard.OnDataUpdated(characterId);

			OnFinished(true, m_data);
		}
		
		/// <summary>
		/// Playfab leaderboard on error. 
		/// </summary>
		/// <param name="error">Playfab error object.</param>
		private void OnCharacterLeaderboardError(PlayFabError error)
		{
			SportsPlayfabManager sportsPlayfabManager = PlayfabManager.Instance as SportsPlayfabManager;
			string leaderboardCharacterType = (string) GetParameterFromDictionnary("leaderboardCharacterType");
			CharacterSocialLeaderboardDataContainer characterSocialLeaderboard = 
				sportsPlayfabManager.GetCharactersLeaderboardData(leaderboardCharacterType);

			// A transport failure resets the request time just as a script error does, then ends
			// the task as failed.
			characterSocialLeaderboard.OnDataNotUpdated();
			OnFinished(false, m_data);
		}
	}
}
