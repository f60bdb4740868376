/*
 * Shows the result of a finished match: both teams with their scores, the match status block, and
 * one scorer entry per player who scored, listing that player's goal times. PrepareForDisplay must
 * be called first; it stores the match data, summary and index, then rebuilds everything through
 * RefreshUi and DisplaySummaryParts. Scorer entries are pooled across displays. ReleaseAllParts
 * moves the shown entries under a hidden parent and pushes them on a stack, and TryAllocatePart
 * pops from that stack before instantiating the prefab. Goals are grouped by team slot (0 or 1)
 * and by character.
 */
namespace LanvaNix.UI.Menu.MenuPanels
{
    using Championship;
    using Common.TeamUi;
    using DatabaseManagement;
    using MatchSummaryParts;
    using ResourcesManagement;
    using ResourcesManagement.Teams;
    using Saves;
    using Saves.MatchSaves;
    using System.Collections.Generic;
    using System.Text;
    using UnityCustom;
    using UnityCustom.CustomUI;
    using UnityCustom.CustomUtils;
    using UnityCustom.Saves;
    using UnityCustom.Sounds.UISounds;
    using UnityEngine;

    public class MatchSummaryPanel : BaseCanvas
    {
        [Header("UI", order = 0)]
        [Header("Match status", order = 1)]
        [SerializeField] private MatchStatusPart m_matchStatusPart = null;

        /// <summary>
        /// Index 0 is initialised with team A and index 1 with team B in RefreshUi.
        /// </summary>
        [SerializeField, Header("Teams")] private TeamUiPart[] m_goalsTeamParts = null;

        [SerializeField, Header("Goals parts")] private GameObject m_goalPartPrefab = null;
        [SerializeField] private MatchSummaryGoalPartUiSettings m_partsUiSettings = null;

        /// <summary>
        /// Indexed by the team slot read from the goal data, so it needs one parent for slot 0 and
        /// one for slot 1.
        /// </summary>
        [SerializeField] private RectTransform[] m_goalPartsParents = null;
        [SerializeField] private RectTransform m_hiddenPartsParent = null;

        #region Private members

        [System.NonSerialized] private MatchDataSaveObject m_matchData = null;
        [System.NonSerialized] private MatchSummarySaveObject m_matchSummary = null;
        [System.NonSerialized] private int m_matchIdx = 0;

        /// <summary>
        /// One list per team slot holding the scorer entries currently shown; created on the first
        /// PrepareForDisplay call.
        /// </summary>
        [System.NonSerialized] private List<MatchSummaryGoalPart>[] m_displayedParts = null;
        /// <summary>
        /// Pool of released scorer entries, reused before any new prefab is instantiated.
        /// </summary>
        [System.NonSerialized] private Stack<MatchSummaryGoalPart> m_hiddenParts = null;
        #endregion

        #region Display

        public void PrepareForDisplay(MatchDataSaveObject matchData, MatchSummarySaveObject matchSummary, int matchIdx)
        {
            m_matchData = matchData;
            m_matchSummary = matchSummary;
            m_matchIdx = matchIdx;

            // The first call creates the containers; later calls return the previous match's
            // entries to the pool so they are reused rather than stacked on top of the new ones.
            if (m_displayedParts == null)
            {
                m_displayedParts = new List<MatchSummaryGoalPart>[2];
                m_displayedParts[0] = new List<MatchSummaryGoalPart>();
                m_displayedParts[1] = new List<MatchSummaryGoalPart>();

                m_hiddenParts = new Stack<MatchSummaryGoalPart>();
            }
            else
            {
                ReleaseAllParts();
            }

            RefreshUi();
        }

        private void RefreshUi()
        {
            GameSavesManager gameSavesManager = IGameSavesManager.Instance as GameSavesManager;

            ResourcesManager resourcesManager = ResourcesManager.Instance;
            TeamsDatabaseManager teamsDatabaseManager = GlobalManager.Instance.TeamDatabaseManager;

            TeamConfig teamAConfig = teamsDatabaseManager.GetTeamConfig(m_matchData.TeamIdA);
            m_goalsTeamParts[0].Init(teamAConfig, m_matchData.TeamAScore, 0, resourcesManager);

            TeamConfig teamBConfig = teamsDatabaseManager.GetTeamConfig(m_matchData.TeamIdB);
            m_goalsTeamParts[1].Init(teamBConfig, m_matchData.TeamBScore, 1, resourcesManager);

            // The last argument is true only when team A is the team selected in the current save.
            m_matchStatusPart.Init(teamAConfig, teamBConfig, m_matchIdx, resourcesManager, teamAConfig.TeamId == gameSavesManager.GetSelectedTeamId());
            m_matchStatusPart.DisplayFinishedMatch(m_matchData, null);

            DisplaySummaryParts(teamAConfig, teamBConfig, teamsDatabaseManager);
        }

        /// <summary>
        /// Goals must be grouped first: each entry has to hold all its goal times before it is
        /// displayed.
        /// </summary>
        private void DisplaySummaryParts(TeamConfig teamA, TeamConfig teamB, TeamsDatabaseManager teamsDatabaseManager)
        {
            // Collect parts.
            int goalsCnt = m_matchSummary.GetGoalsCnt();
            int teamMatchId, characterId, goalTime;

            for (int i = 0; i < goalsCnt; i++)
            {
                // teamMatchId is used directly as an index into m_displayedParts, so it must be 0
                // or 1.
                m_matchSummary.GetGoalData(i, out teamMatchId, out characterId, out goalTime);
                
                // Example: goals (slot 0, character 7, time 12), (slot 1, character 3, time 40)
                // and (slot 0, character 7, time 75) give two entries. Slot 0 gets character 7
                // with times 12 and 75, and slot 1 gets character 3 with time 40.
                MatchSummaryGoalPart part = GetOrAddPart(teamMatchId, characterId);
                part.AddGoalTime(goalTime);
            }

            // Display parts.
            for (int i = 0; i < 2; i++)
            {
                TeamConfig teamConfig = (i == 0) ? teamA : teamB;

                for (int j = m_displayedParts[i].Count - 1; j > -1; j--)
                {
                    MatchSummaryGoalPart part = m_displayedParts[i][j];

                    // The entry sits under the slot credited with the goal, so a scorer missing
                    // from that team's roster is shown as an own goal.
                    bool isOwnGoal = !teamConfig.ContainsCharacter(part.CharacterId);
                    
                    CharacterData characterData = teamsDatabaseManager.GetCharacterRuntimeData(part.CharacterId).CharacterData;
                    // The pooled builder is returned once Display has returned, so it is only in
                    // use for that single call.
                    StringBuilder characterName = StringBuilderPool.GetStringBuilder();
                    part.Display(characterData.GetShortFullName(characterName), isOwnGoal, m_partsUiSettings);

                    StringBuilderPool.ReleaseStringBuilder(characterName);
                }
            }
        }

        /// <summary>
        /// Finds the entry for this character in this slot by scanning backwards; if none exists, a
        /// new one is taken from the pool or created and then appended.
        /// </summary>
        private MatchSummaryGoalPart GetOrAddPart(int teamMatchId, int characterId)
        {
            for (int i = m_displayedParts[teamMatchId].Count - 1; i > -1; i--)
            {
                if (m_displayedParts[teamMatchId][i].CharacterId == characterId)
                {
                    return m_displayedParts[teamMatchId][i];
                }
            }

            MatchSummaryGoalPart part = TryAllocatePart();
            AddPart(teamMatchId, characterId, part);
            return part;
        }

        private MatchSummaryGoalPart TryAllocatePart()
        {
            if (m_hiddenParts.Count > 0)
            {
                return m_hiddenParts.Pop();
            }

            GameObject partGo = UnityEngine.Object.Instantiate<GameObject>(m_goalPartPrefab);
            return partGo.GetComponent<MatchSummaryGoalPart>();
        }

        private void AddPart(int teamMatchId, int characterId, MatchSummaryGoalPart part)
        {
            Transform partTransform = part.transform;
            // Passing false keeps the entry's local values relative to the new parent, and the
            // scale is then forced back to one.
            partTransform.SetParent(m_goalPartsParents[teamMatchId], false);
            partTransform.localScale = Vector3Utils.VECTOR3_ONE;

            // Prepare stores the character id that GetOrAddPart later matches on, so it must run
            // before the entry is searched again.
            part.Prepare(characterId);

            m_displayedParts[teamMatchId].Add(part);
        }

        /// <summary>
        /// Walks both slots from the end, reparenting, hiding and pooling every entry, then clears
        /// each list so the next display starts empty.
        /// </summary>
        private void ReleaseAllParts()
        {
            for (int i = 0; i < 2; i++)
            {
                for (int j = m_displayedParts[i].Count - 1; j > -1; j--)
                {
                    MatchSummaryGoalPart part = m_displayedParts[i][j];
                    part.transform.SetParent(m_hiddenPartsParent, false);
                    part.Hide();

                    m_hiddenParts.Push(part);
                }

                m_displayedParts[i].Clear();
            }
        }

        #endregion

        #region Navigation

        public override bool CanHideOnBack()
        {
            return true;
        }

        public override bool MustAddToNavigationList()
        {
            return true;
        }

        public override bool HideOnNewPanelDisplayed()
        {
            return true;
        }

        #endregion

        #region Clicks

        /// <summary>
        /// The click sound reports whether the menu manager accepted the back navigation.
        /// </summary>
        public void OnBackClicked()
        {
            if (MenuManagement.MenuSceneManager.Instance.OnPanelBack() == true)
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        public void OnHomeClicked()
        {
            if (MenuManagement.MenuSceneManager.Instance.TryDisplayHomePanel() == true)
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        #endregion

    }
}
