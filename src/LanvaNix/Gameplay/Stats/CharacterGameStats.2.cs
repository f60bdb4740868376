/*
 * Mutable counters for one character during a match: shots, in-bounds shots, goals, own goals,
 * assists, charges made and taken, face-offs, and goal keeper stops. InGameStatsContainer creates
 * one per selected character and increments its fields. All counters start at 0.
 */
using UnityEngine;
using LanvaNix.GameConfiguration;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Growth;
using LanvaNix.Database;
using LanvaNix.Result;
using LanvaNix.Result.Progression;
using LanvaNix.Growth.Calculation;
using LanvaNix.Growth.Improvement;
using LanvaNix.Tutorial.OnEvents;

namespace LanvaNix.Gameplay.Stats
{
    public class CharacterGameStats
    {
        private int m_shootsInBounds;
        public int ShootsInBounds { get { return m_shootsInBounds; } set { m_shootsInBounds = value; } }

        private int m_totalShoots;
        public int TotalShoots { get { return m_totalShoots; } set { m_totalShoots = value; } }

        private int m_assistsCnt;
        public int AssistsCnt { get { return m_assistsCnt; } set { m_assistsCnt = value; } }

        private int m_goalsScored;
        public int GoalsScored { get { return m_goalsScored; } set { m_goalsScored = value; } }

        private int m_ownGoalsScored;
        public int OwnGoalsScored { get { return m_ownGoalsScored; } set { m_ownGoalsScored = value; } }

        private int m_chargesCnt;
        public int ChargesCnt { get { return m_chargesCnt; } set { m_chargesCnt = value; } }

        private int m_wasChargedCnt;
        public int WasChargedCnt { get { return m_wasChargedCnt; } set { m_wasChargedCnt = value; } }

        private int m_faceOffWon;
        public int FaceOffWon { get { return m_faceOffWon; } set { m_faceOffWon = value; } }

        private int m_totalFaceoffs;
        public int TotalFaceoffs { get { return m_totalFaceoffs; } set { m_totalFaceoffs = value; } }

        /// <summary>
        /// Not incremented per save. ComputeGoalStops sets it to the opponents' in-bounds shots
        /// minus their goals.
        /// </summary>
        private int m_computedGoalStops;
        public int ComputedGoalStops { get { return m_computedGoalStops; } set { m_computedGoalStops = value; } }

        /// <summary>
        /// Set by ComputeGoalStops to the opponents' total in-bounds shots, the base from which the
        /// stops were derived.
        /// </summary>
        private int m_cumulatedShootsInBounds;
        public int CumulatedShootsInBounds { get { return m_cumulatedShootsInBounds; } set { m_cumulatedShootsInBounds = value; } }

    }
}
