/*
 * Sends a character's strong money change to a cloud script for validation and stores the
 * validated amount for the caller. The manager builds an UpdateCharacterStrongMoneyRequest and
 * passes it under C_STRONG_MONEY_UPDATES_PARAMS_ID. Run forwards its fields plus a hash string to
 * the script, and the completion handler finishes the task with the script's "updated" flag.
 */
using System;
using System.Text;
using UnityCustom.BackendServices.PlayfabServices;
using UnityCustom.Framework.ChainableTasks;
using UnityCustom.Saves;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using LanvaNix.DatabaseManagement;
using LanvaNix.ResourcesManagement.Characters;
using LanvaNix.Saves;
using UnityCustom;

namespace LanvaNix.BackendServices.PlayfabServices
{
    /// <summary>
    /// A plain data carrier whose fields are all set by
    /// SportsPlayfabManager.UpdateCharacterStrongMoney before the task runs.
    /// </summary>
    public class UpdateCharacterStrongMoneyRequest
    {
        public string playfabId;
        public string characterId;
        public string teamGroupId;
        public int lastValidatedStrongMoney;
        public int newStrongMoney;

        public UpdateCharacterStrongMoneyRequest()
        {
        }
        /// <summary>
        /// Builds a string from the leading part of playfabId, the reversed tail of characterId,
        /// the last two characters of teamGroupId, and a number computed from the two amounts.
        /// playfabId needs a hex digit at index 3 and at least half that digit's value in
        /// characters. A characterId of 6 or fewer characters adds nothing, and teamGroupId needs
        /// at least 2 characters.
        /// </summary>
        public string GetHash()
        {
            StringBuilder hashSB = StringBuilderPool.GetStringBuilder();
            int offset = 3;
            // For example, a hex digit 'A' (10) at index 3 gives 5, so the first five characters
            // of playfabId are appended.
            int playfabIdSubLength = int.Parse(playfabId.Substring(offset, 1), System.Globalization.NumberStyles.HexNumber) / 2;
            for (int i = 0; i < playfabIdSubLength; i++)
            {
                hashSB.Append(playfabId[i]);
            }
            int digitsOffset = 5;
            int length = characterId.Length;
            // For a 10-character characterId, this appends the characters at indices 9, 8, 7 and
            // 6, in that order.
            for (int i = length - 1; i > digitsOffset; i--)
            {
                hashSB.Append(characterId[i]);
            }
            hashSB.Append(teamGroupId.Substring(teamGroupId.Length - 2, 2));
            // For example, new 50 and last 47 give (150 - 47) * (7 + 1) = 824. With large amounts
            // the product exceeds int and wraps in the default unchecked context.
            int finalValue = (newStrongMoney * 3 - lastValidatedStrongMoney) * (lastValidatedStrongMoney % 10 + 1);
            hashSB.Append(finalValue);

            string result = hashSB.ToString();
            // The builder goes back to the pool only after its text has been taken.
            StringBuilderPool.ReleaseStringBuilder(hashSB);
            return result;
        }
    }

    public class UpdateCharacterStrongMoneyTask : IChainableTask
    {
        public UpdateCharacterStrongMoneyTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager) : base(childrenTasks, parentManager)
        {
        }

        protected override void Run()
        {
            SportsPlayfabSettings settings = GetParameterFromDictionnary("settings") as SportsPlayfabSettings;
            UpdateCharacterStrongMoneyRequest infos = (UpdateCharacterStrongMoneyRequest)GetParameterFromDictionnary(SportsPlayfabManager.C_STRONG_MONEY_UPDATES_PARAMS_ID);
            
            // The script receives these parameter names, including lastValidatedMoney, which
            // differs from the field name.
            ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest()
            {
                FunctionName = settings.CharacterUpdateStrongMoneyFunctionName,
                FunctionParameter = new
                {
                    characterId =infos.characterId,
                    teamGroupId = infos.teamGroupId,
                    lastValidatedMoney = infos.lastValidatedStrongMoney,
                    newStrongMoney = infos.newStrongMoney,
                    hash = infos.GetHash()
                },
                GeneratePlayStreamEvent = true
            };
            PlayFabClientAPI.ExecuteCloudScript(request, OnCharacterMoneyUpdateCompleted, OnCharacterMoneyUpdateError);
        }

        /// <summary>
        /// When "updated" is true, validatedMoney is unboxed as a ulong and narrowed with
        /// Convert.ToInt32, which throws OverflowException above int.MaxValue. The manager reads
        /// the value back through GetCharacterIdFromCreationResult. When "updated" is false, the
        /// task finishes with false and no value is added.
        /// </summary>
        private void OnCharacterMoneyUpdateCompleted(ExecuteCloudScriptResult result)
        {
            if(result.Error != null || result.FunctionResult == null)
            {
                OnFinished(false, m_data);
                return;
            }
            JsonObject resultObject = (JsonObject)result.FunctionResult;

            object updated;
            resultObject.TryGetValue("updated", out updated);
            bool updatedBool = (bool)updated;
            
            if (updatedBool)
            {
                object decodedText;
                resultObject.TryGetValue("validatedMoney", out decodedText);
                ulong value = (ulong)decodedText;
                AddData(SportsPlayfabManager.C_VALIDATED_STRONG_MONEY_ID, Convert.ToInt32(value));
            }
            OnFinished(updatedBool, m_data);
        }
        /// <summary>
        /// A failed call finishes the task with false and adds nothing to the data.
        /// </summary>
        private void OnCharacterMoneyUpdateError(PlayFabError error)
        {
           OnFinished(false, m_data);
        }
    }
}
