/*
 * Holds every TeamConfig asset and answers lookups over them: a team by id, the index of a config,
 * the championship teams with or without one excluded team, and the team whose roster holds a
 * character. The championship arrays are built in two passes. The first counts the flagged teams,
 * and the second fills an array of exactly that size in the original order.
 */
using UnityEngine;

namespace LanvaNix.ResourcesManagement.Teams
{
    [CreateAssetMenu(fileName = "TeamConfigsContainer", menuName = "LanvaNix/Resources/Teams/Team Configs container")]
    public class TeamConfigsContainer : ScriptableObject
    {
        [SerializeField]
        private TeamConfig[] m_teams;

        /// <summary>
        /// Scans backward, so with duplicate team ids the last one wins. Returns null when no team
        /// matches.
        /// </summary>
        public TeamConfig GetTeamConfig(int teamId)
        {
            for (int a = m_teams.Length - 1; a > -1; --a)
            {
                if (m_teams[a].TeamId == teamId)
                {
                    return m_teams[a];
                }
            }
            return null;
        }

        public int GetTeamConfigIdx(TeamConfig team)
        {
            for (int a = m_teams.Length - 1; a > -1; --a)
            {
                if (m_teams[a] == team)
                {
                    return a;
                }
            }
            return -1;
        }

        public TeamConfig[] GetchampionshipTeams()
        {
            TeamConfig[] championshipTeams = new TeamConfig[GetChampionshipTeamsCnt()];
            FillWithChampionshipTeams(ref championshipTeams);
            return championshipTeams;
        }

        public TeamConfig[] GetchampionshipTeams(TeamConfig excludedTeam)
        {
            // The array is one slot shorter than the championship count. excludedTeam must
            // therefore be one of m_teams and flagged IsInChampionship, or the fill writes past
            // the end.
            TeamConfig[] championshipTeams = new TeamConfig[GetChampionshipTeamsCnt() - 1];
            FillWithChampionshipTeams(ref championshipTeams, excludedTeam);
            return championshipTeams;
        }

        private int GetChampionshipTeamsCnt()
        {
            int championshipTeams = 0;
            for (int a = m_teams.Length, counter = 0; counter < a; ++counter)
            {
                if (m_teams[counter].IsInChampionship)
                {
                    ++championshipTeams;
                }
            }
            return championshipTeams;
        }

        /// <summary>
        /// array_idx is the next free slot. For teams A (in), B (out) and C (in), the result is [A,
        /// C]. When an excluded team is given, it is skipped even if it is flagged.
        /// </summary>
        private void FillWithChampionshipTeams(ref TeamConfig[] championshipTeams, TeamConfig excludedTeam = null)
        {
            int array_idx = 0;
            for (int a = m_teams.Length, counter = 0; counter < a; ++counter)
            {
                if (m_teams[counter] != excludedTeam && m_teams[counter].IsInChampionship)
                {
                    championshipTeams[array_idx] = m_teams[counter];
                    ++array_idx;
                }
            }
        }

        public TeamConfig[] Teams
        {
            get { return m_teams; }
        }

        /// <summary>
        /// Skips teams that do not generate teammates from the database. The first remaining team
        /// in forward order whose roster holds the id is returned, or null if there is none.
        /// </summary>
        public TeamConfig GetCharacterTeamConfig(int characterId)
        {
            for (int a = m_teams.Length, counter = 0; counter < a; ++counter)
            {
                TeamConfig teamConfig = m_teams[counter];
                if (!teamConfig.GenerateTeammatesFromDatabase)
                {
                    continue;
                }

                if (teamConfig.ContainsCharacter(characterId))
                {
                    return teamConfig;
                }
            }
            return null;
        }
    }
}
