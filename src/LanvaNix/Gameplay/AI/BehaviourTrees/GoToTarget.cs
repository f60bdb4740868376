/*
 * Move action that steers toward the shared target transform through the inherited GoToPosition on
 * each update, passing its position as both arguments, and succeeds once that call returns true.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using LanvaNix.Gameplay.AI;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    [TaskCategory("LanvaNix/Move")]
    public class GoToTarget : IGoToAction
    {
        public SharedTransform m_targetToFollow;
        public override TaskStatus OnUpdate()
        {
            if (GoToPosition(m_targetToFollow.Value.position, m_targetToFollow.Value.position))
            {
                return TaskStatus.Success;
            }
            return TaskStatus.Running;
        }
    }
}
