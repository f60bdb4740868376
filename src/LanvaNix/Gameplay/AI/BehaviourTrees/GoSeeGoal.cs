using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    /// <summary>
    /// Keeps heading toward the goal centre and never succeeds, so the tree must interrupt it.
    /// </summary>
    [TaskCategory("LanvaNix/Goal state")]
    public class GoSeeGoal : IGoToAction
    {
        private Vector3 m_destination;

        public override void OnStart()
        {
            base.OnStart();

            m_destination = m_sharedGameManager.GameActorsManager.GetGoalCenterPosition(m_character);
        }

        public override TaskStatus OnUpdate()
        {
            GoToPosition(m_destination, m_destination);

            // we don't check that we arrived so the players will look in the direction of the goal 
            return TaskStatus.Running;
        }
    }
}
