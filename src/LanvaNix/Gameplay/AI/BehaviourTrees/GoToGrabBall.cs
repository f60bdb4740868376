/*
 * Obsolete behaviour-tree action that moves the character toward where the targeted character is
 * predicted to be, its position plus its velocity times the anticipation time, and requests a ball
 * grab on arrival. OnStart copies the grab distance and orientation thresholds from the game
 * actors manager into the base class's m_sqrDistanceSuccess and m_alignCoefSuccess before any
 * movement runs.
 */
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.GameFields;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using System;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    /// <summary>
    /// Move toward a position or just look the position.
    /// </summary>
    [Obsolete]
    [TaskCategory("LanvaNix/Ball owned by other team")]
    public class GoToGrabBall : IGoToMovingTarget
    {
        public SharedCharacter m_targetedCharacter;

        // Copied variables
        private float m_minOrientationCoefToGrabBall;
        #region IAction

        /// <summary>
        /// The 0.5 initial value is replaced in OnStart by the manager's MaxSqrDistanceToGrabBall.
        /// </summary>
        private float m_maxSqrDistanceToGrabBall = 0.5f;

        public override void OnStart()
        {
            base.OnStart();

            // Copying values
            GameActorsManager gameActorsManager = m_sharedGameManager.GameActorsManager;
            m_maxSqrDistanceToGrabBall = gameActorsManager.MaxSqrDistanceToGrabBall;
            m_minOrientationCoefToGrabBall = gameActorsManager.MinOrientationCoefToGrabBall;

            // Setting conditions to stop moving
            m_alignCoefSuccess = m_minOrientationCoefToGrabBall;
            m_sqrDistanceSuccess = m_maxSqrDistanceToGrabBall;
        }

        public override TaskStatus OnUpdate()
        {
            // Go to position
            Vector3 targetPos = m_targetedCharacter.Value.Position + m_targetedCharacter.Value.LinearVelocity * m_anticipationTime;
            // Arrival yields Success even when the target no longer owns a ball; the grab is
            // requested only if it still does.
            if (GoToPosition(targetPos, targetPos))
            {
                // Grab ball
                if (m_targetedCharacter.Value.OwnedBall != null)
                {
                    m_character.Controller.CharacterCommands.RequestGrabBall();
                }
                return TaskStatus.Success;
            }

            return TaskStatus.Running;
        }

        #endregion
    }
}
