using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityCustom.Framework.ChainableTasks;

namespace LanvaNix.BackendServices.PlayfabServices
{
	/// <summary>
	/// Sends the local character ids to a cloud script that checks which characters were deleted.
	/// The task passes m_data on unchanged and reads nothing back from the result.
	/// </summary>
	public class PlayfabCheckDeletedCharactersTask : IChainableTask
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PlayfabCheckDeletedCharactersTask"/> class.
		/// </summary>
		/// <param name="childrenTasks">Child tasks.</param>
		/// <param name="parentManager">Parent manager. Task is the top.</param>
		public PlayfabCheckDeletedCharactersTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager) 
			: base(childrenTasks, parentManager)
		{
		}
		
		/// <summary>
		/// Run used for task.
		/// </summary>
		protected override void Run()
		{
			// If "settings" is missing or has another type, `as` yields null and the next use
			// throws. A missing "charactersIds" makes the cast throw as well.
			SportsPlayfabSettings settings = GetParameterFromDictionnary("settings") as SportsPlayfabSettings;
			List<string> localListCharacterIds = (List<string>) GetParameterFromDictionnary("charactersIds");
			
			ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest()
			{
				FunctionName = settings.CheckDeletedCharactersFunctionName,
				FunctionParameter = new
				{
					charactersIds = localListCharacterIds
				},
				GeneratePlayStreamEvent = true,
			};
			PlayFabClientAPI.ExecuteCloudScript(request, OnDeletedCharactersChecked, OnDeletedCharactersError);
		}

		/// <summary>
		/// Playfab deleted character checked callback. Check for success or failure. In success case the
		/// task is finished, continue next task.
		/// </summary>
		/// <param name="result">Playfab execute cloud script result.</param>
		private void OnDeletedCharactersChecked(ExecuteCloudScriptResult result)
		{
			// A script-side error comes back as a successful call with Error set, so it has to be
			// checked here as well as in the error callback.
			if (result.Error != null)
			{
				OnFinished(false, m_data);
				return;
			}

			// The function's result is ignored. Success only means the script ran without error.
			OnFinished(true, m_data);
		}
		
		/// <summary>
		/// Playfab deleted character checked error callback. Invoked when Playfab call fails.
		/// Completed chainalble task with fail flag.
		/// </summary>
		/// <param name="error">Playfab error object.</param>
		private void OnDeletedCharactersError(PlayFabError error)
		{
			OnFinished(false, m_data);
		}
	}
}
