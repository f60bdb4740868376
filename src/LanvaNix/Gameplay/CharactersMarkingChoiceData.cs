using UnityEngine;
using LanvaNix.Gameplay.Characters;

namespace LanvaNix.Gameplay
{
    //tool class that manages the process of deciding which opponents will be marked by which teammate
    public class CharactersMarkingChoiceData
    {
        private OpponentMarkingData[] m_markingDatas;
        private int m_teamMatesCnt;
        private int m_opponentCnt;
        private TeamData m_teamData;
        private float m_speedInfluenceCoef;
        private int m_processedOpponentIdx;

        /// <summary>
        /// Keeps one proximity table per opponent, each sized for all teammates.
        /// </summary>
        public CharactersMarkingChoiceData(TeamData team, int teamMatesCnt, int opponentsCnt)
        {
            m_teamMatesCnt = teamMatesCnt;
            m_opponentCnt = opponentsCnt;
            
            //allocate memory
            m_markingDatas = new OpponentMarkingData[m_opponentCnt];

            for (int i = 0; i < m_opponentCnt; i++)
            {
                m_markingDatas[i] = new OpponentMarkingData(teamMatesCnt);
            }

            m_teamData = team;
        }

        /// <summary>
        /// Resolves clashes in order, so each opponent is checked only against lower-indexed ones,
        /// and goalkeepers on either side are skipped.
        /// </summary>
        public void PerformMarking(Character[] teamMates, Character[] opponents)
        {
            ResetData();
            ComputeDistances(teamMates, opponents);

            for (int opponentIdx = 0; opponentIdx < m_opponentCnt; opponentIdx++)
            {
                if (opponents[opponentIdx].IsGoalKeeper)
                {
                    continue;
                }

                m_processedOpponentIdx = opponentIdx;
                m_markingDatas[opponentIdx].ComputeProximityOrder(m_speedInfluenceCoef);
                //select the closest candidate as best candidate
                m_markingDatas[opponentIdx].CurrentBestCandidateOrderedIdx = 0;

                for (int previousOpponentIdx = 0; previousOpponentIdx < opponentIdx; previousOpponentIdx++)
                {
                    if (opponents[previousOpponentIdx].IsGoalKeeper)
                    {
                        continue;
                    }

                    int opponentBestCandidateIdx = m_markingDatas[opponentIdx].GetBestCandidateIdx();
                    int previousOpponentBestCandidateIdx = m_markingDatas[previousOpponentIdx].GetBestCandidateIdx();

                    if (previousOpponentBestCandidateIdx == opponentBestCandidateIdx)
                    {
                        //if the opponent has the ball (may be a shoot or a pass)
                        // we want to make sure that this opponent will be marked by the best candidate
                        // else, if opponent is close to cage, we are quite concerned about the collision
                        // with the previous opponent that also may want to mark the same teammate that current
                        if (opponents[opponentIdx].OwnedBall != null)
                        {
                            // The ball carrier keeps the shared teammate, so the earlier opponent
                            // moves to its next candidate.
                            UpdateBestCandidate(previousOpponentIdx, opponents);
                        }
                        else if (IsOpponentClosestToGoalThan(opponentIdx, previousOpponentIdx, 
                            opponents, m_teamData))
                        {
                            UpdateBestCandidate(previousOpponentIdx, opponents);
                        }
                        else//or else, the previous opponent keeps his best candidate
                        {
                            UpdateBestCandidate(opponentIdx, opponents);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves this opponent to its next candidate, then re-checks clashes with every opponent
        /// processed so far, moving whichever one is farther from the shared teammate.
        /// </summary>
        private void UpdateBestCandidate(int opponentIdx, Character[] opponents)
        {
            m_markingDatas[opponentIdx].CurrentBestCandidateOrderedIdx++;

            // With only opponent 0 processed so far, there is nobody to clash with.
            if (m_processedOpponentIdx == 0)
                return;

            for (int previousOpponentIdx = 0; previousOpponentIdx <= m_processedOpponentIdx; previousOpponentIdx++)
            {
                if (previousOpponentIdx == opponentIdx || opponents[previousOpponentIdx].IsGoalKeeper)
                {
                    continue;
                }

                int opponentBestCandidateIdx = m_markingDatas[opponentIdx].GetBestCandidateIdx();
                int previousOpponentBestCandidateIdx = m_markingDatas[previousOpponentIdx].GetBestCandidateIdx();

                if (previousOpponentBestCandidateIdx == opponentBestCandidateIdx)
                {
                    //if the best candidate is still equivalent, we need to decide an order of affectation
                    // we affect the opponent which is closer to the best teammate to that teammate
                    if (m_markingDatas[opponentIdx].SqrDistances[opponentBestCandidateIdx] <
                        m_markingDatas[previousOpponentIdx].SqrDistances[previousOpponentBestCandidateIdx])
                    {
                        UpdateBestCandidate(previousOpponentIdx, opponents);
                    }
                    else
                    {
                        UpdateBestCandidate(opponentIdx, opponents);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Compares squared distances to the team's own goal; equal distances return false.
        /// </summary>
        private bool IsOpponentClosestToGoalThan(int opponentIdx, int otherOpponentIdx, 
            Character[] opponents, TeamData team)
        {
            // The goal in use is the one of the team doing the marking.
            Vector3 goalPosition = team.TeamGoal.Position;

            if ((opponents[opponentIdx].Position - goalPosition).sqrMagnitude
                < (opponents[otherOpponentIdx].Position - goalPosition).sqrMagnitude)
            {
                return true;
            }

            return false;
        }
        
        private void ComputeDistances(Character[] teamMates, Character[] opponents)
        {
            //now, compute distances between teammates and opponents, and deduce an order of proximity
            for (int opponentIdx = 0; opponentIdx < m_opponentCnt; opponentIdx++)
            {
                if (opponents[opponentIdx].IsGoalKeeper)
                {
                    continue;
                }

                Vector3 opponentPosition = opponents[opponentIdx].Position;
                Vector3 opponentSpeed = opponents[opponentIdx].LinearVelocity;

                for (int teammateIdx = 0; teammateIdx < m_teamMatesCnt; teammateIdx++)
                {
                    if (teamMates[teammateIdx].IsGoalKeeper)
                    {
                        continue;
                    }

                    Vector3 posOffset = opponentPosition - teamMates[teammateIdx].Position;
                    m_markingDatas[opponentIdx].SqrDistances[teammateIdx] = posOffset.sqrMagnitude;

                    // Delta speeds stay at 0 from Reset when speed has no influence.
                    if (m_speedInfluenceCoef != 0.0f)
                    {
                        Vector3 speedOffset = opponentSpeed - teamMates[teammateIdx].LinearVelocity;
                        // Closing speed along the direction from teammate to opponent; for
                        // example, an opponent moving away at 2 with a still teammate gives +2 and
                        // raises the score.
                        m_markingDatas[opponentIdx].DeltaSpeeds[teammateIdx] 
                            = Vector3.Dot(speedOffset, posOffset.normalized);
                    }
                }
            }
        }

        private void ResetData()
        {
            for (int opponentIdx = 0; opponentIdx < m_opponentCnt; opponentIdx++)
            {
                m_markingDatas[opponentIdx].Reset();
            }
        }

        public int GetMarkerIdx(int opponentIdx)
        {
            return m_markingDatas[opponentIdx].GetBestCandidateIdx();
        }

        public float SpeedInfluenceCoef
        {
            get { return m_speedInfluenceCoef; }
            set { m_speedInfluenceCoef = value; }
        }
    }
}
