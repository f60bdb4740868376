/*
 * Plain per-character counters for one match, each exposed through a get/set property with no
 * checks, so any value, negatives included, can be written. InGameStatsContainer increments most
 * of them one at a time. ComputedGoalStops and CumulatedShootsInBounds are instead overwritten in
 * one go when goal keeper stops are computed.
 */
namespace LanvaNix.Gameplay.Stats
{
	/// <summary>
	/// CharacterGameStats.cs
	/// A container for a all the stats collected during a match, for character, aims to be serializable, and be moved from game scene to game over scene
	/// </summary>
	public class CharacterGameStats
	{
		/// <summary>
		/// Kept apart from TotalShoots, which has its own update method; only this count feeds the
		/// opposing goal keeper's stops.
		/// </summary>
		private int m_shootsInBounds;
		private int m_totalShoots;
		private int m_assistsCnt;
		private int m_goalsScored;
		private int m_ownGoalsScored;
		private int m_chargesCnt;
		private int m_wasChargedCnt;
		private int m_faceOffWon;
		private int m_totalFaceoffs;
		/// <summary>
		/// The opposing players' shoots in bounds minus their goals; 8 minus 3 gives 5.
		/// </summary>
		private int m_computedGoalStops;
		private int m_cumulatedShootsInBounds;

		public int ShootsInBounds
		{
			get { return m_shootsInBounds; }
			set { m_shootsInBounds = value; }
		}

		public int TotalShoots
		{
			get { return m_totalShoots; }
			set { m_totalShoots = value; }
		}

		public int AssistsCnt
		{
			get { return m_assistsCnt; }
			set { m_assistsCnt = value; }
		}

		public int GoalsScored
		{
			get { return m_goalsScored; }
			set { m_goalsScored = value; }
		}

		public int ChargesCnt
		{
			get { return m_chargesCnt; }
			set { m_chargesCnt = value; }
		}

		public int FaceOffWon
		{
			get { return m_faceOffWon; }
			set { m_faceOffWon = value; }
		}

		public int TotalFaceoffs
		{
			get { return m_totalFaceoffs; }
			set { m_totalFaceoffs = value; }
		}

		public int WasChargedCnt
		{
			get { return m_wasChargedCnt; }
			set { m_wasChargedCnt = value; }
		}

		public int ComputedGoalStops
		{
			get { return m_computedGoalStops; }
			set { m_computedGoalStops = value; }
		}
		
		public int CumulatedShootsInBounds
		{
			get { return m_cumulatedShootsInBounds; }
			set { m_cumulatedShootsInBounds = value; }
		}

		public int OwnGoalsScored
		{
			get { return m_ownGoalsScored; }
			set { m_ownGoalsScored = value; }
		}
	}
}
