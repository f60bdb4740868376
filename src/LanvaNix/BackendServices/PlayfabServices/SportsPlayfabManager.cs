/*
 * Extends the base PlayFab manager with sports-specific cloud tasks: updating a character's strong
 * money, fetching team and character leaderboards, and checking for deleted characters. The
 * request methods build a parameter dictionary from the settings, the save data and their
 * arguments, then hand a prebuilt task to the shared task manager along with the caller's
 * callback. Leaderboard results are cached in lazily created containers. Each leaderboard request
 * consults MustUpdateData first and, when the cache is still fresh, answers at once. Registered
 * listeners are told the player's position and the member count after a successful refresh or a
 * cache hit.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using LanvaNix.ResourcesManagement.Characters;
using LanvaNix.DatabaseManagement;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.Saves;
using UnityEngine;
using UnityCustom.Saves;
using UnityCustom.BackendServices.PlayfabServices;
using UnityCustom.Framework.ChainableTasks;

namespace LanvaNix.BackendServices.PlayfabServices
{
    public class SportsPlayfabManager : PlayfabManager
    {
        /// <summary>
        /// These keys are shared with the tasks: each constant names an entry in the parameter
        /// dictionary or in the data a task returns, so a task must read a key through the same
        /// constant the manager writes it with.
        /// </summary>
        public const string C_STRONG_MONEY_UPDATES_PARAMS_ID = "strongMoneyUpdateParams";
        public const string C_VALIDATED_STRONG_MONEY_ID = "validatedMoney";
        public const string C_TEAM_NAMES_ID = "teamNames";

        public const string C_LEADERBOARD_CHARACTER_ID = "leaderboardCharacterId";
        public const string C_LEADERBOARD_CHARACTER_TYPE_ID = "leaderboardCharacterType";

        public const string C_CHARACTERS_IDS_LIST = "charactersIds";


        /// <summary>
        /// Each task instance is created once in CreateTasks and reused for every request of its
        /// kind.
        /// </summary>
        private UpdateCharacterStrongMoneyTask m_updateCharacterStrongMoneyTask;
        private PlayfabGetTeamLeaderboardCloudTask m_getTeamLeaderboardTask;
        private PlayfabGetCharacterLeaderboardCloudTask m_getCharacterLeaderboardTask;
        private PlayfabCheckDeletedCharactersTask m_checkDeletedCharactersTask;
        
        /// <summary>
        /// These caches are not serialized; the lazy getters below rebuild them on first access.
        /// </summary>
        [NonSerialized]
        private TeamsSocialLeaderboardDataContainer m_teamsLeaderboardDataContainer;
        [NonSerialized]
        private CharacterSocialLeaderboardDataContainer m_globalCharacterLeaderboardData;
        [NonSerialized]
        private Dictionary<string, CharacterSocialLeaderboardDataContainer> m_characterLeaderboardDataByTeams;

        /// <summary>
        /// Validity times are in seconds. The team value is compared against TotalSeconds since the
        /// last request or update in TeamsSocialLeaderboardDataContainer.MustUpdateData.
        /// </summary>
        [Header("Leaderboards")]
        [SerializeField]
        private int m_teamLeaderboardValidityTime = 60;
        [SerializeField]
        private int m_characterLeaderboardRequestValidityTime = 60;
        [SerializeField]
        private int m_characterLeaderboardValidityTime = 1000;

        /// <summary>
        /// base.CreateTasks runs before the inherited m_createCharacterTask and m_loginTask are
        /// passed as child tasks here. The three character-related tasks take the
        /// character-creation task, while the deleted-characters check takes the login task.
        /// </summary>
        protected override void CreateTasks()
        {
            base.CreateTasks();
            m_updateCharacterStrongMoneyTask = new UpdateCharacterStrongMoneyTask(new IChainableTask[] { m_createCharacterTask }, m_tasksManager);
            m_getTeamLeaderboardTask = new PlayfabGetTeamLeaderboardCloudTask(new IChainableTask[] { m_createCharacterTask }, m_tasksManager);
            m_getCharacterLeaderboardTask = new PlayfabGetCharacterLeaderboardCloudTask(new IChainableTask[] { m_createCharacterTask }, m_tasksManager);
            m_checkDeletedCharactersTask = new PlayfabCheckDeletedCharactersTask(new IChainableTask[] { m_loginTask }, m_tasksManager);
        }

        /// <summary>
        /// Sends the new amount for validation only when it differs from the last validated amount
        /// and a PlayFab id exists; neither early return calls the callback. Account creation is
        /// turned off here, and the request object also feeds the hash built by
        /// UpdateCharacterStrongMoneyRequest.GetHash.
        /// </summary>
        public void UpdateCharacterStrongMoney(string characterId, string teamGroupId, int lastValidatedStrongMoney, int newStrongMoney, Action<bool ,object> callback)
        {
            if (newStrongMoney == lastValidatedStrongMoney)
            {
                return;
            }
            if(string.IsNullOrEmpty(PlayfabId))
            {
                return;
            }
            Dictionary<string, object> paramsDict = new Dictionary<string, object>();
            paramsDict.Add(PlayfabManager.C_NETWORK_SETTINGS_ID, m_settings);
            paramsDict.Add(PlayfabManager.C_LOGIN_CREATE_ACCOUNT_ID, false);

            GameSavesManager gameSavesManager = (Singleton<IGameSavesManager>.Instance as GameSavesManager);
            paramsDict.Add(PlayfabManager.C_CHARACTER_NAME_ID, gameSavesManager.GetcurrentPlayfabUsername());
            paramsDict.Add(PlayfabManager.C_CHARACTER_TYPE_ID, gameSavesManager.GetCurrentPlayfabCharacterType());

            UpdateCharacterStrongMoneyRequest infos = new UpdateCharacterStrongMoneyRequest();
            infos.playfabId = PlayfabId;
            infos.characterId = characterId;
            infos.teamGroupId = teamGroupId;
            infos.lastValidatedStrongMoney = lastValidatedStrongMoney;
            infos.newStrongMoney = newStrongMoney;
            paramsDict.Add(C_STRONG_MONEY_UPDATES_PARAMS_ID, infos);
            
            m_tasksManager.TryLaunchTask(m_updateCharacterStrongMoneyTask, paramsDict, callback);
        }
        /// <summary>
        /// Reads back the validated strong money that UpdateCharacterStrongMoneyTask stores under
        /// C_VALIDATED_STRONG_MONEY_ID and unboxes it as an int, which matches the Convert.ToInt32
        /// used there.
        /// </summary>
        public static int GetCharacterIdFromCreationResult(object data)
        {
            int value = (int)IChainableTask.GetResultInData(data, C_VALIDATED_STRONG_MONEY_ID);
            return value;
        }

        /// <summary>
        /// Returns true only when a request was launched. While the cache is fresh, the caller's
        /// callback gets (true, null) and listeners are notified from the cached data. Otherwise
        /// account creation is requested when no user exists yet.
        /// </summary>
        public bool GetTeamLeaderboards(string[] teamIds, Action<bool, object> callback)
        {
            if (!TeamsLeaderboardDataContainer.MustUpdateData(m_teamLeaderboardValidityTime))
            {
                if (callback != null)
                {
                    callback(true, null);
                }
                OnTeamLearderboardUpdated(true, null);
                return false;
            }
            Dictionary<string, object> paramsDict = new Dictionary<string, object>();
            paramsDict.Add(PlayfabManager.C_NETWORK_SETTINGS_ID, m_settings);
            paramsDict.Add(PlayfabManager.C_LOGIN_CREATE_ACCOUNT_ID, !IsUserCreated());
            paramsDict.Add(C_TEAM_NAMES_ID, teamIds);
            GameSavesManager gameSavesManager = (Singleton<IGameSavesManager>.Instance as GameSavesManager);
            paramsDict.Add(PlayfabManager.C_CHARACTER_NAME_ID, gameSavesManager.GetcurrentPlayfabUsername());
            paramsDict.Add(PlayfabManager.C_CHARACTER_TYPE_ID, gameSavesManager.GetCurrentPlayfabCharacterType());

            // Adding the handler after the caller's delegate makes it run second on completion.
            // With a null callback, the combined delegate is just the handler.
            callback += OnTeamLearderboardUpdated;

            m_tasksManager.TryLaunchTask(m_getTeamLeaderboardTask, paramsDict, callback);
            return true;
        }
        /// <summary>
        /// The position is 1-based within the sorted teams, or -1 when the selected team was not
        /// found. The total is -1 before any successful update.
        /// </summary>
        private void OnTeamLearderboardUpdated(bool success, object data)
        {
            if(success)
            {
                if (m_onTeamLeaderboardUpdatedEvent != null)
                {
                    int pos = m_teamsLeaderboardDataContainer.LastSelectedTeamPosition;
                    m_onTeamLeaderboardUpdatedEvent(pos, m_teamsLeaderboardDataContainer.GetTotalMembersCnt());
                }
            }
        }
        private event Action<int, int> m_onTeamLeaderboardUpdatedEvent;
        public void RegisterOnTeamLeaderboardUpdatedListener(Action<int, int> callback)
        {
            m_onTeamLeaderboardUpdatedEvent += callback;
        }
        public void UnregisterOnTeamLeaderboardUpdatedListener(Action<int, int> callback)
        {
            m_onTeamLeaderboardUpdatedEvent -= callback;
        }

        /// <summary>
        /// The cache is chosen by characterType, and an empty type means the global cache. Unlike
        /// the team request, C_CHARACTER_TYPE_ID here carries the selected team's
        /// PlayfabTeamGroupId, while the requested type goes under C_LEADERBOARD_CHARACTER_TYPE_ID.
        /// </summary>
        public bool GetCharactersLeaderboards(string characterId, string characterType, Action<bool, object> callback)
        {
            if(!GetCharactersLeaderboardData(characterType).MustUpdateData(m_characterLeaderboardValidityTime, m_characterLeaderboardRequestValidityTime))
            {
                if (callback != null)
                {
                    callback(true, null);
                }
                // The string argument binds to the string overload, which already knows the type
                // and does not need to read task data.
                OnCharacterLearderboardUpdated(true, characterType);
                return false;
            }
            Dictionary<string, object> paramsDict = new Dictionary<string, object>();
            paramsDict.Add(PlayfabManager.C_NETWORK_SETTINGS_ID, m_settings);
            paramsDict.Add(PlayfabManager.C_LOGIN_CREATE_ACCOUNT_ID, !IsUserCreated());
            paramsDict.Add(C_LEADERBOARD_CHARACTER_ID, characterId);
            paramsDict.Add(C_LEADERBOARD_CHARACTER_TYPE_ID, characterType);
            GameSavesManager gameSavesManager = (Singleton<IGameSavesManager>.Instance as GameSavesManager);
            paramsDict.Add(PlayfabManager.C_CHARACTER_NAME_ID, gameSavesManager.GetcurrentPlayfabUsername());

            TeamConfig teamConfig = Singleton<GlobalManager>.Instance.TeamDatabaseManager.GetTeamConfig(gameSavesManager.GetSelectedTeamId());
            paramsDict.Add(PlayfabManager.C_CHARACTER_TYPE_ID, teamConfig.PlayfabTeamGroupId);
            
            // Converting the method group to Action<bool, object> picks the (bool, object)
            // overload, which reads the type back from the task's result data.
            callback += OnCharacterLearderboardUpdated;
            m_tasksManager.TryLaunchTask(m_getCharacterLeaderboardTask, paramsDict, callback);
            return true;
        }
        private void OnCharacterLearderboardUpdated(bool success, object data)
        {
            if (success)
            {
                if (m_onCharactersLeaderboardUpdatedEvent != null)
                {
                    // Relies on the task data holding C_LEADERBOARD_CHARACTER_TYPE_ID, which
                    // GetCharactersLeaderboards put in the parameters.
                    string characterType = (string)IChainableTask.GetResultInData(data, C_LEADERBOARD_CHARACTER_TYPE_ID);
                    int pos = GetCharactersLeaderboardData(characterType).LastCharacterPosition;
                    // The member count comes from the team container: one team's count for a known
                    // type, the total for an empty type, and -1 for an unknown type.
                    int characterMembersCnt = TeamsLeaderboardDataContainer.GetMembersCnt(characterType);
                    m_onCharactersLeaderboardUpdatedEvent(characterType, pos, characterMembersCnt);
                }
            }
        }
        private void OnCharacterLearderboardUpdated(bool success, string characterType)
        {
            if (success)
            {
                if (m_onCharactersLeaderboardUpdatedEvent != null)
                {
                    int pos = GetCharactersLeaderboardData(characterType).LastCharacterPosition;
                    int characterMembersCnt = TeamsLeaderboardDataContainer.GetMembersCnt(characterType);
                    m_onCharactersLeaderboardUpdatedEvent(characterType, pos, characterMembersCnt);
                }
            }
        }

        private event Action<string, int, int> m_onCharactersLeaderboardUpdatedEvent;
        public void RegisterOnCharactersLeaderboardUpdatedListener(Action<string, int, int> callback)
        {
            m_onCharactersLeaderboardUpdatedEvent += callback;
        }
        public void UnregisterOnCharactersLeaderboardUpdatedListener(Action<string, int, int> callback)
        {
            m_onCharactersLeaderboardUpdatedEvent -= callback;
        }


        /// <summary>
        /// When the task is already running, the callback is invoked at once with false and without
        /// a null check, so callers must pass one.
        /// </summary>
        public void CheckDeletedCharacters(List<string> currentCharactersIds, Action<bool, object> callback)
        {
            if (!m_checkDeletedCharactersTask.IsFree)
            {
                callback(false, null);
                return;
            }

            Dictionary<string, object> paramsDict = new Dictionary<string, object>();
            paramsDict.Add(PlayfabManager.C_NETWORK_SETTINGS_ID, m_settings);
            paramsDict.Add(PlayfabManager.C_LOGIN_CREATE_ACCOUNT_ID, !IsUserCreated());
            
            paramsDict.Add(C_CHARACTERS_IDS_LIST, currentCharactersIds);

            m_tasksManager.TryLaunchTask(m_checkDeletedCharactersTask, paramsDict, callback);
        }

        /// <summary>
        /// Both checks read the loaded save through the save manager. IsUserCreated decides the
        /// create-account flag sent with the leaderboard and deletion requests.
        /// </summary>
        public override bool IsCharacterCreated()
        {
            GameSavesManager gameSavesManager = (Singleton<IGameSavesManager>.Instance as GameSavesManager);
            return gameSavesManager.LastLoadedGame.IsLinkedToPlayfabCharacter(); 
        }
        public override bool IsUserCreated()
        {
            GameSavesManager gameSavesManager = (Singleton<IGameSavesManager>.Instance as GameSavesManager);
            return gameSavesManager.IsPlayfabUserCreated(); 
        }

        //===Leaderboard
        public TeamsSocialLeaderboardDataContainer TeamsLeaderboardDataContainer
        {
            // Built on first access with one entry per team id from the team database, in that
            // order, which is the order the team leaderboard task fills by index.
            get
            {
                if (m_teamsLeaderboardDataContainer == null)
                {
                    TeamsDatabaseManager teamsManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
                    m_teamsLeaderboardDataContainer = new TeamsSocialLeaderboardDataContainer(teamsManager.PlayfabTeamsIds);
                }
                return m_teamsLeaderboardDataContainer;
            }
        }
        public CharacterSocialLeaderboardDataContainer GlobalCharacterLeaderboardData
        {
            get
            {
                if (m_globalCharacterLeaderboardData == null)
                {
                    m_globalCharacterLeaderboardData = new CharacterSocialLeaderboardDataContainer(); 
                }
                return m_globalCharacterLeaderboardData;
            }
        }

        /// <summary>
        /// A null or empty characterType selects the global container. Any other value gets its own
        /// container, created on first request and kept in the dictionary.
        /// </summary>
        public CharacterSocialLeaderboardDataContainer GetCharactersLeaderboardData(string characterType)
        {
            if (string.IsNullOrEmpty(characterType))
            {
                return GlobalCharacterLeaderboardData;
            }
            return GetCharacterByTeamLeaderboard(characterType);
        }
        private CharacterSocialLeaderboardDataContainer GetCharacterByTeamLeaderboard(string characterType)
        {
            if (m_characterLeaderboardDataByTeams == null)
            {
                m_characterLeaderboardDataByTeams = new Dictionary<string, CharacterSocialLeaderboardDataContainer>();
            }
            if (!m_characterLeaderboardDataByTeams.ContainsKey(characterType))
            {
                m_characterLeaderboardDataByTeams.Add(characterType, new CharacterSocialLeaderboardDataContainer());
            }
            return m_characterLeaderboardDataByTeams[characterType];
        }
    }
}
