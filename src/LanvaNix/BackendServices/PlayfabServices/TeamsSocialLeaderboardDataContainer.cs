/*
 * Caches the team leaderboard rows and ranks the selected team. It keeps two arrays over the same
 * row objects: one in constructor order, which the cloud task fills by index, and one that is
 * re-sorted by fan points on each update to give a 1-based position. The times of the last request
 * and the last update decide when MustUpdateData allows a new fetch.
 */
using System;

namespace LanvaNix.BackendServices.PlayfabServices
{
    public class TeamsSocialLeaderboardDataContainer
    {
        private TeamSocialLeaderboardData[] m_teamsData;
        /// <summary>
        /// Holds the same instances as m_teamsData, so an Init on a row shows through both arrays;
        /// only the order differs.
        /// </summary>
        private TeamSocialLeaderboardData[] m_sortedTeamsData;

        /// <summary>
        /// DateTime.MinValue marks "never", and both checks in MustUpdateData treat it as no
        /// timestamp.
        /// </summary>
        private DateTime m_lastUpdateTime = DateTime.MinValue;
        private DateTime m_lastRequestTime = DateTime.MinValue;

        /// <summary>
        /// Stays -1 until a ranking finds the selected team.
        /// </summary>
        private int m_lastSelectedTeamPosition = -1;
        
        public TeamsSocialLeaderboardDataContainer(string[] teamsIds)
        {
            int teamsCnt = teamsIds.Length;
            m_teamsData = new TeamSocialLeaderboardData[teamsCnt];
            m_sortedTeamsData = new TeamSocialLeaderboardData[teamsCnt];
            for (int i = 0; i < teamsCnt; i++)
            {
                m_teamsData[i] = new TeamSocialLeaderboardData(teamsIds[i]);
                m_sortedTeamsData[i] = m_teamsData[i];
            }
        }

        public void OnDataUpdated(string selectedTeamId)
        {
            m_lastUpdateTime = DateTime.Now;

            // The teams are sorted by fan points in descending order and the position is the index
            // plus 1. With A=50, B=80 and C=20 the order is B, A, C, so selecting A gives position
            // 2. Array.Sort is unstable, so tied teams have no guaranteed order.
            Array.Sort(m_sortedTeamsData, TeamSocialLeaderboardData.CompareTeamsByFanPoints);
            for (int i = m_sortedTeamsData.Length - 1; i > -1; i--)
            {
                if (m_sortedTeamsData[i].TeamId == selectedTeamId)
                {
                    m_lastSelectedTeamPosition = i + 1;
                    return;
                }
            }
            m_lastSelectedTeamPosition = -1;
        }

        public void OnDataRequested()
        {
            m_lastRequestTime = DateTime.Now;
        }

        /// <summary>
        /// Clears only the request time, so a failed fetch does not block a retry, while an earlier
        /// successful update still counts.
        /// </summary>
        public void OnDataNotUpdated()
        {
            m_lastRequestTime = DateTime.MinValue;
        }

        /// <summary>
        /// Returns false when either the last request or the last update is younger than
        /// validityTime seconds. With validityTime 60, a request 30 s ago gives false. A request 90
        /// s ago and an update 20 s ago also give false. Both older, or both never, give true.
        /// </summary>
        public bool MustUpdateData(int validityTime)
        {
            if(m_lastRequestTime != DateTime.MinValue)
            {
                double secondsSinceLastUpdate = DateTime.Now.Subtract(m_lastRequestTime).TotalSeconds;
                if (secondsSinceLastUpdate < validityTime)
                {
                    return false;
                }
            }
            if (m_lastUpdateTime != DateTime.MinValue)
            {
                double secondsSinceLastUpdate = DateTime.Now.Subtract(m_lastUpdateTime).TotalSeconds;
                if (secondsSinceLastUpdate < validityTime)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A linear search by id that returns null when no team matches.
        /// </summary>
        private TeamSocialLeaderboardData GetTeamLeaderboardData(string characterType)
        {
            for (int i = m_teamsData.Length - 1; i > -1; i--)
            {
                if (m_teamsData[i].TeamId == characterType) { return m_teamsData[i]; }
            }
            return null;
        }

        /// <summary>
        /// Returns -1 before the first successful update, and otherwise the sum of every team's
        /// member count.
        /// </summary>
        public int GetTotalMembersCnt()
        {
            if (m_lastUpdateTime == DateTime.MinValue)
            {
                return -1;
            }
            int membersCnt = 0;
            for (int i = m_teamsData.Length - 1; i > -1; i--)
            {
                membersCnt += (m_teamsData[i].MembersCnt);
            }
            return membersCnt;
        }

        public TeamSocialLeaderboardData[] TeamsData
        {
            get { return m_teamsData; }
        }
        public TeamSocialLeaderboardData[] SortedTeamsData
        {
            get { return m_sortedTeamsData; }
        }
        public int LastSelectedTeamPosition
        {
            get { return m_lastSelectedTeamPosition; }
        }
        public DateTime LastRequestTime
        {
            get { return m_lastRequestTime; }
        }

        /// <summary>
        /// A null or empty type gives the total, an unknown team id gives -1, and a known id gives
        /// that team's own count.
        /// </summary>
        public int GetMembersCnt(string characterType)
        {
            if(!string.IsNullOrEmpty(characterType))
            {
                TeamSocialLeaderboardData team = GetTeamLeaderboardData(characterType);
                if (team != null)
                {
                    return team.MembersCnt;
                }
                return -1;
            }
            return GetTotalMembersCnt();
        }

        public int GetTeamsCnt()
        {
            return m_teamsData.Length;
        }
    }

    /// <summary>
    /// One team's row. Its values start at 0, and Init replaces both together.
    /// </summary>
    public class TeamSocialLeaderboardData
    {
        private string m_teamId;
        private int m_membersCnt;
        private int m_fanPoints;

        public TeamSocialLeaderboardData(string teamId)
        {
            m_teamId = teamId;
            m_membersCnt = 0;
            m_fanPoints = 0; 
        }

        public void Init(int fanPoints, int membersCnt)
        {
            m_fanPoints = fanPoints;
            m_membersCnt = membersCnt;
        }

        public string TeamId
        {
            get { return m_teamId; }
        }
        public int MembersCnt
        {
            get { return m_membersCnt; }
        }
        public int FanPoints
        {
            get { return m_fanPoints; }
        }

        /// <summary>
        /// A null row sorts before any other row. Otherwise, negating CompareTo puts higher fan
        /// points first; for example, x=80 against y=50 returns -1.
        /// </summary>
        public static int CompareTeamsByFanPoints(TeamSocialLeaderboardData x, TeamSocialLeaderboardData y)
        {
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                return -1;
            }
            else
            {
                if (y == null)
                {
                    return 1;
                }
                return -x.m_fanPoints.CompareTo(y.m_fanPoints);
            }
        }
    }
}
