/*
 * Abstract menu panel that lists the player's matches in a series, one status part per match, and
 * keeps them in step with the saved progress. It can also attach a single shared ongoing-match
 * part to the match that can be resumed or replayed. Subclasses supply the series data.
 * CreateMatchStatusParts records the selected team and the series, and CreateSeriesPhaseParts adds
 * a part for each of the player's matches in a phase through CreateMatchStatusPart. On each
 * display, RefrehPanelUi compares the shown series and its finished-match count with the stored
 * snapshot; when either changed, it destroys the parts so that OnFirstDisplay rebuilds them.
 * Clicking a part calls TryDisplayMatchSummary, which opens the goal summary when there is one to
 * show.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityCustom;
using UnityCustom.CustomUI;
using UnityCustom.CustomUtils;
using UnityCustom.Localization; // LocalizedUIText
using UnityCustom.Saves;
using UnityCustom.Sounds.UISounds;
using LanvaNix.DatabaseManagement;
using LanvaNix.GameManagement.GameModes.GameModesSettings;
using LanvaNix.MenuManagement;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.Saves;
using LanvaNix.Saves.MatchSaves;
using LanvaNix.Saves.OngoingMatch;
using LanvaNix.UI.Menu.MenuPanels.Championship;

namespace LanvaNix.UI.Menu.MenuPanels
{
    public abstract class IMatchSeriesPanel : BaseCanvas
    {
        [Header("Match series", order = 0)]
        [SerializeField] protected Button m_playNextMatchButton;

        [SerializeField]
        [Header("Match parts", order = 1)]
        protected Transform m_matchPartsParents = null;
        [SerializeField] protected GameObject m_matchPartsPrefab = null;
        [SerializeField] protected Scrollbar m_scrollbar;

        [Header("Ongoing match")]
        [SerializeField] private GameObject m_ongoingMatchStatusPartPrefab = null;

        // Data

        [NonSerialized] protected List<MatchStatusPart> m_matchParts = null; // first matches at 0 etc.

        /// <summary>
        /// Full data of every match in the series, keyed by match id; the lookups below index it
        /// with the MatchId of a status part and expect every such id to be present.
        /// </summary>
        [NonSerialized] protected Dictionary<int, MatchDataSaveObject> m_seriesMatchesData;

        /// <summary>
        /// Index into m_matchParts of the next match to play. CreateMatchStatusParts resets it to
        /// -1, and the entry before it (m_nextMatchIdx - 1) is treated as the last finished match.
        /// </summary>
        [NonSerialized] protected int m_nextMatchIdx;

        /// <summary>
        /// Snapshot of PlayerFinishedMatchesCnt taken in OnFirstDisplay; it stays -1 until then. A
        /// difference from the live count means matches were finished since the parts were built.
        /// </summary>
        [NonSerialized] protected int m_playedMatchesInSeries = -1;

        /// <summary>
        /// Series the current parts were built from; it is set by CreateMatchStatusParts and
        /// compared against GetDisplayedMatchSeries to detect a switch of series.
        /// </summary>
        [NonSerialized] protected MatchSeriesSaveObject m_lastMatchSeries;
        [NonSerialized] protected TeamConfig m_selectedTeam;

        // Ongoing match.
        [NonSerialized] protected OngoingMatchStatusPart m_ongoingMatchStatusPart;

        /// <summary>
        /// Called by CreateMatchStatusParts; the returned object becomes m_lastMatchSeries.
        /// </summary>
        protected abstract MatchSeriesSaveObject FetchMatchSeriesFullData(GameSavesManager gameSavesManager);

        /// <summary>
        /// Compared with != against m_lastMatchSeries in RefrehPanelUi; a different result tears
        /// down all match parts through OnSeriesChanged.
        /// </summary>
        protected abstract MatchSeriesSaveObject GetDisplayedMatchSeries(GameSavesManager gameSavesManager);

        protected abstract void RefreshMatchStatusParts(GameSavesManager gameSavesManager, IGameModeSettings gameModeSettings);

        protected abstract IGameModeSettings GetLinkedGameModeSettings();


        /// <summary>
        /// Refreshes first so the parts exist, then runs the subclass hook, which can rely on them;
        /// OnDisplay repeats the same pair only when the finished-match count moved.
        /// </summary>
        public virtual void PrepareForDisplay()
        {
            RefrehPanelUi();
            OnPreparePanelToDisplay();
        }

        protected override void OnDisplay(int displayType)
        {
            base.OnDisplay(displayType);

            // Reads m_lastMatchSeries without a null check, so the parts must already have been
            // built, for instance through PrepareForDisplay, before the panel is displayed.
            if (m_playedMatchesInSeries != m_lastMatchSeries.PlayerFinishedMatchesCnt)
            {
                RefrehPanelUi();
                OnPreparePanelToDisplay();
            }
        }



        /// <summary>
        /// On the very first call m_lastMatchSeries is null, so only the m_matchParts == null
        /// branch runs and the parts get built.
        /// </summary>
        private void RefrehPanelUi()
        {
            // Check if the series is the same, if not, reset all the match parts.
            // If it is the same, check if the played matches cnt is different
            // and reset the match parts if yes.
            if (m_lastMatchSeries != null)
            {
                var gameSavesManager = IGameSavesManager.Instance as GameSavesManager;

                if (GetDisplayedMatchSeries(gameSavesManager) != m_lastMatchSeries)
                {
                    OnSeriesChanged();
                }
                else if (m_playedMatchesInSeries != m_lastMatchSeries.PlayerFinishedMatchesCnt)
                {
                    DestroyMatchParts();
                }
            }
		
            // A null list means either nothing was built yet or one of the branches above
            // destroyed the parts; in both cases the subclass rebuilds through OnFirstDisplay.
            if (m_matchParts == null)
            {
                OnFirstDisplay();
            }
        }

        /// <summary>
        /// The base reads m_lastMatchSeries, so an override must build the parts, which sets that
        /// field, before calling base; otherwise it throws on the first display.
        /// </summary>
        protected virtual void OnFirstDisplay()
        {
            m_playedMatchesInSeries = m_lastMatchSeries.PlayerFinishedMatchesCnt;
        }

        protected virtual void OnPreparePanelToDisplay()
        {
        }

        /// <summary>
        /// Coroutine meant to run through StartCoroutine; the two yields delay the scroll by two
        /// frames so that the layout of the parts is up to date first.
        /// </summary>
        protected IEnumerator CenterOnCurrentMatch()
        {
            // Wait for the next frame to be able to center the next match step.
            // The wait is needed for the UI to update matchStep when it's a continuation.
            yield return null;
            // Additionnal yield to make sure that the result screen is hidden.
            yield return null;

            float scrollPercent = GetScrollPercent();

            m_scrollbar.value = scrollPercent;
        }

        /// <summary>
        /// Maps the next match index to a 0 to 1 scrollbar value. For example, with 5 parts and
        /// m_nextMatchIdx 3 it gives (3 - 1) / (5 - 1) = 0.5; with m_nextMatchIdx 1 it gives 0.
        /// </summary>
        protected virtual float GetScrollPercent()
        {
            // First phase, suppose all phases are displayed:
            // Scroll match_parts.Count phases.
            // There are (match_parts.Count - 1) + match_parts.Count phases to display.

            // The code below sets the scrollbar value according to that calculation.

            // Additionnal calculations can be done for instance if displaying
            // only 3 phases at the same time like in Champions League.
            return (m_nextMatchIdx - 1f)
                   / (m_matchParts.Count - 1);
        }

        /// <summary>
        /// Base step of the build: it stores the selected team, which CreateSeriesPhaseParts needs,
        /// stores the series and resets the next match index to -1. Creating the parts is left to
        /// the override.
        /// </summary>
        protected virtual void CreateMatchStatusParts(
            ResourcesManager resourcesManager, GameSavesManager gameSavesManager, TeamsDatabaseManager teamsDatabaseManager)
        {
            int selectedTeamId = gameSavesManager.GetSelectedTeamId();
            m_selectedTeam = teamsDatabaseManager.GetTeamConfig(selectedTeamId);

            var seriesSaveObject = FetchMatchSeriesFullData(gameSavesManager);
            m_lastMatchSeries = seriesSaveObject;
            m_nextMatchIdx = -1;
        }

        protected virtual void CreateSeriesPhaseParts(
            TeamConfig selectedTeamConfig,
            MatchSeriesSaveObject seriesSaveObject,
            int currentPhaseIdx,
            TeamsDatabaseManager teamsDatabaseManager,
            ResourcesManager resourcesManager)
        {
            // Match ids of one phase; the loop keeps only the matches in which the selected team
            // plays, so phases with no such match add no part.
            int[] matchIdsInPhase = seriesSaveObject.MatchIds[currentPhaseIdx];
            int matchesCntInPhase = matchIdsInPhase.Length;
            // Counts only the kept matches, so a phase with 4 matches of which the player plays 1
            // gives that part index 0.
            int statIdx = 0;

            int selectedTeamId = m_selectedTeam.TeamId;
            for (int i = 0; i < matchesCntInPhase; i++)
            {
                int matchId = matchIdsInPhase[i];
                MatchDataSaveObject matchData = m_seriesMatchesData[matchId];
                // The selected team keeps its home or away slot, and isTeamA tells the part which
                // side is the player's.
                if (matchData.TeamIdA == selectedTeamId)
                {
                    CreateMatchStatusPart(selectedTeamConfig,
                                          teamsDatabaseManager.GetTeamConfig(matchData.TeamIdB),
                                          matchId, statIdx, resourcesManager, true, currentPhaseIdx,
                                          0);
                    statIdx++;
                }
                else if (matchData.TeamIdB == selectedTeamId)
                {
                    CreateMatchStatusPart(teamsDatabaseManager.GetTeamConfig(matchData.TeamIdA),
                                          selectedTeamConfig,
                                          matchId, statIdx, resourcesManager, false, currentPhaseIdx,
                                          0);
                    statIdx++;
                }
            }
        }

        /// <summary>
        /// Instantiates the prefab, places it under the parts parent and registers
        /// TryDisplayMatchSummary as its click handler. Requires m_matchParts to be a list already,
        /// since the new part is appended to it.
        /// </summary>
        protected MatchStatusPart CreateMatchStatusPart(
            TeamConfig teamA, TeamConfig teamB, int matchId, int matchIdx, ResourcesManager resourcesManager,
            bool isTeamA, int phaseIdx, int matchType = 0)
        {
            GameObject matchStatusPartObject = Instantiate(m_matchPartsPrefab);
            var matchStatusPart = matchStatusPartObject.GetComponent<MatchStatusPart>();

            var transform = matchStatusPart.transform;
            // Passing false keeps the prefab's local layout values instead of preserving its world
            // position; the scale is then forced back to one.
            transform.SetParent(m_matchPartsParents, false);
            transform.localScale = Vector3Utils.VECTOR3_ONE;

            matchStatusPart.Init(teamA, teamB, matchId, matchIdx, phaseIdx, matchType, TryDisplayMatchSummary, resourcesManager, isTeamA);

            // The append order defines the indexes used by m_nextMatchIdx, GetScrollPercent and
            // the summary panel.
            m_matchParts.Add(matchStatusPart);

            return matchStatusPart;
        }

        /// <summary>
        /// Expects a non-null list; RefrehPanelUi calls it only after the parts were built.
        /// </summary>
        protected virtual void DestroyMatchParts()
        {
            for (int i = m_matchParts.Count - 1; i > -1; --i)
            {
                Destroy(m_matchParts[i].gameObject);
            }

            // Setting the list to null is what makes RefrehPanelUi call OnFirstDisplay and
            // rebuild.
            m_matchParts = null;
        }

        /// <summary>
        /// When an ongoing match is saved, only resuming is tried; the replay check runs only when
        /// no ongoing match is saved.
        /// </summary>
        protected void CheckResumeOrReplayMatch(GameSavesManager gameSavesManager, IGameModeSettings gameModeSettings)
        {
            OngoingMatchSaveObject ongoingMatchSaveObject = gameSavesManager.GetLocalOngoingMatchSaveObject();
            if (ongoingMatchSaveObject.IsOngoingMatchSaved())
            {
                // Check resumable matches before checking replayable matches.

                if (CheckResumableMatches(ongoingMatchSaveObject, gameModeSettings))
                {
                    return;
                }
            }
            else
            {
                CheckReplayableMatches(gameModeSettings.GameModeId);
            }
        }

        /// <summary>
        /// Creates the single ongoing-match part lazily. A missing prefab makes both the resume and
        /// replay checks do nothing; the part is not parented here but moved under a status part
        /// later.
        /// </summary>
        private bool CreateOngoingMatchPart()
        {
            if (m_ongoingMatchStatusPartPrefab == null)
            {
                return false;
            }

            GameObject ongoingMatchStatusPartObj = Instantiate(m_ongoingMatchStatusPartPrefab);
            m_ongoingMatchStatusPart = ongoingMatchStatusPartObj.GetComponent<OngoingMatchStatusPart>();

            return true;
        }

        /// <summary>
        /// Returns true only when the shared part was attached to the status part of the saved
        /// ongoing match.
        /// </summary>
        protected bool CheckResumableMatches(OngoingMatchSaveObject ongoingMatchSaveObject, IGameModeSettings gameModeSettings)
        {
            if (m_ongoingMatchStatusPart == null)
            {
                if (!CreateOngoingMatchPart())
                {
                    return false;
                }
            }

            // A saved match from another series can't be resumed from this panel.
            if (m_lastMatchSeries.SeriesId != ongoingMatchSaveObject.MatchSeries)
            {
                // First make sure we are in the same match series.
                return false;
            }

            int ongoingMatchId = ongoingMatchSaveObject.MatchId;
            MatchStatusPart matchStatusPartToDisplayOn = null;
            // Reverse linear search by match id; if no part has that id, nothing is attached and
            // false is returned.
            for (int i = m_matchParts.Count -1; i >= 0; --i)
            {
                if (m_matchParts[i].MatchId == ongoingMatchId)
                {
                    matchStatusPartToDisplayOn = m_matchParts[i];
                    break;
                }
            }

            if (matchStatusPartToDisplayOn != null)
            {
                // The part is detached from its previous owner first so that only one status part
                // shows it at a time.
                if (m_ongoingMatchStatusPart.ParentMatchStatusPart != null)
                {
                    // The OngoingMatchStatusPart had already been initialized.
                    // In this case, even though the parent match status part is removed via SetParent(.., false) call,
                    // the color information is conserved.
                    // Eg for resumable match, the match step was 3 (/4).
                    // Now, it will be 0 (/4).
                    m_ongoingMatchStatusPart.ParentMatchStatusPart.RemoveOngoingMatchPart();
                }

                // Make sure parent status match part display resumable match UI.
                matchStatusPartToDisplayOn.DisplayOngoingMatchUI(m_seriesMatchesData[ongoingMatchId], gameModeSettings);
                matchStatusPartToDisplayOn.AddOngoingMatchPart(m_ongoingMatchStatusPart);
                m_ongoingMatchStatusPart.InitAsOngoingMatch(ongoingMatchSaveObject);
                return true;
            }

            return false;
        }

        protected void CheckReplayableMatches(int gameModeId)
        {
            if (m_ongoingMatchStatusPart == null)
            {
                if (!CreateOngoingMatchPart())
                {
                    return;
                }
            }

            // With fewer than one index there is no finished match before the next one, and
            // reading index m_nextMatchIdx - 1 would go out of range.
            if (m_nextMatchIdx < 1)
            {
                return;
            }

            var lastFinishedMatchData = GetLastFinishedMatchData();
            if (IsMatchReplayable(lastFinishedMatchData, m_selectedTeam.TeamId))
            {
                // The last finished match sits just before the next one; for example,
                // m_nextMatchIdx 3 gives part 2.
                MatchStatusPart matchStatusPartToDisplayOn = m_matchParts[m_nextMatchIdx - 1];
                if (m_ongoingMatchStatusPart.ParentMatchStatusPart != null)
                {
                    // The OngoingMatchStatusPart had already been initialized.
                    // In this case, even though the parent match status part is removed via SetParent(.., false) call,
                    // the color information is conserved.
                    // Eg for resumable match, the match step was 3 (/4).
                    // Now, it will be 0 (/4).
                    m_ongoingMatchStatusPart.ParentMatchStatusPart.RemoveOngoingMatchPart();
                }

                matchStatusPartToDisplayOn.AddOngoingMatchPart(m_ongoingMatchStatusPart);
                m_ongoingMatchStatusPart.InitAsReplayableMatch(lastFinishedMatchData, gameModeId);
            }
        }

        /// <summary>
        /// A match counts as replayable whenever HasTeamWonFromTeamId is false for the selected
        /// team.
        /// </summary>
        protected virtual bool IsMatchReplayable(MatchDataSaveObject matchData, int selectedTeamId)
        {
            return !matchData.HasTeamWonFromTeamId(selectedTeamId);
        }

        /// <summary>
        /// Empty hook with win and loss counts.
        /// </summary>
        protected virtual void OnMatchStatusPartsRefreshed(int victoriesCnt, int defeatsCnt)
        { }

        /// <summary>
        /// Hides the play button; OnNextMatchPlayable shows it again.
        /// </summary>
        protected virtual void OnAllMatchPlayed()
        {
            m_playNextMatchButton.gameObject.SetActive(false);
        }

        protected virtual void OnNextMatchPlayable()
        {
            m_playNextMatchButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// Overrides must leave m_matchParts null, or RefrehPanelUi will keep the parts of the old
        /// series.
        /// </summary>
        protected virtual void OnSeriesChanged()
        {
            DestroyMatchParts();
        }

        /// <summary>
        /// Click handler of every status part. It does nothing unless the game mode saves
        /// summaries, and it skips matches not yet played or currently ongoing.
        /// </summary>
        protected void TryDisplayMatchSummary(MatchStatusPart statusPart)
        {
            if (GetLinkedGameModeSettings().SaveMatchSummary)
            {
                var matchData = m_seriesMatchesData[statusPart.MatchId];

                if (!matchData.WasMatchPlayed())
                {
                    // Don't show match summary when the match was not played.
                    return;
                }

                var gameSavesManager = IGameSavesManager.Instance as GameSavesManager;


                var ongoingMatchSaveObject = gameSavesManager.GetLocalOngoingMatchSaveObject();
                if (ongoingMatchSaveObject != null)
                {
                    // Both the match id and the series id must match; match ids alone can repeat
                    // across series.
                    if (matchData.MatchId == ongoingMatchSaveObject.MatchId
                        && matchData.MatchSeriesId == ongoingMatchSaveObject.MatchSeries)
                    {
                        // This is the ongoing match, don't show match summary.
                        return;
                    }
                }

                MatchSummarySaveObject matchSummaryObject = gameSavesManager.GetMatchSummary(matchData.MatchSeriesId,
                                                                                             matchData.MatchId);

                // A summary with no goals plays the error sound instead of opening an empty panel.
                if (matchSummaryObject.GetGoalsCnt() == 0)
                {
                    UISoundPlayer.PlayClickSoundError();
                    return;
                }

                var menuManager = MenuSceneManager.Instance;
                
                // The summary panel receives the position of the part in m_matchParts, and the
                // sound reflects whether the panel opened.
                if (menuManager.TryDisplayMatchSummaryPanel(matchData, matchSummaryObject, GetMatchStatusPartIdxFromMatchId(statusPart.MatchId)))
                {
                    UISoundPlayer.PlayClickSoundOk();
                }
                else
                {
                    UISoundPlayer.PlayClickSoundError();
                }
            }
        }

        /// <summary>
        /// Requires m_nextMatchIdx of at least 1, as CheckReplayableMatches ensures.
        /// </summary>
        protected MatchDataSaveObject GetLastFinishedMatchData()
        {
            int matchId = m_matchParts[m_nextMatchIdx - 1].MatchId;
            return m_seriesMatchesData[matchId];
        }

        /// <summary>
        /// Requires m_nextMatchIdx to be a valid part index, so not -1 and not past the last part.
        /// </summary>
        protected MatchDataSaveObject GetNextMatchData()
        {
            int matchId = m_matchParts[m_nextMatchIdx].MatchId;
            return m_seriesMatchesData[matchId];
        }

        /// <summary>
        /// Reverse linear search; if several parts share an id the last one wins, and null means no
        /// part has it.
        /// </summary>
        protected MatchStatusPart GetMatchStatusPartFromMatchId(int matchId)
        {
            for (int i = m_matchParts.Count - 1; i > -1; --i)
            {
                if (m_matchParts[i].MatchId == matchId)
                {
                    return m_matchParts[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as above returning the index, or -1 when absent.
        /// </summary>
        protected int GetMatchStatusPartIdxFromMatchId(int matchId)
        {
            for (int i = m_matchParts.Count - 1; i > -1; --i)
            {
                if (m_matchParts[i].MatchId == matchId)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
