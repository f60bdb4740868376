/*
 * Keeps one in-progress match in the save data so it can be written during play and restored
 * later. Init or LoadOngoingMatchGeneralData fetches the local ongoing-match save object.
 * StartOngoingMatch fills it with the mode and team ids, then SaveCurrentOngoingMatch writes the
 * match record plus one record per team and per selected player. Restoring happens in two calls:
 * LoadOngoingMatchGeneralData rebuilds the match configuration and team makeup, then
 * LoadOngoingMatchStats puts back stats, score, player state and money spent. Money spent during
 * the match builds up in a MoneyData and is taken from the saves in OnOngoingMatchFinished.
 */
using LanvaNix.DatabaseManagement;
using LanvaNix.GameConfiguration;
using LanvaNix.GameManagement;
using LanvaNix.GameManagement.GameModes;
using LanvaNix.Gameplay.Stats;
using LanvaNix.MetaGame.GameStatistics;
using LanvaNix.Saves.MatchSaves;
using LanvaNix.Saves.OngoingMatch;
using System;
using UnityCustom;
using UnityCustom.MetaGame.GameStatistics;
using UnityCustom.Saves;

namespace LanvaNix.Saves.SaveHelpers
{
    public class OngoingMatchSaveManager
    {
        #region FIELDS
        /// <summary>
        /// Most methods use this save object with no null check, so Init,
        /// LoadOngoingMatchGeneralData or the CurrentOngoingMatch setter must run first. Only the
        /// finish and quit handlers check for null. Serializers that honour NonSerialized skip all
        /// three fields, so the lasting state lives in the save objects.
        /// </summary>
        [NonSerialized]
        private OngoingMatchSaveObject m_currentOngoingMatch = null;
        /// <summary>
        /// Created on first use by OngoingMatchMoneySpent, so code reads it through that property
        /// rather than the field.
        /// </summary>
        [NonSerialized]
        private MoneyData m_ongoingMatchMoneySpent = null;
        /// <summary>
        /// Set when a match is prepared or started, and cleared when a saved match finishes or is
        /// quit. IsOngoingMatchPlayed reports it.
        /// </summary>
        [NonSerialized]
        private bool m_isOngoingMatchStarted = false;
        #endregion //FIELDS

        #region GENERAL
        public OngoingMatchSaveManager()
        {
        }

        public void Init(GameSavesManager gameSavesManager)
        {
            m_currentOngoingMatch = gameSavesManager.GetLocalOngoingMatchSaveObject();
        }

        /// <summary>
        /// Does nothing unless a save object exists and reports a saved match. The money spent is
        /// taken from the saves, and the licence and stamina counts are sent to the statistics
        /// manager. All this is read before the save object's own finish call.
        /// </summary>
        public void OnOngoingMatchFinished()
        {
            if (m_currentOngoingMatch != null && m_currentOngoingMatch.IsOngoingMatchSaved())
            {
                GameSavesManager gameSavesManager = IGameSavesManager.Instance as GameSavesManager;

                gameSavesManager.SubstractAllMoneys(m_ongoingMatchMoneySpent, true, true);

                StatisticsManager statisticsManager = IStatisticsManager.Instance as StatisticsManager;

                statisticsManager.OnPlayingLicensesPurchased(m_currentOngoingMatch.PlayingLicensesPurchased);
                statisticsManager.OnStaminaRestored(m_currentOngoingMatch.StaminaRestored);

                m_currentOngoingMatch.OnOngoingMatchFinished();
                m_isOngoingMatchStarted = false;
            }
        }

        /// <summary>
        /// Clears only the started flag. The save object and the spent money stay as they are,
        /// unlike in the finish handler.
        /// </summary>
        public void OnMatchQuit()
        {
            if (m_currentOngoingMatch != null && m_currentOngoingMatch.IsOngoingMatchSaved())
            {
                m_isOngoingMatchStarted = false;
            }
        }

        /// <summary>
        /// Clears the money spent before flagging the match as started, so purchases from an
        /// earlier match are not carried over.
        /// </summary>
        public void PrepareOngoingMatch()
        {
            OngoingMatchMoneySpent.SetToZero();
            m_isOngoingMatchStarted = true;

            m_currentOngoingMatch.OngoingMatchPrepared();
        }

        /// <summary>
        /// The save object must be initialised before saving, because SaveCurrentOngoingMatch
        /// writes into it. inGameStatsContainer may be null, as ReplayOngoingMatch passes, and then
        /// no team or player stats are recorded.
        /// </summary>
        public void StartOngoingMatch(int gameModeId, GameMatchConfiguration gameMatchConfiguration, InGameStatsContainer inGameStatsContainer)
        {
            InitOngointchData(gameModeId, gameMatchConfiguration);
            SaveCurrentOngoingMatch(gameMatchConfiguration, inGameStatsContainer);

            m_isOngoingMatchStarted = true;
        }

        private void InitOngointchData(int gameModeId, GameMatchConfiguration gameMatchConfiguration)
        {
            // Team match id 0 is stored as team A and id 1 as team B. LoadOngoingMatchGeneralData
            // reads them back in that order through TeamIdA and TeamIdB.
            m_currentOngoingMatch.Init(gameModeId, gameMatchConfiguration.GetSelectedTeamConfigFromTeamMatchId(0).TeamId, gameMatchConfiguration.GetSelectedTeamConfigFromTeamMatchId(1).TeamId, gameMatchConfiguration.MatchDataSaveobject);
        }

        public void SaveCurrentOngoingMatch(GameMatchConfiguration gameMatchConfiguration, InGameStatsContainer inGameStatsContainer)
        {
            m_currentOngoingMatch.CurrentPeriod = gameMatchConfiguration.CurrentPeriodIdx;
            // Only the WeakMoney part of the spent money is stored. LoadOngoingMatchStats restores
            // the same field.
            m_currentOngoingMatch.SpentMoney = OngoingMatchMoneySpent.WeakMoney;
            m_currentOngoingMatch.TrySaveDataToMainSaver(null);

            GameSavesManager gameSavesManager = IGameSavesManager.Instance as GameSavesManager;

            // The match always has two teams, and the team index doubles as the index into
            // SummaryGameStats and the team save slots.
            for (int teamId = 0; teamId < 2; ++teamId)
            {
                RuntimeTeamConfig teamConfiguration = gameMatchConfiguration.GetSelectedTeamConfigFromTeamMatchId(teamId);
                SummaryGameStats summaryGameStats = null;
                if (inGameStatsContainer != null)
                {
                    summaryGameStats = inGameStatsContainer.SummaryGameStats[teamId];
                }

                SaveOngoingMatchTeamData(gameSavesManager.GetLocalOngoingMatchTeamSaveObject(teamId), teamConfiguration, summaryGameStats);

                int selectedCharactersCount = teamConfiguration.GetSelectedCharactersCnt();

                // Player save slots are keyed by position in the team selection.
                // LoadOngoingMatchStats reads them with the same positions, so the selection order
                // must be the same when loading.
                for (int teammateId = 0; teammateId < selectedCharactersCount; ++teammateId)
                {
                    OngoingMatchPlayerSaveObject ongoingMatchPlayerSaveObject = gameSavesManager.GeLocalOngoingMatchPlayerSaveObject(teamId, teammateId);
                    CharacterRuntimeData runtimeData = teamConfiguration.GetSelectionTeammateRuntimeData(teammateId);

                    CharacterGameStats characterGameStats = null;
                    if (inGameStatsContainer != null)
                    {
                        // Per-player stats are looked up by character id, not by slot position.
                        characterGameStats = inGameStatsContainer.GetStats(runtimeData.CharacterId);
                    }

                    SaveOngoingMatchPlayerData(ongoingMatchPlayerSaveObject, runtimeData, characterGameStats);
                }
            }
        }

        private void SaveOngoingMatchTeamData(OngoingMatchTeamSaveObject teamSaveObject, RuntimeTeamConfig selectedTeamConfiguration, SummaryGameStats summaryGameStats)
        {
            // The character order and player ids are copied here. LoadOngoingMatchGeneralData
            // feeds them back through SetPlayerIds and LoadTeamComposition.
            teamSaveObject.CopyTeamSelectionData(selectedTeamConfiguration.OrderedCharactersIdx, selectedTeamConfiguration.PlayersIds);
            teamSaveObject.UpdateTeamStats(summaryGameStats);

            teamSaveObject.TrySaveDataToMainSaver(null);
        }

        /// <summary>
        /// The order of AddGameStat calls fixes the index of each stat that LoadGameStats reads.
        /// For example, GoalsScored is added fourth, so it is read back from MatchStats[3]. A
        /// goalkeeper gets only two entries. When no stats are given, the list stays empty after
        /// the reset, and loading skips that player.
        /// </summary>
        private void SaveOngoingMatchPlayerData(OngoingMatchPlayerSaveObject ongoingMatchPlayerSaveObject, CharacterRuntimeData runtimeData, CharacterGameStats characterGameStats)
        {
            ongoingMatchPlayerSaveObject.UpdateGameData(runtimeData.HasPlayedCurrentMatch, runtimeData.CurrentStamina, runtimeData.CurrentPlayingLicenses, runtimeData.CurrentLicenseUse);

            // The stat list is cleared first so each save replaces the previous entries instead of
            // adding to them.
            ongoingMatchPlayerSaveObject.ResetStatsData();

            if (characterGameStats != null)
            {
                if (!runtimeData.IsGoalKeeper)
                {
                    ongoingMatchPlayerSaveObject.AddGameStat(characterGameStats.ShootsInBounds);
                    ongoingMatchPlayerSaveObject.AddGameStat(characterGameStats.TotalShoots);
                    ongoingMatchPlayerSaveObject.AddGameStat(characterGameStats.AssistsCnt);
                    ongoingMatchPlayerSaveObject.AddGameStat(characterGameStats.GoalsScored);
                    ongoingMatchPlayerSaveObject.AddGameStat(characterGameStats.OwnGoalsScored);
                    ongoingMatchPlayerSaveObject.AddGameStat(characterGameStats.ChargesCnt);
                    ongoingMatchPlayerSaveObject.AddGameStat(characterGameStats.WasChargedCnt);
                    ongoingMatchPlayerSaveObject.AddGameStat(characterGameStats.FaceOffWon);
                    ongoingMatchPlayerSaveObject.AddGameStat(characterGameStats.TotalFaceoffs);
                }
                else
                {
                    ongoingMatchPlayerSaveObject.AddGameStat(characterGameStats.ComputedGoalStops);
                    ongoingMatchPlayerSaveObject.AddGameStat(characterGameStats.CumulatedShootsInBounds);
                }
            }

            ongoingMatchPlayerSaveObject.TrySaveDataToMainSaver(null);
        }

        /// <summary>
        /// Sets up the game mode and the team configuration from the saved match.
        /// LoadOngoingMatchStats then needs that configuration to restore stats.
        /// </summary>
        public void LoadOngoingMatchGeneralData(GameModesManager gameModesManager)
        {
            GameSavesManager gameSavesManager = IGameSavesManager.Instance as GameSavesManager;
            m_currentOngoingMatch = gameSavesManager.GetLocalOngoingMatchSaveObject();

            gameModesManager.SetLastGameModeId(m_currentOngoingMatch.GameModeId);

            #region MATCH DATA
            // A MatchId of -1 or lower means the match is not part of a match series. The last
            // match series, data and summary on gameModesManager are then left unchanged.
            if (m_currentOngoingMatch.MatchId > -1)
            {
                gameModesManager.LastMatchSeriesData = gameSavesManager.GetMatchSeries(m_currentOngoingMatch.MatchSeries);
                gameModesManager.LastMatchData = gameSavesManager.GetMatchData(m_currentOngoingMatch.MatchSeries, m_currentOngoingMatch.MatchId);

                // The summary is loaded only when the mode's settings save one. Otherwise it is
                // set to null so no stale summary is kept.
                if (gameModesManager.GetLastMatchGameModeSettings().SaveMatchSummary)
                {
                    gameModesManager.LastMatchSummary = gameSavesManager.GetMatchSummary(m_currentOngoingMatch.MatchSeries, m_currentOngoingMatch.MatchId);
                }
                else
                {
                    gameModesManager.LastMatchSummary = null;
                }
            }
            #endregion //MATCH DATA

            #region PLAYERS CONFIG
            GameMatchConfiguration gameMatchConfiguration = gameModesManager.InitGameMatchConfiguration(m_currentOngoingMatch.TeamIdA, m_currentOngoingMatch.TeamIdB);
            // The saved period index is restored so play resumes in the period where it was saved.
            gameMatchConfiguration.CurrentPeriodIdx = m_currentOngoingMatch.CurrentPeriod;

            for (int teamIndex = 0; teamIndex < 2; ++teamIndex)
            {
                OngoingMatchTeamSaveObject teamSaveObject = gameSavesManager.GetLocalOngoingMatchTeamSaveObject(teamIndex);

                RuntimeTeamConfig teamConfig = gameMatchConfiguration.GetSelectedTeamConfigFromTeamMatchId(teamIndex);

                teamConfig.SetPlayerIds(teamSaveObject.PlayersIds);
                teamConfig.LoadTeamComposition(teamSaveObject.TeamSelection);
            }
            #endregion //PLAYERS CONFIG
        }

        /// <summary>
        /// Team stats are restored first because each team's score is taken from its rebuilt
        /// summary. For example, if team 1's saved goals per period add up to 3, then Score[1]
        /// becomes 3.
        /// </summary>
        public void LoadOngoingMatchStats(GameMatchConfiguration gameMatchConfiguration, InGameStatsContainer inGameStatsContainer)
        {
            GameSavesManager gameSavesManager = IGameSavesManager.Instance as GameSavesManager;

            #region TEAMS
            for (int teamIndex = 0; teamIndex < 2; ++teamIndex)
            {
                OngoingMatchTeamSaveObject teamSaveObject = gameSavesManager.GetLocalOngoingMatchTeamSaveObject(teamIndex);
                inGameStatsContainer.LoadSummaryStats(teamIndex, teamSaveObject.ShootsPerPeriod, teamSaveObject.GoalsPerPeriod);

                gameMatchConfiguration.Score[teamIndex] = inGameStatsContainer.SummaryGameStats[teamIndex].TotalGoals;
            }
            #endregion //TEAMS

            #region PLAYERS
            for (int teamIndex = 0; teamIndex < 2; ++teamIndex)
            {
                RuntimeTeamConfig teamConfiguration = gameMatchConfiguration.GetSelectedTeamConfigFromTeamMatchId(teamIndex);

                int selectedCharactersCount = teamConfiguration.GetSelectedCharactersCnt();

                for (int i = 0; i < selectedCharactersCount; ++i)
                {
                    CharacterRuntimeData runtimeData = teamConfiguration.GetSelectionTeammateRuntimeData(i);

                    OngoingMatchPlayerSaveObject ongoingMatchPlayerSaveObject = gameSavesManager.GeLocalOngoingMatchPlayerSaveObject(teamIndex, i);

                    // Stamina, licences and played state are restored for every selected player,
                    // whether or not any stats were saved for them.
                    runtimeData.HasPlayedCurrentMatch = ongoingMatchPlayerSaveObject.HasPlayed;
                    runtimeData.CurrentStamina = ongoingMatchPlayerSaveObject.Stamina;
                    runtimeData.CurrentPlayingLicenses = ongoingMatchPlayerSaveObject.PlayingLicenses;
                    runtimeData.CurrentLicenseUse = ongoingMatchPlayerSaveObject.PlayingLicenseUse;

                    // Stats are filled in only for players who took part and have saved entries.
                    // An empty list means nothing was recorded when the match was saved.
                    if (runtimeData.HasPlayedCurrentMatch && ongoingMatchPlayerSaveObject.MatchStats.Count > 0)
                    {
                        LoadGameStats(inGameStatsContainer.GetStats(runtimeData.CharacterId), ongoingMatchPlayerSaveObject, runtimeData);
                    }
                }
            }
            #endregion //PLAYERS

            // This reads the save object, so a LoadOngoingMatchGeneralData or Init call must come
            // first.
            OngoingMatchMoneySpent.WeakMoney = m_currentOngoingMatch.SpentMoney;
        }

        /// <summary>
        /// Reads MatchStats by the same fixed positions SaveOngoingMatchPlayerData wrote. There are
        /// nine entries for outfield players, indices 0 to 8, and two for goalkeepers. The
        /// IsGoalKeeper value at load time decides which layout is read.
        /// </summary>
        private void LoadGameStats(CharacterGameStats characterGameStats, OngoingMatchPlayerSaveObject ongoingMatchPlayerSave, CharacterRuntimeData characterRuntimeData)
        {
            if (!characterRuntimeData.IsGoalKeeper)
            {
                characterGameStats.ShootsInBounds = ongoingMatchPlayerSave.MatchStats[0];
                characterGameStats.TotalShoots = ongoingMatchPlayerSave.MatchStats[1];
                characterGameStats.AssistsCnt = ongoingMatchPlayerSave.MatchStats[2];
                characterGameStats.GoalsScored = ongoingMatchPlayerSave.MatchStats[3];
                characterGameStats.OwnGoalsScored = ongoingMatchPlayerSave.MatchStats[4];
                characterGameStats.ChargesCnt = ongoingMatchPlayerSave.MatchStats[5];
                characterGameStats.WasChargedCnt = ongoingMatchPlayerSave.MatchStats[6];
                characterGameStats.FaceOffWon = ongoingMatchPlayerSave.MatchStats[7];
                characterGameStats.TotalFaceoffs = ongoingMatchPlayerSave.MatchStats[8];
            }
            else
            {
                characterGameStats.ComputedGoalStops = ongoingMatchPlayerSave.MatchStats[0];
                characterGameStats.CumulatedShootsInBounds = ongoingMatchPlayerSave.MatchStats[1];
            }
        }

        /// <summary>
        /// Restarts the saved match from the beginning with the same teams and mode. Goal data in
        /// the saved summary is reset when the mode keeps a summary. Passing null stats to
        /// StartOngoingMatch overwrites the saved team and player stats. The money spent is not
        /// reset here, so its current value is saved again.
        /// </summary>
        public void ReplayOngoingMatch()
        {
            GameModesManager gameModesManager = Singleton<GlobalManager>.Instance.GameModesManager;

            if (gameModesManager.GetLastMatchGameModeSettings().SaveMatchSummary)
            {
                GameSavesManager gameSavesManager = IGameSavesManager.Instance as GameSavesManager;

                MatchSummarySaveObject matchSummary = gameSavesManager.GetMatchSummary(m_currentOngoingMatch.MatchSeries, m_currentOngoingMatch.MatchId);
                matchSummary.ResetGoalData();
            }

                gameModesManager.PrepareNewGameMatchConfig(m_currentOngoingMatch.TeamIdA, m_currentOngoingMatch.TeamIdB, null, null, null);
            StartOngoingMatch(m_currentOngoingMatch.GameModeId, gameModesManager.PlayedGameMatchConfig, null);
        }

        /// <summary>
        /// Ends the saved match without taking the spent money from the saves or reporting
        /// statistics, unlike OnOngoingMatchFinished. The spent money is then zeroed.
        /// </summary>
        public void CancelOngoingMatch()
        {
            m_currentOngoingMatch.OnOngoingMatchFinished();
            OngoingMatchMoneySpent.SetToZero();
        }

        /// <summary>
        /// Score comes straight from the team save objects: slot 0 gives team A and slot 1 gives
        /// team B. No configuration has to be loaded first.
        /// </summary>
        public void GetOngoinfMatchScore(out int scoreA, out int scoreB)
        {
            GameSavesManager gameSavesManager = IGameSavesManager.Instance as GameSavesManager;
            OngoingMatchTeamSaveObject teamSave = gameSavesManager.GetLocalOngoingMatchTeamSaveObject(0);

            scoreA = teamSave.TotalGoals;

            teamSave = gameSavesManager.GetLocalOngoingMatchTeamSaveObject(1);
            scoreB = teamSave.TotalGoals;
        }

        public bool IsOngoingMatchPlayed()
        {
            return m_isOngoingMatchStarted;
        }
        #endregion //GENERAL

        #region GETTERS & SETTERS
        public MoneyData OngoingMatchMoneySpent
        {
            get
            {
                if (m_ongoingMatchMoneySpent == null)
                {
                    m_ongoingMatchMoneySpent = new MoneyData();
                }

                return m_ongoingMatchMoneySpent;
            }
        }

        /// <summary>
        /// Lets a caller replace the save object that the other methods read and write.
        /// </summary>
        public OngoingMatchSaveObject CurrentOngoingMatch
        {
            get { return m_currentOngoingMatch; }

            set { m_currentOngoingMatch = value; }
        }
        #endregion //GETTERS & SETTERS
    }
}
