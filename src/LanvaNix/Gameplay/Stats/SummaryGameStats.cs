/*
 * Per-team counts of shoots and goals for each period, plus running totals, filled period by
 * period by InGameStatsContainer.
 */
using UnityEngine;

namespace LanvaNix.Gameplay.Stats
{
	/// <summary>
	/// SummaryGameStats.cs
	/// A container for a summary of stats, aiming at computing and storing data after each game periods.
	/// A ResultPanel can then use this data to do animations and create graphs.
	/// 
	/// Granular data, one per time frame.
	/// Goals scored per period and characters (per values of timeframe).
	/// Shoots performed per periods and characters (per values of timeframe).
	/// </summary>
	public class SummaryGameStats
	{
		private int[] m_shootsPerPeriod;
		/// <summary>
		/// Running total that UpdateSummaryStats subtracts earlier periods from; it is only ever
		/// set from outside this class.
		/// </summary>
		private int m_totalShoots;
		private int[] m_goalsPerPeriod;
		private int m_totalGoals;

		/// <summary>
		/// Both arrays get one slot per period. This class never syncs the totals with the arrays;
		/// its callers set them.
		/// </summary>
		public SummaryGameStats(int periods)
		{
			m_shootsPerPeriod = new int[periods];
			m_goalsPerPeriod = new int[periods];
			for (int i = 0; i < periods; i++)
			{
				m_shootsPerPeriod[i] = 0;
				m_goalsPerPeriod[i] = 0;
			}
			m_totalShoots = 0;
			m_totalGoals = 0;
		}

		public int[] ShootsPerPeriod
		{ get { return m_shootsPerPeriod; } }
		
		public int TotalShoots
		{
			get { return m_totalShoots; }
			set { m_totalShoots = value; }
		}

		public int[] GoalsPerPeriod
		{ get { return m_goalsPerPeriod; } }
		
		public int TotalGoals
		{
			get { return m_totalGoals; }
			set { m_totalGoals = value; }
		}
	}
}
