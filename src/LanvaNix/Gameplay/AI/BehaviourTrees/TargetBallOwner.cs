/*
 * Behaviour-tree condition that sets the shared follow target to the transform of whoever
 * currently holds the ball. It fails when nobody holds the ball, or when the holder is a
 * goalkeeper and m_canTargetGoalKeeper is off.
 */
using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.GameFields;
using UnityEngine;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    /// <summary>
    /// Target the ball owner.
    /// </summary>
    [TaskCategory("LanvaNix/Find Target")]
    public class TargetBallOwner : FindMoveTarget
    {
        public bool m_canTargetGoalKeeper;

        public override TaskStatus OnUpdate()
        {
            Character ballOwner = m_gameManager.GameActorsManager.Ball.CurrentOwner;
            if (ballOwner != null)
            {
                if (!m_canTargetGoalKeeper && ballOwner.IsGoalKeeper)
                {
                    // On failure m_targetToFollow is left unchanged.
                    return TaskStatus.Failure;
                }

                m_targetToFollow.Value = ballOwner.transform;
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
