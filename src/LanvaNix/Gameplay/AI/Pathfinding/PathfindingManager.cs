/*
 * Holds every registered obstacle and, for each character, a ring of recent avoidance and
 * awareness sums that it averages over a few updates. Init builds one record per team mate in team
 * order and backdates the last update time. UpdatePathfinding, throttled to m_updateFreq, clears
 * the current ring slot and queries every obstacle except the character's own. It then advances
 * the slot and averages the ring. Obstacles register through AddObstacle up to a fixed cap, and
 * OnAllObstaclesAdded must follow so static obstacles cache their centers. Movement code reads a
 * record through GetPathfindingData.
 */
using LanvaNix.Gameplay.Characters;
using System;
using UnityEngine;

namespace LanvaNix.Gameplay.AI.Pathfinding
{
    public class PathfindingManager : MonoBehaviour
    {
        [Header("General")]
        [SerializeField]
        private float m_updateFreq = 0.05f;

        [Header("Obstacles")]
        [SerializeField]
        private int m_maxObstaclesCnt = 8;
        [SerializeField]
        private int m_obstacleSmoothingFrames = 3;

        [NonSerialized]
        private float m_lastUpdateTime = 0;

        [NonSerialized]
        private IPathfindingObstacle[] m_obstacles; // array of maxObstacles
        [NonSerialized]
        private int m_obstaclesCnt;

        [SerializeField]
        private CharacterPathfindingData[] m_charactersData;

        public void Init(GameActorsManager gameActorsManager)
        {
            TryInitCharactersData(gameActorsManager);

            // To allow instant character behaviours setup on the first frame
            m_lastUpdateTime = Time.time - m_updateFreq;
        }

        private void TryInitCharactersData(GameActorsManager gameActorsManager)
        {
            if (m_charactersData != null)
            {
                return;
            }

            // Records are ordered team by team, then by team mate order, and the indices used by
            // GetPathfindingData(int) follow that order.
            m_charactersData = new CharacterPathfindingData[gameActorsManager.GetCharactersCnt()];

            TeamData[] teamsData = gameActorsManager.TeamsData;
            int teamsCount = teamsData.Length;
            int idx = 0;
            for (int team = 0; team < teamsCount; team++)
            {
                var characters = teamsData[team].TeamMates;
                int charactersCount = characters.Length;
                for (int i = 0; i < charactersCount; i++)
                {
                    m_charactersData[idx] = new CharacterPathfindingData(teamsData[team].TeamMates[i], m_obstacleSmoothingFrames);
                    ++idx;
                }
            }
        }

        public void OnGameStarted()
        {
        }

        public void UpdatePathfinding()
        {
            // With a 0.05 s period, a call made 0.03 s after the last update returns at once and
            // leaves every record's smoothed values unchanged.
            if(m_updateFreq > 0 && (Time.time - m_lastUpdateTime) < m_updateFreq)
            {
                return;
            }

            for (int i = m_charactersData.Length - 1; i > -1; --i)
            {
                CharacterPathfindingData data = m_charactersData[i];

                // Reset avoidance
                data.ResetAvoidanceValue();

                Vector3 charPos = data.Character.Position;
                Vector2 avoidanceVal;
                Vector2 awarenessVal;
                // Only the first m_obstaclesCnt slots hold obstacles. If nothing ever registered,
                // the array stays null, but a count of zero keeps the loop from reading it.
                for (int k = 0; k < m_obstaclesCnt; ++k)
                {
                    // Do not compute avoidance against self (!!)
                    if (m_obstacles[k] == m_charactersData[i].Character.PathfindingObstacle)
                    {
                        continue;
                    }

                    // Only obstacles that report themselves as relevant add to the slot.
                    if (m_obstacles[k].GetAvoidance(charPos, out avoidanceVal, out awarenessVal))
                    {
                        data.AddAvoidanceValue(avoidanceVal, awarenessVal);
                    }
                }

                // Advancing before averaging means the next update writes into the oldest slot.
                data.OnAvoidanceValuesComputed();
            }

            m_lastUpdateTime = Time.time;
        }

        /// <summary>
        /// Must run after obstacles have registered; obstacles added later are not initialised by
        /// this call.
        /// </summary>
        public void OnAllObstaclesAdded()
        {
            for (int i = 0; i < m_obstaclesCnt; ++i)
            {
                m_obstacles[i].Init();
            }
        }

        public void AddObstacle(IPathfindingObstacle newObstacle)
        {
            if(m_obstacles == null)
            {
                // Created on first registration, because obstacles register from their own Awake.
                m_obstacles = new IPathfindingObstacle[m_maxObstaclesCnt];
            }

            if (m_obstaclesCnt < m_maxObstaclesCnt)
            {
                m_obstacles[m_obstaclesCnt] = newObstacle;
                ++m_obstaclesCnt;
            }
        }

        /// <summary>
        /// Linear search that returns -1 when the obstacle isn't registered.
        /// </summary>
        private int GetObstacleIdx(IPathfindingObstacle obstacle)
        {
            for (int i = 0; i < m_obstaclesCnt; ++i)
            {
                if (m_obstacles[i] == obstacle)
                {
                    return i;
                }
            }

            return -1;
        }

        public int GetCharacterIdx(Character character)
        {
            for (int i = m_charactersData.Length - 1; i > -1; --i)
            {
               if(m_charactersData[i].Character == character)
                {
                    return i;
                }
            }
            return -1;
        }

        public CharacterPathfindingData GetPathfindingData(int characterIdx)
        {
            return m_charactersData[characterIdx];
        }

        /// <summary>
        /// A character without a record yields -1, and the array access then throws
        /// IndexOutOfRangeException.
        /// </summary>
        public CharacterPathfindingData GetPathfindingData(Character character)
        {
            int idx = GetCharacterIdx(character);
            return m_charactersData[idx];
        }

        public class CharacterPathfindingData
        {
            private Character m_character;
            private Vector2[] m_awarenessValues;
            private Vector2[] m_avoidanceValues;

            /// <summary>
            /// Ring slot currently being filled; every Add call accumulates into it.
            /// </summary>
            private int m_lastAvoidanceValueAddedIdx;
            private int m_smoothedAvoidanceValuesCnt; // To smooth value over time

            private Vector2 m_smoothedAwarenessValue;
            private Vector2 m_smoothedAvoidanceValue;

            public CharacterPathfindingData(Character character, int smoothedAvoidanceValuesCnt)
            {
                m_character = character;
                m_smoothedAvoidanceValuesCnt = smoothedAvoidanceValuesCnt;
                m_avoidanceValues = new Vector2[m_smoothedAvoidanceValuesCnt];
                m_awarenessValues = new Vector2[m_smoothedAvoidanceValuesCnt];
                m_lastAvoidanceValueAddedIdx = 0;
            }

            public void AddAvoidanceValue(Vector2 avoidanceValue)
            {
                // Adds to the current slot and leaves awareness untouched.
                m_avoidanceValues[m_lastAvoidanceValueAddedIdx] += avoidanceValue;
            }

            /// <summary>
            /// Each awareness component is squared with its sign kept, so (0.5, -2) adds (0.25,
            /// -4): weak awareness shrinks and strong awareness grows.
            /// </summary>
            public void AddAvoidanceValue(Vector2 avoidanceValue, Vector2 awarenessValue)
            {
                m_avoidanceValues[m_lastAvoidanceValueAddedIdx] += avoidanceValue;
                // Square awareness values to smoothen them
                m_awarenessValues[m_lastAvoidanceValueAddedIdx] += new Vector2(awarenessValue.x * Mathf.Abs(awarenessValue.x), awarenessValue.y * Mathf.Abs(awarenessValue.y));
            }

            public void OnAvoidanceValuesComputed()
            {
                // With 3 slots the index runs 0, 1, 2, 0. The smoothing count must be at least 1,
                // or this modulo throws DivideByZeroException.
                m_lastAvoidanceValueAddedIdx = (m_lastAvoidanceValueAddedIdx + 1) % m_smoothedAvoidanceValuesCnt;

                for (int i = 0; i < m_smoothedAvoidanceValuesCnt; ++i)
                {
                    // Accumulates onto the value that ResetAvoidanceValue zeroed, so the average
                    // is rebuilt each update; for example, slots (3,0), (0,0) and (0,0) average to
                    // (1,0).
                    m_smoothedAvoidanceValue += m_avoidanceValues[i];
                }
                m_smoothedAvoidanceValue /= m_smoothedAvoidanceValuesCnt;

                for(int i = 0; i < m_smoothedAvoidanceValuesCnt; ++i)
                {
                    m_smoothedAwarenessValue += m_awarenessValues[i];
                }
                m_smoothedAwarenessValue /= m_smoothedAvoidanceValuesCnt;
            }

            public void ResetAvoidanceValue()
            {
                // Clears only the slot about to be refilled; the older slots keep their values for
                // smoothing.
                m_avoidanceValues[m_lastAvoidanceValueAddedIdx] = Vector2.zero;
                m_awarenessValues[m_lastAvoidanceValueAddedIdx] = Vector2.zero;
                m_smoothedAvoidanceValue = Vector2.zero;
                m_smoothedAwarenessValue = Vector2.zero;
            }

            public Character Character
            {
                get { return m_character; }
            }

            public Vector2 CumulatedAvoidanceValues
            {
                // Returns the slot that the next update fills; after OnAvoidanceValuesComputed,
                // that is the oldest slot, not the latest sums.
                get { return m_avoidanceValues[m_lastAvoidanceValueAddedIdx]; }
            }

            public Vector2 SmoothedAwarenessValue
            {
                get { return m_smoothedAwarenessValue; }
            }

            public Vector2 SmoothedAvoidanceValue
            {
                get { return m_smoothedAvoidanceValue; }
            }
        };
    };
};
