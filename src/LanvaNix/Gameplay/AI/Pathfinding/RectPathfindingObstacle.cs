/*
 * Pushes avoiders out of three nested rectangles around a static obstacle: awareness,
 * min-avoidance and max-avoidance. Init builds each rectangle as a world-space Bounds from the
 * rotated size, with a height of 1 and absolute axis values, so queries become axis-aligned
 * containment tests. Awareness ramps from the awareness edge toward the min-avoidance box.
 * Avoidance ramps from the min-avoidance edge toward the max-avoidance box. Non-static obstacles
 * return no push.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityCustom.CustomUtils;

namespace LanvaNix.Gameplay.AI.Pathfinding
{
    public class RectPathfindingObstacle : IPathfindingObstacle
    {
        [SerializeField]
        private Vector2 m_maxAvoidanceRectSize;
        [FormerlySerializedAs("m_avoidanceRectSize")]
        [SerializeField]
        private Vector2 m_minAvoidanceRectSize;
        [SerializeField]
        private Vector2 m_awarenessRectSize;

        [NonSerialized]
        private Bounds m_awarenessWorldBounds;
        [NonSerialized]
        private Bounds m_minAvoidanceWorldBounds;
        [NonSerialized]
        private Bounds m_maxAvoidanceWorldBounds;

        public override void Init()
        {
            base.Init();

            if (m_isStatic)
            {
                Vector3 pos = GetCenterPosition();
                Vector3 size = new Vector3(m_awarenessRectSize.x, 1, m_awarenessRectSize.y);
                // Rotating the size and taking absolute values keeps the box axis-aligned; a 4 by
                // 2 size turned 90 degrees becomes 2 by 4.
                size = transform.rotation * size;
                m_awarenessWorldBounds = new Bounds(pos, Utils.AbsVector(size));
                size = new Vector3(m_minAvoidanceRectSize.x, 1, m_minAvoidanceRectSize.y);
                size = transform.rotation * size;
                m_minAvoidanceWorldBounds = new Bounds(pos, Utils.AbsVector(size));
                size = new Vector3(m_maxAvoidanceRectSize.x, 1, m_maxAvoidanceRectSize.y);
                size = transform.rotation * size;
                m_maxAvoidanceWorldBounds = new Bounds(pos, Utils.AbsVector(size));
            }
        }

        public override bool GetAvoidance(Vector3 avoiderPos, out Vector2 avoidanceValue, out Vector2 awarenessValue)
        {
            // Flattened to y 0, so Bounds.Contains passes only when the obstacle center is within
            // 0.5 of the ground, given the height of 1 set in Init.
            avoiderPos.y = 0;
            if (!m_isStatic)
            {
                avoidanceValue = Vector2.zero;
                awarenessValue = Vector2.zero;
                return false;
            }

            if (!m_awarenessWorldBounds.Contains(avoiderPos))
            {
                avoidanceValue = Vector2.zero;
                awarenessValue = Vector2.zero;
                return false;
            }

            Vector3 closestPointOnMinAvoidance = m_minAvoidanceWorldBounds.ClosestPoint(avoiderPos);
            // Distance from the avoider to the edge of the awareness box, measured from inside it.
            float distToMinAvoidance = GeometryUtils.DistanceFromBorderInsideAABBBounds2D(m_awarenessWorldBounds, avoiderPos);
            Vector3 toClosest = avoiderPos - closestPointOnMinAvoidance;
            float dist = toClosest.magnitude;
            toClosest.Normalize();
            // val equals edgeDist / (dist + edgeDist): 1 when touching the min-avoidance box and 0
            // at the awareness edge. For example, a point 1 from the box and 3 from the edge gives
            // 0.75. Inside the box, toClosest is zero, so awareness drops to zero.
            float val = 1 - Mathf.Clamp01(dist / (dist + distToMinAvoidance));
            awarenessValue = new Vector2(toClosest.x, toClosest.z) * val * m_awarenessForce;
            
            if (m_minAvoidanceWorldBounds.Contains(avoiderPos))
            {
                Vector3 closestPointOnMaxAvoidance = m_maxAvoidanceWorldBounds.ClosestPoint(avoiderPos);
                float distToMaxAvoidance = GeometryUtils.DistanceFromBorderInsideAABBBounds2D(m_minAvoidanceWorldBounds, avoiderPos);
                toClosest = avoiderPos - closestPointOnMaxAvoidance;
                float dst = toClosest.magnitude;
                toClosest.Normalize();
                // Same ratio one level in: 1 at the max-avoidance box and 0 at the min-avoidance
                // edge. Inside the max box the direction is zero, so there is no push.
                val = 1 - Mathf.Clamp01(dst / (dst + distToMaxAvoidance));
                avoidanceValue = new Vector2(toClosest.x, toClosest.z) * val * m_avoidanceForce;
            }
            else
            {
                avoidanceValue = Vector2.zero;
            }

            return true;
        }
    };
};
