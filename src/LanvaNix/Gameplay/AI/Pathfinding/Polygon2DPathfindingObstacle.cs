/*
 * Pushes avoiders away from a fixed polygon on the x/z plane. Only static obstacles respond, and
 * any avoider inside m_cullingRect is ignored. Init caches the vertex count, which queries pass to
 * Polygon2DUtils.GetClosestPoint. The push runs from the point that call returns toward the
 * avoider, and it ramps between the min and max avoidance distances.
 */
using System;
using UnityEngine;
using UnityCustom.CustomUtils;

namespace LanvaNix.Gameplay.AI.Pathfinding
{
    public class Polygon2DPathfindingObstacle : IPathfindingObstacle
    {
        [Header("Polygon")]
        [SerializeField]
        private Vector2[] m_polygonVertices;

        [SerializeField]
        private float m_minAvoidanceDistance = 1;
        /// <summary>
        /// Inner distance of the push ramp; with the default of 0, strength keeps growing all the
        /// way to the edge.
        /// </summary>
        [SerializeField]
        private float m_maxAvoidanceDistance = 0;
        /// <summary>
        /// Avoiders inside this x/z rectangle get no effect from this obstacle.
        /// </summary>
        [SerializeField]
        private Rect m_cullingRect;
        [SerializeField]
        private float m_minAwarenessDistance = 2;

        [NonSerialized]
        private int m_polygonVertsCnt;

        public override void Init()
        {
            base.Init();

            m_polygonVertsCnt = m_polygonVertices.Length;
        }

        public override bool GetAvoidance(Vector3 avoiderPos, out Vector2 avoidanceValue, out Vector2 awarenessValue)
        {
            // A non-static polygon never pushes.
            if (!m_isStatic)
            {
                avoidanceValue = Vector2Utils.VECTOR2_ZERO;
                awarenessValue = Vector2Utils.VECTOR2_ZERO;
                return false;
            }

            if (m_cullingRect.Contains(new Vector2(avoiderPos.x, avoiderPos.z)))
            {
                avoidanceValue = Vector2Utils.VECTOR2_ZERO;
                awarenessValue = Vector2Utils.VECTOR2_ZERO;
                return false;
            }

            // Static avoidance system

            Vector2 pos2 = new Vector2(avoiderPos.x, avoiderPos.z);
            Vector2 closestPoint = Polygon2DUtils.GetClosestPoint(m_polygonVertices, pos2, m_polygonVertsCnt);

            float dstSqrClosest = (pos2 - closestPoint).sqrMagnitude;
            if (m_useAwareness)
            {
                if (dstSqrClosest > m_minAwarenessDistance * m_minAwarenessDistance)
                {
                    avoidanceValue = Vector2Utils.VECTOR2_ZERO;
                    awarenessValue = Vector2Utils.VECTOR2_ZERO;
                    return false;
                }
                // Within awareness range, the awareness output stays zero; the distance check only
                // decides whether the obstacle counts at all.
                awarenessValue = Vector2Utils.VECTOR2_ZERO;
            }
            else
            {
                awarenessValue = Vector2Utils.VECTOR2_ZERO;
            }

            if (dstSqrClosest > m_minAvoidanceDistance * m_minAvoidanceDistance)
            {
                avoidanceValue = Vector2Utils.VECTOR2_ZERO;
                // Out of avoidance range, the obstacle still reports itself relevant when
                // awareness is on, though both outputs are zero.
                return m_useAwareness;
            }

            float dst = Mathf.Sqrt(dstSqrClosest);
            // The closest point is placed at y 0 and only x and z of dir are used, so the
            // avoider's height has no effect.
            Vector3 dir = avoiderPos - new Vector3(closestPoint.x, 0, closestPoint.y);
            // With min 1 and max 0, a distance of 0.25 gives 0.75. Distance 0, on the polygon
            // edge, gives no push.
            float val = Mathf.Clamp01((m_minAvoidanceDistance - dst) / (m_minAvoidanceDistance - m_maxAvoidanceDistance));
            avoidanceValue = dst > 0f ? new Vector2(dir.x, dir.z) * val * m_avoidanceForce / dst : Vector2Utils.VECTOR2_ZERO;
            
            return true;
        }
    };
};
