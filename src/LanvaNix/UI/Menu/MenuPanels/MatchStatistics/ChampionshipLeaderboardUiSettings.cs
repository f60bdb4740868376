/*
 * Asset holding the championship table colors: one background for the selected team's row, one for
 * the other rows, and the colors for the best and worst values in each column. The leaderboard
 * container reads them when it builds and tints rows.
 */
using UnityEngine;

using UnityCustom.DataOrganisation.Recursive;

namespace LanvaNix.UI.Menu.MenuPanels.MatchStatistics
{
    [CreateAssetMenu(fileName = "championshipLeaderboardUiSettings", menuName = "LanvaNix/UI/Championship leaderboard/Championship Leaderboard Ui Settings")]
    public class ChampionshipLeaderboardUiSettings : ScriptableObject
	{
        [SerializeField]
        [Header("Teams background")]
        private Color m_selectedTeamBackgroundColor;
        [SerializeField] private Color m_otherTeamsBackgroundColor;

        [Header("Extremum values")]
        [SerializeField] private Color m_bestValueColor;
        [SerializeField] private Color m_worstValueColor;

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
