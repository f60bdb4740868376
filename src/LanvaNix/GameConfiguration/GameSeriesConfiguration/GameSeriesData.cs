/*
 * Serialisable schedule model: a series holds an array of phases, each phase holds its matches,
 * and each match stores an id and two team ids. Generators fill a phase by replacing its whole
 * match array.
 */
using System;
using UnityEngine;

namespace LanvaNix.GameConfiguration.GameSeriesConfiguration
{
    [Serializable]
    public class GameSeriesData
    {
        [SerializeField]
        private GameSeriesPhaseData[] m_gameSeriesPhases = null;

        /// <summary>
        /// The array is sized once; with the default of 1, only phase 0 exists.
        /// </summary>
        public GameSeriesData(int phasesCnt = 1)
        {
            m_gameSeriesPhases = new GameSeriesPhaseData[phasesCnt];
        }

        /// <summary>
        /// Creates an empty phase on first access to an in-range slot; an index at or past the
        /// array length returns null instead.
        /// </summary>
        public GameSeriesPhaseData GetPhase(int phaseIdx)
        {
            if(phaseIdx < m_gameSeriesPhases.Length)
            {
                if(m_gameSeriesPhases[phaseIdx] == null)
                {
                    m_gameSeriesPhases[phaseIdx] = new GameSeriesPhaseData();
                }

                return m_gameSeriesPhases[phaseIdx];
            }

            return null;
        }

        public GameSeriesPhaseData[] GameSeriesPhases
        {
            get { return m_gameSeriesPhases; }
        }
    }

    [Serializable]
    public class GameSeriesPhaseData
    {
        [SerializeField]
        private MatchData[] m_gameMatches = null;

        public GameSeriesPhaseData()
        {

        }

        // Game matches
        public MatchData[] GameMatches
        {
            get { return m_gameMatches; }
            set { m_gameMatches = value; }
        }
    }

    [Serializable]
    public class MatchData
    {
        [SerializeField]
        private int m_matchId;

        [SerializeField]
        private int m_teamIdA;

        [SerializeField]
        private int m_teamIdB;

        public MatchData(int matchId, int teamA, int teamB)
        {
            m_matchId = matchId;
            m_teamIdA = teamA;
            m_teamIdB = teamB;
        }

        // Team match infos
        public int MatchId { get { return m_matchId; } }
        public int TeamIdA { get { return m_teamIdA; } }
        public int TeamIdB { get { return m_teamIdB; } }
    }
}
