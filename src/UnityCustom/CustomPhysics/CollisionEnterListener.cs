/*
 * MonoBehaviour that forwards Unity's OnCollisionEnter to a UnityEvent assigned in the inspector,
 * so other objects can react to this object's collisions without adding their own script to it.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UnityCustom.CustomPhysics
{
    public class CollisionEnterListener : MonoBehaviour
    {
        /// <summary>
        /// A concrete non-generic subclass lets Unity serialize the event and show it in the
        /// inspector.
        /// </summary>
        [Serializable]
        public class CollisionEvent : UnityEvent<Collision>
        {}

        [SerializeField]
        private CollisionEvent m_onCollisionEnter;

        public void OnCollisionEnter(Collision collision)
        {
            if(m_onCollisionEnter != null)
            {
                m_onCollisionEnter.Invoke(collision);
            }
        }
    }
}
