/*
 * Holds the list of team configs and answers lookups over it: by team id, by reference, by roster
 * character, and for the subset flagged IsInChampionship. Championship arrays are built in two
 * passes, first counting flagged teams to size the array and then filling it in list order. Every
 * lookup dereferences each entry, so the array and all its entries must be assigned.
 */
using UnityEngine;

namespace LanvaNix.ResourcesManagement.Teams
{
    [CreateAssetMenu(fileName = "TeamConfigsContainer", menuName = "LanvaNix/Resources/Teams/Team Configs container")]
    public class TeamConfigsContainer :
        ScriptableObject
    {
        #region Serialized fields

        [SerializeField]
        private TeamConfig[]            m_teams;

        #endregion

        #region Public properties

        public TeamConfig[] Teams
        {
            get
            {
                return m_teams;
            }
        }

        #endregion

        #region Public methods

        public TeamConfig GetTeamConfig(int teamId)
        {
            // Scans from the end, so when two configs share a team id the later one in the list is
            // returned; returns null when none matches.
            for(int i = m_teams.Length - 1; i > -1; --i)
            {
                if(m_teams[i].TeamId == teamId)
                {
                    return m_teams[i];
                }
            }

            return null;
        }

        public int GetTeamConfigIdx(TeamConfig team)
        {
            for(int i = m_teams.Length - 1; i > -1; --i)
            {
                if(m_teams[i] == team)
                {
                    return i;
                }
            }

            return -1;
        }

        public TeamConfig GetCharacterTeamConfig(int characterId)
        {
            // Forward scan that ignores teams with GenerateTeammatesFromDatabase off, so a
            // character listed by several database teams maps to the first of them.
            for(int i = 0, cnt = m_teams.Length; i < cnt; ++i)
            {
                TeamConfig team = m_teams[i];

                if(!team.GenerateTeammatesFromDatabase)
                {
                    continue;
                }

                if(team.ContainsCharacter(characterId))
                {
                    return team;
                }
            }

            return null;
        }

        public TeamConfig[] GetchampionshipTeams()
        {
            TeamConfig[]   championshipTeams    = new TeamConfig[GetChampionshipTeamsCnt()];

            FillWithChampionshipTeams(ref championshipTeams);

            return championshipTeams;
        }

        public TeamConfig[] GetchampionshipTeams(TeamConfig excludedTeam)
        {
            // Sized one below the championship count, so excludedTeam must be one of the flagged
            // teams in m_teams. With 5 flagged teams the result holds the other 4; with an
            // excluded team outside that set, the fill finds 5 teams for 4 slots and throws
            // IndexOutOfRangeException.
            TeamConfig[]   championshipTeams    = new TeamConfig[GetChampionshipTeamsCnt() - 1];

            FillWithChampionshipTeams(ref championshipTeams, excludedTeam);

            return championshipTeams;
        }

        #endregion
        
        #region Private methods

        private int GetChampionshipTeamsCnt()
        {
            int teamsCount = 0;

            for(int i = 0, cnt = m_teams.Length; i < cnt; ++i)
            {
                if(m_teams[i].IsInChampionship)
                {
                    ++teamsCount;
                }
            }

            return teamsCount;
        }

        private void FillWithChampionshipTeams(ref TeamConfig[] championshipTeams,
                                               TeamConfig excludedTeam = null)
        {
            int champTeamIdx = 0;

            for(int i = 0, cnt = m_teams.Length; i < cnt; ++i)
            {
                // The exclusion and the championship flag both filter entries, and champTeamIdx
                // advances only when a team is copied, which keeps the result in list order.
                if(m_teams[i] != excludedTeam && m_teams[i].IsInChampionship)
                {
                    championshipTeams[champTeamIdx] = m_teams[i];
                    ++champTeamIdx;
                }
            }
        }
        #endregion

    }
}
