/*
 * Defines the match structure: the number of regular periods, whether a draw leads to extra time
 * and how it is played, and the period time shown. Period indices are zero-based. Regular periods
 * run from 0 to PeriodsCnt - 1, and extra time takes index PeriodsCnt.
 */
using UnityEngine;

namespace LanvaNix.Gameplay.Settings
{
    [CreateAssetMenu(fileName = "gameMatchSettings", menuName = "LanvaNix/Gameplay/Settings/Game Match Settings")]
    public class GameMatchSettings : UnityEngine.ScriptableObject
    {
        [SerializeField]
        [Header("Periods")]
        private int m_periodsCnt = 3;
        public int PeriodsCnt
        {
            get
            {
                return m_periodsCnt;
            }
        }

        [SerializeField]
        [Header("Extra time")]
        private bool m_useExtratimeIfDraw = true;
        public bool UseExtratimeIfDraw
        {
            get
            {
                return m_useExtratimeIfDraw;
            }
        }
        [SerializeField]
        private bool m_isExtraTimeInfinite = true;
        public bool IsExtraTimeInfinite
        {
            get
            {
                return m_isExtraTimeInfinite;
            }
        }

        [SerializeField]
        private bool m_useGoldenBallForExtraTime;
        public bool UseGoldenBallForExtraTime
        {
            get
            {
                return m_useGoldenBallForExtraTime;
            }
        }

        [SerializeField]
        private int m_displayedPeriodTime = 1200;
        public int DisplayedPeriodTime
        {
            get
            {
                return m_displayedPeriodTime;
            }
        }


        /// <summary>
        /// With 3 periods, index 3 is extra time. This check ignores UseExtratimeIfDraw.
        /// </summary>
        public bool IsExtraTime(int currentPeriodIdx)
        {
            return currentPeriodIdx== m_periodsCnt;
        }

        /// <summary>
        /// With 3 periods, the last regular period is index 2.
        /// </summary>
        public bool IsLastPeriod(int currentPeriodIdx)
        {
            return currentPeriodIdx == m_periodsCnt -1;
        }

        /// <summary>
        /// Number of period slots, extra time included. InGameStatsContainer uses it to size the
        /// summary arrays. For example, 3 periods with extra time enabled give 4.
        /// </summary>
        public int GetPeriodsAndExtraTimesCnt()
        {
            return m_periodsCnt + (m_useExtratimeIfDraw? 1: 0);
        }
    }
}
