/*
 * Drives the game modes of a sports game: it records which mode and which saved match are being
 * played, builds the match configuration for two teams, applies difficulty and mode modifiers to
 * the opponent of the selected team, and settles a match by saving team data, paying rewards and
 * notifying statistics and analytics. For the championship it simulates the AI-only matches up to
 * the selected team's next match, rebuilds the leaderboard from saved results, seeds and advances
 * the playoff bracket, and generates each new season. The daily cup series is replaced whenever it
 * was not created today. Calls share the last mode index, the last series, match and summary, the
 * played configuration, and the lazily built leaderboard and playoff results. A match has to be
 * prepared through OnMatchPrepared, PrepareQuickMatch or PrepareOngoingMatchConfiguration before
 * the period and quit callbacks run, because those callbacks read m_playedGameMatchConfig.
 */
using LanvaNix.CustomAnalytics;
using LanvaNix.DatabaseManagement;
using LanvaNix.GameConfiguration;
using LanvaNix.GameManagement.GameModes.GameModesSettings;
using LanvaNix.GameManagement.GameModes.LeaderboardComputing;
using LanvaNix.GameManagement.GameModes.MatchSimulation;
using LanvaNix.GameManagement.GameModes.Playoffs;
using LanvaNix.GameManagement.GameModes.TeamSimulation;
using LanvaNix.Gameplay.Characters.Characteristics;
using LanvaNix.Gameplay.Settings;
using LanvaNix.Gameplay.Stats;
using LanvaNix.MetaGame.GameStatistics;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.Saves;
using LanvaNix.Saves.MatchSaves;
using LanvaNix.Saves.OngoingMatch;
using LanvaNix.Saves.TeamSaves;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityCustom.ClassUtils;
using UnityCustom.CustomUI;
using UnityCustom.MetaGame.GameStatistics;
using UnityCustom.Saves;
using UnityEngine;
using GameSeriesConfiguration = LanvaNix.GameConfiguration.GameSeriesConfiguration;

namespace LanvaNix.GameManagement.GameModes
{
    public class GameModesManager : MonoBehaviour
    {
        /// <summary>
        /// Indexed by the BaseGameModes values: GetChampionshipModeSettings,
        /// GetDailycupModeSettings and GetQuickMatchModeSettings read fixed slots, so the inspector
        /// order has to follow the enum (0 quick match, 1 championship, 2 daily cup). Each entry
        /// also carries its own GameModeId, a separate number that GetGameModeSettingsIdx maps back
        /// to the slot.
        /// </summary>
        [SerializeField, Header("Game modes")]
        private GameModesSettings.IGameModeSettings[] m_gameModes = default;

        /// <summary>
        /// Chooses the difficulty modifier from the number of games the user has played, as
        /// GetDifficultyCharacteristicsModifier shows.
        /// </summary>
        [SerializeField]
        private GameDifficultyManager m_difficultyManager = default;

        /// <summary>
        /// Plays out the matches that do not involve the selected team when SimulateMatchesOfPhase
        /// walks a championship phase.
        /// </summary>
        [SerializeField, Header("Match simulation")]
        private IMatchSimulator m_matchSimulator = default;

        /// <summary>
        /// Handed to the teams management module for period ends, finished matches, substitutions
        /// and selection checks and updates.
        /// </summary>
        [SerializeField, Header("Team simulation")]
        private ITeamSimulator m_teamSimulator = default;

        /// <summary>
        /// Scoring rules given to the leaderboard data when points are computed after the table is
        /// rebuilt from saved results.
        /// </summary>
        [SerializeField, Header("Leaderboard Computing")]
        private ChampionshipLeaderboardComputer m_championshipLeaderboardComputer = default;

        /// <summary>
        /// Built on first use by UpdateChampionshipLeaderboard and dropped when a new season is
        /// generated. Its out-of-date flag decides whether the next update recomputes the table, so
        /// paths that change championship results mark it stale.
        /// </summary>
        [NonSerialized]
        private IChampionshipLeaderboardData m_leaderboardData = null;

        /// <summary>
        /// Index into m_gameModes, not a GameModeId. It selects the settings used by later match
        /// steps, rewards and analytics; GetLastMatchGameModeSettings returns null when the index
        /// is not below the array length.
        /// </summary>
        [NonSerialized]
        private int m_lastMatchGameModeIdx = 0;

        /// <summary>
        /// Series of the match being played; null for a quick match and after a series match is
        /// quit, in which case InitGameMatchConfiguration uses phase 0 and GetMatchGameModePhase
        /// returns 0.
        /// </summary>
        [NonSerialized]
        private MatchSeriesSaveObject m_lastMatchSeriesData = null;
        /// <summary>
        /// Saved match being played; cleared for quick matches, when an ongoing match is reloaded
        /// and when a series match is quit.
        /// </summary>
        [NonSerialized]
        private MatchDataSaveObject m_lastMatchData = null;

        /// <summary>
        /// Summary tied to the saved match, or null when the mode does not keep summaries; handed
        /// to the match configuration when it is initialised.
        /// </summary>
        [NonSerialized]
        private MatchSummarySaveObject m_lastMatchSummary = default;

        /// <summary>
        /// One configuration object reused from match to match: created once in
        /// InitGameMatchConfiguration and re-initialised afterwards, so references to it held
        /// elsewhere keep pointing at the current match.
        /// </summary>
        [NonSerialized]
        private GameMatchConfiguration m_playedGameMatchConfig = null;

        /// <summary>
        /// Bracket state of the championship playoffs, created lazily from the playoff phase level
        /// count and reset to null when a new season starts. Readers such as
        /// GetLastMatchRewardsData in the playoffs or IsCurrentChampionshipFinished expect
        /// GetPlayoffResults or OnChampionshipPhaseEnd to have built it.
        /// </summary>
        [NonSerialized]
        private PlayoffResultsData m_playoffResultsData = null;

        /// <summary>
        /// Created on first access by the TeamsManagementModule property through
        /// CreateTeamsManagementModule.
        /// </summary>
        [NonSerialized]
        private GameModesModule.TeamsManagementModule m_teamsManagementModule = null;

        /// <summary>
        /// Exposed through PlayingCharacters; 3 unless set in the inspector.
        /// </summary>
        [SerializeField, Header("General")]
        private int m_playingCharacters = 3;

        public MatchDataSaveObject LastMatchData { get => m_lastMatchData; set => m_lastMatchData = value; }
        public int LastMatchGameModeIdx => m_lastMatchGameModeIdx;
        public int PlayingCharacters => m_playingCharacters;
        public GameMatchConfiguration PlayedGameMatchConfig { get => m_playedGameMatchConfig; set => m_playedGameMatchConfig = value; }
        public IChampionshipLeaderboardData LeaderboardData => m_leaderboardData;
        public MatchSeriesSaveObject LastMatchSeriesData { get => m_lastMatchSeriesData; set => m_lastMatchSeriesData = value; }

        public ITeamSimulator TeamSimulator => m_teamSimulator;
        public GameModesModule.TeamsManagementModule TeamsManagementModule
        {
            get
            {
                if (m_teamsManagementModule == null) m_teamsManagementModule = CreateTeamsManagementModule();
                return m_teamsManagementModule;
            }
        }
        public MatchSummarySaveObject LastMatchSummary { get => m_lastMatchSummary; set => m_lastMatchSummary = value; }

        /// <summary>
        /// Looks up the regular-season entry of the championship phase list through
        /// ChampionshipPhaseIdx; GetPlayoffPhaseSettings below does the same with PlayOffPhaseIdx.
        /// </summary>
        private GameModesSettings.IGameModeSettings.GameModePhaseSettings GetChampionshipRegularSeasonPhaseSettings()
        {
            var championshipModeSettings = GetChampionshipModeSettings();
            int phaseIdx = championshipModeSettings.ChampionshipPhaseIdx;
            return championshipModeSettings.PhasesSettings[phaseIdx];
        }

        private GameModesSettings.IGameModeSettings.GameModePhaseSettings GetPlayoffPhaseSettings()
        {
            var championshipModeSettings = GetChampionshipModeSettings();
            int phaseIdx = championshipModeSettings.PlayOffPhaseIdx;
            return championshipModeSettings.PhasesSettings[phaseIdx];
        }

        /// <summary>
        /// Both lookups forward to the leaderboard, so UpdateChampionshipLeaderboard must have
        /// created it first.
        /// </summary>
        public int GetChampionshipLeaderboardPosition(int teamId)
        {
            return m_leaderboardData.GetTeamLeaderboardPosition(teamId);
        }

        public int GetChampionshipContestantsCnt()
        {
            return m_leaderboardData.GetTeamsCount();
        }

        /// <summary>
        /// The values double as indices into m_gameModes and as the stored m_lastMatchGameModeIdx,
        /// so their order must match the inspector array.
        /// </summary>
        public enum BaseGameModes
        {
            FAST_MATCH,
            CHAMPIONSHIP,
            DAILY_CUP
        }

        /// <summary>
        /// Stops the simulation, generation and saving coroutines started on this component
        /// together with it.
        /// </summary>
        private void OnDestroy()
        {
            StopAllCoroutines();
        }

        public void Init()
        {
        }

        /// <summary>
        /// These three only switch the current mode index; the last series and match are left as
        /// they are.
        /// </summary>
        public void OnChampionshipModeChosen()
        {
            m_lastMatchGameModeIdx = (int)BaseGameModes.CHAMPIONSHIP;
        }

        public void OnDefaultGameModeChosen()
        {
            m_lastMatchGameModeIdx = (int)BaseGameModes.FAST_MATCH;
        }

        public void OnDailycupGameModeChosen()
        {
            m_lastMatchGameModeIdx = (int)BaseGameModes.DAILY_CUP;
        }

        /// <summary>
        /// Championship and daily cup entry points that pass the matching mode index to
        /// OnMatchPrepared.
        /// </summary>
        public void OnChampionshipMatchPrepared(MatchSeriesSaveObject matchSeries, MatchDataSaveObject matchData)
        {
            OnMatchPrepared(matchSeries, matchData, (int)BaseGameModes.CHAMPIONSHIP);
        }

        public void OnDailycupMatchPrepared(MatchSeriesSaveObject matchSeries, MatchDataSaveObject matchData)
        {
            OnMatchPrepared(matchSeries, matchData, (int)BaseGameModes.DAILY_CUP);
        }
        /// <summary>
        /// Stores the series and match, reads the summary for the given mode, then sets the mode
        /// index. The index has to be set before PrepareNewGameMatchConfig, because
        /// GetLastMatchGameModeSettings reads it to choose the team data rules and the phase
        /// settings.
        /// </summary>
        public void OnMatchPrepared(MatchSeriesSaveObject matchSeries, MatchDataSaveObject matchData, int gameModeIdx)
        {
            m_lastMatchSeriesData = matchSeries;
            m_lastMatchData = matchData;
            m_lastMatchSummary = GetMatchSummary(gameModeIdx, matchSeries.SeriesId, matchData.MatchId);
            m_lastMatchGameModeIdx = gameModeIdx;

            PrepareNewGameMatchConfig(m_lastMatchData.TeamIdA, m_lastMatchData.TeamIdB, GetLastMatchGameModeSettings());
        }

        /// <summary>
        /// Clears every series reference so InitGameMatchConfiguration falls back to phase 0 and no
        /// summary is attached, then builds the configuration under the quick match settings.
        /// </summary>
        public void PrepareQuickMatch(int teamIdA, int teamIdB)
        {
            m_lastMatchSeriesData = null;
            m_lastMatchData = null;
            m_lastMatchSummary = null;
            m_lastMatchGameModeIdx = (int)BaseGameModes.FAST_MATCH;

            SetCharacteristicsModifiers(teamIdA);
            PrepareNewGameMatchConfig(teamIdA, teamIdB, GetLastMatchGameModeSettings());
        }
        
        /// <summary>
        /// Team data is loaded before the configuration is initialised so the runtime team configs
        /// carry their selections, and modifiers are applied last because
        /// SetCharacteristicsModifiers returns early without a configuration. The selected team has
        /// to be one of the two ids, since its runtime config is fetched from the new configuration
        /// and given player 0.
        /// </summary>
        public void PrepareNewGameMatchConfig(int teamIdA, int teamIdB, GameModesSettings.IGameModeSettings gameModesSettings = null, CharacterCharacteristicsModifiersSettings aiCharacteristicsGameModeModifier = null, CharacterCharacteristicsModifiersSettings aiCharacteristicsTeamModifier = null)
        {
            if (gameModesSettings == null) gameModesSettings = GetLastMatchGameModeSettings();

            var gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
            int selectedTeamId = gameSavesManager.GetSelectedTeamId();
            int playerMatchTeamIdx = 2;

            TryLoadTeamsData(teamIdA, teamIdB, gameSavesManager, gameModesSettings);

            InitGameMatchConfiguration(teamIdA, teamIdB);
            var selectedTeamRuntimeConfig = m_playedGameMatchConfig.GetTeamFromId(selectedTeamId);
            selectedTeamRuntimeConfig.SetPlayer(0, playerMatchTeamIdx);

            SetCharacteristicsModifiers(selectedTeamId);
        }

        /// <summary>
        /// Reuses m_playedGameMatchConfig and takes the match settings from the phase the last
        /// series is in, or phase 0 without a series. Example: a championship series in its playoff
        /// phase yields that phase's GameMatchSettings, while a quick match reads phase 0 of the
        /// quick match settings.
        /// </summary>
        public GameMatchConfiguration InitGameMatchConfiguration(int teamIdA, int teamIdB)
        {
            var teamDatabaseManher = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
            RuntimeTeamConfig teamA = teamDatabaseManher.GetRuntimeTeamConfig(teamIdA);
            RuntimeTeamConfig teamB = teamDatabaseManher.GetRuntimeTeamConfig(teamIdB);

            if (m_playedGameMatchConfig == null)
            {
                m_playedGameMatchConfig = new GameMatchConfiguration();
            }
            
            int currentPhase = 0;
            if (m_lastMatchSeriesData != null) currentPhase = m_lastMatchSeriesData.CurrentPhase;

            var matchSettings = GetLastMatchGameModeSettings().PhasesSettings[currentPhase].PhaseConfig.GameMatchSettings;

            m_playedGameMatchConfig.Init(matchSettings, teamA, teamB, m_lastMatchData, m_lastMatchSummary);

            return m_playedGameMatchConfig;
        }

        /// <summary>
        /// The modifier follows the user's total played games, a count that OnMatchQuit raises
        /// through OnGameFinished on the user data.
        /// </summary>
        public CharacterCharacteristicsModifiersSettings GetDifficultyCharacteristicsModifier()
        {
            var gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
            CharacterCharacteristicsModifiersSettings difficultyCharacteristicModifier = m_difficultyManager.GetDifficultyMultiplier(gameSavesManager.GetUserDataSaveObject().TotalPlayedGamesCnt);
            return difficultyCharacteristicModifier;
        }

        /// <summary>
        /// Championship and daily cup get a per-match modifier; the quick match and any other index
        /// get null.
        /// </summary>
        public CharacterCharacteristicsModifiersSettings GetGameModeCharacteristicsModifier(MatchSeriesSaveObject matchSeries, MatchDataSaveObject matchData, int gameModeIdx)
        {
            if (gameModeIdx == (int)BaseGameModes.CHAMPIONSHIP)
            {
                return GetChampionshipCharacteristicModifierSettings(matchSeries, matchData);
            }
            else if (gameModeIdx == (int)BaseGameModes.DAILY_CUP)
            {
                return GetDailycupCharacteristicModifierSettings(matchSeries, matchData);
            }
            return null;
        }

        /// <summary>
        /// Only championship teams carry their own modifier, the one stored on their save by
        /// UpdateChampionshipTeamModifiers at season start; other modes get null.
        /// </summary>
        public CharacterCharacteristicsModifiersSettings GetTeamCharacteristicsModifier(int gameModeIdx, int teamId)
        {
            if (gameModeIdx == (int)BaseGameModes.CHAMPIONSHIP)
            {
                return GetChampionshipTeamCharacteristicModifierSettings(teamId);
            }
            return null;
        }

        /// <summary>
        /// Only the opponent of the selected team is modified. The difficulty modifier is set in
        /// every mode and the quick match stops there; other modes also get the per-match and
        /// per-team modifiers, the latter null outside the championship. Nothing happens without a
        /// configuration or when the id has no opponent in it.
        /// </summary>
        public void SetCharacteristicsModifiers(int selectedTeamId)
        {
            if (m_playedGameMatchConfig == null) return;

            RuntimeTeamConfig opponentTeam = m_playedGameMatchConfig.GetOpponentTeamFromId(selectedTeamId);
            if (opponentTeam == null) return;

            opponentTeam.DifficultyTeamModifier = GetDifficultyCharacteristicsModifier();

            if (m_lastMatchGameModeIdx == (int)BaseGameModes.FAST_MATCH) return;

            opponentTeam.AiCharacteristicsGameModeModifier = GetGameModeCharacteristicsModifier(m_lastMatchSeriesData, m_lastMatchData, m_lastMatchGameModeIdx);
            opponentTeam.AiCharacteristicsTeamModifier = GetTeamCharacteristicsModifier(m_lastMatchGameModeIdx, opponentTeam.TeamId);
        }

        /// <summary>
        /// Rebuilds the configuration of a match saved mid-play. The series references are cleared
        /// first, and the mode settings are read with the index held before
        /// LoadOngoingMatchGeneralData runs. Team data is loaded with isOnGoingMatch set, which
        /// skips the selection update so the current selections are not rebuilt; a championship
        /// match also refreshes the leaderboard.
        /// </summary>
        public GameMatchConfiguration PrepareOngoingMatchConfiguration()
        {
            m_lastMatchData = null;
            m_lastMatchSeriesData = null;
            GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
            GameModesSettings.IGameModeSettings gameModeSettings = m_gameModes[m_lastMatchGameModeIdx];
            gameSavesManager.LoadOngoingMatchGeneralData(this);
            SetCharacteristicsModifiers(gameSavesManager.GetSelectedTeamId());

            TryLoadTeamsData(m_playedGameMatchConfig.GetSelectedTeamConfigFromTeamMatchId((int)GameMatchConfiguration.TeamMatchIdx.PlayerTeam).TeamId,
                                                        m_playedGameMatchConfig.GetSelectedTeamConfigFromTeamMatchId((int)GameMatchConfiguration.TeamMatchIdx.OtherTeam).TeamId,
                                                        gameSavesManager, gameModeSettings, true);

            if (m_lastMatchGameModeIdx == (int)BaseGameModes.CHAMPIONSHIP)
            {
                UpdateChampionshipLeaderboard();
            }

            return m_playedGameMatchConfig;
        }

        /// <summary>
        /// Reports the resume with the first player team, the mode id and the current period.
        /// </summary>
        public void OnMatchResumed()
        {
            int teamId = m_playedGameMatchConfig.GetFirstPlayerTeam().TeamId;
            SportsAnalyticsManager.OnMatchResumed(teamId, GetLastMatchGameModeSettings().GameModeId, PlayedGameMatchConfig.CurrentPeriodIdx);
        }

        /// <summary>
        /// Hands the configuration and the live stats container to the saves manager, which loads
        /// the ongoing match statistics.
        /// </summary>
        public void UpdateStatsFromOngoingMatch(InGameStatsContainer inGameStatsContainer)
        {
            GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
            gameSavesManager.LoadOngoingMatchStats(m_playedGameMatchConfig, inGameStatsContainer);
        }

        public void ReplayOngoingMatch()
        {
            GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
            gameSavesManager.ReplayOngoingMatch();
        }

        /// <summary>
        /// Only notifies analytics with both team ids and the mode id; the stats container is not
        /// used.
        /// </summary>
        public void OnNewMatchLaunched(InGameStatsContainer inGameStatsContainer)
        {
            var gameModeSettings = GetLastMatchGameModeSettings();
            SportsAnalyticsManager.OnNewMatch(m_playedGameMatchConfig.GetFirstPlayerTeam().TeamId, m_playedGameMatchConfig.GetFirstAiTeam().TeamId, gameModeSettings.GameModeId);
        }

        /// <summary>
        /// Ends a period: optionally prepares the autosave, then lets the teams management module
        /// process both team slots, with the last argument true for a team that is not AI
        /// controlled.
        /// </summary>
        public void OnGamePeriodEnd(InGameStatsContainer inGameStatsContainer)
        {
            var gameModeSettings = GetLastMatchGameModeSettings();
            // save the match only if the game lasted more than one play
            if (gameModeSettings.AutosaveMatch && m_playedGameMatchConfig.CurrentPeriodIdx == (int)GameMatchConfiguration.GamePeriodId.FIRST_PERIOD)
            {
                GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
                gameSavesManager.PrepareOngoingMatch();
            }

            var teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
            RuntimeTeamConfig teamConfig = m_playedGameMatchConfig.GetSelectedTeamConfigFromTeamMatchId((int)GameMatchConfiguration.TeamMatchIdx.PlayerTeam);
            TeamsManagementModule.OnTeamPeriodEnd(teamConfig, teamDatabaseManager, m_teamSimulator, !teamConfig.IsAiTeam);

            RuntimeTeamConfig npcTeamConfig = m_playedGameMatchConfig.GetSelectedTeamConfigFromTeamMatchId((int)GameMatchConfiguration.TeamMatchIdx.OtherTeam);
            TeamsManagementModule.OnTeamPeriodEnd(npcTeamConfig, teamDatabaseManager, m_teamSimulator, !npcTeamConfig.IsAiTeam);
        }

        /// <summary>
        /// Saves happen only for regular periods: when the period index equals SECOND_PERIOD at the
        /// time of the call, StartSaveMatch creates the ongoing match save that OnGamePeriodEnd
        /// prepared after the first period; other regular periods update that save. Extra time
        /// skips saving. The configuration advances its period only after the save, so the save
        /// sees the index before the change.
        /// </summary>
        public void OnNewGamePeriod(InGameStatsContainer inGameStatsContainer)
        {
            bool hasExtraTime = m_playedGameMatchConfig.IsExtraTimePeriod();
            if (!hasExtraTime)
            {
                var gameModeSettings = GetLastMatchGameModeSettings();
                if (gameModeSettings.AutosaveMatch)
                {
                    GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
                    if (m_playedGameMatchConfig.CurrentPeriodIdx == (int)GameMatchConfiguration.GamePeriodId.SECOND_PERIOD)
                    {
                        StartSaveMatch(gameSavesManager, inGameStatsContainer);
                    }
                    else
                    {
                        gameSavesManager.UpdateOngoingMatch(m_playedGameMatchConfig, inGameStatsContainer);
                    }
                }
            }
            m_playedGameMatchConfig.OnNewGamePeriod(hasExtraTime);
        }

        /// <summary>
        /// Stores the ongoing match under the current mode's GameModeId, the value
        /// CreateNewDailyCupSeries compares before cancelling a daily cup save.
        /// </summary>
        private void StartSaveMatch(GameSavesManager gameSavesManager, InGameStatsContainer inGameStatsContainer)
        {
            var gameMode = GetLastMatchGameModeSettings();
            gameSavesManager.StartOngoingMatch(gameMode.GameModeId, m_playedGameMatchConfig, inGameStatsContainer);
        }

        /// <summary>
        /// Returns null for modes whose settings disable summaries, so a summary is attached only
        /// where the saves manager keeps one.
        /// </summary>
        private MatchSummarySaveObject GetMatchSummary(int gameModeIdx, int seriesId, int matchId)
        {
            GameModesSettings.IGameModeSettings gameModeSetting = m_gameModes[gameModeIdx];
            if (!gameModeSetting.SaveMatchSummary)
            {
                return null;
            }
            var gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
            return gameSavesManager.GetMatchSummary(seriesId, matchId);
        }

        /// <summary>
        /// Score is indexed by team match index, so the opponent's index is whichever of the two
        /// slots the first player team does not hold.
        /// </summary>
        public void OnMatchStopped()
        {
            int playerMatchTeamIdx = m_playedGameMatchConfig.GetFirstPlayerTeamMatchId();
            int otherTeamMatchIdx = playerMatchTeamIdx == (int)GameMatchConfiguration.TeamMatchIdx.PlayerTeam ? (int)GameMatchConfiguration.TeamMatchIdx.OtherTeam : (int)GameMatchConfiguration.TeamMatchIdx.PlayerTeam;
            int teamId = m_playedGameMatchConfig.GetFirstPlayerTeam().TeamId;
            SportsAnalyticsManager.OnMatchStopped(teamId, GetLastMatchGameModeSettings().GameModeId, m_playedGameMatchConfig.Score[playerMatchTeamIdx], m_playedGameMatchConfig.Score[otherTeamMatchIdx], m_playedGameMatchConfig.CurrentPeriodIdx);
        }

        /// <summary>
        /// Settles a finished or abandoned match. Order matters: rewards are computed while
        /// m_lastMatchSeriesData and m_lastMatchData are still set, since GetLastMatchRewardsData
        /// reads them for the phase and match id, and the series references are cleared only
        /// afterwards. Analytics runs last, after the configuration's own OnMatchQuit.
        /// </summary>
        public void OnMatchQuit(bool playedExtraTime)
        {
            GameModesSettings.IGameModeSettings gameModeSettings = GetLastMatchGameModeSettings();

            var gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
            // Closes any ongoing match save before results are applied and counts the game toward
            // difficulty progression.
            gameSavesManager.TryFinishOngoingMatch();

            gameSavesManager.GetUserDataSaveObject().OnGameFinished();

            int selectedTeamId = gameSavesManager.GetSelectedTeamId();

            // Both team slots are passed, but TryUpdateTeamDataOnFinishedMatch persists an AI team
            // only when the mode also uses saved data for AI teams.
            if (gameModeSettings != null && gameModeSettings.UseSavedDataForPlayer)
            {
                RuntimeTeamConfig teamConfig = m_playedGameMatchConfig.GetSelectedTeamConfigFromTeamMatchId((int)GameMatchConfiguration.TeamMatchIdx.PlayerTeam);
                TryUpdateTeamDataOnFinishedMatch(teamConfig, gameSavesManager, !teamConfig.IsAiTeam, gameModeSettings);

                RuntimeTeamConfig npcTeamConfig = m_playedGameMatchConfig.GetSelectedTeamConfigFromTeamMatchId((int)GameMatchConfiguration.TeamMatchIdx.OtherTeam);
                TryUpdateTeamDataOnFinishedMatch(npcTeamConfig, gameSavesManager, !npcTeamConfig.IsAiTeam, gameModeSettings);
            }

            AddMatchRewards(selectedTeamId, gameSavesManager);

            (Singleton<IStatisticsManager>.Instance as StatisticsManager).OnMatchPlayed(m_playedGameMatchConfig, selectedTeamId, gameModeSettings);

            // Only series matches have saved match data, so a quick match skips this block. The
            // daily cup win check reads the series' last match, so it fires only once that match
            // is played and won by the selected team.
            if (m_lastMatchData != null)
            {
                m_lastMatchData.OnMatchFinished(m_playedGameMatchConfig, playedExtraTime);
                m_lastMatchSeriesData.OnMatchFinished();
                if (gameModeSettings == GetDailycupModeSettings() && m_lastMatchSeriesData != null && WasCurrentDailyCupWon(m_lastMatchSeriesData, gameSavesManager, selectedTeamId))
                {
                    (Singleton<IStatisticsManager>.Instance as StatisticsManager).OnDailyCupWon();
                    SportsAnalyticsManager.OnDailycupWon(selectedTeamId);
                }

                m_lastMatchSeriesData = null;
                m_lastMatchData = null;
            }

            // reset leaderboard if championship
            if (gameModeSettings == GetChampionshipModeSettings())
            {
                // Marks the table stale so the next UpdateChampionshipLeaderboard counts the
                // result just played.
                m_leaderboardData.OnLeaderboardOutOfDate();
            }

            m_playedGameMatchConfig.OnMatchQuit(Singleton<GlobalManager>.Instance.TeamDatabaseManager);

            // Season number sent to analytics; stays 0 outside the championship.
            int championshipSeason = 0;
            var championshipModeSettings = GetChampionshipModeSettings();
            if (gameModeSettings == championshipModeSettings)
            {
                championshipSeason = championshipModeSettings.GetChampionshipSeason(gameSavesManager.GetChampionshipSeasonId());
            }

            // Score slots of the selected team and of its opponent, found from the team id rather
            // than from the player slot.
            int selectedTeamIdx = m_playedGameMatchConfig.GetTeamMatchIdFromTeamId(selectedTeamId);
            int oppTeamIdx = selectedTeamIdx == (int)GameMatchConfiguration.TeamMatchIdx.PlayerTeam ? (int)GameMatchConfiguration.TeamMatchIdx.OtherTeam : (int)GameMatchConfiguration.TeamMatchIdx.PlayerTeam;
            SportsAnalyticsManager.OnMatchEnd(selectedTeamId, m_playedGameMatchConfig.GetOpponentTeamFromId(selectedTeamId).TeamId, gameModeSettings.GameModeId, m_playedGameMatchConfig.Score[selectedTeamIdx],
                m_playedGameMatchConfig.Score[oppTeamIdx], m_playedGameMatchConfig.CurrentPeriodIdx, championshipSeason);
        }

        private GameResultType GetMatchResult(int teamId)
        {
            return m_playedGameMatchConfig.GetMatchResult(teamId);
        }

        /// <summary>
        /// The reward table is read with the result, a mode value and the phase. The mode value is
        /// 0 for quick matches and the regular season, the current playoff level during playoffs,
        /// and the match id in a daily cup. Example: daily cup match 3 in phase 0 reads
        /// GetMatchRewardsData(result, 3, 0). Returns null when no mode settings are found.
        /// </summary>
        public MoneyData GetLastMatchRewardsData(GameResultType matchResult, int selectedTeamId)
        {
            // get the rewards depending on the game mode
            GameModesSettings.IGameModeSettings gameModeSettings = GetLastMatchGameModeSettings();
            if (gameModeSettings == null) return null;

            int mode = 0;
            // Phase 0 when there is no series, as in a quick match.
            int currentPhase = GetMatchGameModePhase(m_lastMatchSeriesData, m_lastMatchData);

            if (GetLastMatchGameModeSettings() == GetChampionshipModeSettings())
            {
                var championshipModeSettings = GetChampionshipModeSettings();
                if (currentPhase == championshipModeSettings.PlayOffPhaseIdx)
                {
                    mode = m_playoffResultsData.GetPlayoffCurrentLevel();
                }
            } else if (GetLastMatchGameModeSettings() == GetDailycupModeSettings())
            {
                // After a resumed match m_lastMatchData is null, so the match held by the
                // configuration is used and kept for later reads.
                if(m_lastMatchData == null)
                {
                    m_lastMatchData = m_playedGameMatchConfig.MatchDataSaveobject;
                }
                mode = m_lastMatchData.MatchId;
            }

            return gameModeSettings.GetMatchRewardsData((int)matchResult, mode, currentPhase);
        }

        /// <summary>
        /// Pays the last victory reward of the playoff phase; does nothing outside the
        /// championship, since the cast then yields null.
        /// </summary>
        public void AddChampionshipVictoryReward()
        {
            var championshipModeSettings = GetLastMatchGameModeSettings() as GameModesSettings.ChampionshipModeSettings;
            if (championshipModeSettings == null) return;

            MoneyData victoryRewards = championshipModeSettings.GetPhaseRewardsSettings(championshipModeSettings.PlayOffPhaseIdx).GetLastVictoryReward();
            var gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
            gameSavesManager.AddAllMoneys(victoryRewards);
        }

        /// <summary>
        /// The result is taken from the configuration for the selected team; modes with no reward
        /// table add nothing.
        /// </summary>
        private void AddMatchRewards(int selectedTeamId, GameSavesManager gameSavesManager)
        {
            GameResultType matchResult = GetMatchResult(selectedTeamId);
            MoneyData matchRewards = GetLastMatchRewardsData(matchResult, selectedTeamId);
            if (matchRewards == null) return;

            gameSavesManager.AddAllMoneys(matchRewards);
        }

        /// <summary>
        /// Advances the championship up to the selected team's next match. In the regular season it
        /// simulates the remaining AI matches, refreshes the table and, when the phase ends, seeds
        /// the playoffs and re-enters itself to handle the next phase in the same call. In the
        /// playoffs it simulates, recounts the bracket, announces level changes to the player, and
        /// keeps creating and simulating matches while the simulation flag stays true. The table is
        /// marked stale at the end.
        /// </summary>
        public IEnumerator SimulateNextChampionshipMatches()
        {
            var gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
            MatchSeriesSaveObject championshipSeriesSaveObject = gameSavesManager.GetLastChampionshipSeries();
            int currentPhase = championshipSeriesSaveObject.CurrentPhase;
            GameModesSettings.ChampionshipModeSettings championshipModeSettings = GetChampionshipModeSettings();
            GameMatchSettings matchSettings = championshipModeSettings.PhasesSettings[currentPhase].PhaseConfig.GameMatchSettings;

            if (currentPhase == championshipModeSettings.ChampionshipPhaseIdx)
            {
                var isChampionshipPhaseEnded = new Result<bool>();
                yield return StartCoroutine(
                    SimulateMatchesOfPhase(championshipSeriesSaveObject, currentPhase, gameSavesManager,
                    matchSettings, championshipModeSettings, isChampionshipPhaseEnded));

                // Recomputes only if the table is flagged out of date; this method marks it stale
                // again at its end.
                UpdateChampionshipLeaderboard(championshipSeriesSaveObject, currentPhase, gameSavesManager);

                if (isChampionshipPhaseEnded.val)
                {
                    // The phase is marked finished and the playoffs are seeded before recursing;
                    // the recursive call reads CurrentPhase from the series again, and yield break
                    // keeps this frame from reaching the final stale marking a second time.
                    championshipSeriesSaveObject.OnPhaseFinished(currentPhase);
                    OnChampionshipPhaseEnd(championshipModeSettings, championshipSeriesSaveObject, gameSavesManager);
                    yield return StartCoroutine(SimulateNextChampionshipMatches());
                    yield break;
                }
            }
            else if (currentPhase == GetChampionshipModeSettings().PlayOffPhaseIdx)
            {
                var wereAllMatchesSimulated = new Result<bool>();
                // Level before simulation, kept to detect when a pass moves the bracket on and
                // qualification has to be announced.
                int currentPlayoffLevel = m_playoffResultsData.GetPlayoffCurrentLevel();
                int formerPlayoffLevel = currentPlayoffLevel;
                yield return StartCoroutine(
                SimulateMatchesOfPhase(championshipSeriesSaveObject, currentPhase, gameSavesManager,
                matchSettings, championshipModeSettings, wereAllMatchesSimulated));

                // update the playoff results. Don't need to wait entirely all the matches from the current round
                // to get the results up to date. Only from the next matchsets to be calculated.
                UpdatePlayoffResults();
                // A different level after the recount means the simulated results moved the
                // bracket on, so the selected team's outcome is announced once here.
                currentPlayoffLevel = m_playoffResultsData.GetPlayoffCurrentLevel();

                if (currentPlayoffLevel != formerPlayoffLevel)
                {
                    int selectedTeamId = gameSavesManager.GetSelectedTeamId();
                    CheckSelectedTeamPlayoffQualification(currentPlayoffLevel, selectedTeamId);
                    formerPlayoffLevel = currentPlayoffLevel;
                }

                // can be true after Bo1 to create Bo3/Bo5, or Bo3 to create Bo5,
                // or when all the playoff will be played to find the winner
                while (wereAllMatchesSimulated.val)
                {
                    // Each pass reads the level again, asks TryCreatePlayoffMatches for the next
                    // match of every set that is ready, simulates them and recounts;
                    // wereAllMatchesSimulated is refreshed by that simulation, and the loop
                    // continues while it stays true.
                    currentPlayoffLevel = m_playoffResultsData.GetPlayoffCurrentLevel();
                    GameSeriesConfiguration.GameSeriesPhaseConfiguration.PlayoffSeriesPhaseConfiguration playoffPhaseConfiguration =
                        championshipModeSettings.PhasesSettings[championshipModeSettings.PlayOffPhaseIdx].PhaseConfig as GameSeriesConfiguration.GameSeriesPhaseConfiguration.PlayoffSeriesPhaseConfiguration;

                    // When the current level reaches the level count, the bracket is complete. The
                    // final qualification check then runs, unless it already ran for this level,
                    // and the loop exits.
                    if (!IsPlayoffFinished(currentPlayoffLevel, playoffPhaseConfiguration))
                    {
                        TryCreatePlayoffMatches(championshipModeSettings, currentPlayoffLevel, championshipSeriesSaveObject, gameSavesManager);
                        yield return StartCoroutine(
                            SimulateMatchesOfPhase(championshipSeriesSaveObject, currentPhase, gameSavesManager,
                            matchSettings, championshipModeSettings, wereAllMatchesSimulated));

                        UpdatePlayoffResults();
                        currentPlayoffLevel = m_playoffResultsData.GetPlayoffCurrentLevel();
                    }
                    else
                    {
                        int selectedTeamId = gameSavesManager.GetSelectedTeamId();
                        if (currentPlayoffLevel != formerPlayoffLevel) CheckSelectedTeamPlayoffQualification(currentPlayoffLevel, selectedTeamId);
                        break;
                    }

                    // A level reached during this iteration is announced here, and
                    // formerPlayoffLevel then follows it so the same level is not announced twice.
                    if (currentPlayoffLevel != formerPlayoffLevel)
                    {
                        int selectedTeamId = gameSavesManager.GetSelectedTeamId();
                        CheckSelectedTeamPlayoffQualification(currentPlayoffLevel, selectedTeamId);
                    }
                    formerPlayoffLevel = currentPlayoffLevel;
                }
            }
            // Makes the next UpdateChampionshipLeaderboard recompute the table from the newly
            // simulated results.
            m_leaderboardData.OnLeaderboardOutOfDate();
        }

        /// <summary>
        /// Announces the selected team's playoff outcome after the bracket reached
        /// currentPlayoffLevel, but only if the team played the level just completed,
        /// currentPlayoffLevel - 1. When the bracket is complete it rewards a winner or reports a
        /// loss; otherwise it compares the levels left with whether the team reached the new level.
        /// Example: with 4 levels and current level 3, playoffLevelsToWin is 1, so a qualified team
        /// gets the finals popup and an eliminated one is sent to OnEliminatedAfterSemiFinales.
        /// </summary>
        private void CheckSelectedTeamPlayoffQualification(int currentPlayoffLevel, int selectedTeamId)
        {
            if (m_playoffResultsData.IsTeamPlayingPlayoffLevel(currentPlayoffLevel - 1, selectedTeamId))
            {
                var championshipModeSettings = GetChampionshipModeSettings();
                var gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
                int currentChampionshipSeason = championshipModeSettings.GetChampionshipSeason(gameSavesManager.GetChampionshipSeasonId());

                if (m_playoffResultsData.IsPlayOffFinished(currentPlayoffLevel))
                {
                    if (m_playoffResultsData.GetPlayoffWinner().TeamId == selectedTeamId)
                    {
                        AddChampionshipVictoryReward();
                        // dire au joueur qu'il a gagné
                        Singleton<GlobalManager>.Instance.TryDisplayChampionshipEventPopup((int)NarratorHelper.NarratorReplicLabels.CHAMPIONSHIP_OVER_WIN);

                        (Singleton<IStatisticsManager>.Instance as StatisticsManager).OnChampionshipWon();
                    }
                    else
                    {
                        Singleton<GlobalManager>.Instance.TryDisplayChampionshipEventPopup((int)NarratorHelper.NarratorReplicLabels.CHAMPIONSHIP_OVER_LOSE);
                    }

                    SportsAnalyticsManager.OnPlayoffFinished(selectedTeamId, m_playoffResultsData.GetTeamMatchSetDeltaVictories(currentPlayoffLevel - 1, selectedTeamId),
                        currentChampionshipSeason);
                }
                else
                {
                    // Counts above 3 show a qualified team nothing, and counts above 2 send no
                    // analytics for an eliminated team beyond the lose popup.
                    int playoffLevelsToWin = m_playoffResultsData.GetPlayoffLevelsCnt() - currentPlayoffLevel;
                    if (m_playoffResultsData.IsTeamPlayingPlayoffLevel(currentPlayoffLevel, selectedTeamId))
                    {
                        // dire au player qu'il vient de valider une levelId
                        switch (playoffLevelsToWin)
                        {
                            case 1:
                                Singleton<GlobalManager>.Instance.TryDisplayChampionshipEventPopup((int)NarratorHelper.NarratorReplicLabels.CHAMPIONSHIP_PLAYOFF_QUALIFIED_FINALS);
                                SportsAnalyticsManager.OnQualifiedForFinales(selectedTeamId, m_playoffResultsData.GetTeamMatchSetDeltaVictories(currentPlayoffLevel - 1, selectedTeamId),
                                    currentChampionshipSeason);
                                break;
                            case 2:
                                Singleton<GlobalManager>.Instance.TryDisplayChampionshipEventPopup((int)NarratorHelper.NarratorReplicLabels.CHAMPIONSHIP_PLAYOFF_QUALIFIED_SEMIFINALS);
                                SportsAnalyticsManager.OnQualifiedForSemiFinales(selectedTeamId, m_playoffResultsData.GetTeamMatchSetDeltaVictories(currentPlayoffLevel - 1, selectedTeamId),
                                    currentChampionshipSeason);
                                break;
                            case 3:
                                Singleton<GlobalManager>.Instance.TryDisplayChampionshipEventPopup((int)NarratorHelper.NarratorReplicLabels.CHAMPIONSHIP_PLAYOFF_QUALIFIED_TOP16);
                                break;
                        }
                    }
                    else
                    {
                        // dire au player qu'il a perdu par rapport a sa levelId en cours
                        Singleton<GlobalManager>.Instance.TryDisplayChampionshipEventPopup((int)NarratorHelper.NarratorReplicLabels.CHAMPIONSHIP_OVER_LOSE);
                        switch (playoffLevelsToWin)
                        {
                            case 1:
                                SportsAnalyticsManager.OnEliminatedAfterSemiFinales(selectedTeamId, m_playoffResultsData.GetTeamMatchSetDeltaVictories(currentPlayoffLevel - 1, selectedTeamId),
                                    currentChampionshipSeason);
                                break;
                            case 2:
                                SportsAnalyticsManager.OnEliminatedAfterQuarterFinales(selectedTeamId, m_playoffResultsData.GetTeamMatchSetDeltaVictories(currentPlayoffLevel - 1, selectedTeamId),
                                    currentChampionshipSeason);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the phase's match list from the series' NextMatchIdx. Played matches only move the
        /// cursor, the first unplayed match with the selected team stops the walk, and any other
        /// match has its teams loaded, is simulated, has its team data saved and then yields a
        /// frame. Example: cursor 10, matches 10 and 11 played, 12 between AI teams, 13 with the
        /// player: 12 is simulated and UpdateNextMatchIdx receives 13, and its return value becomes
        /// the flag the caller reads.
        /// </summary>
        private IEnumerator SimulateMatchesOfPhase(MatchSeriesSaveObject matchSeriesSaveObject, int phaseIdx, GameSavesManager gameSavesManager,
            GameMatchSettings matchSettings, GameModesSettings.IGameModeSettings gameModeSettings, Result<bool> isPhasesEnded)
        {
            int selectedTeamId = gameSavesManager.GetSelectedTeamId();

            int[] matchesIds = matchSeriesSaveObject.MatchIds[phaseIdx];
            int matchsCnt = matchesIds.Length;
            int firstMatchToCheck = matchSeriesSaveObject.NextMatchIdx;
            // Starts one before the cursor, so stopping at the very first match hands the
            // unchanged cursor back to UpdateNextMatchIdx.
            int lastMatchPlayedIdx = firstMatchToCheck - 1;

            for (int i = firstMatchToCheck; i < matchsCnt; i++)
            {
                MatchDataSaveObject currentMatch = gameSavesManager.GetMatchData(matchSeriesSaveObject.SeriesId, matchesIds[i]);
                if (currentMatch.WasMatchPlayed())
                {
                    lastMatchPlayedIdx = i;
                    continue;
                }
                else
                {
                    if (currentMatch.IsTeamPlaying(selectedTeamId)) break;

                    TryLoadTeamsData(currentMatch.TeamIdA, currentMatch.TeamIdB, gameSavesManager, gameModeSettings);
                    m_matchSimulator.SimulateMatch(currentMatch, matchSettings, gameModeSettings);
                    TryUpdateTeamsDataOnFinishedMatch(currentMatch, gameSavesManager, gameModeSettings);
                    lastMatchPlayedIdx = i;
                    yield return null;
                }
            }

            isPhasesEnded.val = matchSeriesSaveObject.UpdateNextMatchIdx(lastMatchPlayedIdx + 1, phaseIdx);
        }

        /// <summary>
        /// Playoff matches use the modifier for the current bracket level. Regular-season matches
        /// split the first phase's match list into four bands by id: the level is MatchId * 4 /
        /// matchsCntByPage in integer arithmetic, so with 40 matches id 25 gives 100 / 40 = 2.
        /// Returns null when the phase config has no modifiers.
        /// </summary>
        private CharacterCharacteristicsModifiersSettings GetChampionshipCharacteristicModifierSettings(MatchSeriesSaveObject matchSeries, MatchDataSaveObject matchData)
        {
            if (IsMatchInPlayoff(matchData, matchSeries))
            {
                var playoffGameModeSetting = GetPlayoffPhaseSettings();
                if (playoffGameModeSetting.PhaseConfig.CharacteristicModifiers == null) return null;

                int playoffLevel = m_playoffResultsData.GetPlayoffCurrentLevel();
                return playoffGameModeSetting.PhaseConfig.CharacteristicModifiers.GetModifiersSettings(playoffLevel);
            }

            var regularSeasonGameModeSetting = GetChampionshipRegularSeasonPhaseSettings();
            if (regularSeasonGameModeSetting.PhaseConfig.CharacteristicModifiers == null) return null;

            int matchsCntByPage = matchSeries.MatchIds[0].Length;
            int modifierLevel = Mathf.FloorToInt(matchData.MatchId * 4 / matchsCntByPage);
            return regularSeasonGameModeSetting.PhaseConfig.CharacteristicModifiers.GetModifiersSettings(modifierLevel);
        }

        /// <summary>
        /// Resolves the modifier id stored on the team's save through the championship settings.
        /// </summary>
        private CharacterCharacteristicsModifiersSettings GetChampionshipTeamCharacteristicModifierSettings(int teamId)
        {
            var gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
            TeamSaveObject teamSaveObject = gameSavesManager.GetTeamSaveObject(teamId);
            var championshipModeSettings = GetChampionshipModeSettings();
            return championshipModeSettings.GetCharacteristicsModifier(teamSaveObject.ChampionshipCharacteristicsModifierId);
        }

        /// <summary>
        /// Gives each championship AI team one modifier slot, skipping the selected team. Teams are
        /// visited in a rotation starting at a random offset and each slot takes at most its
        /// TeamsPerModifier count, so the spread is random but capped. Teams are saved one by one
        /// only when saveTeamsSaveobject is set; GenerateNewChampionshipSeason passes false and
        /// saves all teams later. One frame is yielded per team.
        /// </summary>
        private IEnumerator UpdateChampionshipTeamModifiers(GameSavesManager gameSavesManager, bool saveTeamsSaveobject = true)
        {
            var championshipModeSettings = GetChampionshipModeSettings();
            int selectedTeamId = gameSavesManager.GetSelectedTeamId();
            var teamsDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
            TeamConfig[] championshipTeams = teamsDatabaseManager.GetBaseChampionshipTeams();

            int modifiersCnt = championshipModeSettings.TeamsPerModifier.Length;
            var currentTeamsPerModifier = new int[modifiersCnt];
            for (int m = 0; m < modifiersCnt; m++) currentTeamsPerModifier[m] = 0;

            int teamsCnt = championshipTeams.Length;
            // Integer Random.Range excludes its upper bound, so the offset lies in 0 to teamsCnt -
            // 1 and the modulo visits each team exactly once.
            int teamsOffset = UnityEngine.Random.Range(0, teamsCnt);

            for (int i = 0; i < teamsCnt; i++)
            {
                TeamConfig currentTeam = championshipTeams[(i + teamsOffset) % teamsCnt];
                if (currentTeam.TeamId == selectedTeamId) continue;

                int modifier = GetAvaibleModifier(currentTeamsPerModifier, championshipModeSettings.TeamsPerModifier, modifiersCnt);
                TeamSaveObject teamSaveObject = gameSavesManager.GetTeamSaveObject(currentTeam.TeamId);
                teamSaveObject.ChampionshipCharacteristicsModifierId = championshipModeSettings.GetCharacteristicsModifierId(modifier);

                if (saveTeamsSaveobject)
                {
                    teamSaveObject.TrySaveDataToMainSaver();
                }
                yield return null;
            }
        }

        /// <summary>
        /// Returns the first slot below its cap, scanning from a random start and wrapping around,
        /// and counts the team in it. Example: caps [2, 3, 2], counts [2, 3, 0] and offset 1: slot
        /// 1 is full, slot 2 has room, so 2 is returned and its count becomes 1.
        /// </summary>
        private int GetAvaibleModifier(int[] currentTeamsPerModifier, int[] maxTeamsPerModifier, int modifiersCnt)
        {
            int indexOffset = UnityEngine.Random.Range(0, modifiersCnt);
            for (int i = 0; i < modifiersCnt; i++)
            {
                if (currentTeamsPerModifier[(indexOffset + i) % modifiersCnt] < maxTeamsPerModifier[(indexOffset + i) % modifiersCnt])
                {
                    currentTeamsPerModifier[(indexOffset + i) % modifiersCnt]++;
                    return (indexOffset + i) % modifiersCnt;
                }
            }
            // normalement impossible d'être ici si on passe pas par l'utilisation du memo data.
            // Dans ce cas on renvoie l'indice du bonus moyen
            return modifiersCnt / 2 + 1;
        }

        /// <summary>
        /// Sizes the bracket from LevelsCnt of the playoff phase configuration.
        /// </summary>
        private void CreatePlayoffResultsData()
        {
            GameModesSettings.ChampionshipModeSettings championshipModeSettings = GetChampionshipModeSettings();

            // Create the playoff results data
            GameSeriesConfiguration.GameSeriesPhaseConfiguration.PlayoffSeriesPhaseConfiguration playoffPhaseConfiguration =
            championshipModeSettings.PhasesSettings[championshipModeSettings.PlayOffPhaseIdx].PhaseConfig as GameSeriesConfiguration.GameSeriesPhaseConfiguration.PlayoffSeriesPhaseConfiguration;

            m_playoffResultsData = new PlayoffResultsData(playoffPhaseConfiguration.LevelsCnt);
        }

        /// <summary>
        /// Outside the playoffs this reports not finished. In the playoffs the championship is
        /// finished once the bracket level equals the level count, or as soon as the selected team
        /// is not in the current level. The phase is taken from the series' next match.
        /// </summary>
        public bool IsCurrentChampionshipFinished()
        {
            var championshipModeSettings = GetChampionshipModeSettings();
            var gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;

            int selectedTeamId = gameSavesManager.GetSelectedTeamId();
            MatchSeriesSaveObject championshipSeriesSaveObject = gameSavesManager.GetLastChampionshipSeries();
            MatchDataSaveObject nextMatchData = gameSavesManager.GetSeriesNextMatchData(championshipSeriesSaveObject);
            int phaseIdx = GetMatchGameModePhase(championshipSeriesSaveObject, nextMatchData);

            if (phaseIdx == championshipModeSettings.PlayOffPhaseIdx)
            {
                int currentLevel = m_playoffResultsData.GetPlayoffCurrentLevel();
                if (currentLevel == m_playoffResultsData.GetPlayoffLevelsCnt())
                {
                    return true;
                }
                return !m_playoffResultsData.IsTeamPlayingPlayoffLevel(currentLevel, selectedTeamId);
            }
            return false;
        }

        /// <summary>
        /// Creates the next match of each set of one playoff level that is ready for it. A set is
        /// ready when its last match was played, it has not reached the required victories
        /// (reaching them finishes it here), and it has not created more matches than the least
        /// advanced unfinished set, which keeps sets level. Returns true when no set needs a match,
        /// false after creating them with consecutive ids reserved by PrepareMatchCreation.
        /// </summary>
        private bool TryCreatePlayoffMatches(GameModesSettings.ChampionshipModeSettings championshipModeSettings, int level, MatchSeriesSaveObject championshipSeriesSaveObject, GameSavesManager gameSavesManager)
        {
            int playoffGameModePhaseIdx = championshipModeSettings.PlayOffPhaseIdx;
            GameModesSettings.IGameModeSettings.GameModePhaseSettings playoffGameModeSettings = championshipModeSettings.PhasesSettings[playoffGameModePhaseIdx];
            GameSeriesConfiguration.GameSeriesPhaseConfiguration.PlayoffSeriesPhaseConfiguration playoffPhaseConfiguration =
                playoffGameModeSettings.PhaseConfig as GameSeriesConfiguration.GameSeriesPhaseConfiguration.PlayoffSeriesPhaseConfiguration;
            PlayoffResultsData.MatchSetData[] matchsetsData = m_playoffResultsData.MatchSets[level];

            int matchSetsCnt = matchsetsData.Length;
            int unfinishedMatchSetsCnt = 0;
            int lastMatchSetCreatedCnt = int.MaxValue;
            int matchSetsToModify = 0;

            // handle last matches created to keep all the matchsets evenly
            for (int s = 0; s < matchSetsCnt; s++)
            {
                // First pass: the smallest created-match count among unfinished sets. Example:
                // counts 2, 3 and 2 give 2, so the set with 3 waits until the other two catch up.
                if (matchsetsData[s].IsMatchSetFinished) continue;

                unfinishedMatchSetsCnt++;
                lastMatchSetCreatedCnt = Mathf.Min(lastMatchSetCreatedCnt, matchsetsData[s].GetMatchCreated());
            }

            for (int s = 0; s < matchSetsCnt; s++)
            {
                if (matchsetsData[s].IsMatchSetFinished) continue;

                PlayoffResultsData.MatchSetData matchsetData = matchsetsData[s];
                // A set still waiting on an unplayed match gets nothing new.
                if (!matchsetData.WasLastMatchPlayed()) continue;

                if (matchsetData.VictoriesA == playoffPhaseConfiguration.RequiredVictoriesPerLevel ||
                    matchsetData.VictoriesB == playoffPhaseConfiguration.RequiredVictoriesPerLevel)
                {
                    matchsetData.OnMatchSetFinished();
                    continue;
                }

                int createdMatches = matchsetData.GetMatchCreated();
                // The lead check is waived when only one set is unfinished, so a lone remaining
                // set keeps getting matches.
                if (createdMatches > lastMatchSetCreatedCnt && unfinishedMatchSetsCnt > 1) continue;

                matchSetsToModify++;
            }

            // all the matchsets are finished
            if (matchSetsToModify == 0) return true;

            // prepare created matches on the saveobject
            int startId = championshipSeriesSaveObject.PrepareMatchCreation(playoffGameModePhaseIdx, matchSetsToModify);
            MatchDataMetaSaveObject matchDataMetaSaveObject = gameSavesManager.GetMatchDataMetaSaveObject();
            string miscData = gameSavesManager.LastLoadedGame.SavedGameId;

            // lier les joueurs dans les ids correspondantes aux matchs
            for (int s = 0; s < matchSetsCnt; s++)
            {
                // Repeats the second pass's filters so exactly matchSetsToModify matches are
                // created; sets finished during the second pass are now skipped by
                // IsMatchSetFinished.
                if (matchsetsData[s].IsMatchSetFinished) continue;

                PlayoffResultsData.MatchSetData matchsetData = matchsetsData[s];
                if (!matchsetData.WasLastMatchPlayed()) continue;

                int createdMatches = matchsetData.GetMatchCreated();
                if (createdMatches > lastMatchSetCreatedCnt && unfinishedMatchSetsCnt > 1) continue;

                // createdMatches is also the zero-based number of the new match in its set, which
                // drives the home side and the match id.
                bool isTeamAHomeTeam = IsTeamAPlayoffMatchHomeTeam(matchsetData.TeamA.TeamId, matchsetData.TeamB.TeamId, createdMatches);

                int matchOffsetId = GetPlayoffMatchId(playoffGameModeSettings.MatchIdOffset, level, s, createdMatches, playoffPhaseConfiguration);
                int homeTeamId = isTeamAHomeTeam ? matchsetData.TeamA.TeamId : matchsetData.TeamB.TeamId;
                int awayTeamId = isTeamAHomeTeam ? matchsetData.TeamB.TeamId : matchsetData.TeamA.TeamId;

                MatchDataSaveObject matchData = championshipSeriesSaveObject.CreateMatchDataInSeries(
                        miscData, matchOffsetId, homeTeamId, awayTeamId, matchDataMetaSaveObject,
                        playoffGameModePhaseIdx, startId);
                matchsetsData[s].AddMatchData(matchData);

                // Each new match takes the next id reserved by PrepareMatchCreation.
                startId++;
            }
            championshipSeriesSaveObject.OnMatchIdsModified();
            return false;
        }

        /// <summary>
        /// Picks the home side from leaderboard positions, where a smaller position value means
        /// higher on the table. For match numbers 0, 1, 4 and 6 in the set that team hosts; for 2,
        /// 3 and 5 the other team does. Equal positions make team B host in the first group and
        /// team A in the second.
        /// </summary>
        private bool IsTeamAPlayoffMatchHomeTeam(int teamIdA, int teamIdB, int matchesInSet)
        {
            int teamAPosition = GetChampionshipLeaderboardPosition(teamIdA);
            int teamBPosition = GetChampionshipLeaderboardPosition(teamIdB);

            if (matchesInSet == 0 || matchesInSet == 1 || matchesInSet == 4 || matchesInSet == 6)
            {
                if (teamAPosition < teamBPosition) return true;
                return false;
            }
            else
            {
                if (teamAPosition < teamBPosition) return false;
                return true;
            }
        }

        /// <summary>
        /// Ids are laid out by phase offset, level, set and match number. Example: offset 1000,
        /// MatchIdOffsetByLevel 100, MatchIdOffsetInSameLevel 10, level 2, set 3, match 1 give 1000
        /// + 200 + 30 + 1 = 1231. Creation and reloading share this formula, so the offsets must
        /// leave room for the most matches a set can hold.
        /// </summary>
        private int GetPlayoffMatchId(int matchOffset, int level, int matchSetIdx,
            int matchNumberInSet, GameSeriesConfiguration.GameSeriesPhaseConfiguration.PlayoffSeriesPhaseConfiguration playoffPhaseConfiguration)
        {
            int idOffset = matchOffset + level * playoffPhaseConfiguration.MatchIdOffsetByLevel + matchSetIdx * playoffPhaseConfiguration.MatchIdOffsetInSameLevel + matchNumberInSet;
            return idOffset;
        }

        /// <summary>
        /// True once the level reaches the configured level count.
        /// </summary>
        private bool IsPlayoffFinished(int currentLevel, GameSeriesConfiguration.GameSeriesPhaseConfiguration.PlayoffSeriesPhaseConfiguration playoffPhaseConfiguration)
        {
            return currentLevel >= playoffPhaseConfiguration.LevelsCnt;
        }

        public bool IsLastMatchOfPlayoffLevel(int matchId)
        {
            return m_playoffResultsData.IsLastMatchOfPlayoffFinishedMatchSet(matchId);
        }

        /// <summary>
        /// Looks the match id up in the series list at the index of StatisticLocation.PLAYOFFS.
        /// </summary>
        private bool IsMatchInPlayoff(MatchDataSaveObject matchData, MatchSeriesSaveObject matchSeries)
        {
            if (matchSeries.ContainsMatchId(matchData.MatchId, (int)PlayoffResultsData.StatisticLocation.PLAYOFFS))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the results on first use. During the regular season the bracket is a forecast
        /// filled from the current table; once the playoffs run and the data is still a forecast,
        /// as after a reload, the teams are filled from the table, the data is marked started and
        /// every saved playoff match is read back into its set. Otherwise the existing data is
        /// returned as it is.
        /// </summary>
        public PlayoffResultsData GetPlayoffResults(MatchSeriesSaveObject championshipSeriesSaveObject, bool forceNoPrevision = false)
        {
            if (m_playoffResultsData == null)
            {
                CreatePlayoffResultsData();
            }

            // Update the playoff results
            GameModesSettings.ChampionshipModeSettings championshipModeSettings = GetChampionshipModeSettings();
            int playoffPhaseIdx = championshipModeSettings.PlayOffPhaseIdx;
            GameModesSettings.IGameModeSettings.GameModePhaseSettings playoffPhaseSettings = championshipModeSettings.PhasesSettings[playoffPhaseIdx];

            // playoff results are a previsions of the playoff, if the playoff is not started.
            // if the playoff is in previsions but requested without previsions, it means that the team qualified for the championship.
            // no playoff results to return.
            if (championshipSeriesSaveObject.CurrentPhase == championshipModeSettings.ChampionshipPhaseIdx)
            {
                if (forceNoPrevision)
                {
                    return null;
                }
                GameSeriesConfiguration.GameSeriesPhaseConfiguration.PlayoffSeriesPhaseConfiguration playoffPhaseConfiguration =
                playoffPhaseSettings.PhaseConfig as GameSeriesConfiguration.GameSeriesPhaseConfiguration.PlayoffSeriesPhaseConfiguration;
                SetPlayoffTeamsFromLeaderboard(playoffPhaseConfiguration);
            }
            else if (m_playoffResultsData.IsPrevisional)
            {
                SetPlayoffTeamsFromLeaderboard(playoffPhaseSettings.PhaseConfig as GameSeriesConfiguration.GameSeriesPhaseConfiguration.PlayoffSeriesPhaseConfiguration);
                m_playoffResultsData.OnPlayoffPhaseStarted();
                FetchPlayoffMatchesFromSaves(championshipSeriesSaveObject, championshipModeSettings.PlayOffPhaseIdx, playoffPhaseSettings);
            }

            return m_playoffResultsData;
        }

        /// <summary>
        /// Rebuilds every set from saved matches, level by level, so winners of one level are known
        /// before the next level is filled. For each set it tries match numbers up to 2 *
        /// RequiredVictoriesPerLevel - 1 (7 when 4 wins are needed), stops at the first id missing
        /// from the series, and stops after an unplayed match or the deciding win.
        /// </summary>
        private void FetchPlayoffMatchesFromSaves(MatchSeriesSaveObject championshipSeriesSaveObject, int phaseIdx, GameModesSettings.IGameModeSettings.GameModePhaseSettings playoffPhaseSettings)
        {
            GameSeriesConfiguration.GameSeriesPhaseConfiguration.PlayoffSeriesPhaseConfiguration playoffPhaseConfiguration =
                                playoffPhaseSettings.PhaseConfig as GameSeriesConfiguration.GameSeriesPhaseConfiguration.PlayoffSeriesPhaseConfiguration;

            var gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
            int championshipSeriesId = championshipSeriesSaveObject.SeriesId;
            int matchPerPlayoffMatchset = playoffPhaseConfiguration.RequiredVictoriesPerLevel;
            int maxMatchPerPlayoffMatchset = playoffPhaseConfiguration.RequiredVictoriesPerLevel * 2 - 1;
            for (int currentLevel = 0; currentLevel < playoffPhaseConfiguration.LevelsCnt; currentLevel++)
            {
                // Two teams per set, so the count is half the team number GetTeamsCntFromLevels
                // returns for the levels still remaining.
                int levelMatchsetCnt = PlayoffResultsData.GetTeamsCntFromLevels(playoffPhaseConfiguration.LevelsCnt - currentLevel) / 2;
                for (int matchsetIdx = 0; matchsetIdx < levelMatchsetCnt; matchsetIdx++)
                {
                    PlayoffResultsData.MatchSetData matchsetData = m_playoffResultsData.MatchSets[currentLevel][matchsetIdx];
                    if (currentLevel != 0)
                    {
                        TryGetNextMatchsetTeams(matchsetData, currentLevel, matchsetIdx);
                    }
                    for (int m = 0; m < maxMatchPerPlayoffMatchset; m++)
                    {
                        int id = GetPlayoffMatchId(playoffPhaseSettings.MatchIdOffset, currentLevel, matchsetIdx, m, playoffPhaseConfiguration);
                        if (!championshipSeriesSaveObject.ContainsMatchId(id, phaseIdx))
                        {
                            break;
                        }
                        MatchDataSaveObject matchDataSaveObject = gameSavesManager.GetMatchData(championshipSeriesId, id);
                        matchsetData.AddMatchData(matchDataSaveObject);
                        if (UpdatePlayOffForMatch(matchsetData, matchDataSaveObject, matchPerPlayoffMatchset))
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recounts victories for the whole bracket from the matches already attached to each set.
        /// Counts are reset first so repeated calls never double count, and levels are walked in
        /// order so a winner found in one level fills its slot in the next.
        /// </summary>
        private void UpdatePlayoffResults()
        {
            GameModesSettings.IGameModeSettings.GameModePhaseSettings playoffPhaseSettings = GetPlayoffPhaseSettings();

            GameSeriesConfiguration.GameSeriesPhaseConfiguration.PlayoffSeriesPhaseConfiguration playoffPhaseConfiguration =
                playoffPhaseSettings.PhaseConfig as GameSeriesConfiguration.GameSeriesPhaseConfiguration.PlayoffSeriesPhaseConfiguration;
            int requiredVictories = playoffPhaseConfiguration.RequiredVictoriesPerLevel;

            int roundsCnt = m_playoffResultsData.GetPlayoffLevelsCnt();

            m_playoffResultsData.ResetVictoriesData();
            for (int currentLevel = 0; currentLevel < roundsCnt; currentLevel++)
            {
                int levelMatchsetCnt = m_playoffResultsData.GetMatchsetsCntInLevel(currentLevel);
                for (int matchsetIdx = 0; matchsetIdx < levelMatchsetCnt; matchsetIdx++)
                {
                    PlayoffResultsData.MatchSetData matchsetData = m_playoffResultsData.MatchSets[currentLevel][matchsetIdx];
                    int matchCnt = matchsetData.MatchSaveObjects.Count;

                    if (currentLevel != 0)
                    {
                        TryGetNextMatchsetTeams(matchsetData, currentLevel, matchsetIdx);
                    }

                    for (int m = 0; m < matchCnt; m++)
                    {
                        if (UpdatePlayOffForMatch(matchsetData, matchsetData.MatchSaveObjects[m], requiredVictories))
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set i of a level is fed by sets 2i and 2i + 1 of the level before, whose winners fill
        /// slots 0 and 1. Example: set 1 of level 2 takes the winners of sets 2 and 3 of level 1.
        /// Slots fed by unfinished sets are left as they are.
        /// </summary>
        private void TryGetNextMatchsetTeams(PlayoffResultsData.MatchSetData currentMatchSetData, int currentPlayoffLevel, int matchsetIdx)
        {
            for (int ms = 0; ms < 2; ms++)
            {
                PlayoffResultsData.MatchSetData prevMatchSetData = m_playoffResultsData.MatchSets[currentPlayoffLevel - 1][matchsetIdx * 2 + ms];
                if (prevMatchSetData.IsMatchSetFinished)
                {
                    currentMatchSetData.SetTeam(ms, prevMatchSetData.GetWinnerTeam());
                }
            }
        }

        /// <summary>
        /// Adds one match to a set's tally and returns true when counting should stop: at an
        /// unplayed match, or when either side reaches requiredVictories, which also finishes the
        /// set. A played match that team A did not win counts for team B.
        /// </summary>
        private bool UpdatePlayOffForMatch(PlayoffResultsData.MatchSetData matchSetData,
            MatchDataSaveObject matchData, int requiredVictories)
        {
            if (!matchData.WasMatchPlayed())
            {
                return true;
            }

            // set victories on the stats for the team color A
            if (matchData.HasTeamWonFromTeamId(matchSetData.TeamA.TeamId))
            {
                matchSetData.VictoriesA++;
            }
            else
            {
                matchSetData.VictoriesB++;
            }
            if (matchSetData.VictoriesA == requiredVictories || matchSetData.VictoriesB == requiredVictories)
            {
                matchSetData.OnMatchSetFinished();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Seeds the bracket from the final table, records whether the selected team made it,
        /// starts the playoffs and creates the level 0 matches, then announces qualification or
        /// elimination. The season sent to analytics here is derived from the series id.
        /// </summary>
        private bool OnChampionshipPhaseEnd(GameModesSettings.ChampionshipModeSettings championshipModeSettings, MatchSeriesSaveObject championshipSeriesSaveObject, GameSavesManager gameSavesManager)
        {
            int selectedTeamId = gameSavesManager.GetSelectedTeamId();
            int playoffPhaseIdx = championshipModeSettings.PlayOffPhaseIdx;
            GameSeriesConfiguration.GameSeriesPhaseConfiguration.PlayoffSeriesPhaseConfiguration playoffPhaseConfiguration =
                championshipModeSettings.PhasesSettings[playoffPhaseIdx].PhaseConfig as GameSeriesConfiguration.GameSeriesPhaseConfiguration.PlayoffSeriesPhaseConfiguration;

            SetPlayoffTeamsFromLeaderboard(playoffPhaseConfiguration);
            // Read from the freshly seeded teams, before OnPlayoffPhaseStarted and match creation.
            bool isTeamPlayingFinale = m_playoffResultsData.ContainsTeam(selectedTeamId);

            m_playoffResultsData.OnPlayoffPhaseStarted();
            TryCreatePlayoffMatches(championshipModeSettings, 0, championshipSeriesSaveObject, gameSavesManager);

            if (isTeamPlayingFinale)
            {
                Singleton<GlobalManager>.Instance.TryDisplayChampionshipEventPopup((int)NarratorHelper.NarratorReplicLabels.CHAMPIONSHIP_PLAYOFF_QUALIFIED);

                (Singleton<IStatisticsManager>.Instance as StatisticsManager).OnQualifiedForPlayoffs();

                SportsAnalyticsManager.OnQualifiedForPlayoffs(selectedTeamId, m_leaderboardData.GetTeamLeaderboardPosition(selectedTeamId),
                    championshipModeSettings.GetChampionshipSeason(championshipSeriesSaveObject.SeriesId));
            }
            else
            {
                // dire que le joueur a perdu
                Singleton<GlobalManager>.Instance.TryDisplayChampionshipEventPopup((int)NarratorHelper.NarratorReplicLabels.CHAMPIONSHIP_OVER_LOSE);

                SportsAnalyticsManager.OnEliminatedBeforePlayoffs(selectedTeamId, m_leaderboardData.GetTeamLeaderboardPosition(selectedTeamId),
                    championshipModeSettings.GetChampionshipSeason(championshipSeriesSaveObject.SeriesId));
            }
            return isTeamPlayingFinale;
        }

        /// <summary>
        /// Creates the results data if needed; the leaderboard is passed as a
        /// ChampionshipLeaderboardData, the type InitLeaderboardData creates.
        /// </summary>
        private void SetPlayoffTeamsFromLeaderboard(GameSeriesConfiguration.GameSeriesPhaseConfiguration.PlayoffSeriesPhaseConfiguration playoffPhaseConfiguration)
        {
            if (m_playoffResultsData == null)
            {
                CreatePlayoffResultsData();
            }
            playoffPhaseConfiguration.FillSelectedTeams(m_playoffResultsData.PlayoffTeams, m_leaderboardData as ChampionshipLeaderboardData);
        }

        /// <summary>
        /// Returns today's daily cup series, creating a new one when the last is missing or dated
        /// another day. A given dictionary is cleared, then filled with either the newly generated
        /// matches or the existing series matches. After creation the series is read back from the
        /// saves manager.
        /// </summary>
        public MatchSeriesSaveObject GetCurrentDailyCupSeries(GameSavesManager gameSavesManager, Dictionary<int, MatchDataSaveObject> matchesById = null)
        {
            MatchSeriesSaveObject currentDailyCupSeries = gameSavesManager.GetLastDailycupSeries();
            bool isCurrentDailycupValid = IsCurrentDailyCupValid(currentDailyCupSeries, gameSavesManager);
            if(matchesById != null)
            {
                matchesById.Clear();
            }

            if (!isCurrentDailycupValid)
            {
                CreateNewDailyCupSeries(currentDailyCupSeries, gameSavesManager, matchesById);
                currentDailyCupSeries = gameSavesManager.GetLastDailycupSeries();
            }
            else if(matchesById != null)
            {
                gameSavesManager.GetSeriesMatches(currentDailyCupSeries, ref matchesById);
            }
            return currentDailyCupSeries;
        }

        /// <summary>
        /// Valid only when a series exists and its creation date, without the time, equals today's
        /// local date.
        /// </summary>
        private bool IsCurrentDailyCupValid(MatchSeriesSaveObject currentDailyCupSeries, GameSavesManager gameSavesManager)
        {
            // already have a dailycup, is it the current one?
            bool isCurrentDailycupValid = true;
            if (currentDailyCupSeries == null)
            {
                isCurrentDailycupValid = false;
            }
            else if (!currentDailyCupSeries.SeriesCreationDate.Date.Equals(DateTime.Today))
            {
                isCurrentDailycupValid = false;
            }
            return isCurrentDailycupValid;
        }

        /// <summary>
        /// A cup counts as won when the last id of phase 0 was played and won by the selected team.
        /// </summary>
        private bool WasCurrentDailyCupWon(MatchSeriesSaveObject currentDailyCupSeries, GameSavesManager gameSavesManager, int selectedTeamId)
        {
            if(currentDailyCupSeries != null)
            {
                int matchsCnt = currentDailyCupSeries.MatchIds[0].Length;
                MatchDataSaveObject finalMatchDataSaveObject = gameSavesManager.GetMatchData(currentDailyCupSeries.SeriesId, currentDailyCupSeries.MatchIds[0][matchsCnt - 1]);
                if(finalMatchDataSaveObject.WasMatchPlayed() && finalMatchDataSaveObject.HasTeamWonFromTeamId(selectedTeamId))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// An ongoing save from the daily cup mode is cancelled before the series is replaced. The
        /// new id follows the previous series id, or is FirstSeriesId for the first cup. The series
        /// data comes from the generator of the DAILYCUP_SERIES phase, and the saves manager writes
        /// the matches and fills matchesById.
        /// </summary>
        private void CreateNewDailyCupSeries(MatchSeriesSaveObject currentDailyCupSeries, GameSavesManager gameSavesManager, Dictionary<int, MatchDataSaveObject> matchesById)
        {
            var dailycupModeSettings = GetDailycupModeSettings();
            if (gameSavesManager.IsMatchOngoingSaved() && gameSavesManager.GetLocalOngoingMatchSaveObject().GameModeId == dailycupModeSettings.GameModeId)
            {
                gameSavesManager.CancelOngoingMatch();
            }

            int generatedSeriesId = currentDailyCupSeries == null ? GetDailycupModeSettings().FirstSeriesId : currentDailyCupSeries.SeriesId + 1;
            GameSeriesConfiguration.GameSeriesGeneration.DailycupSeriesGenerator dailycupSeriesGenerator =
                dailycupModeSettings.PhasesSettings[(int)DailycupModeSettings.GamePhases.DAILYCUP_SERIES].PhaseConfig.Generator as GameSeriesConfiguration.GameSeriesGeneration.DailycupSeriesGenerator;

            GameSeriesConfiguration.GameSeriesData generatedGameSeriesData = null;
            dailycupSeriesGenerator.GenerateGameSeriesData(dailycupModeSettings.PhasesSettings[(int)DailycupModeSettings.GamePhases.DAILYCUP_SERIES].PhaseConfig, ref generatedGameSeriesData, (int)DailycupModeSettings.GamePhases.DAILYCUP_SERIES);
            gameSavesManager.GenerateDailycupMatches(generatedGameSeriesData, generatedSeriesId, (int)DailycupModeSettings.GamePhases.DAILYCUP_SERIES, 1, dailycupModeSettings.GameModeId, matchesById);
        }

        /// <summary>
        /// Makes sure a current cup exists first, which may generate a new one, then returns the
        /// time left until local midnight.
        /// </summary>
        public TimeSpan GetDailycupRemainingTime(GameSavesManager gameSavesManager = null)
        {
            if (gameSavesManager == null) gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
            GetCurrentDailyCupSeries(gameSavesManager, null);
            return GetCurrentDailycupRemainingTime();
        }
        /// <summary>
        /// Time to the next local midnight: at 18:30 it returns 5 hours 30 minutes.
        /// </summary>
        private TimeSpan GetCurrentDailycupRemainingTime()
        {
            return DateTime.Today.AddDays(1).Subtract(DateTime.Now);
        }

        /// <summary>
        /// The daily cup uses the match id directly as the modifier level; null when the phase has
        /// no modifiers.
        /// </summary>
        private CharacterCharacteristicsModifiersSettings GetDailycupCharacteristicModifierSettings(MatchSeriesSaveObject matchSeries, MatchDataSaveObject matchData)
        {
            var dailycupGameModeSetting = GetDailycupModeSettings().PhasesSettings[(int)DailycupModeSettings.GamePhases.DAILYCUP_SERIES];
            if (dailycupGameModeSetting.PhaseConfig.CharacteristicModifiers != null)
            {
                return dailycupGameModeSetting.PhaseConfig.CharacteristicModifiers.GetModifiersSettings(matchData.MatchId);
            }
            return null;
        }

        /// <summary>
        /// New leaderboard over the base championship teams; UpdateChampionshipLeaderboard fills
        /// its results.
        /// </summary>
        private void InitLeaderboardData()
        {
            m_leaderboardData = new ChampionshipLeaderboardData();
            var teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
            m_leaderboardData.Init(teamDatabaseManager.GetBaseChampionshipTeams());
        }

        /// <summary>
        /// Rebuilds from the regular-season phase whatever phase the series is in.
        /// </summary>
        public void UpdateChampionshipLeaderboard()
        {
            var gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
            MatchSeriesSaveObject championshipSeriesSaveObject = gameSavesManager.GetLastChampionshipSeries();
            GameModesSettings.ChampionshipModeSettings championshipModeSettings = GetChampionshipModeSettings();
            int phaseIdx = championshipModeSettings.ChampionshipPhaseIdx;
            UpdateChampionshipLeaderboard(championshipSeriesSaveObject, phaseIdx, gameSavesManager);
        }

        /// <summary>
        /// Recomputes only when flagged out of date. The data is reset, matches are fed in saved
        /// order until the first unplayed one, then points are computed with
        /// m_championshipLeaderboardComputer and teams sorted.
        /// </summary>
        private void UpdateChampionshipLeaderboard(MatchSeriesSaveObject championshipSeriesSaveObject, int phaseIdx, GameSavesManager gameSavesManager)
        {
            if (m_leaderboardData == null)
            {
                InitLeaderboardData();
            }
            if (!m_leaderboardData.MustUpdateLeaderboard())
            {
                return;
            }

            int[] matchesIds = championshipSeriesSaveObject.MatchIds[phaseIdx];
            int matchMatchesCnt = matchesIds.Length;

            m_leaderboardData.ResetData();
            for (int m = 0; m < matchMatchesCnt; m++)
            {
                MatchDataSaveObject matchData = gameSavesManager.GetMatchData(championshipSeriesSaveObject.SeriesId, matchesIds[m]);
                if (!matchData.WasMatchPlayed())
                {
                    break;
                }
                m_leaderboardData.UpdateLeaderboardData(matchData);
            }

            m_leaderboardData.ComputePoints(m_championshipLeaderboardComputer);
            m_leaderboardData.SortTeams();
        }

        /// <summary>
        /// Creates a full season in order: drop cached season data, generate matches, assign AI
        /// team modifiers, regenerate team selections, simulate AI matches up to the player's
        /// first, save teams, then save each generated match, yielding between steps. Modifiers and
        /// selections run with saving off so teams are written once by SaveTeamsSaveObject. The
        /// loading canvas gains 0.15, 0.15 and four times 0.1, 0.7 in total.
        /// </summary>
        public IEnumerator GenerateNewChampionshipSeason(GameSavesManager gameSavesManager, Dictionary<int, MatchDataSaveObject> generatedMatches, AsyncOperationsLoadingCanvas loadingCanvas = null)
        {
            ResetDataOnNewChampionshipSeason();
            generatedMatches = new Dictionary<int, MatchDataSaveObject>();
            yield return StartCoroutine(GenerateNewChampionshipMatchesAsync(generatedMatches, gameSavesManager, false));

            if (loadingCanvas != null)
            {
                loadingCanvas.IncreaseMiscProgression(0.15f);
            }

            yield return StartCoroutine(UpdateChampionshipTeamModifiers(gameSavesManager, false));

            if (loadingCanvas != null)
            {
                loadingCanvas.IncreaseMiscProgression(0.15f);
            }


            GameModesSettings.ChampionshipModeSettings championshipModeSettings = GetChampionshipModeSettings();
            int selectedTeamId = gameSavesManager.GetSelectedTeamId();
            // The first season excludes no team (-1); later seasons exclude the selected team so
            // its selection is not regenerated.
            if (gameSavesManager.GetChampionshipSeasonId() == championshipModeSettings.FirstSeriesId)
            {
                GenerateChampionshipTeamsSelection(-1, championshipModeSettings.UseSavedDataForAi, true, false);
            }
            else
            {
                GenerateChampionshipTeamsSelection(selectedTeamId, championshipModeSettings.UseSavedDataForAi, true, false);
            }

            if (loadingCanvas != null)
            {
                loadingCanvas.IncreaseMiscProgression(0.1f);
            }

            // Runs before the save loop, so matches changed by the simulation are written by that
            // loop.
            yield return StartCoroutine(SimulateNextChampionshipMatches());

            if (loadingCanvas != null)
            {
                loadingCanvas.IncreaseMiscProgression(0.1f);
            }

            var teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
            yield return StartCoroutine(gameSavesManager.SaveTeamsSaveObject(teamDatabaseManager.GetBaseChampionshipTeams()));

            if (loadingCanvas != null)
            {
                loadingCanvas.IncreaseMiscProgression(0.1f);
            }
            // save all the matchdata and matchdataDistributedData
            foreach (KeyValuePair<int, MatchDataSaveObject> matchDataEntry in generatedMatches)
            {
                matchDataEntry.Value.TrySaveDataToMainSaver();
                yield return null;
            }

            if (loadingCanvas != null)
            {
                loadingCanvas.IncreaseMiscProgression(0.1f);
            }
            Singleton<GlobalManager>.Instance.TryDisplayChampionshipEventPopup((int)NarratorHelper.NarratorReplicLabels.CHAMPIONSHIP_START);
            SportsAnalyticsManager.OnNewChampionshipSeason(selectedTeamId, championshipModeSettings.GetChampionshipSeason(gameSavesManager.GetChampionshipSeasonId()));
        }

        /// <summary>
        /// Not an iterator itself: its body, including OnNexChampionshipSeasonStarted and series
        /// generation, runs as soon as it is called, and it returns the enumerator produced by the
        /// saves manager for StartCoroutine. The first season uses the default series data; later
        /// ones are generated for the regular-season phase.
        /// </summary>
        private IEnumerator GenerateNewChampionshipMatchesAsync(Dictionary<int, MatchDataSaveObject> generatedMatches, GameSavesManager gameSavesManager = null, bool saveMatchData = true)
        {
            if (gameSavesManager == null) gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
            GameModesSettings.ChampionshipModeSettings championshipModeSettings = GetChampionshipModeSettings();
            gameSavesManager.OnNexChampionshipSeasonStarted();

            // default generation
            if (gameSavesManager.GetChampionshipSeasonId() == championshipModeSettings.FirstSeriesId)
            {
                return GenerateDefaultSeriesChampionshipMatchesasync(championshipModeSettings, generatedMatches, gameSavesManager, false);
            }

            // generate new series settings
            var phaseSettings = championshipModeSettings.PhasesSettings[championshipModeSettings.ChampionshipPhaseIdx];

            GameSeriesConfiguration.GameSeriesGeneration.ChampionshipSeriesGenerator championshipSeriesGenerator =
                phaseSettings.PhaseConfig.Generator as GameSeriesConfiguration.GameSeriesGeneration.ChampionshipSeriesGenerator;
            GameSeriesConfiguration.GameSeriesData generatedGameSeriesData = null;
            championshipSeriesGenerator.GenerateGameSeriesData(championshipModeSettings.PhasesSettings[championshipModeSettings.ChampionshipPhaseIdx].PhaseConfig, ref generatedGameSeriesData, championshipModeSettings.ChampionshipPhaseIdx);

            return GenerateChampionshipMatchesAsync(championshipModeSettings, generatedMatches, generatedGameSeriesData, gameSavesManager, false);
        }

        private IEnumerator GenerateDefaultSeriesChampionshipMatchesasync(GameModesSettings.ChampionshipModeSettings championshipModeSettings, Dictionary<int, MatchDataSaveObject> dictionnaryToFill, GameSavesManager gameSavesManager = null, bool saveMatchData = true)
        {
            return GenerateChampionshipMatchesAsync(championshipModeSettings, dictionnaryToFill, championshipModeSettings.DefaultGameSeries.GameSeriesData, gameSavesManager, saveMatchData);
        }

        /// <summary>
        /// Targets GetLastChampionshipSeries, read after OnNexChampionshipSeasonStarted in the flow
        /// above; the phase count and mode id go with it to the saves manager.
        /// </summary>
        private IEnumerator GenerateChampionshipMatchesAsync(GameModesSettings.ChampionshipModeSettings championshipModeSettings, Dictionary<int, MatchDataSaveObject> dictionnaryToFill, GameSeriesConfiguration.GameSeriesData gameSeriesData, GameSavesManager gameSavesManager = null, bool saveMatchData = true)
        {
            if (gameSavesManager == null) gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;

            return gameSavesManager.GenerateChampionshipMatches(gameSavesManager.GetLastChampionshipSeries(), gameSeriesData,
                championshipModeSettings.ChampionshipPhaseIdx, championshipModeSettings.PhasesSettings.Length, championshipModeSettings.GameModeId, dictionnaryToFill, saveMatchData);
        }

        /// <summary>
        /// Dropping playoff and leaderboard data makes both rebuild for the new season's teams and
        /// matches.
        /// </summary>
        private void ResetDataOnNewChampionshipSeason()
        {
            m_lastMatchSeriesData = null;
            m_lastMatchData = null;
            m_playoffResultsData = null;
            m_leaderboardData = null;
        }

        /// <summary>
        /// Same generation call as in CreateNewDailyCupSeries, with the series data and id supplied
        /// by the caller.
        /// </summary>
        private void GenerateDailycupMatches(GameModesSettings.DailycupModeSettings dailycupModeSettings, GameSeriesConfiguration.GameSeriesData gameSeriesData, int dailycupSeriesId, Dictionary<int, MatchDataSaveObject> generatedMatches, GameSavesManager gameSavesManager = null)
        {
            if (gameSavesManager == null) gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
            gameSavesManager.GenerateDailycupMatches(gameSeriesData, dailycupSeriesId, (int)DailycupModeSettings.GamePhases.DAILYCUP_SERIES, 1, dailycupModeSettings.GameModeId, generatedMatches);
        }

        protected GameModesModule.TeamsManagementModule CreateTeamsManagementModule()
        {
            return new GameModesModule.TeamsManagementModule();
        }

        /// <summary>
        /// Loads both teams under the rules of the current mode.
        /// </summary>
        public void TryLoadTeamsDataCurrentGameMode(int teamIdA, int teamIdB, GameSavesManager gameSavesManager)
        {
            GameModesSettings.IGameModeSettings gameModeSettings = GetLastMatchGameModeSettings();

            TryLoadTeamsData(teamIdA, teamIdB, gameSavesManager, gameModeSettings);
        }

        /// <summary>
        /// Unless a saved ongoing match is being restored, each team's selection is refreshed
        /// first; teammates are then loaded from saves or defaults as the mode's player and AI
        /// flags decide.
        /// </summary>
        private void TryLoadTeamsData(int teamIdA, int teamIdB, GameSavesManager gameSavesManager, GameModesSettings.IGameModeSettings gameModeSettings, bool isOnGoingMatch = false)
        {
            var teamsDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
            int selectedTeamId = gameSavesManager.GetSelectedTeamId();

            RuntimeTeamConfig teamA = teamsDatabaseManager.GetRuntimeTeamConfig(teamIdA);
            RuntimeTeamConfig teamB = teamsDatabaseManager.GetRuntimeTeamConfig(teamIdB);

            if (!isOnGoingMatch)
            {
                UpdateTeamSelection(teamA, teamIdA == selectedTeamId, gameSavesManager, gameModeSettings, teamsDatabaseManager);
                UpdateTeamSelection(teamB, teamIdB == selectedTeamId, gameSavesManager, gameModeSettings, teamsDatabaseManager);
            }
                   
            TryLoadTeamData(teamA, teamIdA == selectedTeamId, gameSavesManager, gameModeSettings, teamsDatabaseManager);
            TryLoadTeamData(teamB, teamIdB == selectedTeamId, gameSavesManager, gameModeSettings, teamsDatabaseManager);
        }

        /// <summary>
        /// Null mode settings count as not using saved AI data.
        /// </summary>
        private void UpdateTeamSelection(RuntimeTeamConfig teamConfig, bool isSelectedTeam, GameSavesManager gameSavesManager, GameModesSettings.IGameModeSettings gameModeSettings, TeamsDatabaseManager teamsDatabaseManager)
        {
             UpdateTeamSelection(teamConfig, isSelectedTeam, gameSavesManager, gameModeSettings != null && gameModeSettings.UseSavedDataForAi, teamsDatabaseManager);
        }

        /// <summary>
        /// The selected team uses saved data and is never regenerated; an AI team uses saved data
        /// when the mode allows it, and in both AI cases the selection is regenerated only when
        /// IsTeamSelectionValid rejects it.
        /// </summary>
        private void UpdateTeamSelection(RuntimeTeamConfig teamConfig, bool isSelectedTeam, GameSavesManager gameSavesManager, bool useSavedDataForAi, TeamsDatabaseManager teamsDatabaseManager)
        {
            if (isSelectedTeam)
            {
                ManageUpdateTeamSelection(teamConfig, gameSavesManager, true, false, true);
            }
            else if (useSavedDataForAi)
            {
                bool isTeamSelectionValid = TeamsManagementModule.IsTeamSelectionValid(m_teamSimulator, teamConfig, gameSavesManager, teamsDatabaseManager, true, true);
                ManageUpdateTeamSelection(teamConfig, gameSavesManager, true, !isTeamSelectionValid, true);
            }
            else
            {
                bool isTeamSelectionValid = TeamsManagementModule.IsTeamSelectionValid(m_teamSimulator, teamConfig, gameSavesManager, teamsDatabaseManager, false, true);
                ManageUpdateTeamSelection(teamConfig, gameSavesManager, false, !isTeamSelectionValid, true);
            }
        }

        private void ManageUpdateTeamSelection(RuntimeTeamConfig runtimeTeamConfig, GameSavesManager gameSavesManager, bool useSavedData, bool generateSelection, bool saveTeamsSaveobject = true)
        {
            TeamsManagementModule.UpdateTeamSelection(m_teamSimulator, runtimeTeamConfig, gameSavesManager, useSavedData, generateSelection, saveTeamsSaveobject);
        }

        /// <summary>
        /// Expects mode settings; the saved path applies to the selected team under
        /// UseSavedDataForPlayer and to other teams under UseSavedDataForAi, anything else gets the
        /// database defaults.
        /// </summary>
        private void TryLoadTeamData(RuntimeTeamConfig teamConfig, bool isSelectedTeam, GameSavesManager gameSavesManager, GameModesSettings.IGameModeSettings gameModeSettings, TeamsDatabaseManager teamsDatabaseManager)
        {
            if ((isSelectedTeam && gameModeSettings.UseSavedDataForPlayer) ||
                (!isSelectedTeam && gameModeSettings.UseSavedDataForAi))
            {
                TeamsManagementModule.LoadTeammatesData(teamConfig, gameSavesManager);
            }
            else
            {
                TeamsManagementModule.LoadDefaultTeammatesData(teamConfig, teamsDatabaseManager);
            }
        }

        public void LoadTeammatesData(RuntimeTeamConfig teamConfig, bool useSavedData, TeamsDatabaseManager teamsDatabaseManager, GameSavesManager gameSavesManager)
        {
            if (useSavedData)
            {
                TeamsManagementModule.LoadTeammatesData(teamConfig, gameSavesManager);
            }
            else
            {
                TeamsManagementModule.LoadDefaultTeammatesData(teamConfig, teamsDatabaseManager);
            }
        }

        /// <summary>
        /// Checks slots 0 and 1 of a simulated match; the selected team is persisted under
        /// UseSavedDataForPlayer, any other team under UseSavedDataForAi.
        /// </summary>
        private void TryUpdateTeamsDataOnFinishedMatch(MatchDataSaveObject matchData, GameSavesManager gameSavesManager, GameModesSettings.IGameModeSettings gameMode)
        {
            int selectedTeamId = gameSavesManager.GetSelectedTeamId();
            var teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
            for (int i = 0; i < 2; i++)
            {
                int teamId = matchData.GetTeamId(i);
                
                bool shouldUpdateDataOnFinishedMatch = false;
                if(teamId == selectedTeamId)
                {
                    if(gameMode.UseSavedDataForPlayer)
                    {
                        shouldUpdateDataOnFinishedMatch = true;
                    }
                }
                else if(gameMode.UseSavedDataForAi)
                {
                    shouldUpdateDataOnFinishedMatch = true;
                }

                if(shouldUpdateDataOnFinishedMatch)
                {
                    UpdateTeamDataOnFinishedMatch(teamId, gameSavesManager, teamDatabaseManager, teamId == selectedTeamId);
                }
            }
        }

        /// <summary>
        /// Same rule for a runtime config from a played match: player teams follow
        /// UseSavedDataForPlayer and AI teams UseSavedDataForAi.
        /// </summary>
        public void TryUpdateTeamDataOnFinishedMatch(RuntimeTeamConfig runtimeTeamConfig, GameSavesManager gameSavesManager, bool isPlayerTeam, GameModesSettings.IGameModeSettings gameMode)
        {
            if (isPlayerTeam && gameMode.UseSavedDataForPlayer)
            {
                var teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
                UpdateTeamDataOnFinishedMatch(runtimeTeamConfig, gameSavesManager, teamDatabaseManager, isPlayerTeam);
            }
            else if(!isPlayerTeam && gameMode.UseSavedDataForAi)
            {
                var teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
                UpdateTeamDataOnFinishedMatch(runtimeTeamConfig, gameSavesManager, teamDatabaseManager, isPlayerTeam);
            }
        }

        private void UpdateTeamDataOnFinishedMatch(int teamId, GameSavesManager gameSavesManager, TeamsDatabaseManager teamsDatabaseManager, bool isPlayerTeam)
        {
            RuntimeTeamConfig runtimeTeamConfig = teamsDatabaseManager.GetRuntimeTeamConfig(teamId);
            UpdateTeamDataOnFinishedMatch(runtimeTeamConfig, gameSavesManager, teamsDatabaseManager, isPlayerTeam);
        }

        /// <summary>
        /// End-of-match changes are applied before saving, so the save holds the updated team.
        /// </summary>
        private void UpdateTeamDataOnFinishedMatch(RuntimeTeamConfig runtimeTeamConfig, GameSavesManager gameSavesManager, TeamsDatabaseManager teamsDatabaseManager, bool isPlayerTeam)
        {
            TeamsManagementModule.OnTeamFinishedMatch(runtimeTeamConfig, teamsDatabaseManager, m_teamSimulator, isPlayerTeam);
            TeamsManagementModule.SaveTeamData(runtimeTeamConfig, gameSavesManager, teamsDatabaseManager);
        }

        public void GenerateChampionshipTeamsSelection(int excludedTeam, bool useSavedData, bool generateSelection, bool saveTeamsSaveobject = true)
        {
            TeamsDatabaseManager teamsDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
            TeamConfig[] teams = teamsDatabaseManager.GetBaseChampionshipTeams();


            GenerateTeamsSelection(teams, useSavedData, generateSelection, teamsDatabaseManager, excludedTeam, saveTeamsSaveobject);
        }

        /// <summary>
        /// Refreshes the selection of each listed team, walking the array from the end and skipping
        /// excludedTeam.
        /// </summary>
        public void GenerateTeamsSelection(TeamConfig[] teams, bool useSavedData, bool generateSelection, TeamsDatabaseManager teamsDatabaseManager = null, int excludedTeam = -1, bool saveTeamsSaveobject = true)
        {
            if (teamsDatabaseManager == null) teamsDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;

            var gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
            for (int t = teams.Length - 1; t > -1; t--)
            {
                int teamId = teams[t].TeamId;
                if (teamId == excludedTeam) continue;

                RuntimeTeamConfig teamConfig = teamsDatabaseManager.GetRuntimeTeamConfig(teamId);
                ManageUpdateTeamSelection(teamConfig, gameSavesManager, useSavedData, generateSelection, saveTeamsSaveobject);
            }
        }

        public void GenerateTeamSelection(int teamId, bool useSavedData, bool generateSelection, TeamsDatabaseManager teamsDatabaseManager = null)
        {
            if (teamsDatabaseManager == null) teamsDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
            var gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;

            ManageUpdateTeamSelection(teamsDatabaseManager.GetRuntimeTeamConfig(teamId), gameSavesManager, useSavedData, generateSelection);
        }

        public void ProceedToSubstitutions(RuntimeTeamConfig runtimeTeamConfig, List<int> newOrderedSelection)
        {
            TeamsManagementModule.ProceedToSubstitutions(m_teamSimulator, runtimeTeamConfig, newOrderedSelection);
        }

        /// <summary>
        /// Turns a finished match back into a playable one: the match is reset, the series is told
        /// whether it was the latest played match (checked before the ongoing save is closed), the
        /// ongoing save is closed, the summary's goal data is cleared when summaries are kept, and
        /// the match is then prepared like any other.
        /// </summary>
        public void OnFinishedMatchReplayed(MatchDataSaveObject matchDataSaveObject, int gameModeIdx)
        {
            var gameSavesManaer = Singleton<IGameSavesManager>.Instance as GameSavesManager;
            var matchSeries = gameSavesManaer.GetMatchSeries(matchDataSaveObject.MatchSeriesId);

            matchDataSaveObject.OnMatchReplay();

            var localOngoingMatchSaveObject = gameSavesManaer.GetLocalOngoingMatchSaveObject();
            bool isMatchLastestPlayedMatch = localOngoingMatchSaveObject.IsLinkedToMatchData(matchDataSaveObject);
            matchSeries.OnMatchReplay(isMatchLastestPlayedMatch);

            localOngoingMatchSaveObject.OnOngoingMatchFinished();

            GameModesSettings.IGameModeSettings gameModeSetting = m_gameModes[gameModeIdx];
            if (gameModeSetting.SaveMatchSummary)
            {
                MatchSummarySaveObject matchSummarySaveObject = gameSavesManaer.GetMatchSummary(matchDataSaveObject.MatchSeriesId, matchDataSaveObject.MatchId);
                matchSummarySaveObject.ResetGoalData();
            }

            OnMatchPrepared(matchSeries, matchDataSaveObject, gameModeIdx);
        }

        /// <summary>
        /// Abandons a quick match by closing the ongoing save; no rewards or team updates are
        /// applied.
        /// </summary>
        public void GiveupQuickMatch()
        {
            var gameSavesManaer = Singleton<IGameSavesManager>.Instance as GameSavesManager;
            var localOngoingMatchSaveObject = gameSavesManaer.GetLocalOngoingMatchSaveObject();
            localOngoingMatchSaveObject.OnOngoingMatchFinished();
        }

        /// <summary>
        /// Fixed-slot lookups; the as cast yields null when the slot holds another settings type.
        /// </summary>
        public GameModesSettings.ChampionshipModeSettings GetChampionshipModeSettings()
        {
            return m_gameModes[(int)BaseGameModes.CHAMPIONSHIP] as GameModesSettings.ChampionshipModeSettings;
        }

        public GameModesSettings.DailycupModeSettings GetDailycupModeSettings()
        {
            return m_gameModes[(int)BaseGameModes.DAILY_CUP] as GameModesSettings.DailycupModeSettings;
        }

        public GameModesSettings.QuickMatchModeSettings GetQuickMatchModeSettings()
        {
            return m_gameModes[(int)BaseGameModes.FAST_MATCH] as GameModesSettings.QuickMatchModeSettings;
        }

        /// <summary>
        /// Converts a stored GameModeId to its array index, -1 when no mode has that id.
        /// </summary>
        public void SetLastGameModeId(int gameModeId)
        {
            m_lastMatchGameModeIdx = GetGameModeSettingsIdx(gameModeId);
        }

        public GameModesSettings.IGameModeSettings GetLastMatchGameModeSettings()
        {
            if (m_lastMatchGameModeIdx < m_gameModes.Length)
            {
                return m_gameModes[m_lastMatchGameModeIdx];
            }
            return null;
        }

        /// <summary>
        /// Scans from the last entry, so with duplicate ids the highest index wins.
        /// </summary>
        public int GetGameModeSettingsIdx(int gameModeId)
        {
            for (int g = m_gameModes.Length - 1; g > -1; g--)
            {

                if (m_gameModes[g].GameModeId == gameModeId)
                {
                    return g;
                }
            }
            return -1;
        }
        /// <summary>
        /// Finds the phase whose id list holds the match, scanning from the last phase. Returns 0
        /// with no series or when the id is in no phase.
        /// </summary>
        private int GetMatchGameModePhase(MatchSeriesSaveObject matchSeries, MatchDataSaveObject matchData)
        {
            if (matchSeries == null)
            {
                return 0;
            }
            int matchId = matchData.MatchId;
            for (int phaseIdx = matchSeries.MatchIds.Count - 1; phaseIdx > -1; phaseIdx--)
            {
                bool doesContainMatchId = Array.IndexOf(matchSeries.MatchIds[phaseIdx], matchId) > -1;
                if (doesContainMatchId)
                {
                    return phaseIdx;
                }
            }
            return 0;
        }
    }
}
