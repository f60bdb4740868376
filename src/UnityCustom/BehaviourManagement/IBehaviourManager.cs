/*
 * Abstract behaviour node that child nodes register with and that is driven through UpdateManager
 * with a delta time; child capacity defaults to 10.
 */
using UnityEngine;

namespace UnityCustom.BehaviourManagement
{
    public abstract class IBehaviourManager : IBehaviourNode
    {
        [Header("Behaviour Manager")]
        [SerializeField]
        protected int m_defaultChildNodesCnt = 10;

        protected FixedSizeArray<IBehaviourNode> m_childNodes = null;

        public void RegisterChild(IBehaviourNode behaviourNode)
        {

        }

        public abstract void UpdateManager(float deltaTime);
    }
}
