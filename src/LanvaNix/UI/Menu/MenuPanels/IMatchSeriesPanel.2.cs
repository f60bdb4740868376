/*
 * Drives an abstract menu panel that lists the selected team's matches in a series as
 * MatchStatusPart items created under a parent transform. Subclasses supply the series and build
 * or refresh the items through the abstract methods. This base class decides when the list must be
 * rebuilt: PrepareForDisplay and OnDisplay call RefrehPanelUi, which destroys the items when the
 * displayed series changed or its finished-match count moved, and calls OnFirstDisplay whenever
 * m_matchParts is null. The shared m_matchParts, m_seriesMatchesData and m_nextMatchIdx feed the
 * lookups and the scroll centering. They also place one OngoingMatchStatusPart, which is moved
 * between items to mark a resumable or replayable match.
 */
using LanvaNix.DatabaseManagement;
using LanvaNix.GameManagement.GameModes.GameModesSettings;
using LanvaNix.MenuManagement;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.Saves;
using LanvaNix.Saves.MatchSaves;
using LanvaNix.Saves.OngoingMatch;
using LanvaNix.UI.Menu.MenuPanels.Championship;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityCustom.CustomUI;
using UnityCustom.CustomUtils;
using UnityCustom.Saves;
using UnityCustom.Sounds.UISounds;
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.Menu.MenuPanels
{
    public abstract class IMatchSeriesPanel : BaseCanvas
    {
        [Header("Match series", order = 0)]
        [SerializeField]
        protected Button m_playNextMatchButton;
        [Header("Match parts", order = 1)]
        [SerializeField]
        protected Transform m_matchPartsParents;
        [SerializeField]
        protected GameObject m_matchPartsPrefab;
        [SerializeField]
        protected Scrollbar m_scrollbar;
        [SerializeField]
        [Header("Ongoing match")]
        private GameObject m_ongoingMatchStatusPartPrefab;

        /// <summary>
        /// Items in display order. Null means no items exist, which RefrehPanelUi treats as a first
        /// display. CreateMatchStatusPart adds to this list, so it must be allocated before any
        /// item is created.
        /// </summary>
        [NonSerialized]
        protected List<MatchStatusPart> m_matchParts;
        /// <summary>
        /// Match data keyed by match id. Every id read here from an item or a phase must be
        /// present, since the Dictionary indexer throws on a missing key.
        /// </summary>
        [NonSerialized]
        protected Dictionary<int, MatchDataSaveObject> m_seriesMatchesData;
        /// <summary>
        /// Position in m_matchParts of the next match to play. The last finished match is the item
        /// just before it, so values below 1 mean there is no finished item to look at.
        /// </summary>
        [NonSerialized]
        protected int m_nextMatchIdx;
        [NonSerialized]
        protected MatchSeriesSaveObject m_lastMatchSeries;
        [NonSerialized]
        protected TeamConfig m_selectedTeam;
        [NonSerialized]
        protected OngoingMatchStatusPart m_ongoingMatchStatusPart;
        /// <summary>
        /// Finished-match count recorded when the items were last built. Starting at -1 makes it
        /// differ from any real count until OnFirstDisplay stores the series' count.
        /// </summary>
        [NonSerialized]
        protected int m_playedMatchesInSeries = -1;

        protected abstract MatchSeriesSaveObject FetchMatchSeriesFullData(GameSavesManager gameSavesManager);
        protected abstract MatchSeriesSaveObject GetDisplayedMatchSeries(GameSavesManager gameSavesManager);
        protected abstract void RefreshMatchStatusParts(GameSavesManager gameSavesManager, IGameModeSettings gameModeSettings);
        protected abstract IGameModeSettings GetLinkedGameModeSettings();

        /// <summary>
        /// Runs the rebuild check before the subclass hook. OnDisplay repeats the same pair, but
        /// only when the finished-match count changed.
        /// </summary>
        public virtual void PrepareForDisplay()
        {
            RefrehPanelUi();
            OnPreparePanelToDisplay();
        }

        protected override void OnDisplay(int displayType)
        {
            base.OnDisplay(displayType);
            // Showing the panel again with no new result keeps the existing items; only a changed
            // finished-match count triggers a refresh.
            if (m_playedMatchesInSeries != m_lastMatchSeries.PlayerFinishedMatchesCnt)
            {
                RefrehPanelUi();
                OnPreparePanelToDisplay();
            }
        }

        private void RefrehPanelUi()
        {
            if (m_lastMatchSeries != null)
            {
                // This is a reference comparison. A different series object from the subclass
                // makes the whole list stale, which the base OnSeriesChanged handles by destroying
                // the items.
                if (GetDisplayedMatchSeries(Singleton<IGameSavesManager>.Instance as GameSavesManager) != m_lastMatchSeries)
                {
                    OnSeriesChanged();
                }
                else if (m_playedMatchesInSeries != m_lastMatchSeries.PlayerFinishedMatchesCnt)
                {
                    // Same series but new results: the items are destroyed, which leaves
                    // m_matchParts null so the check below runs OnFirstDisplay.
                    DestroyMatchParts();
                }
            }

            // Reached on the very first display and after either branch above destroyed the items.
            if (m_matchParts == null)
            {
                OnFirstDisplay();
            }
        }


        protected virtual void OnFirstDisplay()
        {
            // Stores the count that OnDisplay and RefrehPanelUi later compare against. Without it,
            // every display would rebuild the list.
            m_playedMatchesInSeries = m_lastMatchSeries.PlayerFinishedMatchesCnt;
        }

        protected virtual void OnPreparePanelToDisplay()
        {

        }

        /// <summary>
        /// Skips two frames before reading GetScrollPercent and setting the scrollbar. It does
        /// nothing unless started as a coroutine.
        /// </summary>
        protected IEnumerator CenterOnCurrentMatch()
        {
            yield return null;
            yield return null;
            float scrollPercent = GetScrollPercent();
            m_scrollbar.value = scrollPercent;
        }

        protected virtual float GetScrollPercent()
        {
            // Maps the item before the next match to a 0..1 position; the 1f literal forces float
            // division. For example, 5 items with m_nextMatchIdx 3 give (3 - 1) / 4 = 0.5.
            return (m_nextMatchIdx - 1f) / (m_matchParts.Count - 1);
        }

        protected virtual void CreateMatchStatusParts(ResourcesManager resourcesManager, GameSavesManager gameSavesManager, TeamsDatabaseManager teamsDatabaseManager)
        {
            // Sets m_selectedTeam, which CreateSeriesPhaseParts reads to pick out the selected
            // team's matches.
            m_selectedTeam = teamsDatabaseManager.GetTeamConfig(gameSavesManager.GetSelectedTeamId());
            MatchSeriesSaveObject matchSaveObject = FetchMatchSeriesFullData(gameSavesManager);
            m_lastMatchSeries = matchSaveObject;

            // -1 means no next match is known until an override sets one. With -1 the replay check
            // returns early.
            m_nextMatchIdx = -1;
        }

        protected virtual void CreateSeriesPhaseParts(TeamConfig selectedTeamConfig, MatchSeriesSaveObject seriesSaveObject,
            int currentPhaseIdx, TeamsDatabaseManager teamsDatabaseManager, ResourcesManager resourcesManager)
        {
            // MatchIds holds one array of match ids per phase, and only the entry for
            // currentPhaseIdx is read.
            int[] phaseMatches = seriesSaveObject.MatchIds[currentPhaseIdx];
            int matchesCnt = phaseMatches.Length;
            // Counts only the selected team's matches, so items get consecutive indices even when
            // other teams' matches lie between them. For example, matches 1 v 2, 3 v 4, 5 v 1 with
            // team 1 selected give indices 0 and 1.
            int matchStatusIdx = 0;
            int selectedTeamId = m_selectedTeam.TeamId;

            for (int k = 0; k < matchesCnt; k++)
            {
                int matchId = phaseMatches[k];
                MatchDataSaveObject matchDataSaveObject = m_seriesMatchesData[matchId];
                // When the selected team is team A it is passed first and isTeamA is true; in the
                // other branch the opponent comes first and isTeamA is false. A match without the
                // selected team creates no item.
                if (matchDataSaveObject.TeamIdA == selectedTeamId)
                {
                    CreateMatchStatusPart(selectedTeamConfig, teamsDatabaseManager.GetTeamConfig(matchDataSaveObject.TeamIdB), matchId, matchStatusIdx, resourcesManager, true, currentPhaseIdx);
                    matchStatusIdx++;
                }
                else if (matchDataSaveObject.TeamIdB == selectedTeamId)
                {
                    CreateMatchStatusPart(teamsDatabaseManager.GetTeamConfig(matchDataSaveObject.TeamIdA), selectedTeamConfig, matchId, matchStatusIdx, resourcesManager, false, currentPhaseIdx);
                    matchStatusIdx++;
                }
            }
        }

        protected MatchStatusPart CreateMatchStatusPart(TeamConfig teamA, TeamConfig teamB, int matchId, int matchIdx,
            ResourcesManager resourcesManager, bool isTeamA, int phaseIdx, int matchType = 0)
        {
            GameObject matchStatusPartGO = GameObject.Instantiate(m_matchPartsPrefab);
            MatchStatusPart matchStatusPart = matchStatusPartGO.GetComponent<MatchStatusPart>();
            Transform matchStatusPartTransform = matchStatusPart.transform;
            // Passing false for worldPositionStays keeps the prefab's local layout under the new
            // parent rather than its world transform.
            matchStatusPartTransform.SetParent(m_matchPartsParents, false);
            matchStatusPartTransform.localScale = Vector3Utils.VECTOR3_ONE;
            // TryDisplayMatchSummary is handed to the item as a callback that takes a
            // MatchStatusPart.
            matchStatusPart.Init(teamA, teamB, matchId, matchIdx, phaseIdx, matchType, TryDisplayMatchSummary, resourcesManager, isTeamA);
            m_matchParts.Add(matchStatusPart);
            return matchStatusPart;
        }

        protected virtual void DestroyMatchParts()
        {
            // Destroys each item's GameObject from the end, then drops the list. The resulting
            // null list makes the next RefrehPanelUi run OnFirstDisplay.
            for (int k = m_matchParts.Count - 1; k > -1; k--)
            {
                GameObject.Destroy(m_matchParts[k].gameObject);
            }

            m_matchParts = null;
        }

        protected void CheckResumeOrReplayMatch(GameSavesManager gameSavesManager, IGameModeSettings gameModeSettings)
        {
            // When a match is saved as ongoing, it is matched against the items. Only when no
            // match is saved does the last finished match get checked for replay.
            OngoingMatchSaveObject ongoingMatchSaveObject = gameSavesManager.GetLocalOngoingMatchSaveObject();

            if (ongoingMatchSaveObject.IsOngoingMatchSaved())
            {
                if (CheckResumableMatches(ongoingMatchSaveObject, gameModeSettings))
                {

                }
            }
            else
            {
                CheckReplayableMatches(gameModeSettings.GameModeId);
            }
        }

        /// <summary>
        /// Creates the single ongoing-match marker, but only when a prefab is assigned. It returns
        /// false otherwise, so callers skip marking.
        /// </summary>
        private bool CreateOngoingMatchPart()
        {
            if (m_ongoingMatchStatusPartPrefab == null)
            {
                return false;
            }
            GameObject ongoingMatchStatusPartGo = GameObject.Instantiate(m_ongoingMatchStatusPartPrefab);
            m_ongoingMatchStatusPart = ongoingMatchStatusPartGo.GetComponent<OngoingMatchStatusPart>();
            return true;
        }

        protected bool CheckResumableMatches(OngoingMatchSaveObject ongoingMatchSaveObject, IGameModeSettings gameModeSettings)
        {
            if (m_ongoingMatchStatusPart == null)
            {
                if (!CreateOngoingMatchPart())
                {
                    return false;
                }
            }

            // The saved match must belong to the series on display; otherwise nothing is marked
            // and false is returned.
            if (m_lastMatchSeries.SeriesId != ongoingMatchSaveObject.MatchSeries)
            {
                return false;
            }
            int matchId = ongoingMatchSaveObject.MatchId;
            MatchStatusPart matchStatusPart = null;
            // Uses the same reverse search by match id as GetMatchStatusPartFromMatchId.
            for (int k = m_matchParts.Count - 1; k > -1; k--)
            {
                if (m_matchParts[k].MatchId == matchId)
                {
                    matchStatusPart = m_matchParts[k];
                    break;
                }
            }

            if (matchStatusPart != null)
            {
                // There is only one marker, so it is removed from whichever item held it before it
                // is added to the new one.
                if (m_ongoingMatchStatusPart.ParentMatchStatusPart != null)
                {
                    m_ongoingMatchStatusPart.ParentMatchStatusPart.RemoveOngoingMatchPart();
                }

                matchStatusPart.DisplayOngoingMatchUI(m_seriesMatchesData[matchId], gameModeSettings);
                matchStatusPart.AddOngoingMatchPart(m_ongoingMatchStatusPart);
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

            // Below 1 there is no item before the next match, and index m_nextMatchIdx - 1 would
            // be out of range.
            if (m_nextMatchIdx < 1)
            {
                return;
            }

            MatchDataSaveObject lastDataSaveObject = GetLastFinishedMatchData();

            // In the base rule, a match the selected team did not win counts as replayable.
            // Subclasses can change this through IsMatchReplayable.
            if (IsMatchReplayable(lastDataSaveObject, m_selectedTeam.TeamId))
            {
                // This is the same item GetLastFinishedMatchData read, so the marker lands on the
                // match that was just checked.
                MatchStatusPart lastMatchStatusPart = m_matchParts[m_nextMatchIdx - 1];
                if (m_ongoingMatchStatusPart.ParentMatchStatusPart != null)
                {
                    m_ongoingMatchStatusPart.ParentMatchStatusPart.RemoveOngoingMatchPart();
                }
                lastMatchStatusPart.AddOngoingMatchPart(m_ongoingMatchStatusPart);
                m_ongoingMatchStatusPart.InitAsReplayableMatch(lastDataSaveObject, gameModeId);
            }
        }

        protected virtual bool IsMatchReplayable(MatchDataSaveObject matchData, int selectedTeamId)
        {
            return !(matchData.HasTeamWonFromTeamId(selectedTeamId));
        }

        protected virtual void OnMatchStatusPartsRefreshed(int victoriesCnt, int defeatsCnt)
        {

        }

        /// <summary>
        /// Hides the play-next button; OnNextMatchPlayable shows it again.
        /// </summary>
        protected virtual void OnAllMatchPlayed()
        {
            m_playNextMatchButton.gameObject.SetActive(false);
        }

        protected virtual void OnNextMatchPlayable()
        {
            m_playNextMatchButton.gameObject.SetActive(true);
        }

        protected virtual void OnSeriesChanged()
        {
            DestroyMatchParts();
        }

        protected void TryDisplayMatchSummary(MatchStatusPart statusPart)
        {
            // Does nothing unless the linked game mode saves summaries. It then stops for unplayed
            // matches and for the match saved as ongoing. It plays the error sound when the
            // summary has no goals, and otherwise plays a sound for the success or failure of
            // opening the summary panel.
            if (GetLinkedGameModeSettings().SaveMatchSummary)
            {
                MatchDataSaveObject matchData = m_seriesMatchesData[statusPart.MatchId];
                if (!matchData.WasMatchPlayed())
                {
                    return;
                }

                GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
                OngoingMatchSaveObject ongoingMatchSaveObject = gameSavesManager.GetLocalOngoingMatchSaveObject();
                // A match with the same id and series id as the saved ongoing match is still in
                // progress, so no summary is shown for it.
                if (ongoingMatchSaveObject != null && matchData.MatchId == ongoingMatchSaveObject.MatchId && matchData.MatchSeriesId == ongoingMatchSaveObject.MatchSeries)
                {
                    return;
                }

                MatchSummarySaveObject matchSummarySaveObject = gameSavesManager.GetMatchSummary(matchData.MatchSeriesId, matchData.MatchId);
                // A summary with zero goals is treated as having nothing to show.
                if (matchSummarySaveObject.GetGoalsCnt() == 0)
                {
                    UISoundPlayer.PlayClickSoundError();
                    return;
                }

                // The panel receives the item's position in m_matchParts, or -1 if no item has
                // that id.
                if (Singleton<MenuSceneManager>.Instance.TryDisplayMatchSummaryPanel(matchData, matchSummarySaveObject, GetMatchStatusPartIdxFromMatchId(statusPart.MatchId)))
                {
                    UISoundPlayer.PlayClickSoundOk();
                }
                else
                {
                    UISoundPlayer.PlayClickSoundError();
                }
            }
        }

        protected MatchDataSaveObject GetLastFinishedMatchData()
        {
            // Requires m_nextMatchIdx to be at least 1. With m_nextMatchIdx 3, this reads the item
            // at index 2.
            int matchId = m_matchParts[m_nextMatchIdx - 1].MatchId;
            return m_seriesMatchesData[matchId];
        }

        protected MatchDataSaveObject GetNextMatchData()
        {
            // Requires m_nextMatchIdx to lie in 0..Count-1. This does not hold while it is -1 or
            // past the last item.
            int matchId = m_matchParts[m_nextMatchIdx].MatchId;
            return m_seriesMatchesData[matchId];
        }

        protected MatchStatusPart GetMatchStatusPartFromMatchId(int matchId)
        {
            // Searches from the end, so with duplicate ids the last matching item is returned.
            // Returns null when none matches.
            for (int k = m_matchParts.Count - 1; k > -1; k--)
            {
                if (m_matchParts[k].MatchId == matchId)
                {
                    return m_matchParts[k];
                }
            }
            return null;
        }

        protected int GetMatchStatusPartIdxFromMatchId(int matchId)
        {
            // Same reverse search, returning the index instead, or -1 when no item matches.
            for (int k = m_matchParts.Count - 1; k > -1; k--)
            {
                if (m_matchParts[k].MatchId == matchId)
                {
                    return k;
                }
            }
            return -1;
        }
    }
}
