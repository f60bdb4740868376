/*
 * Holds the colors the championship leaderboard applies: one background for the selected team's
 * row, one for the other rows, and the best and worst colors used to tint extreme statistics. It
 * is created as an asset and read through read-only properties.
 */
using UnityEngine;

namespace LanvaNix.UI.Menu.MenuPanels.MatchStatistics
{
    [CreateAssetMenu(fileName = "championshipLeaderboardUiSettings", menuName = "LanvaNix/UI/Championship leaderboard/Championship Leaderboard Ui Settings")]
    public class ChampionshipLeaderboardUiSettings : ScriptableObject
    {
        [Header("Teams background")]
        [SerializeField]
        private Color m_selectedTeamBackgroundColor;
        [SerializeField]
        private Color m_otherTeamsBackgroundColor;

        [Header("Extremum values")]
        [SerializeField]
        private Color m_bestValueColor;
        [SerializeField]
        private Color m_worstValueColor;

        public Color SelectedTeamBackgroundColor
        {
            get { return m_selectedTeamBackgroundColor; }
        }

        public Color OtherTeamsBackgroundColor
        {
            get { return m_otherTeamsBackgroundColor; }
        }

        public Color BestValueColor
        {
            get { return m_bestValueColor; }
        }

        public Color WorstValueColor
        {
            get { return m_worstValueColor; }
        }
    }
}
