/*
 * MonoBehaviour base for nodes in a tree of behaviour managers, linked upward through a serialized
 * parent. OnResourcesLoaded is forwarded to the parent, so unless it is overridden, it climbs to
 * the topmost manager. TryRegisterToParent hands this node to the parent's RegisterChild when a
 * parent is set. Unity's OnDestroy runs the overridable OnDestroyCommon, which drops the parent
 * link.
 */
using UnityEngine;

namespace UnityCustom.BehaviourManagement
{
    public abstract class IBehaviourNode : MonoBehaviour
    {
        [Header("Behaviour Node")]
        [SerializeField]
        protected IBehaviourManager m_parentNode = null;

        // Not serialized for now, but should be serialized
        protected bool m_isReady = false;

        virtual protected void OnDestroyCommon()
        {
            m_parentNode = null;
        }

        private void OnDestroy()
        {
            OnDestroyCommon();
        }

        protected virtual void OnResourcesLoaded()
        {
            if (m_parentNode != null)
            {
                m_parentNode.OnResourcesLoaded();
            }
        }

        virtual protected void TryRegisterToParent()
        {
            RegisterToParentNode();
        }

        protected void RegisterToParentNode()
        {
            if (m_parentNode != null)
            {
                m_parentNode.RegisterChild(this);
            }
        }
    }
}
