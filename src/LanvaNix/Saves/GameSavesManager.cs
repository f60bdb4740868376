/*
 * Central save access point for the game. Serialized arrays of meta save objects, each entry
 * picked by a configured index, hand out the save objects for user data, saved games, money,
 * teams, characters, stats, matches, series and the ongoing match. After InitMetaObjects binds
 * every meta object to this manager, LoadSavedGame (or TryCreateSavedGame) sets m_lastLoadedGame,
 * and the per-game getters then key their lookups on that game's SavedGameId. Money changes go
 * either to the persistent money save or, while an ongoing match is being played, to that match's
 * spent tally; strong money is pushed to the PlayFab character and to the leaderboards. PlayFab
 * login arrives through an event subscribed while the object is enabled, and character creation,
 * money validation and deleted-character checks report back through completion callbacks.
 */
#pragma warning disable CS0618 // Ignore obsolete warnings

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityCustom.BackendServices.PlayfabServices;
using UnityCustom.MetaGame.GameStatistics;
using UnityCustom.Saves;
using UnityCustom.Saves.SocialSaves;
using UnityCustom.Social.SocialNetworks;
using LanvaNix.CustomAnalytics;
using LanvaNix.GameConfiguration;
using LanvaNix.GameConfiguration.GameSeriesConfiguration;
using LanvaNix.GameManagement;
using LanvaNix.GameManagement.GameModes;
using LanvaNix.MetaGame.GameStatistics;
using LanvaNix.Saves.MatchSaves;
using LanvaNix.Saves.OngoingMatch;
using LanvaNix.Saves.SaveHelpers;
using LanvaNix.Saves.TeamSaves;
using LanvaNix.Saves.TeamSaves.CharacterStatsSaves;
using LanvaNix.Gameplay.Stats;
using LanvaNix.DatabaseManagement;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.BackendServices.PlayfabServices;

namespace LanvaNix.Saves
{
    /// <summary>
    /// Derives from IGameSavesManager, which supplies m_metaSaveObjects and the members overridden
    /// here. The arrays declared below add the game-specific save groups.
    /// </summary>
    public class GameSavesManager : IGameSavesManager
    {
        /// <summary>
        /// Index into m_savedGamesMetaSaveObjects for the saved game meta object. The getter casts
        /// with as, so an index that points at another type yields null.
        /// </summary>
        [SerializeField]
        private int m_savedGameMetaSaveObjectIdx = 1;
        /// <summary>
        /// Holds the user data and saved game meta objects, addressed by
        /// m_userDataMetaSaveObjectIdx and m_savedGameMetaSaveObjectIdx.
        /// </summary>
        [SerializeField]
        [Header("User Data/Saved games meta save objects")]
        protected IMetaSaveObject[] m_savedGamesMetaSaveObjects;
        /// <summary>
        /// Although it is declared among the user data fields, this index selects from
        /// m_teamsMetaSaveObjects, not from the saved games array.
        /// </summary>
        [SerializeField]
        private int m_playingCharactersMetaSaveObjectIdx = 1;
        /// <summary>
        /// Index into m_savedGamesMetaSaveObjects for the user data meta object.
        /// FormerlySerializedAs keeps values that were serialized under the older field name.
        /// </summary>
        [SerializeField]
        [FormerlySerializedAs("m_savedGamesContainerMetaSaveObjectIdx")]
        private int m_userDataMetaSaveObjectIdx;

        /// <summary>
        /// Index into the base class array m_metaSaveObjects, not into any array declared in this
        /// class.
        /// </summary>
        [SerializeField]
        [Header("Sports meta save object idx")]
        private int m_moneyMetaSaveObjectIdx;

        /// <summary>
        /// Shared by the team, playing character, field player stats and goalkeeper stats meta
        /// objects, each chosen by its own index.
        /// </summary>
        [Header("Teams saves")]
        [SerializeField]
        protected IMetaSaveObject[] m_teamsMetaSaveObjects;
        [SerializeField]
        private int m_fieldPlayerStatsIdx = 2;
        [SerializeField]
        private int m_goalKeeperStatsIdx = 3;
        [SerializeField]
        private int m_teamMetaSaveObjectIdx;

        /// <summary>
        /// Holds the match history, match series, match data and match summary meta objects, each
        /// chosen by one of the indexes below.
        /// </summary>
        [Header("Matches meta save objects")]
        [SerializeField]
        protected IMetaSaveObject[] m_matchesMetaSaveObjects;
        [SerializeField]
        private int m_matchHistoryMetaSaveObjectIdx;
        [SerializeField]
        private int m_matchSeriesMetaSaveObjectIdx;
        [SerializeField]
        private int m_matchDataMetaSaveObjectIdx;
        [SerializeField]
        private int m_matchSummaryMetaSaveObjectIdx;

        /// <summary>
        /// Holds the ongoing match, ongoing match team and ongoing match player meta objects.
        /// </summary>
        [Header("Ongoing match meta save objects")]
        [SerializeField]
        protected IMetaSaveObject[] m_ongoingMatchMetaSaveObjects;
        [SerializeField]
        private int m_ongoingMatchMetaSaveObjectIdx;
        [SerializeField]
        private int m_ongoingMatchTeamMetaSaveObjectIdx;
        [SerializeField]
        private int m_ongoingMatchPlayerMetaSaveObjectIdx;

        //data
        [NonSerialized]
        private UserData m_localPlayer;
        /// <summary>
        /// Null until LoadSavedGame runs. WasGameLoaded tests it, while the getters that read
        /// SavedGameId, SelectedTeamId or the PlayFab fields dereference it directly.
        /// </summary>
        [NonSerialized]
        private SavedGameSaveObject m_lastLoadedGame;
        /// <summary>
        /// Created on first access through the OngoingSaveMatchManager property, not at
        /// construction.
        /// </summary>
        [NonSerialized]
        private OngoingMatchSaveManager m_ongoingSaveMatchManager;
        /// <summary>
        /// Scratch list reused by CheckPlayfabDeletedCharacters, so each check clears it instead of
        /// allocating a new list.
        /// </summary>
        [NonSerialized]
        private List<string> m_currentPlayfabsCharactersIds;

        /// <summary>
        /// Subscribes to PlayFab login so that logging in while this object is enabled updates the
        /// user data link. OnDisable removes the same handler from the singleton's event.
        /// </summary>
        private void OnEnable()
        {
            PlayfabManager playfabManagerInstance = PlayfabManager.Instance;
            playfabManagerInstance.OnPlayfabUserLogged += OnPlayfabUserLogged;
        }

        private void OnDisable()
        {
            PlayfabManager playfabManagerInstance = PlayfabManager.Instance;
            playfabManagerInstance.OnPlayfabUserLogged -= OnPlayfabUserLogged;
        }

        /// <summary>
        /// The base meta objects are initialized first. Each group here is then walked from its
        /// last index to its first, and every Init receives this manager.
        /// </summary>
        public override void InitMetaObjects()
        {
            base.InitMetaObjects();

            // team
            for (int i = m_teamsMetaSaveObjects.Length - 1; i > -1; --i)
            {
                m_teamsMetaSaveObjects[i].Init(this);
            }

            //game
            for (int i = m_savedGamesMetaSaveObjects.Length - 1; i > -1; --i)
            {
                m_savedGamesMetaSaveObjects[i].Init(this);
            }

            // matches
            for (int i = m_matchesMetaSaveObjects.Length - 1; i > -1; --i)
            {
                m_matchesMetaSaveObjects[i].Init(this);
            }

            //ongoing matches
            for (int i = m_ongoingMatchMetaSaveObjects.Length - 1; i > -1; --i)
            {
                m_ongoingMatchMetaSaveObjects[i].Init(this);
            }
        }

        /// <summary>
        /// Returning to the menu counts as quitting any match, so the ongoing match manager is told
        /// each time the menu scene loads. The property creates that manager first if it does not
        /// exist yet.
        /// </summary>
        public override void OnMenuSceneLoaded()
        {
            // quit match
            OngoingSaveMatchManager.OnMatchQuit();
        }

        #region LocalPlayer
        /// <summary>
        /// Created lazily on the first call and the same instance is returned afterwards.
        /// </summary>
        public UserData GetLocalPlayer()
        {
            if (m_localPlayer == null)
            {
                m_localPlayer = new UserData("loc", true);
            }
            return m_localPlayer;
        }

        /// <summary>
        /// Reads from the saved games array at the user data index. The as cast gives null on a
        /// type mismatch.
        /// </summary>
        private UserDataMetaSaveObject GetUserDataMetaSaveObject() { return m_savedGamesMetaSaveObjects[m_userDataMetaSaveObjectIdx] as UserDataMetaSaveObject; }

        public UserDataSaveObject GetUserDataSaveObject() { return GetUserDataMetaSaveObject().FetchSaveObjectInstance(); }

        /// <summary>
        /// True when the user data lists at least one saved game id; an empty list means there are
        /// no saves.
        /// </summary>
        public bool HasFoundGameSaves()
        {
            return GetUserDataSaveObject().SavedGamesIds.Count != 0;
        }
        #endregion

        #region SavedGames
        /// <summary>
        /// Builds a unique id, initializes that game's save object, registers the id in user data,
        /// loads the game with onCreation set, then starts PlayFab character creation.
        /// </summary>
        public bool TryCreateSavedGame(string username, int teamId)
        {
            // generate game ID

            string gameId = GenerateSavedGameId(teamId);

            UserDataSaveObject userDataSaveObject = GetUserDataSaveObject();

            // Regenerates the id until it matches none of the ids already in user data. Each
            // attempt draws a fresh random suffix.
            while (userDataSaveObject.ContainsGameWithId(gameId))
            {
                gameId = GenerateSavedGameId(teamId);
            }

            // create game data
            SavedGameSaveObject savedGameSaveObject = GetSavedGameSaveObject(gameId);
            // The save object fetched for the new id is initialized with the name and team before
            // its id is registered and the game is loaded.
            savedGameSaveObject.InitSavedGame(username, teamId);

            // add an id in the save id list
            userDataSaveObject.AddSavedGameId(gameId);

            //load created save
            this.LoadSavedGame(gameId, true);

            // Runs after the load, so m_lastLoadedGame already points at the new game when
            // character creation reads it.
            OnGameCreated();

            // Returns true whenever it completes; no path returns false.
            return true;
        }

        /// <summary>
        /// Produces "&lt;seconds&gt;-&lt;teamId&gt;-&lt;random&gt;": whole seconds elapsed since a
        /// fixed UTC reference instant (Convert.ToInt32 rounds the fraction to the nearest
        /// integer), the team id, and a random integer from 0 to 9999999, because Range with int
        /// bounds excludes its upper bound. For example, 712345678 seconds, team 4 and a draw of
        /// 5021 give "712345678-4-5021".
        /// </summary>
        private string GenerateSavedGameId(int teamId)
        {
            DateTime epochStart = new System.DateTime(2000, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
            var timestamp = (DateTime.UtcNow - epochStart).TotalSeconds;

            return Convert.ToInt32(timestamp).ToString() + "-" + teamId + "-" + UnityEngine.Random.Range(0, 10000000);
        }

        /// <summary>
        /// Allows one saved game per team. It fetches each saved game and returns false as soon as
        /// one already uses teamId; with no saves it returns true.
        /// </summary>
        public bool CanCreateGame(int teamId)
        {
            UserDataSaveObject userDataSaveObject = GetUserDataSaveObject();
            for (int i = userDataSaveObject.SavedGamesIds.Count - 1; i > -1; --i)
            {
                SavedGameSaveObject savedGame = GetSavedGameSaveObject(userDataSaveObject.SavedGamesIds[i]);
                if (savedGame.SelectedTeamId == teamId)
                {
                    return false;
                }
            }
            return true;
        }

        private void OnGameCreated()
        {
            TryCreateCharacter();
        }

        /// <summary>
        /// For a new PlayFab account, the old link is cleared before the new user id is recorded.
        /// Every saved game then drops its character link, so TryCreateCharacter creates characters
        /// again under the new account. For an existing account, only the user id is recorded.
        /// </summary>
        private void OnPlayfabUserLogged(string playfabUserId, bool isNewAccount)
        {
            UserDataSaveObject userDataSaveObject = GetUserDataSaveObject();

            if (isNewAccount)
            {
                if (userDataSaveObject.WasLinkedToPlayfab())
                {
                }

                userDataSaveObject.UnlinkToPlayfab();
            }

            userDataSaveObject.OnUserLinkedToPlayfab(playfabUserId);

            if (isNewAccount)
            {
                UnlinkAllGamesCharacters();
            }
        }

        /// <summary>
        /// Only games that are still linked are changed. The ids are walked from last to first.
        /// </summary>
        private void UnlinkAllGamesCharacters()
        {
            UserDataSaveObject userDataSaveObject = GetUserDataSaveObject();
            for (int i = userDataSaveObject.SavedGamesIds.Count - 1; i > -1; --i)
            {
                SavedGameSaveObject curSavedGame = GetSavedGameSaveObject(userDataSaveObject.SavedGamesIds[i]);
                if (curSavedGame.IsLinkedToPlayfabCharacter())
                {
                    curSavedGame.UnlinkPlayfabCharacter();
                }
            }
        }

        public SavedGameMetaSaveObject GetSavedGameMetaSaveObject() { return m_savedGamesMetaSaveObjects[m_savedGameMetaSaveObjectIdx] as SavedGameMetaSaveObject; }

        public SavedGameSaveObject GetSavedGameSaveObject(string gameId) { return GetSavedGameMetaSaveObject().FetchSaveObjectInstance(gameId) as SavedGameSaveObject; }

        /// <summary>
        /// m_lastLoadedGame is set first because OnSavedGameLoaded and every per-game getter read
        /// it. The analytics game-loaded event is skipped when onCreation is true, which is what
        /// TryCreateSavedGame passes.
        /// </summary>
        public void LoadSavedGame(string gameId, bool onCreation = false)
        {
            m_lastLoadedGame = GetSavedGameSaveObject(gameId);
            if (!onCreation)
            {
                SportsAnalyticsManager.OnGameLoaded(m_lastLoadedGame.SelectedTeamId);
            }
            OnSavedGameLoaded();
        }

        /// <summary>
        /// The order is: initialize the ongoing match manager for this game, create the PlayFab
        /// character or sync its money, then notify the global manager.
        /// </summary>
        private void OnSavedGameLoaded()
        {
            OngoingSaveMatchManager.Init(this);
            TryCreateCharacter();

            GlobalManager.Instance.OnSavedGameLoaded();
        }

        public bool WasGameLoaded()
        {
            return m_lastLoadedGame != null;
        }

        /// <summary>
        /// Requires a loaded game. Returns the team chosen when that save was created.
        /// </summary>
        public int GetSelectedTeamId()
        {
            return m_lastLoadedGame.SelectedTeamId;
        }

        /// <summary>
        /// The saved game is fetched before deletion so its team id can still be reported. The
        /// PlayFab check runs after the deletion and builds its list from the user data's saved
        /// game ids.
        /// </summary>
        public void DeleteSavedGame(string savedGameId)
        {
            UserDataSaveObject userDataSaveObject = GetUserDataSaveObject();
            SavedGameSaveObject savedGame = GetSavedGameSaveObject(savedGameId);
            SportsAnalyticsManager.OnGameDeleted(savedGame.SelectedTeamId);
            userDataSaveObject.DeleteSavedGame(savedGameId);
            CheckPlayfabDeletedCharacters();
        }

        #endregion

        #region PlayfabCloud
        /// <summary>
        /// Needs a loaded game. An unlinked game asks PlayFab to create a character, using the
        /// save's user name and the team's character type, and the request finishes in
        /// OnCharacterCreated. A game that is already linked pushes its current strong money
        /// instead.
        /// </summary>
        private void TryCreateCharacter()
        {
            if (!m_lastLoadedGame.IsLinkedToPlayfabCharacter())
            {
                PlayfabManager.Instance.CreateCharacter(GetcurrentPlayfabUsername(), GetCurrentPlayfabCharacterType(), OnCharacterCreated);
            }
            else
            {
                UpdateCharacterMoney();
            }
        }

        /// <summary>
        /// The character type comes from the team config of the loaded game's selected team.
        /// </summary>
        public string GetCurrentPlayfabCharacterType()
        {
            TeamConfig curTeamConfig = GlobalManager.Instance.TeamDatabaseManager.GetTeamConfig(m_lastLoadedGame.SelectedTeamId);
            return curTeamConfig.PlayfabCharacterType;
        }

        public string GetcurrentPlayfabUsername()
        {
            return m_lastLoadedGame.UserName;
        }

        /// <summary>
        /// A failed request, or a result with no character id, leaves the game unlinked, so the
        /// next TryCreateCharacter asks again. On success the id is stored on the save, and the ids
        /// of all linked characters are then sent for the deleted-character check.
        /// </summary>
        private void OnCharacterCreated(bool success, System.Object data)
        {
            if(success)
            {
                string createdCharacterId = PlayfabManager.GetCharacterIdFromCreationResult(data);
                if(!string.IsNullOrEmpty(createdCharacterId))
                {
                    m_lastLoadedGame.OnPlayfabCharacterLinked(createdCharacterId);
                    CheckPlayfabDeletedCharacters();
                }
            }
        }

        /// <summary>
        /// Collects the PlayFab character id of every linked saved game into the reused scratch
        /// list, walking the ids from last to first. It passes that list to
        /// SportsPlayfabManager.CheckDeletedCharacters, with OnDeletedCharactersChecked as the
        /// completion callback.
        /// </summary>
        private void CheckPlayfabDeletedCharacters()
        {
            if (m_currentPlayfabsCharactersIds == null)
            {
                m_currentPlayfabsCharactersIds = new List<string>();
            }
            else
            {
                m_currentPlayfabsCharactersIds.Clear();
            }

            UserDataSaveObject userDataSaveObject = GetUserDataSaveObject();
            for (int i = userDataSaveObject.SavedGamesIds.Count - 1; i > -1; --i)
            {
                SavedGameSaveObject curSavedGame = GetSavedGameSaveObject(userDataSaveObject.SavedGamesIds[i]);
                if (curSavedGame.IsLinkedToPlayfabCharacter())
                {
                    m_currentPlayfabsCharactersIds.Add(curSavedGame.PlayfabCharacterId);
                }
            }

            SportsPlayfabManager playfabManager = PlayfabManager.Instance as SportsPlayfabManager;
            playfabManager.CheckDeletedCharacters(m_currentPlayfabsCharactersIds, OnDeletedCharactersChecked);
        }

        private void OnDeletedCharactersChecked(bool success, System.Object data)
        {
        }

        public string GetPlayfabCharacterId()
        {
            return m_lastLoadedGame.PlayfabCharacterId;
        }

        /// <summary>
        /// True once user data records a PlayFab link.
        /// </summary>
        public bool IsPlayfabUserCreated()
        {
            return GetUserDataSaveObject().WasLinkedToPlayfab();
        }
        #endregion

        #region Moneys

        /// <summary>
        /// Forwards the weak and strong amounts to the int overload; the flags keep the same
        /// meaning there.
        /// </summary>
        public bool AddAllMoneys(LanvaNix.GameManagement.MoneyData moneyData, bool forcePersistent = false, bool saveMoney = true)
        {
            return AddAllMoneys(moneyData.WeakMoney, moneyData.StrongMoney, forcePersistent, saveMoney);
        }

        /// <summary>
        /// Negates both amounts and adds them, so subtracting weak 50 and strong 2 becomes
        /// AddAllMoneys(-50, -2).
        /// </summary>
        public bool SubstractAllMoneys(LanvaNix.GameManagement.MoneyData moneyData, bool forcePersistent = false, bool saveMoney = true)
        {
            return AddAllMoneys(-moneyData.WeakMoney, -moneyData.StrongMoney, forcePersistent, saveMoney);
        }

        /// <summary>
        /// Money counts as tied to the match whenever the ongoing match manager reports a match
        /// being played.
        /// </summary>
        public bool IsMoneyLinkedToOngoingMatch()
        {
            return IsOngoingMatchPlayed();
        }

        /// <summary>
        /// Returns false and changes nothing when both amounts are zero. While an ongoing match is
        /// played, and forcePersistent is false, the amounts only adjust that match's spent tally.
        /// Otherwise the persistent money save changes, is optionally written, strong changes are
        /// synced to PlayFab, and weak changes are reported to analytics.
        /// </summary>
        public bool AddAllMoneys(int weakMoney, int strongMoney, bool forcePersistent = false, bool saveMoney = true)
        {
            if (weakMoney != 0 || strongMoney != 0)
            {
                // if an "unfinished" game is ongoing, buying with a psersistent method will have no effect
                if (!forcePersistent && IsMoneyLinkedToOngoingMatch())
                {
                    // The tally records money spent, so it moves opposite to the amount. Adding 50
                    // weak lowers it by 50, and spending 100 (weakMoney -100) raises it by 100.
                    OngoingSaveMatchManager.OngoingMatchMoneySpent.WeakMoney -= weakMoney;
                    OngoingSaveMatchManager.OngoingMatchMoneySpent.StrongMoney -= strongMoney;
                }
                else
                {
                    MoneySaveObject moneySaveObject = GetMoneySaveObject();
                    moneySaveObject.AddWeakMoney(weakMoney);
                    moneySaveObject.AddStrongMoney(strongMoney);

                    if (saveMoney)
                    {
                        moneySaveObject.TrySaveDataToMainSaver();
                    }

                    // A strong money change is pushed to the PlayFab character here only when
                    // forcePersistent is false. SaveMoney and TryCreateCharacter also push strong
                    // money.
                    if (!forcePersistent && strongMoney != 0)
                    {
                        UpdateCharacterMoney();
                    }

                    // Earned and spent analytics fire only for weak money. The signed amount is
                    // passed, so a spend is reported as a negative value.
                    if(weakMoney > 0)
                    {
                        SportsAnalyticsManager.OnMoneyEarned(weakMoney);
                    }
                    else if (weakMoney < 0)
                    {
                        SportsAnalyticsManager.OnMoneySpent(weakMoney);
                    }
                }

                // Raised for both branches, whether the spent tally or the persistent save
                // changed.
                OnMoneyChanged();

                return true;
            }
            return false;
        }

        /// <summary>
        /// moneyType is a MoneyType value cast to int: 0 for weak, 1 for strong, with weak as the
        /// default.
        /// </summary>
        public override int GetMoney(int moneyType = (int)MoneyType.WEAK_MONEY)
        {
            MoneySaveObject moneySaveObject = GetMoneySaveObject();
            return moneySaveObject.GetMoney(moneyType);
        }

        public bool HasEnoughMoney(MoneyData money)
        {
            return HasEnoughMoney(money.WeakMoney, money.StrongMoney);
        }

        /// <summary>
        /// Reads money[0] as weak and money[1] as strong, truncating each to int. For example,
        /// {120.9, 3.5} checks 120 weak and 3 strong. The array needs at least two entries.
        /// </summary>
        public override bool HasEnoughMoney(float[] money)
        {
            return HasEnoughMoney((int)money[0], (int)money[1]);
        }

        /// <summary>
        /// Money engaged in a saved ongoing match is added to the amount required. With 30 weak
        /// engaged and 200 saved, a request for 150 becomes 180 and passes, while a request for 180
        /// becomes 210 and fails. Both currencies must pass.
        /// </summary>
        public bool HasEnoughMoney(int weakMoney, int strongMoney)
        {
            // if an "unfinished" game is ongoing, it is considered that the player already spent the money that is still engaged in that game
            if (IsMatchOngoingSaved())
            {
                strongMoney += OngoingSaveMatchManager.OngoingMatchMoneySpent.StrongMoney;
                weakMoney += OngoingSaveMatchManager.OngoingMatchMoneySpent.WeakMoney;
            }

            MoneySaveObject moneySaveObject = GetMoneySaveObject();
            if (strongMoney <= moneySaveObject.GetMoney((int)MoneyType.STRONG_MONEY) && weakMoney <= moneySaveObject.GetMoney((int)MoneyType.WEAK_MONEY)) return true;
            return false;
        }

        /// <summary>
        /// Writes the persistent money, then pushes strong money to PlayFab and the leaderboards.
        /// Needs a loaded game.
        /// </summary>
        public void SaveMoney()
        {
            MoneySaveObject moneySaveObject = GetMoneySaveObject();

            moneySaveObject.TrySaveDataToMainSaver();

            UpdateCharacterMoney();
        }

        /// <summary>
        /// Persistent weak money minus the amount engaged in a saved ongoing match. For example,
        /// 200 saved with 30 engaged gives 170.
        /// </summary>
        public int GetWeakMoney()
        {
            int weakMoney = GetMoney((int)MoneyType.WEAK_MONEY);
            if (IsMatchOngoingSaved())
                weakMoney -= OngoingSaveMatchManager.OngoingMatchMoneySpent.WeakMoney;

            return weakMoney;
        }

        public int GetStrongMoney()
        {
            int strongMoney = GetMoney((int)MoneyType.STRONG_MONEY);
            if (IsMatchOngoingSaved())
                strongMoney -= OngoingSaveMatchManager.OngoingMatchMoneySpent.StrongMoney;

            return strongMoney;
        }

        /// <summary>
        /// The values double as indexes, WEAK_MONEY 0 and STRONG_MONEY 1, matching the float[]
        /// order in HasEnoughMoney.
        /// </summary>
        public enum MoneyType
        {
            WEAK_MONEY,
            STRONG_MONEY
        }

        /// <summary>
        /// Taken from the base class array, unlike the other meta object getters in this class.
        /// </summary>
        private SavedGameMoneyMetaSaveObject GetMoneyMetaSaveObject()
        {
            return m_metaSaveObjects[m_moneyMetaSaveObjectIdx] as SavedGameMoneyMetaSaveObject;
        }

        /// <summary>
        /// Money is stored per saved game, keyed on the loaded game's id.
        /// </summary>
        private MoneySaveObject GetMoneySaveObject()
        {
            return GetMoneyMetaSaveObject().FetchSaveObjectInstance(m_lastLoadedGame.SavedGameId) as MoneySaveObject;
        }

        /// <summary>
        /// CheckStrongMoney runs on the money save before any value is read. The server receives
        /// the last validated strong money and the current spendable strong money, with the ongoing
        /// match share removed, and answers in OnMoneyUpdate. The same current value is posted to
        /// the leaderboards under the selected team's id.
        /// </summary>
        private void UpdateCharacterMoney()
        {
            TeamConfig curTeamConfig = GlobalManager.Instance.TeamDatabaseManager.GetTeamConfig(m_lastLoadedGame.SelectedTeamId);

            SportsPlayfabManager playfabManager = PlayfabManager.Instance as SportsPlayfabManager;
            SavedGameMoneySaveObject moneySaveObject = GetMoneySaveObject() as SavedGameMoneySaveObject;
            moneySaveObject.CheckStrongMoney();

            int curStrongMoney = GetStrongMoney();
            playfabManager.UpdateCharacterStrongMoney(m_lastLoadedGame.PlayfabCharacterId, curTeamConfig.PlayfabTeamGroupId, moneySaveObject.LastValidatedStrongMoney, curStrongMoney, OnMoneyUpdate);
            SportsSocialNetworksManager socialNetworksManager = GlobalManager.Instance.SocialNetworksManager;
            socialNetworksManager.UpdateLeaderboards(curStrongMoney, curTeamConfig.TeamId);
        }

        /// <summary>
        /// On success, the id extracted from the result is handed to OnStrongMoneyValidated. On
        /// failure nothing is called, so the last validated value stays as it was.
        /// </summary>
        public void OnMoneyUpdate(bool success, System.Object data)
        {
            if(success)
            {
                SavedGameMoneySaveObject moneySaveObject = GetMoneySaveObject() as SavedGameMoneySaveObject;
                moneySaveObject.OnStrongMoneyValidated(SportsPlayfabManager.GetCharacterIdFromCreationResult(data));
            }
        }
        #endregion Moneys

        #region Team

        public TeamMetaSaveObject GetTeamMetaSaveObject() { return m_teamsMetaSaveObjects[m_teamMetaSaveObjectIdx] as TeamMetaSaveObject; }

        /// <summary>
        /// Team save of the loaded game's selected team.
        /// </summary>
        public TeamSaveObject GetSelectedTeamSaveObject()
        {
            return GetTeamMetaSaveObject().FetchSaveObjectInstance(m_lastLoadedGame.SavedGameId, GetSelectedTeamId());
        }

        /// <summary>
        /// Team saves are keyed by game id plus team id, so each saved game keeps separate data for
        /// every team, not only for its selected one.
        /// </summary>
        public TeamSaveObject GetTeamSaveObject(int teamId)
        {
            return GetTeamMetaSaveObject().FetchSaveObjectInstance(m_lastLoadedGame.SavedGameId, teamId);
        }

        /// <summary>
        /// Writes into the save of the team given by runtimeTeamConfig.TeamId, which need not be
        /// the selected team. The players are copied into the save object but not written to the
        /// saver here.
        /// </summary>
        public void SaveTeamSelection(RuntimeTeamConfig runtimeTeamConfig)
        {
            TeamSaveObject teamSaveObject = GetTeamSaveObject(runtimeTeamConfig.TeamId);
            teamSaveObject.CopySelectedPlayers(runtimeTeamConfig);
        }

        /// <summary>
        /// Coroutine that writes one team save per frame, starting from the last team. The yield
        /// null spreads a long team list over several frames.
        /// </summary>
        public IEnumerator SaveTeamsSaveObject(TeamConfig[] teams)
        {
            for (int i = teams.Length - 1; i > -1; --i)
            {
                TeamSaveObject teamSaveObject = GetTeamSaveObject(teams[i].TeamId);
                //saving
                teamSaveObject.TrySaveDataToMainSaver();

                yield return null;
            }
        }

        /// <summary>
        /// Stored in the teams array under m_playingCharactersMetaSaveObjectIdx.
        /// </summary>
        public PlayingCharacterMetaSaveObject GetPlayingCharacterMetaSaveObject() { return m_teamsMetaSaveObjects[m_playingCharactersMetaSaveObjectIdx] as PlayingCharacterMetaSaveObject; }

        /// <summary>
        /// Character unlock state is kept per saved game and character id.
        /// </summary>
        public PlayingCharacterSaveObject GetPlayingCharacterSaveObject(int characterId)
        {
            return GetPlayingCharacterMetaSaveObject().FetchSaveObjectInstance(m_lastLoadedGame.SavedGameId, characterId);
        }


        /// <summary>
        /// A negative unlock price makes a character unbuyable, and a price of zero is buyable with
        /// any non-negative balance. Uses GetWeakMoney, so money engaged in a saved ongoing match
        /// is not available.
        /// </summary>
        public bool CanBuyCharacter(CharacterData characterData)
        {
            int weakMoney = GetWeakMoney();
            return characterData.UnlockPrice >= 0 && weakMoney >= characterData.UnlockPrice;
        }

        /// <summary>
        /// Sets both the persistent unlock and the runtime WasUnlocked flag that
        /// CheckBuyPlayersAchievement counts.
        /// </summary>
        public void UnlockCharacter(CharacterRuntimeData characterRuntimeData)
        {
            PlayingCharacterSaveObject playingCharacterSaveObject = GetPlayingCharacterSaveObject(characterRuntimeData.CharacterId);
            playingCharacterSaveObject.Unlock();

            characterRuntimeData.WasUnlocked = true;
        }

        /// <summary>
        /// Unlocks before charging and does not check funds itself; CanBuyCharacter is the matching
        /// test. The charge goes through AddAllMoneys, so during a played ongoing match it lands in
        /// the match's spent tally. A zero price makes AddAllMoneys return without any change.
        /// </summary>
        public void BuyCharacter(CharacterRuntimeData characterRuntimeData)
        {
            //unlock character
            this.UnlockCharacter(characterRuntimeData);
            //substract money
            this.AddAllMoneys(-characterRuntimeData.CharacterData.UnlockPrice, 0);

            // analytics
            SportsAnalyticsManager.OnTeammateUnlocked(GetSelectedTeamId(), characterRuntimeData.CharacterData.UnlockPrice);

            CheckBuyPlayersAchievement();
        }

        /// <summary>
        /// Counts roster characters that are paid, visible and unlocked. For example, a roster of 6
        /// with 2 free, 1 hidden and 3 visible paid characters, of which 2 are unlocked, gives 2.
        /// The count is passed to the statistics manager.
        /// </summary>
        private void CheckBuyPlayersAchievement()
        {
            TeamsDatabaseManager teamsDatabaseManagerInstance = GlobalManager.Instance.TeamDatabaseManager;
            TeamConfig selectedTeamConfig = teamsDatabaseManagerInstance.GetTeamConfig(GetSelectedTeamId());
            int numPlayerPurchased = 0;
            for (int i = selectedTeamConfig.GetRosterSize() - 1; i > -1; --i)
            {
                CharacterRuntimeData characterRuntimeData = teamsDatabaseManagerInstance.GetCharacterRuntimeData(selectedTeamConfig.TeamRoster[i]);
                if (characterRuntimeData.IsFree == false &&
                    characterRuntimeData.IsVisible == true &&
                    characterRuntimeData.WasUnlocked == true)
                {
                    ++numPlayerPurchased;
                }
            }

            IStatisticsManager statManagerInstance = IStatisticsManager.Instance;
            (statManagerInstance as StatisticsManager).UpdatePurchasedCharactersCnt(numPlayerPurchased);
        }

        #endregion

        #region GameStats
        /// <summary>Field players</summary>
        public FieldPlayerGameStatsMetaSaveObject GetFieldPlayerGameStatsMetaSaveObject() { return m_teamsMetaSaveObjects[m_fieldPlayerStatsIdx] as FieldPlayerGameStatsMetaSaveObject; }

        /// <summary>Field players</summary>
        public FieldPlayerGameStatsSaveObject GetFieldPlayerGameStatSaveObject(int characterId)
        {
            // Field player stats are kept per saved game and character id.
            return GetFieldPlayerGameStatsMetaSaveObject().FetchSaveObjectInstance(m_lastLoadedGame.SavedGameId, characterId);
        }

        /// <summary>GoalKeeper</summary>
        public GoalKeeperGameStatsMetaSaveObject GetGoalKeeperGameStatsMetaSaveObject() { return m_teamsMetaSaveObjects[m_goalKeeperStatsIdx] as GoalKeeperGameStatsMetaSaveObject; }

        /// <summary>GoalKeeper</summary>
        public GoalKeeperGameStatsSaveObject GetGoalKeeperGameStatSaveObject(int characterId)
        {
            // Goalkeeper stats are kept per saved game and character id, in a separate meta object
            // from the field players.
            return GetGoalKeeperGameStatsMetaSaveObject().FetchSaveObjectInstance(m_lastLoadedGame.SavedGameId, characterId);
        }
        #endregion

        #region MatchHistory

        public MatchHistoryMetaSaveObject GetMatchHistoryMetaSaveObject() { return m_matchesMetaSaveObjects[m_matchHistoryMetaSaveObjectIdx] as MatchHistoryMetaSaveObject; }

        /// <summary>
        /// Each saved game has a single match history, keyed only by the game id.
        /// </summary>
        public MatchHistorySaveObject GetLocalMatchHistorySaveObject() { return GetMatchHistoryMetaSaveObject().FetchSaveObjectInstance(m_lastLoadedGame.SavedGameId) as MatchHistorySaveObject; }
        #endregion

        // serie
        #region MatchSeries
        public MatchSeriesMetaSaveObject GetMatchSeriesMetaSaveObject() { return m_matchesMetaSaveObjects[m_matchSeriesMetaSaveObjectIdx] as MatchSeriesMetaSaveObject; }

        /// <summary>
        /// Series are keyed by the loaded game's id and the series id.
        /// </summary>
        public MatchSeriesSaveObject GetMatchSeries(int seriesId) { return GetMatchSeriesMetaSaveObject().FetchSaveObjectInstance(m_lastLoadedGame.SavedGameId, seriesId); }
        #endregion

        // match saves
        #region MatchData

        public MatchDataMetaSaveObject GetMatchDataMetaSaveObject() { return m_matchesMetaSaveObjects[m_matchDataMetaSaveObjectIdx] as MatchDataMetaSaveObject; }

        /// <summary>
        /// Resolves the next match id through MatchIds[CurrentPhase][NextMatchIdx]. For example,
        /// with CurrentPhase 1, NextMatchIdx 2 and MatchIds[1] = {10, 11, 12}, it loads match 12 of
        /// that series.
        /// </summary>
        public MatchDataSaveObject GetSeriesNextMatchData(MatchSeriesSaveObject matchSeries) { return GetMatchData(matchSeries.SeriesId, matchSeries.MatchIds[matchSeries.CurrentPhase][matchSeries.NextMatchIdx]); }

        public MatchDataSaveObject GetMatchData(int seriesId, int matchId) { return GetMatchDataMetaSaveObject().FetchSaveObjectInstance(m_lastLoadedGame.SavedGameId, seriesId, matchId); }

        /// <summary>
        /// Uses a meta object supplied by the caller, so a loop can fetch the meta object once and
        /// reuse it.
        /// </summary>
        public MatchDataSaveObject GetMatchData(MatchDataMetaSaveObject metaSaveObject, int seriesId, int matchId)
        {
            return metaSaveObject.FetchSaveObjectInstance(m_lastLoadedGame.SavedGameId, seriesId, matchId);
        }
        #endregion


        #region MatchSummary
        public MatchSummaryMetaSaveObject GetMatchSummaryMetaSaveObject() { return m_matchesMetaSaveObjects[m_matchSummaryMetaSaveObjectIdx] as MatchSummaryMetaSaveObject; }

        /// <summary>
        /// Match summaries are keyed like match data: game id, series id and match id.
        /// </summary>
        public MatchSummarySaveObject GetMatchSummary(int seriesId, int matchId) { return GetMatchSummaryMetaSaveObject().FetchSaveObjectInstance(m_lastLoadedGame.SavedGameId, seriesId, matchId); }
        #endregion

        /// <summary>
        /// Reuses the ref dictionary, or creates it when it is null, then clears it and fills it
        /// with every match of every phase, keyed by match id. Dictionary.Add throws if the same
        /// match id appears in two phases. The returned dictionary is the same object as the ref
        /// argument.
        /// </summary>
        public Dictionary<int, MatchDataSaveObject> GetSeriesMatches(MatchSeriesSaveObject matchSeriesSaveObject, ref Dictionary<int, MatchDataSaveObject> seriesMatches)
        {
            int matchesPhaseCount = matchSeriesSaveObject.MatchIds.Count;

            if (seriesMatches == null)
            {
                seriesMatches = new Dictionary<int, MatchDataSaveObject>();
            }
            else
            {
                seriesMatches.Clear();
            }

            for (int phase = 0; phase < matchesPhaseCount; ++phase)
            {
                int[] matchesOfThisPhase = matchSeriesSaveObject.MatchIds[phase];
                int matchesCount = matchesOfThisPhase.Length;
                int seriesId = matchSeriesSaveObject.SeriesId;

                MatchDataMetaSaveObject matchDataMetaSaveObject = GetMatchDataMetaSaveObject();
                for (int i = 0; i < matchesCount; ++i)
                {
                    seriesMatches.Add(matchesOfThisPhase[i], matchDataMetaSaveObject.FetchSaveObjectInstance(m_lastLoadedGame.SavedGameId, seriesId, matchesOfThisPhase[i]));
                }
            }

            return seriesMatches;
        }

        #region Championship

        /// <summary>
        /// Championship series ids are season ids. The gameId parameter lets a caller read another
        /// saved game's series.
        /// </summary>
        public MatchSeriesSaveObject GetChampionshipSeries(string gameId, int seasonId)
        {
            return GetMatchSeriesMetaSaveObject().FetchSaveObjectInstance(gameId, seasonId);
        }

        public MatchSeriesSaveObject GetLastChampionshipSeries()
        {
            return GetChampionshipSeries(m_lastLoadedGame.SavedGameId, GetChampionshipSeasonId());
        }

        public int GetChampionshipSeasonId() { return m_lastLoadedGame.ChampionshipSeasonId; }

        /// <summary>
        /// Increments the season and saves the game, so GetLastChampionshipSeries afterwards points
        /// at the new season's series.
        /// </summary>
        public void OnNexChampionshipSeasonStarted()
        {
            ++m_lastLoadedGame.ChampionshipSeasonId;
            m_lastLoadedGame.TrySaveDataToMainSaver();
        }
        #endregion

        #region Daily Cup

        public MatchSeriesSaveObject GetDailycupSeries(string gameId, int cupSeriesId)
        {
            return GetMatchSeriesMetaSaveObject().FetchSaveObjectInstance(gameId, cupSeriesId);
        }

        /// <summary>
        /// A negative stored id means no daily cup exists yet, and null is returned.
        /// </summary>
        public MatchSeriesSaveObject GetLastDailycupSeries()
        {
            int dailycupSeriesId = GetCurrentDailycupSeriesId();
            if (dailycupSeriesId < 0) return null;
            return GetMatchSeriesMetaSaveObject().FetchSaveObjectInstance(m_lastLoadedGame.SavedGameId, dailycupSeriesId);
        }

        public int GetCurrentDailycupSeriesId()
        {
            return m_lastLoadedGame.DailycupSeriesId;
        }
        #endregion

        #region SeriesGeneration

        /// <summary>
        /// Used for the championship
        /// </summary>
        /// <param name="gameSeriesData"></param>
        /// <param name="newSeriesId"></param>
        /// <param name="phaseIdx"></param>
        /// <param name="phasesCnt"></param>
        /// <param name="gameModeId"></param>
        /// <param name="dictionnaryToFill"></param>
        public void GenerateMatches(GameSeriesData gameSeriesData, int newSeriesId, int phaseIdx, int phasesCnt, int gameModeId, Dictionary<int, MatchDataSaveObject> dictionnaryToFill)
        {
            // Fetches the series save for newSeriesId in the loaded game and delegates to the
            // overload that takes it.
            GenerateMatches(GetMatchSeries(newSeriesId), gameSeriesData, newSeriesId, phaseIdx, phasesCnt, gameModeId, dictionnaryToFill);
        }

        /// <summary>
        /// Used for the championship
        /// </summary>
        /// <param name="matchSeriesSaveObject"></param>
        /// <param name="gameSeriesData"></param>
        /// <param name="newSeriesId"></param>
        /// <param name="phaseIdx"></param>
        /// <param name="phasesCnt"></param>
        /// <param name="gameModeId"></param>
        /// <param name="dictionnaryToFill"></param>
        public void GenerateMatches(MatchSeriesSaveObject matchSeriesSaveObject, GameSeriesData gameSeriesData, int newSeriesId, int phaseIdx, int phasesCnt, int gameModeId, Dictionary<int, MatchDataSaveObject> dictionnaryToFill)
        {
            // Generation is gated on adding the series to the match history. When
            // TryAddMatchSeries returns false, no matches are generated and dictionnaryToFill is
            // left untouched. The history is written only after the matches exist.
            MatchHistorySaveObject matchHistorySaveObject = GetLocalMatchHistorySaveObject();

            // adds the series
            if (matchHistorySaveObject.TryAddMatchSeries(newSeriesId, false) == true)
            {
                GenerateMatches(matchSeriesSaveObject, gameSeriesData, phaseIdx, phasesCnt, gameModeId, dictionnaryToFill);

                matchHistorySaveObject.TrySaveDataToMainSaver();
            }
        }

        /// <summary>
        /// Generates and initializes the matches for a match series.
        /// </summary>
        /// <param name="gameSeriesData"></param>
        /// <param name="phase"></param>
        /// <param name="phasesCnt"></param>
        /// <param name="gameModeId"></param>
        /// <param name="seriesMatches"></param>
        public Dictionary<int, MatchDataSaveObject> GenerateMatches(MatchSeriesSaveObject matchSeriesSaveObject, GameSeriesData gameSeriesData, int phaseIdx, int phasesCnt, int gameModeId, Dictionary<int, MatchDataSaveObject> seriesMatches)
        {
            // Builds one phase of a series. It writes that phase's match id array into the series
            // save, creates and writes a match data save per match with both team ids, and
            // optionally collects those saves.
            string gameId = m_lastLoadedGame.SavedGameId;

            // phase
            MatchData[] matchesDatas = gameSeriesData.GetPhase(phaseIdx).GameMatches;
            int matchesCnt = matchesDatas.Length;

            int[] matchesData = new int[matchesCnt];
            matchSeriesSaveObject.SetPhasesCnt(phasesCnt);
            // The array is stored in MatchIds[phaseIdx] before it is filled, and the loop writes
            // through the same reference. SetPhasesCnt runs first, before MatchIds is indexed.
            matchSeriesSaveObject.MatchIds[phaseIdx] = matchesData;

            // creates the matches data save objects
            MatchDataMetaSaveObject matchDataMetaSaveObject = GetMatchDataMetaSaveObject();
            int seriesId = matchSeriesSaveObject.SeriesId;
            // A null dictionary skips collection. Otherwise Add throws when a match id is already
            // a key, so pass an empty or cleared dictionary.
            bool generateDictionnary = seriesMatches != null;

            for (int i = 0; i < matchesCnt; ++i)
            {
                MatchDataSaveObject newMatchDataSaveObject = matchDataMetaSaveObject.FetchSaveObjectInstance(gameId, seriesId, matchesDatas[i].MatchId);

                newMatchDataSaveObject.TeamIdA = matchesDatas[i].TeamIdA;
                newMatchDataSaveObject.TeamIdB = matchesDatas[i].TeamIdB;

                newMatchDataSaveObject.TrySaveDataToMainSaver();

                if (generateDictionnary)
                {
                    seriesMatches.Add(matchesDatas[i].MatchId, newMatchDataSaveObject);
                }

                // set the matches ids
                matchesData[i] = matchesDatas[i].MatchId;
            }

            // Sets the initial series mode (only once, the first time the series is generated)
            if (phaseIdx == 0)
            {
                // Series data is initialized with the game mode only when phase 0 is generated;
                // later phases keep it.
                matchSeriesSaveObject.InitData(gameModeId);
            }

            // Called after every id of the phase has been written.
            matchSeriesSaveObject.OnMatchIdsModified();

            // Returns the dictionary that was passed in, which may be null.
            return seriesMatches;
        }

        /// <summary>
        /// Generates and initializes the matches for a match series, asynchronously (for heavy series)
        /// </summary>
        /// <param name="gameSeriesData"></param>
        /// <param name="phase"></param>
        /// <param name="phasesCnt"></param>
        /// <param name="gameModeId"></param>
        /// <param name="seriesMatches"></param>
        public IEnumerator GenerateMatchesAsync(MatchSeriesSaveObject matchSeriesSaveObject, GameSeriesData gameSeriesData, int newSeriesId, int phaseIdx, int phasesCnt, int gameModeId, Dictionary<int, MatchDataSaveObject> dictionnaryToFill, bool saveMatchData = true)
        {
            // Runs the inner coroutine as a nested coroutine and waits for it to finish before
            // writing the match history. A false result from TryAddMatchSeries skips both steps.
            MatchHistorySaveObject matchHistorySaveObject = GetLocalMatchHistorySaveObject();

            // adds the series
            if (matchHistorySaveObject.TryAddMatchSeries(newSeriesId, false) == true)
            {
                yield return this.StartCoroutine(GenerateMatchesAsync(matchSeriesSaveObject, gameSeriesData, phaseIdx, phasesCnt, gameModeId, dictionnaryToFill, saveMatchData));

                matchHistorySaveObject.TrySaveDataToMainSaver();
            }
        }

        /// <summary>
        /// Generates and initializes the matches for a match series, asynchronously (for heavy series)
        /// </summary>
        /// <param name="gameSeriesData"></param>
        /// <param name="phase"></param>
        /// <param name="phasesCnt"></param>
        /// <param name="gameModeId"></param>
        /// <param name="seriesMatches"></param>
        public IEnumerator GenerateMatchesAsync(MatchSeriesSaveObject matchSeriesSaveObject, GameSeriesData gameSeriesData, int phaseIdx, int phasesCnt, int gameModeId, Dictionary<int, MatchDataSaveObject> seriesMatches, bool saveMatchData = true)
        {
            // Same steps as the synchronous GenerateMatches, but it yields after each match. A
            // false saveMatchData skips the per-match write.
            string gameId = m_lastLoadedGame.SavedGameId;

            // phase
            MatchData[] matchesDatas = gameSeriesData.GetPhase(phaseIdx).GameMatches;
            int matchesCnt = matchesDatas.Length;

            int[] matchesData = new int[matchesCnt];
            matchSeriesSaveObject.SetPhasesCnt(phasesCnt);
            matchSeriesSaveObject.MatchIds[phaseIdx] = matchesData;

            // creates the matches data save objects
            MatchDataMetaSaveObject matchDataMetaSaveObject = GetMatchDataMetaSaveObject();
            int seriesId = matchSeriesSaveObject.SeriesId;
            bool generateDictionnary = seriesMatches != null;

            for (int i = 0; i < matchesCnt; ++i)
            {
                MatchDataSaveObject newMatchDataSaveObject = matchDataMetaSaveObject.FetchSaveObjectInstance(gameId, seriesId, matchesDatas[i].MatchId);

                newMatchDataSaveObject.TeamIdA = matchesDatas[i].TeamIdA;
                newMatchDataSaveObject.TeamIdB = matchesDatas[i].TeamIdB;

                if (saveMatchData)
                {
                    newMatchDataSaveObject.TrySaveDataToMainSaver();
                }

                if (generateDictionnary)
                {
                    seriesMatches.Add(matchesDatas[i].MatchId, newMatchDataSaveObject);
                }

                // set the matches ids
                matchesData[i] = matchesDatas[i].MatchId;

                // One match per frame keeps a large phase from stalling a single frame.
                yield return null;
            }

            // Sets the initial series mode (only once, the first time the series is generated)
            if (phaseIdx == 0)
            {
                matchSeriesSaveObject.InitData(gameModeId);
            }

            matchSeriesSaveObject.OnMatchIdsModified();
        }

        /// <summary>
        /// Used for the championship
        /// </summary>
        /// <param name="phaseIdx"></param>
        /// <param name="phasesCnt"></param>
        /// <param name="dictionnaryToFill"></param>
        public IEnumerator GenerateChampionshipMatches(MatchSeriesSaveObject matchSeriesSaveObject, GameSeriesData gameSeriesData, int phaseIdx, int phasesCnt, int gameModeId, Dictionary<int, MatchDataSaveObject> dictionnaryToFill, bool saveMatchData = true)
        {
            // Passes the current championship season id as the series id recorded in the history.
            // Because GenerateMatchesAsync is an iterator, nothing runs until the returned
            // enumerator is driven, for example as a coroutine.
            return GenerateMatchesAsync(matchSeriesSaveObject, gameSeriesData, GetChampionshipSeasonId(), phaseIdx, phasesCnt, gameModeId, dictionnaryToFill, saveMatchData);
        }

        /// <summary>
        /// Generates through the history-gated path, then stores dailycupSeriesId on the game and
        /// saves it even when generation was skipped. Returns the dictionary that was passed in.
        /// </summary>
        public Dictionary<int, MatchDataSaveObject> GenerateDailycupMatches(GameSeriesData gameSeriesData, int dailycupSeriesId, int phaseIdx, int phasesCnt, int gameModeId, Dictionary<int, MatchDataSaveObject> generatedMatches)
        {
            GenerateMatches(gameSeriesData, dailycupSeriesId, phaseIdx, phasesCnt, gameModeId, generatedMatches);
            m_lastLoadedGame.DailycupSeriesId = dailycupSeriesId;
            m_lastLoadedGame.TrySaveDataToMainSaver();
            return generatedMatches;
        }

        #endregion Match

        #region Ongoing Match

        public void PrepareOngoingMatch()
        {
            OngoingSaveMatchManager.PrepareOngoingMatch();
        }
        /// <summary>
        /// Fetched from the ongoing match array at its index, with an as cast.
        /// </summary>
        private OngoingMatchMetaSaveObject GetOngoingMatchMetaSaveObject() { return m_ongoingMatchMetaSaveObjects[m_ongoingMatchMetaSaveObjectIdx] as OngoingMatchMetaSaveObject; }

        public OngoingMatchSaveObject GetLocalOngoingMatchSaveObject() { return GetOngoingMatchMetaSaveObject().FetchSaveObjectInstance(m_lastLoadedGame.SavedGameId); }

        private OngoingMatchTeamMetaSaveObject GetOngoingMatchTeamMetaSaveObject() { return m_ongoingMatchMetaSaveObjects[m_ongoingMatchTeamMetaSaveObjectIdx] as OngoingMatchTeamMetaSaveObject; }

        /// <summary>
        /// Team entries of the ongoing match are keyed by game id and team match id.
        /// </summary>
        public OngoingMatchTeamSaveObject GetLocalOngoingMatchTeamSaveObject(int teamMatchId) { return GetOngoingMatchTeamMetaSaveObject().FetchSaveObjectInstance(m_lastLoadedGame.SavedGameId, teamMatchId); }

        private OngoingMatchPlayerMetaSaveObject GetOngoingMatchPlayerMetaSaveObject() { return m_ongoingMatchMetaSaveObjects[m_ongoingMatchPlayerMetaSaveObjectIdx] as OngoingMatchPlayerMetaSaveObject; }

        /// <summary>
        /// Player entries are keyed by game id, team match id and teammate index.
        /// </summary>
        public OngoingMatchPlayerSaveObject GeLocalOngoingMatchPlayerSaveObject(int teamMatchId, int teammateIdx) { return GetOngoingMatchPlayerMetaSaveObject().FetchSaveObjectInstance(m_lastLoadedGame.SavedGameId, teamMatchId, teammateIdx); }

        /// <summary>
        /// Reads the persisted flag in the ongoing match save, whereas IsOngoingMatchPlayed asks
        /// the runtime manager. Money spending checks the played state; affordability checks and
        /// displayed balances check the saved flag.
        /// </summary>
        public bool IsMatchOngoingSaved()
        {
            return GetLocalOngoingMatchSaveObject().IsOngoingMatchSaved();
        }

        public bool IsOngoingMatchPlayed()
        {
            return OngoingSaveMatchManager.IsOngoingMatchPlayed();
        }

        public void StartOngoingMatch(int gameModeId, GameMatchConfiguration gameMatchConfiguration, InGameStatsContainer inGameStatsContainer)
        {
            OngoingSaveMatchManager.StartOngoingMatch(gameModeId, gameMatchConfiguration, inGameStatsContainer);
        }

        /// <summary>
        /// Created on first access. Init(this) is applied in OnSavedGameLoaded, not here.
        /// </summary>
        public OngoingMatchSaveManager OngoingSaveMatchManager
        {
            get
            {
                if (m_ongoingSaveMatchManager == null)
                {
                    m_ongoingSaveMatchManager = CreateOngoingSaveMatchManager();
                }

                return m_ongoingSaveMatchManager;
            }
        }

        private OngoingMatchSaveManager CreateOngoingSaveMatchManager()
        {
            return new OngoingMatchSaveManager();
        }

        /// <summary>
        /// Writes the current match configuration and stats through the ongoing match manager.
        /// </summary>
        public void UpdateOngoingMatch(GameMatchConfiguration gameMatchConfiguration, InGameStatsContainer inGameStatsContainer)
        {
            OngoingSaveMatchManager.SaveCurrentOngoingMatch(gameMatchConfiguration, inGameStatsContainer);
        }

        public void LoadOngoingMatchGeneralData(GameModesManager gameModesManager)
        {
            OngoingSaveMatchManager.LoadOngoingMatchGeneralData(gameModesManager);
        }

        public void LoadOngoingMatchStats(GameMatchConfiguration matchConfiguration, InGameStatsContainer inGameStatsContainer)
        {
            OngoingSaveMatchManager.LoadOngoingMatchStats(matchConfiguration, inGameStatsContainer);
        }

        public void TryFinishOngoingMatch()
        {
            OngoingSaveMatchManager.OnOngoingMatchFinished();
        }

        public void ReplayOngoingMatch()
        {
            OngoingSaveMatchManager.ReplayOngoingMatch();
        }

        public void CancelOngoingMatch()
        {
            OngoingSaveMatchManager.CancelOngoingMatch();
        }

        public void GetOngoinfMatchScore(out int scoreA, out int scoreB)
        {
            OngoingSaveMatchManager.GetOngoinfMatchScore(out scoreA, out scoreB);
        }

        #endregion

        #region Utils

        /// <summary>
        /// Null until a game is loaded or created.
        /// </summary>
        public SavedGameSaveObject LastLoadedGame { get => m_lastLoadedGame; }
        #endregion

        #region Achievements
        /// <summary>
        /// Game stats are stored per saved game, keyed on the loaded game's id.
        /// </summary>
        public override GameStatsSaveObject GetGameStatsSaveObject(int statsId, IStatisticsManager statisticsManager)
        {
            return GetGameStatsMetaSaveObject().GetGameStats(m_lastLoadedGame.SavedGameId, statsId, statisticsManager);
        }

        /// <summary>
        /// Achievements are stored per saved game, keyed on the loaded game's id.
        /// </summary>
        public override AchievementSaveObject GetAchievementSaveObject(int achievementId)
        {
            return GetAchievementMetaSaveObject().GetAchievement(m_lastLoadedGame.SavedGameId, achievementId);
        }
        #endregion

        #region AppInvites
        /// <summary>
        /// App invite data is stored per saved game and invite type, with NORMAL as the default
        /// type.
        /// </summary>
        public override AppInvitesDataSaveObject GetAppInvitesDataSaveObject(int appInviteType = (int)AppInvitesDataMetaSaveObject.AppInviteType.NORMAL)
        {
            return GetAppInvitesDataMetaSaveObject().GetAppInvitesData(m_lastLoadedGame.SavedGameId, appInviteType);
        }
        #endregion
    }
}
