/*
 * Describes the match structure: how many regular periods there are, the displayed period time,
 * and whether a draw leads to extra time and how that extra time runs.
 */
using UnityEngine;

namespace LanvaNix.Gameplay.Settings
{
	/// <summary>
	/// GameMatchSettings.cs
	/// Defines the static read only settings regarding extra time, periods, number of substitutes, etc.
	/// </summary>
	[CreateAssetMenu(fileName = "gameMatchSettings", menuName = "LanvaNix/Gameplay/Settings/Game Match Settings")]
	public class GameMatchSettings : ScriptableObject
	{
		[SerializeField]
		private bool m_useGoldenBallForExtraTime;

		[SerializeField,HeaderAttribute("Periods")]
		private int m_periodsCnt = 3;

		[SerializeField]
		private int m_displayedPeriodTime = 1200;

		[HeaderAttribute("Extra time")]
		[SerializeField]
		private bool m_useExtratimeIfDraw = true;

		[SerializeField]
		private bool m_isExtraTimeInfinite = true;
		

		public int PeriodsCnt
		{ get { return m_periodsCnt; } }

		public bool UseExtratimeIfDraw
		{ get { return m_useExtratimeIfDraw; } }

		public bool IsExtraTimeInfinite
		{ get { return m_isExtraTimeInfinite; } }

		public bool UseGoldenBallForExtraTime
		{ get { return m_useGoldenBallForExtraTime; } }

		public int DisplayedPeriodTime
		{ get { return m_displayedPeriodTime; } }

		/// <summary>
		/// Periods are indexed from 0, so extra time is the index equal to m_periodsCnt; with 3
		/// periods, index 2 is the last period and index 3 is extra time.
		/// </summary>
		public bool IsExtraTime(int currentPeriodIdx)
		{
			return currentPeriodIdx == m_periodsCnt;
		}

		public bool IsLastPeriod(int currentPeriodIdx)
		{
			return currentPeriodIdx == m_periodsCnt - 1;
		}

		/// <summary>
		/// Counts the extra time slot only when draws use it, so 3 periods give 4; the stats
		/// container sizes its per-period arrays with this.
		/// </summary>
		public int GetPeriodsAndExtraTimesCnt()
		{
			return m_periodsCnt + (m_useExtratimeIfDraw ? 1 : 0);
		}
	}
}
