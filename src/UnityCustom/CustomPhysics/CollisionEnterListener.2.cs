/*
 * Relays Unity's collision-enter callback on this GameObject to an inspector-assigned UnityEvent
 * that receives the Collision, so listeners can be wired in the editor.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UnityCustom.CustomPhysics
{
    public class CollisionEnterListener : MonoBehaviour
    {
        [SerializeField]
        private CollisionEvent m_onCollisionEnter;

        public void OnCollisionEnter(Collision collision)
        {
            if (m_onCollisionEnter != null)
            {
                m_onCollisionEnter.Invoke(collision);
            }
        }



        [Serializable]
        public class CollisionEvent : UnityEvent<Collision>
        { }
    }
}
