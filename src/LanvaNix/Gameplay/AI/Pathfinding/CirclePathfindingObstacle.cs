/*
 * Computes push vectors away from a circular obstacle on the ground plane for a given avoider
 * position. The center is either the cached static center or the live transform position plus its
 * offset. Awareness fades in between m_minAwarenessRadius and m_minAvoidanceRadius. Avoidance
 * fades in between m_minAvoidanceRadius and m_maxAvoidanceRadius. Both push along the direction
 * from the center to the avoider.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityCustom.CustomUtils;

namespace LanvaNix.Gameplay.AI.Pathfinding
{
    public class CirclePathfindingObstacle : IPathfindingObstacle
    {
        [SerializeField]
        [FormerlySerializedAs("m_avoidanceRadius")]
        private float m_maxAvoidanceRadius = 1;
        [SerializeField]
        private float m_minAvoidanceRadius = 1.5f;
        [FormerlySerializedAs("m_awarenessRadius")]
        [SerializeField]
        private float m_minAwarenessRadius = 2;

        public override bool GetAvoidance(Vector3 avoiderPos, out Vector2 avoidanceValue, out Vector2 awarenessValue)
        {
            Vector3 direction = Vector3.zero;
            if (m_isStatic)
            {
                direction = avoiderPos - m_staticCenter;
            }
            else
            {
                direction = avoiderPos - GetCenterPosition();
            }
            direction.y = 0;

            // 1. Should we even care about the avoider?
            if (m_useAwareness && direction.sqrMagnitude > m_minAwarenessRadius * m_minAwarenessRadius)
            {
                avoidanceValue = Vector2Utils.VECTOR2_ZERO;
                awarenessValue = Vector2Utils.VECTOR2_ZERO;
                return false;
            }
            float distance = direction.magnitude;

            // 2. Make sure we're not "equals to (0,0,0)"
            if (distance == 0)
            {
                avoidanceValue = Vector2Utils.VECTOR2_ZERO;
                awarenessValue = Vector2Utils.VECTOR2_ZERO;
                return false;
            }
            float value;

            // 3. Compute awareness if necessary
            if (m_useAwareness)
            {
                // With the defaults of 2 and 1.5, a distance of 1.75 gives 0.5, and any distance
                // inside 1.5 gives 1.
                value = Mathf.Clamp01((m_minAwarenessRadius - distance) / (m_minAwarenessRadius - m_minAvoidanceRadius));
                awarenessValue = new Vector2(direction.x, direction.z) * value * m_awarenessForce / distance;
            }
            else
            {
                awarenessValue = Vector2Utils.VECTOR2_ZERO;
            }

            // 4. Compute avoidance if possible
            if (distance < m_minAvoidanceRadius)
            {
                // With the defaults of 1.5 and 1, a distance of 1.25 gives 0.5; dividing by
                // distance first turns the direction into a unit vector.
                value = Mathf.Clamp01((m_minAvoidanceRadius - distance) / (m_minAvoidanceRadius - m_maxAvoidanceRadius));
                avoidanceValue = new Vector2(direction.x, direction.z) * value * m_avoidanceForce / distance;
            }
            else
            {
                avoidanceValue = Vector2Utils.VECTOR2_ZERO;
            }

            return true;
        }
    };
};
