/*
 * One row of the championship table. Init writes the rank, logo, localized team name and every
 * statistic of a team, and keeps the team's leaderboard data. Each TryChange…Color method compares
 * a given extreme with this team's own value and recolors that single cell only on an exact match.
 * Rows that tie on an extreme therefore all get the color, while other cells keep the color set in
 * the prefab.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using UnityCustom.Localization;
using LanvaNix.GameManagement.GameModes.LeaderboardComputing;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;
using LanvaNix.ResourcesManagement.Teams;

namespace LanvaNix.UI.Menu.MenuPanels.MatchStatistics
{
    public class ChampionshipLeaderboardPart : IMatchStatsPart
    {
        [Header("UI", order = 1)]
        [SerializeField]
        [Header("Championship leaderboard", order = 0)]
        private LocalizedUIText m_teamNameText = null;
        [SerializeField] private Text m_playedMatchesText = null;
        [SerializeField] private Text m_victoriesText = null;
        [SerializeField] private Text m_extraTimeVictoriesText = null;
        [SerializeField] private Text m_extraTimeDefeatsText = null;
        [SerializeField] private Text m_defeatsText = null;
        [SerializeField] private Text m_totalPointsText = null;
        [SerializeField] private Text m_scoredGoalsText = null;
        [SerializeField] private Text m_concededGoalsText = null;

        // Data
        [NonSerialized] private TeamLeaderboardData m_leaderboardData = null;


        /// <summary>
        /// The rank is shown as given; the container passes the 1-based position in the sorted
        /// list. Init must run before any TryChange…Color call, since those read the stored data.
        /// </summary>
        public void Init(int rank, TeamLeaderboardData leaderboardData, TeamConfig teamConfig, SportsUIFactoryCenter uiFactoryCenter)
        {
            // The logo and rank fields come from the base part.
            m_teamLogo.sprite = uiFactoryCenter.GetTeamLogo(teamConfig.LogoSpriteId);
            m_currentRankText.text = rank.ToString();

            m_teamNameText.RefreshText(teamConfig.TeamNameId);
            m_playedMatchesText.text = leaderboardData.MatchesPlayed.ToString();
            m_victoriesText.text = leaderboardData.MatchesWon.ToString();
            m_extraTimeVictoriesText.text = leaderboardData.ExtraTimeMatchesWon.ToString();
            m_extraTimeDefeatsText.text = leaderboardData.ExtraTimeMatchesLost.ToString();
            m_defeatsText.text = leaderboardData.MatchesLost.ToString();
            m_totalPointsText.text = leaderboardData.CurrentPoints.ToString();
            m_scoredGoalsText.text = leaderboardData.GoalsScoredCnt.ToString();
            m_concededGoalsText.text = leaderboardData.GoalsConcededCnt.ToString();

            m_leaderboardData = leaderboardData;
        }

        /// <summary>
        /// Calling it twice on the same cell leaves the last matching color, so when the worst and
        /// best values are equal the second call decides.
        /// </summary>
        public void TryChangeVictoriesColor(int victories, Color color)
        {
            if (m_leaderboardData.MatchesWon == victories)
            {
                m_victoriesText.color = color;
            }
        }

        public void TryChangeExtratimeVictoriesColor(int extratimeVictories, Color color)
        {
            if (m_leaderboardData.ExtraTimeMatchesWon == extratimeVictories)
            {
                m_extraTimeVictoriesText.color = color;
            }
        }

        /// <summary>
        /// Here the caller passes the highest defeat count as the worst value, since more defeats
        /// rank lower.
        /// </summary>
        public void TryChangeDefeatsColor(int defeats, Color color)
        {
            if (m_leaderboardData.MatchesLost == defeats)
            {
                m_defeatsText.color = color;
            }
        }

        public void TryChangeExtratimeDefeatsColor(int extratimeDefeats, Color color)
        {
            if (m_leaderboardData.ExtraTimeMatchesLost == extratimeDefeats)
            {
                m_extraTimeDefeatsText.color = color;
            }
        }

        public void TryChangeTotalPointsColor(int totalPoints, Color color)
        {
            if (m_leaderboardData.CurrentPoints == totalPoints)
            {
                m_totalPointsText.color = color;
            }
        }

        public void TryChangeGoalsScoredColor(int scoredGoals, Color color)
        {
            if (m_leaderboardData.GoalsScoredCnt == scoredGoals)
            {
                m_scoredGoalsText.color = color;
            }
        }

        /// <summary>
        /// As with defeats, the highest conceded count is passed as the worst value.
        /// </summary>
        public void TryChangeGoalsConcededColor(int concededGoals, Color color)
        {
            if (m_leaderboardData.GoalsConcededCnt == concededGoals)
            {
                m_concededGoalsText.color = color;
            }
        }
    }
}
