/*
 * Abstract base action holding a game manager, which is resolved to the singleton on start when
 * unset, and a shared target transform for subclasses to use.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.AI;
using LanvaNix.Gameplay.Characters;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    public abstract class FindMoveTarget : Action
    {
        public GameManager m_gameManager;
        public SharedTransform m_targetToFollow;

        public override void OnStart()
        {
            if (m_gameManager == null)
            {
                m_gameManager = Singleton<GameManager>.Instance;
            }
        }
    }
}
