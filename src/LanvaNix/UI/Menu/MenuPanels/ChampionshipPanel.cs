/*
 * Shows the player's current championship season as a scrolling list of match parts:
 * regular-season matches for the selected team, then the playoff matches that team is in, with
 * separator objects placed before the season and before each playoff round. On first display it
 * builds the parts. RefreshUI then updates the leaderboard, appends playoff parts, works out which
 * part is the next match from saved results, and fills the win/loss, leaderboard and progression
 * widgets. Separators are kept in their own list beside the base class's match parts, and both are
 * destroyed together when the parts are rebuilt or the series changes. Button handlers pass each
 * action to the global or menu singletons and play an OK or error click sound according to the
 * returned result.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using LanvaNix.UI.Menu.MenuPanels.CommonParts.MatchResultsUI;
using LanvaNix.UI.Menu.MenuPanels.Championship;
using LanvaNix.UI.Common.TeamUi;

namespace LanvaNix.UI.Menu.MenuPanels
{
    /*** Championship panel displaying season details and infos. ***/
    public class ChampionshipPanel : IMatchSeriesPanel
    {
        #region UI Parts

        /// <summary>
        /// The order values put the "Championship UI" header above the "General" header on the
        /// first field.
        /// </summary>
        [Header("Championship UI", order = 0)]
        [Header("General", order = 1)]
        [SerializeField]
        private TeamUiPart m_selectedTeamPart;
        [SerializeField]
        private MatchSeriesResultsUIPart m_championshipResults;
        [SerializeField]
        private ChampionshipStatusPart m_championshipStatusPart;
        [SerializeField]
        private Button m_playNewSeasonButton;

        [Header("Match series Separators")]
        [SerializeField]
        private GameObject m_separatorPrefab;
        [SerializeField]
        private MatchSeriesSeparatorPartUISettings m_separatorUiSettings;
        /// <summary>
        /// Each separator type indexes m_separatorUiSettings.TypeUiSettings to pick that
        /// separator's look. A negative value turns that separator off, because the matching
        /// TryDisplay method returns before creating anything.
        /// </summary>
        [SerializeField]
        private int m_championshipStartSeparatorType = 0;
        [SerializeField]
        private int m_playoffQuartersSeparatorType = 1;
        [SerializeField]
        private int m_playoffSemiSeparatorType = 2;
        [SerializeField]
        private int m_playoffFinaleSeparatorType = 3;
        /// <summary>
        /// Runtime-only list of created separators, kept apart from m_matchParts. It stays null
        /// until CreateSeparator makes the first one, so every reader checks for null.
        /// </summary>
        [NonSerialized]
        private List<MatchSeriesSeparatorPart> m_matchSeparators;
        #endregion

        #region Initialization
        /// <summary>
        /// Starts from a fresh part list, builds the start separator and regular-season parts, and
        /// initialises the team and results widgets. RefreshUI needs those parts to exist, so it
        /// runs after them, and the base call runs last.
        /// </summary>
        protected override void OnFirstDisplay()
        {
            ResourcesManagement.ResourcesManager resourcesManager = Singleton<ResourcesManagement.ResourcesManager>.Instance;
            m_matchParts = new List<MatchStatusPart>();
            UnityCustom.Saves.IGameSavesManager gameSavesManager = Singleton<UnityCustom.Saves.IGameSavesManager>.Instance;
            Saves.GameSavesManager sportManagerSavesManager = gameSavesManager as Saves.GameSavesManager;

            DatabaseManagement.TeamsDatabaseManager teamsDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
            CreateMatchStatusParts(resourcesManager, sportManagerSavesManager, teamsDatabaseManager);

            m_selectedTeamPart.Init(m_selectedTeam, 0, resourcesManager);
            m_championshipResults.Init();

            RefreshUI();
            base.OnFirstDisplay();
        }

        /// <summary>
        /// Runs on every preparation to show, not only the first. It re-reads whether the
        /// championship is finished and shows exactly one of the new-season and next-match buttons.
        /// </summary>
        protected override void OnPreparePanelToDisplay()
        {
            Singleton<GlobalManager>.Instance.OnChampionshipModeChosen();

            StartCoroutine(CenterOnCurrentMatch());

            GameManagement.GameModes.GameModesManager gameModesManager = Singleton<GlobalManager>.Instance.GameModesManager;
            if (gameModesManager.IsCurrentChampionshipFinished())
            {
                m_playNewSeasonButton.gameObject.SetActive(true);
                m_playNextMatchButton.gameObject.SetActive(false);
            }
            else
            {
                m_playNewSeasonButton.gameObject.SetActive(false);
                m_playNextMatchButton.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Maps the next match index to a scroll fraction and counts separators as extra rows.
        /// Example: 10 match parts, 2 separators and next match 5 give (5 + 2 - 1) / (10 - 3 + 2) =
        /// 6 / 9, about 0.67.
        /// </summary>
        protected override float GetScrollPercent()
        {
            int separatorsCnt = GetSeparatorsCnt();
            return (float)(m_nextMatchIdx + separatorsCnt - 1) / (float)((m_matchParts.Count - 3) + separatorsCnt);
        }

        #endregion

        #region Refreshing
        /// <summary>
        /// Creation order sets the order under the shared parent: the base parts first, then the
        /// season start separator, then one part per regular-season match of the championship
        /// phase.
        /// </summary>
        protected override void CreateMatchStatusParts(ResourcesManagement.ResourcesManager resourcesManager, Saves.GameSavesManager gameSavesManager, 
            DatabaseManagement.TeamsDatabaseManager teamsDatabaseManager)
        {
            base.CreateMatchStatusParts(resourcesManager, gameSavesManager, teamsDatabaseManager);

            // This is here that we instantiate the season's starter separator.
            GameManagement.GameModes.GameModesSettings.ChampionshipModeSettings championshipModeSettings =
                Singleton<GlobalManager>.Instance.GameModesManager.GetChampionshipModeSettings();
            TryDisplayChampionshipStartSeparator(championshipModeSettings, resourcesManager);

            // Instantiating the regular saison matchs.
            CreateSeriesPhaseParts(m_selectedTeam, m_lastMatchSeries, championshipModeSettings.ChampionshipPhaseIdx,
                 teamsDatabaseManager, resourcesManager);
        }

        /// <summary>
        /// Replayability is decided by the championship settings from three values: the current
        /// series, the match id, and the selected team's result cast to int.
        /// </summary>
        protected override bool IsMatchReplayable(Saves.MatchSaves.MatchDataSaveObject matchData, int selectedTeamId)
        {
            GameManagement.GameModes.GameModesManager gameModesManager = Singleton<GlobalManager>.Instance.GameModesManager;
            GameManagement.GameModes.GameModesSettings.ChampionshipModeSettings settings = gameModesManager.GetChampionshipModeSettings();
            return settings.IsMatchReplayable(m_lastMatchSeries, matchData.MatchId, (int)matchData.GetMatchResult(selectedTeamId));
        }

        /// <summary>
        /// Order matters here. The leaderboard is recalculated before its position is read. Playoff
        /// parts are appended before RefreshMatchStatusParts, which resets m_nextMatchIdx and
        /// recomputes it over every part then in m_matchParts, so the progression shown uses the
        /// recomputed index.
        /// </summary>
        private void RefreshUI()
        {
            Saves.GameSavesManager gameSavesManager = Singleton<UnityCustom.Saves.IGameSavesManager>.Instance as Saves.GameSavesManager;
            GameManagement.GameModes.GameModesManager gameModesManager = Singleton<GlobalManager>.Instance.GameModesManager;
            gameModesManager.UpdateChampionshipLeaderboard();

            RefreshPlayoffMatchStatus(gameSavesManager, gameModesManager);
            RefreshMatchStatusParts(gameSavesManager, gameModesManager.GetChampionshipModeSettings());
            m_championshipStatusPart.SetLeaderboardPosition(gameModesManager.GetChampionshipLeaderboardPosition(m_selectedTeam.TeamId),
                gameModesManager.GetChampionshipContestantsCnt());
            // Progression is shown as the next match index over the total part count, for example
            // 4 of 12.
            m_championshipStatusPart.SetMatchProgression(m_nextMatchIdx, m_matchParts.Count);

            CheckResumeOrReplayMatch(gameSavesManager, gameModesManager.GetChampionshipModeSettings());
        }

        /// <summary>
        /// Walks the parts from last to first, with matchData as part i and opponentMatch as part i
        /// - 1. It reads the part at Count - 2 before the loop, so it needs at least two parts. The
        /// first i from the top whose previous part was played becomes the next match, plus one if
        /// part i was played too; if no such i is found the index stays 0.
        /// </summary>
        protected override void RefreshMatchStatusParts(
            Saves.GameSavesManager gameSavesManager,
            GameManagement.GameModes.GameModesSettings.IGameModeSettings gameModeSettings)
        {
            int matchPartCnt = m_matchParts.Count;
            m_nextMatchIdx = 0;

            int selectedTeamId;
            selectedTeamId = gameSavesManager.GetSelectedTeamId();
            int victoriesCnt = 0;
            int defeatsCnt = 0;

            int matchDataImageIdx = matchPartCnt - 1;
            int matchOpponentImageIdx = matchPartCnt - 2;

            Saves.MatchSaves.MatchDataSaveObject matchData = m_seriesMatchesData[m_matchParts[matchDataImageIdx].MatchId];
            Saves.MatchSaves.MatchDataSaveObject opponentMatch = m_seriesMatchesData[m_matchParts[matchOpponentImageIdx].MatchId];

            for (int i = matchPartCnt - 1; i > -1; i--)
            {
                // The search runs only while the index is still 0. Once it is set, lower indices
                // leave it unchanged. Example with 5 parts and parts 0 to 2 played: at i = 4, part
                // 3 is unplayed; at i = 3, part 2 is played, so the next match is 3.
                if (m_nextMatchIdx == 0)
                {
                    if (opponentMatch != null && opponentMatch.WasMatchPlayed())
                    {
                        m_nextMatchIdx = i;
                        if (matchData.WasMatchPlayed())
                        {
                            m_nextMatchIdx++;
                        }
                    }
                    // No else, the m_nextMatchIdx might be 0 but the next match to play.
                }
                // The flag marks only the part at the next index. Parts above it are drawn before
                // the index is found, so they get false.
                m_matchParts[i].DisplayMatchData(matchData, m_nextMatchIdx == i, gameModeSettings);

                // Only played matches are counted. A played match the selected team did not win
                // counts as a defeat.
                if (matchData.WasMatchPlayed())
                {
                    if (matchData.HasTeamWonFromTeamId(selectedTeamId))
                    {
                        victoriesCnt++;
                    }
                    else
                    {
                        defeatsCnt++;
                    }
                }

                // Shifts the window down one part: the previous part becomes current and part i -
                // 2 becomes the new previous. At i = 1 no part precedes part 0, so opponentMatch
                // becomes null.
                matchData = opponentMatch;
                if (i > 1)
                {
                    opponentMatch = m_seriesMatchesData[m_matchParts[i - 2].MatchId];
                }
                else
                {
                    opponentMatch = null;
                }
            }
            OnMatchStatusPartsRefreshed(victoriesCnt, defeatsCnt);
            // An index equal to the part count means the last part was played as well. For
            // example, with all 5 of 5 played, 4 + 1 = 5.
            if (m_nextMatchIdx == matchPartCnt)
            {
                OnAllMatchPlayed();
            }
            else
            {
                OnNextMatchPlayable();
            }
        }

        protected override void OnMatchStatusPartsRefreshed(int victoriesCnt, int defeatsCnt)
        {
            m_championshipResults.UpdateUi(victoriesCnt, defeatsCnt);
        }

        /// <summary>
        /// Appends one part per playoff match of the selected team after the existing parts, round
        /// by round, with a separator before each round that has matches. It does nothing when
        /// GetPlayoffResults returns null. It stops at the first round for which GetMatchsWithTeam
        /// returns null.
        /// </summary>
        private void RefreshPlayoffMatchStatus(Saves.GameSavesManager gameSavesManager,
            GameManagement.GameModes.GameModesManager gameModesManager)
        {
            Saves.MatchSaves.MatchSeriesSaveObject seriesData = gameSavesManager.GetLastChampionshipSeries();
            GameManagement.GameModes.Playoffs.PlayoffResultsData playoffResults = gameModesManager.GetPlayoffResults(seriesData, true);
            if (playoffResults == null)
            {
                return;
            }

            DatabaseManagement.TeamsDatabaseManager teamsDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
            int selectedTeamId = gameSavesManager.GetSelectedTeamId();
            ResourcesManagement.Teams.TeamConfig selectedTeamConfig = teamsDatabaseManager.GetTeamConfig(selectedTeamId);
            ResourcesManagement.ResourcesManager resourcesManager = Singleton<ResourcesManagement.ResourcesManager>.Instance;

            GameManagement.GameModes.GameModesSettings.ChampionshipModeSettings championshipModeSettings =
                gameModesManager.GetChampionshipModeSettings();
            int playoffLevelCnt = playoffResults.MatchSets.Length;
            for (int i = 0; i < playoffLevelCnt; i++)
            {
                List<Saves.MatchSaves.MatchDataSaveObject> matchParts = playoffResults.GetMatchsWithTeam(selectedTeamId, i);
                if (matchParts == null)
                {
                    return;
                }
                // This round's parts are indexed after the part count read here.
                int offset = m_matchParts.Count;
                int matchCnt = matchParts.Count;

                // Showing or not the quarter start "separator"
                if (matchCnt > 0)
                {
                    // Levels 0, 1 and 2 pick the quarter, semi and final separators. Null is
                    // passed as the separator's resources manager.
                    TryDisplayPlayoffSeparator(championshipModeSettings, i, null);
                }

                for (int j = 0; j < matchCnt; j++)
                {
                    Saves.MatchSaves.MatchDataSaveObject match = matchParts[j];
                    MatchStatusPart matchStatus;
                    // The selected team goes on the side it plays in the saved match, and the flag
                    // is true when that side is team A.
                    if (match.TeamIdA == selectedTeamId)
                    {
                        matchStatus = CreateMatchStatusPart(selectedTeamConfig, teamsDatabaseManager.GetTeamConfig(match.TeamIdB), match.MatchId, j + offset, resourcesManager,
                            true, championshipModeSettings.PlayOffPhaseIdx, i);
                    }
                    else
                    {
                        matchStatus = CreateMatchStatusPart(teamsDatabaseManager.GetTeamConfig(match.TeamIdA), selectedTeamConfig, match.MatchId, j + offset, resourcesManager,
                            false, championshipModeSettings.PlayOffPhaseIdx, i);
                    }
                    // Unplayed playoff matches are drawn as playable. m_nextMatchIdx ends on the
                    // last playoff part created, and RefreshUI recomputes it afterwards.
                    bool isMatchPlayable = !match.WasMatchPlayed();
                    matchStatus.DisplayMatchData(match, isMatchPlayable, championshipModeSettings);
                    m_nextMatchIdx = j + offset;
                }
            }
        }

        #endregion

        #region Destroy

        /// <summary>
        /// Separators are not in m_matchParts, so they are destroyed here after the base parts.
        /// </summary>
        protected override void DestroyMatchParts()
        {
            base.DestroyMatchParts();
            DestroySeparators();
        }

        #endregion

        #region Matchs handling (Display and launch)
        /// <summary>
        /// With no saved season, it asks the global manager to generate one and returns null
        /// instead of a series. Otherwise it loads the season's matches into m_seriesMatchesData,
        /// which the refresh code indexes by match id.
        /// </summary>
        protected override Saves.MatchSaves.MatchSeriesSaveObject FetchMatchSeriesFullData(Saves.GameSavesManager gameSavesManager)
        {
            Saves.MatchSaves.MatchSeriesSaveObject seasonSeriesSave = gameSavesManager.GetLastChampionshipSeries();

            GameManagement.GameModes.GameModesManager gameModesManager = Singleton<GlobalManager>.Instance.GameModesManager;
            if (seasonSeriesSave.IsEmpty())
            {
                Singleton<GlobalManager>.Instance.GenerateNewChampionshipSeason();
                return null;
            }

            m_seriesMatchesData = gameSavesManager.GetSeriesMatches(seasonSeriesSave, ref m_seriesMatchesData);
            return seasonSeriesSave;
        }

        /// <summary>
        /// Returns the same saved series without loading its matches.
        /// </summary>
        protected override Saves.MatchSaves.MatchSeriesSaveObject GetDisplayedMatchSeries(Saves.GameSavesManager gameSavesManager)
        {
            Saves.MatchSaves.MatchSeriesSaveObject seasonSeriesSave = gameSavesManager.GetLastChampionshipSeries();
            return seasonSeriesSave;
        }
        #endregion

        #region Match series Separators

        /*** Display, sets the starter separator with proper infos. ***/
        private void TryDisplayChampionshipStartSeparator(GameManagement.GameModes.GameModesSettings.ChampionshipModeSettings championshipModeSettings, ResourcesManagement.ResourcesManager resourcesManager = null)
        {
            if (m_championshipStartSeparatorType < 0)
            {
                return;
            }
            MatchSeriesSeparatorPart firstMatchSeparator = CreateSeparator();
            // The season value comes from the championship settings for the current series id, so
            // m_lastMatchSeries must be set before this runs.
            firstMatchSeparator.Init(m_selectedTeam, m_separatorUiSettings.TypeUiSettings[m_championshipStartSeparatorType],
                championshipModeSettings.GetChampionshipSeason(m_lastMatchSeries.SeriesId), resourcesManager);
        }

        /*** Display, sets the matchs separator with proper infos. If the type is negative, won't instantiate. ***/
        private void TryDisplayPlayoffSeparator(GameManagement.GameModes.GameModesSettings.ChampionshipModeSettings championshipModeSettings, 
        int playoffLevel, ResourcesManagement.ResourcesManager resourcesManager = null)
        {
            // Levels other than 0, 1 and 2 get no separator.
            switch (playoffLevel)
            {
                case 0:
                    TryDisplayPlayoffQuartertSeparator(championshipModeSettings, resourcesManager);
                    break;
                case 1:
                    TryDisplayPlayoffSemiSeparator(championshipModeSettings, resourcesManager);
                    break;
                case 2:
                    TryDisplayPlayoffFinaleSeparator(championshipModeSettings, resourcesManager);
                    break;
            }
        }
        private void TryDisplayPlayoffQuartertSeparator(GameManagement.GameModes.GameModesSettings.ChampionshipModeSettings championshipModeSettings, ResourcesManagement.ResourcesManager resourcesManager = null)
        {
            if (m_playoffQuartersSeparatorType < 0)
            {
                return;
            }
            MatchSeriesSeparatorPart firstMatchSeparator = CreateSeparator();
            firstMatchSeparator.Init(m_selectedTeam, m_separatorUiSettings.TypeUiSettings[m_playoffQuartersSeparatorType], 
                championshipModeSettings.GetChampionshipSeason(m_lastMatchSeries.SeriesId), resourcesManager);
        }
        private void TryDisplayPlayoffSemiSeparator(GameManagement.GameModes.GameModesSettings.ChampionshipModeSettings championshipModeSettings, ResourcesManagement.ResourcesManager resourcesManager = null)
        {
            if (m_playoffSemiSeparatorType < 0)
            {
                return;
            }
            MatchSeriesSeparatorPart firstMatchSeparator = CreateSeparator();
            firstMatchSeparator.Init(m_selectedTeam, m_separatorUiSettings.TypeUiSettings[m_playoffSemiSeparatorType], 
                championshipModeSettings.GetChampionshipSeason(m_lastMatchSeries.SeriesId), resourcesManager);
        }
        private void TryDisplayPlayoffFinaleSeparator(GameManagement.GameModes.GameModesSettings.ChampionshipModeSettings championshipModeSettings, ResourcesManagement.ResourcesManager resourcesManager = null)
        {
            if (m_playoffFinaleSeparatorType < 0)
            {
                return;
            }
            MatchSeriesSeparatorPart firstMatchSeparator = CreateSeparator();
            firstMatchSeparator.Init(m_selectedTeam, m_separatorUiSettings.TypeUiSettings[m_playoffFinaleSeparatorType],
                championshipModeSettings.GetChampionshipSeason(m_lastMatchSeries.SeriesId), resourcesManager);
        }

        /*** Create a separator. ***/
        private MatchSeriesSeparatorPart CreateSeparator()
        {
            // With worldPositionStays false, SetParent keeps the prefab's local values, and the
            // new child goes last among its siblings, so separators and parts appear in creation
            // order. Scale is then forced to one.
            GameObject separatorObj = Instantiate(m_separatorPrefab);
            MatchSeriesSeparatorPart separatorPart = separatorObj.GetComponent<MatchSeriesSeparatorPart>();
            Transform trans = separatorPart.transform;
            trans.SetParent(m_matchPartsParents, false);
            trans.localScale = UnityCustom.CustomUtils.Vector3Utils.VECTOR3_ONE;
            if (m_matchSeparators == null)
            {
                m_matchSeparators = new List<MatchSeriesSeparatorPart>();
            }
            m_matchSeparators.Add(separatorPart);
            return separatorPart;
        }

        /*** Returns the actual instantiated separators. ***/
        private int GetSeparatorsCnt()
        {
            // A null list means no separator has been created yet, so the count is 0.
            if (m_matchSeparators == null)
            {
                return 0;
            }
            return m_matchSeparators.Count;
        }
        #endregion

        /*** Prepares everything to start a new season championship. ***/
        protected override void OnSeriesChanged()
        {
            // A series change is handled as a new season.
            OnNewSeasonCreated();
        }
        /// <summary>
        /// Resets all per-season state so the next display rebuilds from saves. Parts and
        /// separators are destroyed, match data is cleared, the series and team are nulled, the
        /// played count is set to -1, and any ongoing-match part is destroyed.
        /// </summary>
        private void OnNewSeasonCreated()
        {
            DestroyMatchParts();
            DestroySeparators();
            if (m_seriesMatchesData != null)
            {
                m_seriesMatchesData.Clear();
                m_seriesMatchesData = null;
            }
            m_lastMatchSeries = null;
            m_playedMatchesInSeries = -1;
            m_selectedTeam = null;
            if (m_ongoingMatchStatusPart != null)
            {
                Destroy(m_ongoingMatchStatusPart.gameObject);
                m_ongoingMatchStatusPart = null;
            }
        }
        private void DestroySeparators()
        {
            if (m_matchSeparators == null)
            {
                return;
            }
            // Destroys separators from the end of the list. The list is then cleared but kept for
            // reuse, so GetSeparatorsCnt returns 0.
            for (int i = m_matchSeparators.Count - 1; i > -1; i--)
            {
                Destroy(m_matchSeparators[i].gameObject);
            }
            m_matchSeparators.Clear();
        }

        /***  OnBtn events. ***/
        public void OnPlayNextMatchClicked()
        {
            // When the UI manager's ongoing-match prompt returns true, the click counts as handled
            // and no championship match is prepared.
            if (Singleton<MenuManagement.MenuSceneManager>.Instance.UiManager.AskFToPlayOngoingMatch())
            {
                UnityCustom.Sounds.UISounds.UISoundPlayer.PlayClickSoundOk();
                return;
            }
            // The sound reflects whether the global manager accepted the current series and the
            // next match data.
            if (Singleton<GlobalManager>.Instance.PrepareToPlayChampionshipMatch(m_lastMatchSeries, GetNextMatchData()))
            {
                UnityCustom.Sounds.UISounds.UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UnityCustom.Sounds.UISounds.UISoundPlayer.PlayClickSoundError();
            }
        }
        public void OnBackClicked()
        {
            if (Singleton<MenuManagement.MenuSceneManager>.Instance.OnPanelBack())
            {
                UnityCustom.Sounds.UISounds.UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UnityCustom.Sounds.UISounds.UISoundPlayer.PlayClickSoundError();
            }
        }
        public void OnChampionshipLeaderboardClicked()
        {
            if (Singleton<MenuManagement.MenuSceneManager>.Instance.TryDisplayChampionshipLeaderboardPanel())
            {
                UnityCustom.Sounds.UISounds.UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UnityCustom.Sounds.UISounds.UISoundPlayer.PlayClickSoundError();
            }
        }
        public void OnPlayoffClicked()
        {
            if (Singleton<MenuManagement.MenuSceneManager>.Instance.TryDisplayPlayoffPanel())
            {
                UnityCustom.Sounds.UISounds.UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UnityCustom.Sounds.UISounds.UISoundPlayer.PlayClickSoundError();
            }
        }
        public void OnPlayNewSeasonClicked()
        {
            // Always plays the OK sound, since generating a new season returns nothing to check.
            UnityCustom.Sounds.UISounds.UISoundPlayer.PlayClickSoundOk();
            Singleton<GlobalManager>.Instance.GenerateNewChampionshipSeason();
        }
        public void OnHomeClicked()
        {
            if (Singleton<MenuManagement.MenuSceneManager>.Instance.TryDisplayHomePanel())
            {
                UnityCustom.Sounds.UISounds.UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UnityCustom.Sounds.UISounds.UISoundPlayer.PlayClickSoundError();
            }
        }

        #region IMatchSeriesPanel
        /// <summary>
        /// Returns the championship settings as this panel's game mode settings.
        /// </summary>
        protected override GameManagement.GameModes.GameModesSettings.IGameModeSettings GetLinkedGameModeSettings()
        {
            GameManagement.GameModes.GameModesManager gameModesManager = Singleton<GlobalManager>.Instance.GameModesManager;
            return gameModesManager.GetChampionshipModeSettings();
        }
        #endregion
    }
}
