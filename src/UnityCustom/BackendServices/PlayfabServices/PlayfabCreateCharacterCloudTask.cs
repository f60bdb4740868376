/*
 * A chainable task that creates a player character by running a PlayFab Cloud Script function, and
 * finishes successfully at once when PlayfabManager reports a character already exists. The
 * function name comes from the PlayfabSettings parameter, and the script receives the character
 * name and type as its argument. On success, the character id returned by the script is added to
 * the task data under "characterCreationId" before the task finishes.
 */
using UnityCustom.Framework.ChainableTasks;
using PlayFab.ClientModels;
using PlayFab;
using PlayFab.Json;

namespace UnityCustom.BackendServices.PlayfabServices
{
    public class PlayfabCreateCharacterCloudTask : IChainableTask
    {
        #region CONSTRUCTORS
        public PlayfabCreateCharacterCloudTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager)
                : base(childrenTasks, parentManager)
        {
        }
        #endregion

        #region MAIN METHODS
        protected override void Run()
        {
            PlayfabManager  playfabManager = PlayfabManager.Instance;
            if(playfabManager.IsCharacterCreated())
            {
                OnFinished(true, m_data);
                return;
            }

            // With "as", a missing or wrongly typed "settings" value becomes null, and reading
            // FunctionName then throws.
            PlayfabSettings settings = GetParameterFromDictionnary("settings") as PlayfabSettings;
            string characterName = (string)GetParameterFromDictionnary("characterName");
            string characterType = (string)GetParameterFromDictionnary("characterType");

            ExecuteCloudScriptRequest executeCloudScriptRequest = new ExecuteCloudScriptRequest();
            executeCloudScriptRequest.FunctionName = settings.CharacterCreationFunctionName;
            executeCloudScriptRequest.FunctionParameter = new
            {
                name = characterName,
                type = characterType
            };
            // Asks PlayFab to record a PlayStream event for this script run.
            executeCloudScriptRequest.GeneratePlayStreamEvent = true;

            PlayFabClientAPI.ExecuteCloudScript(executeCloudScriptRequest, OnCharacterCreationCompleted, OnCharacterCreationError);
        }

        private void OnCharacterCreationCompleted(ExecuteCloudScriptResult result)
        {
            // A script error arrives through the success callback with result.Error set, so it is
            // treated as a failure here.
            if (result.Error != null || result.FunctionResult == null)
            {
                OnFinished(false, m_data);
                return;
            }

            JsonObject jo = (JsonObject)result.FunctionResult;
            object newCharacterIdObj;
            // If "CharacterId" is absent, TryGetValue leaves the out value null, and null is
            // stored as the id.
            jo.TryGetValue("CharacterId", out newCharacterIdObj);

            string newCharactedId = (string)newCharacterIdObj;

            AddData("characterCreationId", newCharactedId);

            OnFinished(true, m_data);
        }

        private void OnCharacterCreationError(PlayFabError error)
        {
            OnFinished(false, m_data);
        }
        #endregion
    }
}
