/*
 * Chases the ball by steering toward where its current velocity predicts it will be after the
 * anticipation time. The prediction is recomputed each update, and the task succeeds once the
 * character reaches it.
 */
using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.GameFields;
using UnityEngine;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    [TaskCategory("LanvaNix/Move")]
    public class GoToBall : IGoToMovingTarget
    {
        private Ball m_ball;
	    
        public override void OnStart ()
        {
            base.OnStart();
            m_ball = m_sharedGameManager.GameActorsManager.Ball;
        }

        public override TaskStatus OnUpdate()
        {
	        // Example: a ball at (0,1,0) moving at (2,0,1) with an anticipation of 0.5 gives
	        // (1,1,0.5), which is flattened to (1,0,0.5) on the next line so the target lies on
	        // the ground plane.
	        Vector3 finalBallPosition = m_ball.Position + m_ball.LinearVelocity * m_anticipationTime;
	        finalBallPosition.y = 0f;
	        
	        if (GoToPosition(finalBallPosition, finalBallPosition))
            {
                return TaskStatus.Success;
            }
            
            return TaskStatus.Running;
        }
    }
}
