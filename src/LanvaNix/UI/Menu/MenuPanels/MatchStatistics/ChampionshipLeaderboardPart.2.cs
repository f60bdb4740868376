/*
 * Fills one leaderboard row with a team's rank, logo, localized name and each statistic from
 * TeamLeaderboardData, and keeps that data for later recoloring. The container calls Init once per
 * row, then calls the TryChange methods with the leaderboard's extreme values. Each of those
 * methods recolors a cell only when the row's own value equals the given one, so tied teams all
 * receive the color.
 */
using LanvaNix.GameManagement.GameModes.GameModesSettings;
using LanvaNix.GameManagement.GameModes.LeaderboardComputing;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;
using LanvaNix.ResourcesManagement.Teams;
using System;
using UnityCustom.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.Menu.MenuPanels.MatchStatistics
{
    public class ChampionshipLeaderboardPart : IMatchStatsPart
    {
        [Header("UI", order = 1)]
        [Header("Championship leaderboard", order = 0)]
        [SerializeField]
        private LocalizedUIText m_teamNameText;
        [SerializeField]
        private Text m_playedMatchesText;
        [SerializeField]
        private Text m_victoriesText;
        [SerializeField]
        private Text m_extraTimeVictoriesText;
        [SerializeField]
        private Text m_extraTimeDefeatsText;
        [SerializeField]
        private Text m_defeatsText;
        [SerializeField]
        private Text m_totalPointsText;
        [SerializeField]
        private Text m_scoredGoalsText;
        [SerializeField]
        private Text m_concededGoalsText;

        /// <summary>
        /// Stored by Init and read by every TryChange method, so those methods must run after Init.
        /// </summary>
        [NonSerialized]
        private TeamLeaderboardData m_leaderboardData;

        public void Init(int rank, TeamLeaderboardData leaderboardData, TeamConfig teamConfig, SportsUIFactoryCenter uiFactoryCenter)
        {
            // m_teamLogo and m_currentRankText are inherited from IMatchStatsPart. The rank is
            // written as given, and m_currentRank is not set here.
            m_teamLogo.sprite = uiFactoryCenter.GetTeamLogo(teamConfig.LogoSpriteId);
            m_currentRankText.text = rank.ToString();
            // The name is set through a localization id rather than raw text.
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
        /// This is an exact equality test. With victories 5, 3, 3 and a given value of 3, both rows
        /// with 3 change color. A later matching call overwrites an earlier color, and a
        /// non-matching call leaves the text's color as it was.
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

        /// <summary>
        /// The caller passes the minimum and then the maximum, so when both equal this row's
        /// points, the second call's color is the one that remains.
        /// </summary>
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
        /// For conceded goals the caller passes the maximum as worst and the minimum as best; this
        /// method itself only tests equality.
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
