/*
 * Predicts where a ball reaches the kept goal. If its trajectory points along the goal's forward,
 * the result is the ball's own position. Otherwise it is the entry point of the trajectory ray
 * into the goal zone or, on a miss, a point as far along the trajectory as the ball is from the
 * goal.
 */
using LanvaNix.Gameplay.AI;
using UnityEngine;
using LanvaNix.Gameplay.Characters.CharacterControllers;


namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    public static class GoalAiUtils
    {

        public static Vector3 GetBallGoalDestination(Gameplay.GameFields.Ball ball, Gameplay.GameFields.Goal goalToKeep)
        {
            Vector3 ballTrajectory = ball.GetTrajectory();

            float shootingTimeSign = Vector3.Dot(goalToKeep.transform.forward, ballTrajectory);

            Vector3 ballPos = ball.Position;
            if (shootingTimeSign > 0f)
            {
                return ballPos;
            }

            float projectionDist;
            if (goalToKeep.WorldGoalZone.IntersectRay(new Ray(ballPos, ballTrajectory), out projectionDist))
            {
                return ballPos + ballTrajectory * projectionDist;
            }
            return ballPos + ballTrajectory * (ballPos - goalToKeep.FlatPosition).magnitude;
        }
    }

}
