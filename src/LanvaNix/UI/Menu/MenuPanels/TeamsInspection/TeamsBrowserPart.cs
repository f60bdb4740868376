/*
 * Builds a scrolling list of team cards, one per team config, and tracks which card is selected.
 * CreateTeamParts must run before any selection, because it allocates the card array and
 * instantiates the cards, optionally starting with a championship-data entry. Card clicks and
 * outside calls both go through SelectTeamPart. It recolours the old and new cards, refreshes the
 * optional selected-team card and notifies the OnSelectedTeamConfigChanged subscriber.
 */
using LanvaNix.DatabaseManagement;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.UI.Common.TeamUi;
using UnityCustom.CustomUI;
using Callback = System.Action;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace LanvaNix.UI.Menu.MenuPanels.TeamsInspection
{
    public class TeamsBrowserPart : MonoBehaviour
    {
        /// <summary>
        /// Flags that give the first and last cards of the list their special look.
        /// </summary>
        [SerializeField] bool m_specialLookFirstTeam = true;
        [SerializeField] bool m_specialLookLastTeam = true;

        [SerializeField] [Header("Team List")] ScrollRect m_teamScrollRect = null;
        [SerializeField] GameObject m_teamPartPrefab = null;
        [SerializeField] Color m_defaultTeamBackgroundColor = default(Color);

        [SerializeField] [Header("Selected Team")] TeamUiPart m_selectedTeamPart = null;
        [SerializeField] bool m_includeChampionshipData = false;

        /// <summary>
        /// Cards in creation order; an index here matches m_selectedTeamIdx. Null until
        /// CreateTeamParts runs.
        /// </summary>
        FixedSizeArray<TeamUiPart> m_teamParts = null;
        /// <summary>
        /// Index into m_teamParts of the highlighted card, or -1 while none is selected.
        /// </summary>
        int m_selectedTeamIdx = -1;

        /// <summary>
        /// Invoked with the newly selected team's config, unless the caller asks to select
        /// silently.
        /// </summary>
        System.Action<TeamConfig> m_onSelectedTeamConfigChanged = null;
        public System.Action<TeamConfig> OnSelectedTeamConfigChanged
        {
            get
            {
                return m_onSelectedTeamConfigChanged;
            }
            set
            {
                m_onSelectedTeamConfigChanged = value;
            }
        }

        public void CreateTeamParts(TeamConfig[] teamsToDisplay)
        {
            TeamsDatabaseManager teamsDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;

            // A null array falls back to the base championship teams from the database.
            if (teamsToDisplay == null)
                teamsToDisplay = teamsDatabaseManager.GetBaseChampionshipTeams();

            int teamsCnt = teamsToDisplay.Length;
            
            if (m_includeChampionshipData)
            {
                m_teamParts = new FixedSizeArray<TeamUiPart>(teamsCnt + 1);     //Small optimisation to not have to expand the array
            }
            else
            {
                m_teamParts = new FixedSizeArray<TeamUiPart>(teamsCnt);     //Small optimisation to not have to expand the array
            }

            // The championship entry is created before the teams, so it takes index 0 and the
            // first-card look. Example: 8 teams with championship data give capacity 9, the
            // championship card at 0 and the last-card look at 8.
            if (m_includeChampionshipData)
                CreateTeamPart(teamsDatabaseManager.ChampionshipData);
            
            for (int i = 0; i < teamsCnt; i++)
            {
                CreateTeamPart(teamsToDisplay[i]);
            }
        }
        void CreateTeamPart(TeamConfig teamConfig)
        {
            GameObject teamPartGameObj = Instantiate(m_teamPartPrefab);
            TeamUiPart teamPart = teamPartGameObj.GetComponent<TeamUiPart>();
            Transform teamPartTransform = teamPart.transform;

            teamPartTransform.SetParent(m_teamScrollRect.content, false);
            teamPart.Init(teamConfig);
            teamPart.OnTeamClicked = OnTeamClicked;

            int addedPartsCnt = m_teamParts.Count;

            // addedPartsCnt is the index this card will get. The last-card look applies when it
            // fills the final slot of the capacity. Because of the else-if, a one-card list gets
            // only the first-card look.
            if (m_specialLookFirstTeam && addedPartsCnt == 0)
            {
                teamPart.SetAsFirstPart();
            }
            else if (m_specialLookLastTeam && addedPartsCnt == m_teamParts.GetCapacity() - 1)
            {
                teamPart.SetAsLastPart();
            }

            m_teamParts.Add(teamPart);
        }

        void OnTeamClicked(TeamConfig teamConfig)
        {
            SelectTeamPart(teamConfig);
        }
        public bool SelectTeamPart(TeamConfig teamConfig, bool useCallback = true)
        {
            int teamPartIdx = FindTeamPartIdx(teamConfig);

            // Picking the team that is already selected changes nothing and returns false, so no
            // callback fires.
            if (teamPartIdx != m_selectedTeamIdx)
            {
                SelectTeamPart(teamPartIdx, useCallback);

                // The separate selected-team card is optional.
                if (m_selectedTeamPart != null)
                    m_selectedTeamPart.Init(teamConfig);

                return true;
            }
            else
            {
                return false;
            }
        }
        void SelectTeamPart(int teamIdx, bool useCallback = true)
        {
            // The previous card, if any, is reset to the default background before the new one
            // gets its team colour.
            if (m_selectedTeamIdx > -1)
            {
                m_teamParts[m_selectedTeamIdx].SetBackgroundColor(m_defaultTeamBackgroundColor);
            }

            m_teamParts[teamIdx].SetBackgroundTeamColor();

            m_selectedTeamIdx = teamIdx;

            if (useCallback && m_onSelectedTeamConfigChanged != null)
                m_onSelectedTeamConfigChanged(m_teamParts[m_selectedTeamIdx].TeamConfig);
        }

        public bool IsTeamSelected()
        {
            return m_selectedTeamIdx > -1;
        }

        int FindTeamPartIdx(TeamConfig teamConfig)
        {
            // Compares with == from the last card back, so with duplicate configs the highest
            // index is returned. Returns -1 when the config is absent.
            for (int i = m_teamParts.Count - 1; i > -1; i--)
            {
                if (m_teamParts[i].TeamConfig == teamConfig)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Lets callers check whether CreateTeamParts has run.
        /// </summary>
        public bool WereTeamsPartsCreated()
        {
            return m_teamParts != null;
        }
    }
}
