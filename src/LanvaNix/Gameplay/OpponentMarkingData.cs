/*
 * Ranks the candidate markers for one opponent by closeness and tracks which ranked candidate is
 * currently chosen. Callers reset it, then fill the squared distances and optional relative speeds
 * by marker index. They call ComputeProximityOrder to sort the marker indices and then move
 * CurrentBestCandidateOrderedIdx along that order. GetBestCandidateIdx maps the chosen rank back
 * to a marker index.
 */
using UnityEngine;
using LanvaNix.Gameplay.Characters;

namespace LanvaNix.Gameplay
{
    //tool class that is used to attribute an opponent to every teammate character, or
    // the other way around, depending on parameters
    public class OpponentMarkingData
    {
        private float[] m_sqrDistances;
        private float[] m_deltaSpeeds;
        private int[] m_proximityOrder;
        /// <summary>
        /// Position in m_proximityOrder of the chosen marker, or -1 before any choice has been
        /// made.
        /// </summary>
        private int m_currentBestCandidateOrderedIdx;
        private int m_markersCnt;

        //constructor, will allocate required memory for arrays
        public OpponentMarkingData(int markersCnt)
        {
            m_markersCnt = markersCnt;
            m_sqrDistances = new float[m_markersCnt];
            m_deltaSpeeds = new float[m_markersCnt];
            m_proximityOrder = new int[markersCnt];

            Reset();
        }

        //reset the marking
        public void Reset()
        {
            for (int i = 0; i < m_markersCnt; i++)
            {
                // Markers that are never filled keep the maximum distance, so they sort last.
                m_sqrDistances[i] = float.MaxValue;
                // Identity order, so sorting starts from plain marker index order.
                m_proximityOrder[i] = i;
                m_deltaSpeeds[i] = 0.0f;
            }

            // -1 means no choice yet; GetBestCandidateIdx then reports marker 0.
            m_currentBestCandidateOrderedIdx = -1;
        }

        //computes the order of proximity
        public void ComputeProximityOrder(float speedInfluenceCoef)
        {
            //so, the important thing here is that we take into account
            // the delta speed, weighted by the given coef
            if (speedInfluenceCoef != 0.0f)
            {
                // Swap-based ordering: after pass i, slot i holds the lowest score among slots i
                // onward, which gives ascending scores overall.
                for (int i = 0; i < m_markersCnt; i++)
                {
                    for (int j = i; j < m_markersCnt; j++)
                    {
                        int secId = m_proximityOrder[j];
                        int firstId = m_proximityOrder[i];

                        // The score is squared distance plus weighted relative speed. With
                        // distances 4 and 9, delta speeds 3 and -2 and a coefficient of 2, the
                        // scores are 10 and 5, so the farther marker ranks first.
                        if (m_sqrDistances[secId] + m_deltaSpeeds[secId] * speedInfluenceCoef
                            < m_sqrDistances[firstId] + m_deltaSpeeds[firstId] * speedInfluenceCoef)
                        {
                            int saved = m_proximityOrder[j];
                            m_proximityOrder[j] = m_proximityOrder[i];
                            m_proximityOrder[i] = saved;
                        }
                    }
                }
            }
            else//if not, we can just take into account the distance
            {
                // Same ordering by distance alone, with no speed terms when the coefficient is
                // zero.
                for (int i = 0; i < m_markersCnt; i++)
                {
                    for (int j = i; j < m_markersCnt; j++)
                    {
                        int secId = m_proximityOrder[j];
                        int firstId = m_proximityOrder[i];
                        
                        if (m_sqrDistances[secId] < m_sqrDistances[firstId])
                        {
                            int saved = m_proximityOrder[j];
                            m_proximityOrder[j] = m_proximityOrder[i];
                            m_proximityOrder[i] = saved;
                        }
                    }
                }
            }
        }

        public int GetProximityOrderPosition(int markerIdx)
        {
            for (int i = 0; i < m_markersCnt; i++)
            {
                if (m_proximityOrder[i] == markerIdx)
                {
                    return i;
                }
            }

            // Since the order holds each index exactly once, -1 comes back only for an index
            // outside 0 to markersCnt-1.
            return -1;
        }

        public int GetCandidateIdxAtProximityIdx(int proximityIdx)
        {
            return m_proximityOrder[proximityIdx];
        }

        public int GetBestCandidateIdx()
        {
            // Before any choice, marker 0 is reported instead of reading the array at -1.
            if (m_currentBestCandidateOrderedIdx < 0)
                return 0;

            return m_proximityOrder[m_currentBestCandidateOrderedIdx];
        }

        public int CurrentBestCandidateOrderedIdx
        {
            get { return m_currentBestCandidateOrderedIdx; }
            set { m_currentBestCandidateOrderedIdx = value; }
        }

        public float[] SqrDistances
        {
            get { return m_sqrDistances; }
        }

        public int MarkersCnt
        {
            get { return m_markersCnt; }
        }

        public int[] ProximityOrder
        {
            get { return m_proximityOrder; }
        }

        public float[] DeltaSpeeds
        {
            get { return m_deltaSpeeds; }
        }
    }
}
