/*
 * Asks a cloud script for each team's fan points and member count, writes them into the team
 * leaderboard container held by the SportsPlayfabManager singleton, and ranks the player's
 * selected team. Run reads the settings and team names from the task parameters and starts the
 * request. The success callback parses and stores the rows, while both failure paths reset the
 * container's request time and finish the task with false.
 */
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using LanvaNix.ResourcesManagement.Characters;
using LanvaNix.DatabaseManagement;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.Saves;
using UnityCustom.Framework.ChainableTasks;
using UnityCustom.BackendServices.PlayfabServices;
using UnityCustom.Saves;

namespace LanvaNix.BackendServices.PlayfabServices
{
    public class PlayfabGetTeamLeaderboardCloudTask : IChainableTask
    {
        public PlayfabGetTeamLeaderboardCloudTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager) : base(childrenTasks, parentManager)
        {
        }

        protected override void Run()
        {
            SportsPlayfabSettings settings = GetParameterFromDictionnary("settings") as SportsPlayfabSettings;
            // Team names come from the parameter dictionary that
            // SportsPlayfabManager.GetTeamLeaderboards fills under C_TEAM_NAMES_ID.
            string[] teamNames = (string[])GetParameterFromDictionnary(SportsPlayfabManager.C_TEAM_NAMES_ID);

            ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest()
            {
                FunctionName = settings.TeamsLeaderboardFunctionName,
                FunctionParameter = new
                {
                    teamNames = teamNames
                },
                GeneratePlayStreamEvent = true
            };
            // The call returns at once, and OnFinished is reached only from one of the two
            // callbacks below.
            PlayFabClientAPI.ExecuteCloudScript(request, OnTeamLeaderboardFetched, OnTeamLeaderboardError);
        }

        private void OnTeamLeaderboardFetched(ExecuteCloudScriptResult result)
        {
            SportsPlayfabManager manager = Singleton<PlayfabManager>.Instance as SportsPlayfabManager;
            TeamsSocialLeaderboardDataContainer teamsLeaderboardDataContainer = manager.TeamsLeaderboardDataContainer;
            // A script-side error arrives here as a completed call that carries an Error, so it is
            // handled the same way as a failed call.
            if (result.Error != null || result.FunctionResult == null)
            {
                teamsLeaderboardDataContainer.OnDataNotUpdated();
                OnFinished(false, m_data);
                return;
            }

            // Entry i is written to TeamsData[i], so the script must return one entry per team, in
            // the same order as the container's team ids.
            List<object> sharedGroupsData = (List<object>)result.FunctionResult;
            int teamsCnt = sharedGroupsData.Count;
            for (int i = 0; i < teamsCnt; i++)
            {
                PlayFab.Json.JsonObject entryObj = (PlayFab.Json.JsonObject)sharedGroupsData[i];
                PlayFab.Json.JsonObject data = (PlayFab.Json.JsonObject)entryObj["Data"];

                int fanPoints = 0;
                object fanPointsObj = null;
                // Each value is read from the key's "Value" field as a string and parsed with
                // int.Parse. A missing key leaves the count at 0; for example, no "MembersCnt"
                // gives Init(fanPoints, 0).
                if (data.TryGetValue("FanPoints", out fanPointsObj))
                {
                    PlayFab.Json.JsonObject entryFanpointsObj = (PlayFab.Json.JsonObject)fanPointsObj;
                    fanPoints = int.Parse((string)entryFanpointsObj["Value"]);
                }

                int membersCnt = 0;
                object membersCntObj = null;
                if (data.TryGetValue("MembersCnt", out membersCntObj))
                {
                    PlayFab.Json.JsonObject entryCntObj = (PlayFab.Json.JsonObject)membersCntObj;
                    membersCnt = int.Parse((string)entryCntObj["Value"]);
                }

                teamsLeaderboardDataContainer.TeamsData[i].Init(fanPoints, membersCnt);
            }

            // The selected team's PlayfabCharacterType is the id looked up in the sorted array, so
            // it must match a team id for a rank to be set; otherwise LastSelectedTeamPosition
            // becomes -1.
            TeamConfig teamConfig = Singleton<GlobalManager>.Instance.TeamDatabaseManager.GetTeamConfig((Singleton<IGameSavesManager>.Instance as GameSavesManager).GetSelectedTeamId());
            teamsLeaderboardDataContainer.OnDataUpdated(teamConfig.PlayfabCharacterType);
            OnFinished(true, m_data);
        }
        /// <summary>
        /// Resetting the request time lets the next GetTeamLeaderboards call try again without
        /// waiting for the validity window.
        /// </summary>
        private void OnTeamLeaderboardError(PlayFabError error)
        {
            SportsPlayfabManager manager = Singleton<PlayfabManager>.Instance as SportsPlayfabManager;
            TeamsSocialLeaderboardDataContainer teamsLeaderboardDataContainer = manager.TeamsLeaderboardDataContainer;
            teamsLeaderboardDataContainer.OnDataNotUpdated();
            OnFinished(false, m_data);
        }
    }
}
