/*
 * A find-target task that sets the shared follow target to the ball's transform and succeeds on
 * its first update.
 */
namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    using BehaviorDesigner.Runtime.Tasks;

    [TaskCategory("LanvaNix/Find Target")]
    public class TargetBall : FindMoveTarget
    {
        public override TaskStatus OnUpdate()
        {
            m_targetToFollow.Value = m_gameManager.GameActorsManager.Ball.transform;
            return TaskStatus.Success;
        }
    };
};
