/*
 * Shows the current daily cup as a list of the selected team's matches, with a countdown to the
 * cup's end. The countdown is refreshed by a coroutine while the panel is shown and again when the
 * app regains focus. On first display the panel loads the cup's matches into m_seriesMatchesData,
 * builds one part per match involving the selected team, marks the next match from saved results,
 * and then generates a team selection for each opponent. A played match the selected team did not
 * win sends the refresh down the same path as when every match is played. Button handlers pass
 * actions to the global and menu singletons and play an OK or error sound according to the result.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;
using UnityEngine.UI;

using UnityCustom.Localization;
using UnityCustom.Sounds.UISounds;
using LanvaNix.GameManagement.GameModes;
using LanvaNix.GameManagement.GameModes.GameModesSettings;
using LanvaNix.DatabaseManagement;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.Saves;

namespace LanvaNix.UI.Menu.MenuPanels
{
    /*** Daily cup panel, displaying matchs to play for the daily cup. ***/
    public class DailycupPanel : IMatchSeriesPanel
    {
        #region UI Parts
        [Header("Daily cup")]
        [SerializeField]
        private Text m_remainingTimeText;

        /// <summary>
        /// Handle of the running countdown coroutine, null when stopped. It is checked before
        /// starting so a second copy never runs.
        /// </summary>
        [NonSerialized]
        private Coroutine m_dailyCupTimeRefreshRoutine;
        /// <summary>
        /// Seconds between countdown updates. The value is read once, when the coroutine starts.
        /// </summary>
        [SerializeField]
        private float m_refreshInterval = 30.0f;
        #endregion

        #region Behaviors
        /// <summary>
        /// Stops the endless countdown loop, along with any other coroutine on this object.
        /// </summary>
        private void OnDestroy()
        {
            StopAllCoroutines();
        }
        /// <summary>
        /// Refreshes at once on regaining focus; otherwise the countdown could show stale time for
        /// up to m_refreshInterval seconds. Skipped while the panel is hidden.
        /// </summary>
        public void OnApplicationFocus(bool focus)
        {
            if (focus && IsDisplayed)
            {
                GameModesManager gameModesManager = Singleton<GlobalManager>.Instance.GameModesManager;
                LocalizationManager localizationManager = Singleton<LocalizationManager>.Instance;
                RefreshDailycupTime(gameModesManager, localizationManager);
            }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// The countdown runs only while the panel is shown: it starts here and stops in OnHide.
        /// </summary>
        protected override void OnDisplay(int displayType)
        {
            base.OnDisplay(displayType);
            StartDailyCupTimeRefreshRoutine();
            UnityCustom.CustomAnalytics.AnalyticsManager.SendEvent("DailyCupScreen");
  
        }
        protected override void OnHide(int hideType)
        {
            base.OnHide(hideType);
            StopDailyCupTimeRefreshRoutine();
        }

        /// <summary>
        /// Parts are built and refreshed before opponent selections are generated, because that
        /// loop reads each part's match id.
        /// </summary>
        protected override void OnFirstDisplay()
        {
            /******* Initialization *******/
            ResourcesManagement.ResourcesManager resourcesManager = Singleton<ResourcesManagement.ResourcesManager>.Instance;
            m_matchParts = new List<Championship.MatchStatusPart>();
            UnityCustom.Saves.IGameSavesManager gameSavesManager = Singleton<UnityCustom.Saves.IGameSavesManager>.Instance;
            Saves.GameSavesManager sportManagerSavesManager = gameSavesManager as Saves.GameSavesManager;

            TeamsDatabaseManager teamsDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
            CreateMatchStatusParts(resourcesManager, sportManagerSavesManager, teamsDatabaseManager);
            RefreshUI();

            // Generating the selection of opponents. Daily doesn't have 2 different selections for each team.
            GameModesManager gameModesManager = Singleton<GlobalManager>.Instance.GameModesManager;
            int selectedTeamId = sportManagerSavesManager.GetSelectedTeamId();
            // One selection per match part, for the team other than the selected one in that
            // match.
            for (int i = m_matchParts.Count - 1; i > -1; i--)
            {
                LanvaNix.Saves.MatchSaves.MatchDataSaveObject matchData = m_seriesMatchesData[m_matchParts[i].MatchId];
                gameModesManager.GenerateTeamSelection(matchData.GetOtherTeamId(selectedTeamId), false, true);
            }
            base.OnFirstDisplay();
        }

        protected override void OnPreparePanelToDisplay()
        {
            Singleton<GlobalManager>.Instance.OnDailycupModeChosen();
        }
        #endregion

        protected override void CreateMatchStatusParts(ResourcesManagement.ResourcesManager resourcesManager, Saves.GameSavesManager gameSavesManager,
            DatabaseManagement.TeamsDatabaseManager teamsDatabaseManager)
        {
            base.CreateMatchStatusParts(resourcesManager, gameSavesManager, teamsDatabaseManager);
            CreateSeriesPhaseParts(m_selectedTeam, m_lastMatchSeries, 0, teamsDatabaseManager, resourcesManager);
        }

        /// <summary>
        /// Creates parts only for the phase's matches that include the selected team. offset counts
        /// the parts created so their indices stay contiguous, while i keeps the match's index
        /// within the phase. Example: with match ids 10, 11 and 12 and the team only in 10 and 12,
        /// parts are created at 0 and 1 with phase indices 0 and 2.
        /// </summary>
        protected override void CreateSeriesPhaseParts(TeamConfig selectedTeamConfig, Saves.MatchSaves.MatchSeriesSaveObject seriesSaveObject, int currentPhaseIdx,
             TeamsDatabaseManager teamsDatabaseManager, ResourcesManagement.ResourcesManager resourcesManager)
        {
            int[] matchIds = seriesSaveObject.MatchIds[currentPhaseIdx];
            int matchCnt = matchIds.Length;
            int offset = 0;
            int selectedTeamId = m_selectedTeam.TeamId;
            for (int i = 0; i < matchCnt; i++)
            {
                int matchId = matchIds[i];
                LanvaNix.Saves.MatchSaves.MatchDataSaveObject matchData = m_seriesMatchesData[matchId];
                if (matchData.TeamIdA == selectedTeamId)
                {
                    CreateMatchStatusPart(selectedTeamConfig, teamsDatabaseManager.GetTeamConfig(matchData.TeamIdB), matchId, offset, resourcesManager,
                        true, currentPhaseIdx, i);
                    offset++;
                }
                else if (matchData.TeamIdB == selectedTeamId)
                {
                    CreateMatchStatusPart(teamsDatabaseManager.GetTeamConfig(matchData.TeamIdA), selectedTeamConfig, matchId, offset, resourcesManager,
                        false, currentPhaseIdx, i);
                    offset++;
                }
            }
        }

        /// <summary>
        /// Reuses one dictionary, cleared each time so entries from an earlier cup never remain,
        /// and passes it to GetCurrentDailyCupSeries along with the saves.
        /// </summary>
        protected override LanvaNix.Saves.MatchSaves.MatchSeriesSaveObject FetchMatchSeriesFullData(Saves.GameSavesManager gameSavesManager)
        {
            GameModesManager gameModesManager = Singleton<GlobalManager>.Instance.GameModesManager;
            if (m_seriesMatchesData == null)
            {
                m_seriesMatchesData = new Dictionary<int, Saves.MatchSaves.MatchDataSaveObject>();
            }
            else
            {
                m_seriesMatchesData.Clear();
            }
            Saves.MatchSaves.MatchSeriesSaveObject dailyCupSeriesSave = gameModesManager.GetCurrentDailyCupSeries(gameSavesManager, m_seriesMatchesData);
            return dailyCupSeriesSave;
        }

        /// <summary>
        /// Same lookup but without the dictionary, so no match data is loaded.
        /// </summary>
        protected override Saves.MatchSaves.MatchSeriesSaveObject GetDisplayedMatchSeries(Saves.GameSavesManager gameSavesManager)
        {
            GameModesManager gameModesManager = Singleton<GlobalManager>.Instance.GameModesManager;
            Saves.MatchSaves.MatchSeriesSaveObject dailyCupSeriesSave = gameModesManager.GetCurrentDailyCupSeries(gameSavesManager);
            return dailyCupSeriesSave;
        }

        #region Refreshing
        /// <summary>
        /// Match parts are refreshed before the resume or replay check.
        /// </summary>
        private void RefreshUI()
        {
            Saves.GameSavesManager gameSavesManager = Singleton<UnityCustom.Saves.IGameSavesManager>.Instance as Saves.GameSavesManager;
            GameModesManager gameModesManager = Singleton<GlobalManager>.Instance.GameModesManager;
            IGameModeSettings gameModeSettings = gameModesManager.GetDailycupModeSettings();
            RefreshMatchStatusParts(gameSavesManager, gameModeSettings);
            CheckResumeOrReplayMatch(gameSavesManager, gameModeSettings);
        }

        /// <summary>
        /// Uses the same next-match search as the championship panel. From the last part down, the
        /// first part whose previous part was played becomes next, plus one if that part was played
        /// itself. It reads the part at Count - 2 first, so it needs at least two parts.
        /// </summary>
        protected override void RefreshMatchStatusParts(Saves.GameSavesManager gameSavesManager, IGameModeSettings gameModeSettings)
        {
            int matchPartCnt = m_matchParts.Count;
            m_nextMatchIdx = 0;

            int selectedTeamId;
            selectedTeamId = gameSavesManager.GetSelectedTeamId();

            int matchDataImageIdx = matchPartCnt - 1;
            int matchOpponentImageIdx = matchPartCnt - 2;

            Saves.MatchSaves.MatchDataSaveObject matchData = m_seriesMatchesData[m_matchParts[matchDataImageIdx].MatchId];
            Saves.MatchSaves.MatchDataSaveObject opponentMatch = m_seriesMatchesData[m_matchParts[matchOpponentImageIdx].MatchId];

            bool gameLost = false;
            // Local lost match display part reset. We don't store the last known one as this isn't necessary.
            for (int i = matchPartCnt - 1; i > -1; i--)
            {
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
                m_matchParts[i].DisplayMatchData(matchData, m_nextMatchIdx == i, gameModeSettings);
                // A played match the selected team did not win ends play. The part marked next is
                // redrawn as not next, and gameLost sends the refresh to OnAllMatchPlayed.
                // Example: with 4 parts, part 0 won and part 1 lost, i = 2 sets next to 2, then i
                // = 1 redraws part 2 as not next.
                if (matchData.WasMatchPlayed() && !matchData.HasTeamWonFromTeamId(selectedTeamId))
                {
                    // An index equal to the part count means every match was played, so there is
                    // no part to redraw.
                    if (m_nextMatchIdx != 0 && m_nextMatchIdx < matchPartCnt)
                    {
                        m_matchParts[m_nextMatchIdx].DisplayMatchData(m_seriesMatchesData[m_matchParts[m_nextMatchIdx].MatchId], false, gameModeSettings);
                    }
                    gameLost = true;
                }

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
            if (gameLost || m_nextMatchIdx == matchPartCnt)
            {
                OnAllMatchPlayed();
            }
            else
            {
                OnNextMatchPlayable();
            }
        }
        #endregion

        #region Daily cup time refreshing
        /// <summary>
        /// Starts only when no routine is recorded, so repeated displays don't stack loops.
        /// </summary>
        private void StartDailyCupTimeRefreshRoutine()
        {
            if (m_dailyCupTimeRefreshRoutine == null)
            {
                m_dailyCupTimeRefreshRoutine = StartCoroutine(RefreshDailyCupTimeRoutine());
            }
        }
        private void StopDailyCupTimeRefreshRoutine()
        {
            if (m_dailyCupTimeRefreshRoutine != null)
            {
                StopCoroutine(m_dailyCupTimeRefreshRoutine);
                // Clearing the handle lets the next display start a new loop.
                m_dailyCupTimeRefreshRoutine = null;
            }
        }

        /// <summary>
        /// Updates immediately, then every m_refreshInterval seconds until stopped, reusing one
        /// WaitForSeconds object.
        /// </summary>
        private IEnumerator RefreshDailyCupTimeRoutine()
        {
            WaitForSeconds timer = new WaitForSeconds(m_refreshInterval);
            GameModesManager gameModesManager = Singleton<GlobalManager>.Instance.GameModesManager;
            LocalizationManager localizationManager = Singleton<LocalizationManager>.Instance;
            while (true)
            {
                RefreshDailycupTime(gameModesManager, localizationManager);
                yield return timer;
            }
        }

        private void RefreshDailycupTime(GameModesManager gameModesManager, LocalizationManager localizationManager)
        {
            TimeSpan remainingTime = gameModesManager.GetDailycupRemainingTime();
            // TimeSpan.Hours and Minutes are components, so whole days and seconds are left out: 1
            // day, 2 hours and 5 minutes shows as 2 hours and 5 minutes.
            m_remainingTimeText.text = localizationManager.GetHoursAndMinutes(remainingTime.Hours, remainingTime.Minutes);
        }
        #endregion

        #region Matchs handling (Display and launch)
        public void OnPlayNextMatchClicked()
        {
            // When the ongoing-match prompt returns true, the click counts as handled and no daily
            // cup match is prepared.
            if (Singleton<MenuManagement.MenuSceneManager>.Instance.UiManager.AskFToPlayOngoingMatch())
            {
                UISoundPlayer.PlayClickSoundOk();
                return;
            }
            if (Singleton<GlobalManager>.Instance.PrepareToPlayDailycupMatch(m_lastMatchSeries, GetNextMatchData()))
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UnityCustom.Sounds.UISounds.UISoundPlayer.PlayClickSoundError();
            }
        }
        #endregion
        public void OnBackClicked()
        {
            if (Singleton<MenuManagement.MenuSceneManager>.Instance.OnPanelBack())
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UnityCustom.Sounds.UISounds.UISoundPlayer.PlayClickSoundError();
            }
        }
        public void OnHomeClicked()
        {
            if (Singleton<MenuManagement.MenuSceneManager>.Instance.TryDisplayHomePanel())
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        #region IMatchSeriesPanel
        /// <summary>
        /// Returns the daily cup settings as this panel's game mode settings.
        /// </summary>
        protected override IGameModeSettings GetLinkedGameModeSettings()
        {
            GameModesManager gameModesManager = Singleton<GlobalManager>.Instance.GameModesManager;
            return gameModesManager.GetDailycupModeSettings();
        }
        #endregion
    }
}
