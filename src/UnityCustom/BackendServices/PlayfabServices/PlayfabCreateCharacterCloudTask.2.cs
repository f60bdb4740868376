/*
 * Creates a player character through a server-side cloud script function, unless the manager
 * reports one already exists, in which case it finishes with success at once. The settings, name
 * and type come from the task's parameter dictionary. The cloud call answers asynchronously
 * through one of two callbacks, and a successful answer stores the new character's id under
 * "characterCreationId" before finishing.
 */
using UnityCustom.Framework.ChainableTasks;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;

namespace UnityCustom.BackendServices.PlayfabServices
{
    public class PlayfabCreateCharacterCloudTask : IChainableTask
    {
        public PlayfabCreateCharacterCloudTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager) : base(childrenTasks, parentManager)
        {

        }


        protected override void Run()
        {
            PlayfabManager playfabManager = Singleton<PlayfabManager>.Instance;

            if (playfabManager.IsCharacterCreated())
            {
                OnFinished(true, m_data);
                return;
            }


            // The settings entry must hold a PlayfabSettings; `as` gives null otherwise, and the
            // property read below then throws.
            PlayfabSettings settings = GetParameterFromDictionnary("settings") as PlayfabSettings;

            string characterName = (string)GetParameterFromDictionnary("characterName");
            string characterType = (string)GetParameterFromDictionnary("characterType");

            ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest
            {
                FunctionName = settings.CharacterCreationFunctionName,
                FunctionParameter = new
                {
                    characterName = characterName,
                    characterType = characterType
                },
                GeneratePlayStreamEvent = true
            };

            PlayFabClientAPI.ExecuteCloudScript(request, OnCharacterCreationCompleted, OnCharacterCreationError);
        }


        private void OnCharacterCreationCompleted(ExecuteCloudScriptResult result)
        {
            // A script that threw or returned nothing counts as failure, even though the request
            // reached the success callback.
            if (result.Error != null || result.FunctionResult == null)
            {
                OnFinished(false, m_data);
                return;
            }


            JsonObject jsonResult = (JsonObject)result.FunctionResult;

            object characterId;
            // If the result lacks the key, characterId stays null and null is stored as the id.
            jsonResult.TryGetValue("CharacterId", out characterId);

            string characterCreationId = (string)characterId;

            AddData("characterCreationId", characterCreationId);

            OnFinished(true, m_data);
        }

        private void OnCharacterCreationError(PlayFabError error)
        {
            OnFinished(false, m_data);
        }


    }
}
