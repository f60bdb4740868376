/*
 * Base for pathfinding obstacles. Each obstacle registers itself with the pathfinding manager in
 * Awake. Init, run by the manager's OnAllObstaclesAdded, caches the center of static obstacles so
 * that later queries skip the transform. Derived shapes implement GetAvoidance, which returns the
 * push away from the obstacle for an avoider position.
 */
using System;
using UnityEngine;
using UnityCustom.CustomUtils;

namespace LanvaNix.Gameplay.AI.Pathfinding
{
    public abstract class IPathfindingObstacle : MonoBehaviour
    {
        [Header("General")]
        [SerializeField]
        protected bool m_isStatic = false;

        /// <summary>
        /// Valid only after Init on a static obstacle; it isn't serialized, so it is rebuilt on
        /// every run.
        /// </summary>
        [NonSerialized]
        protected Vector3 m_staticCenter;

        [Header("Avoidance zone")]
        [SerializeField]
        protected Vector3 m_offset = new Vector3();

        [SerializeField]
        protected bool m_useAwareness = true;

        [SerializeField]
        protected float m_awarenessForce = 1;
        [SerializeField]
        protected float m_avoidanceForce = 1;

        private void Awake()
        {
            GameManager.Instance.PathfindingManager.AddObstacle(this);
        }

        public virtual void Init()
        {
            if (m_isStatic)
            {
                m_staticCenter = GetCenterPosition();
            }
        }
        
		public abstract bool GetAvoidance(Vector3 avoiderPos, out Vector2 avoidanceValue, out Vector2 awarenessValue);

		protected Vector3 GetCenterPosition()
		{
			if( m_offset != Vector3Utils.VECTOR3_ZERO )
			{
			    // The offset is in local space, so it turns with the obstacle.
			    return transform.position + transform.TransformDirection(m_offset);
			}
			return transform.position;
		}
	};
};
