/*
 * Point values tuned in the Inspector; TeamLeaderboardData.ComputePoints multiplies each one by
 * the matching count of regular or extra-time wins and losses.
 */
using UnityEngine;

namespace LanvaNix.GameManagement.GameModes.LeaderboardComputing
{
    [CreateAssetMenu(fileName = "championshipLeaderboardComputer", menuName = "LanvaNix/Game Management/Game Modes settings/Championship Leaderboard/Championship Leaderboard Computer")]
    public class ChampionshipLeaderboardComputer : ScriptableObject
    {
        #region INSPECTOR_VARIABLES
        /// <summary>
        /// Has no initializer, so a new asset gives 0 points for a regular defeat.
        /// </summary>
        [SerializeField]
        private int m_deafeatPoints;

        [Header("Poins system")]
        [SerializeField]
        private int m_victoryPoints = 3;

        [SerializeField]
        private int m_extraTimeVictoryPoints = 2;

        [SerializeField]
        private int m_extraTimeDefeatPoints = 1;
        #endregion

        #region ACCESSOSRS
        public int VictoryPoints => m_victoryPoints;
        public int ExtraTimeVictoryPoints => m_extraTimeVictoryPoints;
        public int DeafeatPoints => m_deafeatPoints;
        public int ExtraTimeDefeatPoints => m_extraTimeDefeatPoints;
        #endregion
    }
}
