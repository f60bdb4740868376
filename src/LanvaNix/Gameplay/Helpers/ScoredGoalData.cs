/*
 * Holds the details of the latest goal for display. The match configuration is fixed at
 * construction, and OnNewGoal sets the scorer and shot speed. Callers write the time values
 * through the setters. Each OnNewGoal call overwrites the previous scorer and speed.
 */
using UnityEngine;
using LanvaNix.GameConfiguration;
using LanvaNix.DatabaseManagement;

namespace LanvaNix.Gameplay.Helpers
{
    public class ScoredGoalData
    {
        private GameMatchConfiguration m_gameMatchConfig;
        private CharacterRuntimeData m_scorerRuntimeData;
        private float m_shootSpeed;
        private string m_goalTimeText;
        private int m_goalTotalElapsedTime;

        public ScoredGoalData(GameMatchConfiguration gameMatchConfig)
        {
            m_gameMatchConfig = gameMatchConfig;
        }

        public void OnNewGoal(CharacterRuntimeData scorerData, Vector3 shootSpeed)
        {
            m_scorerRuntimeData = scorerData;
            // Drops the vertical part so only ground-plane speed counts: a shot of (3, 4, 4) gives
            // 5 rather than about 6.4.
            shootSpeed.y = 0.0f;
            m_shootSpeed = shootSpeed.magnitude;
        }

        public GameMatchConfiguration GameMatchConfig
        {
            get { return m_gameMatchConfig; }
        }

        public CharacterRuntimeData ScorerRuntimeData
        {
            get { return m_scorerRuntimeData; }
        }

        public float ShootSpeed
        {
            get { return m_shootSpeed; }
        }

        public string GoalTimeText
        {
            get { return m_goalTimeText; }
            set { m_goalTimeText = value; }
        }

        public int GoalTotalElapsedTime
        {
            get { return m_goalTotalElapsedTime; }
            set { m_goalTotalElapsedTime = value; }
        }
    }
}
