/*
 * Per-team match summary: shots and goals for each period, plus running totals. The constructor
 * sizes both period arrays to the given count and zeroes everything. The arrays keep that length
 * and callers fill them in place through the getters.
 */
namespace LanvaNix.Gameplay.Stats
{
    public class SummaryGameStats
    {
        private int[] m_shootsPerPeriod;
        public int[] ShootsPerPeriod
        {
            get
            {
                return m_shootsPerPeriod;
            }
        }
        private int m_totalShoots;
        public int TotalShoots
        {
            get
            {
                return m_totalShoots;
            }
            set
            {
                m_totalShoots = value;
            }
        }

        private int[] m_goalsPerPeriod;
        public int[] GoalsPerPeriod
        {
            get
            {
                return m_goalsPerPeriod;
            }
        }
        private int m_totalGoals;
        public int TotalGoals
        {
            get
            {
                return m_totalGoals;
            }
            set
            {
                m_totalGoals = value;
            }
        }
        

        /// <summary>
        /// A negative period count throws OverflowException when the arrays are allocated. A count
        /// of 0 gives empty arrays.
        /// </summary>
        public SummaryGameStats(int periods)
        {
            m_shootsPerPeriod = new int[periods];
            m_goalsPerPeriod = new int[periods];
            for (int i=0; i< periods; i++)
            {
                m_shootsPerPeriod[i] = 0;
                m_goalsPerPeriod[i] = 0;
            }
            m_totalShoots = 0;
            m_totalGoals = 0;
        }
    }
}
