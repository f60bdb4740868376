/*
 * Holds shooting positions authored relative to this object and answers spatial queries over them:
 * the nearest one to a point, a random other one far enough away, and the nearest one ahead in a
 * direction. Init must run before any query, because it fixes each area's world center from the
 * container's transform at that moment.
 */
using UnityEngine;
using System;

namespace LanvaNix.Gameplay.GameFields
{
    public class ShootingAreaContainer : MonoBehaviour
    {
        /// <summary>
        /// One shooting position, made of a serialized local offset plus the world point and owning
        /// container that Init fills in.
        /// </summary>
        [Serializable]
        public class ShootingArea
        {
            [SerializeField] private Vector3 m_localCenter = default;
            [NonSerialized] private Vector3 m_worldCenter = default;
            [NonSerialized] private ShootingAreaContainer m_parentContainer = null;

            public ShootingAreaContainer ParentContainer => m_parentContainer;
            public Vector3 WorldCenter => m_worldCenter;
            public Vector3 LocalCenter => m_localCenter;

            public void Init(ShootingAreaContainer parentContainer)
            {
                m_parentContainer = parentContainer;
                m_worldCenter = parentContainer.transform.TransformPoint(m_localCenter);
            }
        }

        [SerializeField] private Bounds m_bounds = default;
        [SerializeField] private ShootingArea[] m_shootingAreas = null;
        [SerializeField] private bool m_isSensitiveToOffside = false;
        [SerializeField] private int m_areaLocationType = 0;

        public Vector3 Center => transform.position;
        public bool IsSensitiveToOffside => m_isSensitiveToOffside;
        public int AreaLocationType => m_areaLocationType;

        public void Init()
        {
            if (m_shootingAreas != null)
            {
                for(int i = m_shootingAreas.Length - 1; i > -1; --i)
                {
                    m_shootingAreas[i].Init(this);
                }
            }
        }

        /// <summary>
        /// Picks the nearest area by squared world distance; ties keep the highest index, and an
        /// empty array yields null.
        /// </summary>
        public ShootingArea GetClosestArea(Vector3 position)
        {
            float minSqrDistance = float.MaxValue;
            int resultIdx = -1;

            for (int i = m_shootingAreas.Length - 1; i > - 1; --i)
            {
                float sqrDistance = (m_shootingAreas[i].WorldCenter - position).sqrMagnitude;
                if(sqrDistance < minSqrDistance)
                {
                    minSqrDistance = sqrDistance;
                    resultIdx = i;
                }
            }

            if(resultIdx < 0)
            {
                return null;
            }

            return m_shootingAreas[resultIdx];
        }

        public ShootingArea GetRandomOtherShotingArea(ShootingArea shootingArea, float minSqrDistance)
        {
            int areasCnt = m_shootingAreas.Length;
            // The scan starts at a random index and wraps with modulo: with 4 areas and offset 2
            // it checks 2, 3, 0, 1 and returns the first area that is not the given one and lies
            // at least minSqrDistance (squared) from it.
            int randomOffset = UnityEngine.Random.Range(0, areasCnt);
            Vector3 shootingAreaPosition = shootingArea.WorldCenter;

            for (int i = 0; i < areasCnt; i++)
            {
                if (m_shootingAreas[(i + randomOffset) % areasCnt] != shootingArea)
                {
                    if ((shootingAreaPosition - m_shootingAreas[(i + randomOffset) % areasCnt].WorldCenter).sqrMagnitude >= minSqrDistance)
                    {
                        return m_shootingAreas[(i + randomOffset) % areasCnt];
                    }
                }
            }

            // When no area qualifies, the area at the random start index is returned, and it may
            // be the given area itself.
            return m_shootingAreas[randomOffset];
        }

        /// <summary>
        /// Keeps the area with the smallest positive projection of its offset onto searchDirection,
        /// so only areas ahead count. If no area is ahead, the current area is returned.
        /// </summary>
        public ShootingArea GetClosestShootingAreaInDirection(ShootingArea currentShootingArea, Vector3 currentPosition, Vector3 searchDirection)
        {
            float projectedSqrDistance = float.MaxValue;
            ShootingArea selectedShootingArea = currentShootingArea;
            for (int i = m_shootingAreas.Length - 1; i > -1; --i)
            {
                if(m_shootingAreas[i] == currentShootingArea)
                {
                    continue;
                }

                Vector3 distToAreaVec = m_shootingAreas[i].WorldCenter - currentPosition;
                float distAreaProjectedOnSearchDirection = Vector3.Dot(distToAreaVec, searchDirection);
                if(distAreaProjectedOnSearchDirection > 0.0f && distAreaProjectedOnSearchDirection < projectedSqrDistance)
                {
                    projectedSqrDistance = distAreaProjectedOnSearchDirection;
                    selectedShootingArea = m_shootingAreas[i];
                }
            }
            return selectedShootingArea;
        }
    }
}
