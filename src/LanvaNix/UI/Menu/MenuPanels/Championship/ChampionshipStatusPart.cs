/*
 * Writes the championship's match progression and leaderboard position as "current" and "/total"
 * text pairs, turning the zero-based indices it receives into one-based numbers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.Menu.MenuPanels.Championship
{
    public class ChampionshipStatusPart : MonoBehaviour
    {
        [Header("Matchs Progression")]
        [SerializeField]
        private Text m_currentMatchNumberText = null;
        [SerializeField]
        private Text m_totalMatchNumberText = null;

        [Header("Leaderboard")]
        [SerializeField]
        private Text m_currentLeaderboardPositionText = null;
        [SerializeField]
        private Text m_totalLeaderboardContestantsText = null;

        public void SetMatchProgression(int nextMatchIdx, int totalMatchesCnt)
        {
            // The next match index is zero-based and capped at the total: index 3 of 10 shows "4",
            // and index 10 of 10 shows "10" instead of "11".
            m_currentMatchNumberText.text = Mathf.Min(nextMatchIdx + 1, totalMatchesCnt).ToString();
            m_totalMatchNumberText.text = "/" + totalMatchesCnt.ToString();
        }

        public void HideMatchProgression()
        {
            // Only disables the Text components; SetMatchProgression does not re-enable them.
            m_currentMatchNumberText.enabled = false;
            m_totalMatchNumberText.enabled = false;
        }

        public void SetLeaderboardPosition(int leaderboardPosition, int constestantsCnt)
        {
            // The zero-based position is shown plus one without a cap: position 0 shows "1".
            m_currentLeaderboardPositionText.text = (leaderboardPosition + 1).ToString();
            m_totalLeaderboardContestantsText.text = "/" + constestantsCnt.ToString();
        }
    }
}
