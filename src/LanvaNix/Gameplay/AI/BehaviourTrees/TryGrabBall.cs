/*
 * Behaviour-tree action that waits until the character is close to and facing the current ball
 * owner, then requests a grab. OnStart copies the grab thresholds and the ball from the game
 * actors manager. OnUpdate fails when nobody owns the ball and otherwise keeps Running until both
 * checks pass; it never moves the character itself.
 */
using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.GameFields;
using UnityEngine;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    /// <summary>
    /// Grab the ball when close to and facing the ball owner.
    /// </summary>
    [TaskCategory("LanvaNix/Ball owned by other team")]
    public class TryGrabBall : Action
    {
        public GameManager m_gameManager;

        public Character m_character;

        private Ball m_ball;

        private float m_minOrientationCoefToGrabBall;

        private float m_maxSqrDistanceToGrabBall = 0.5f;

        public override void OnStart()
        {
            if (m_gameManager == null)
            {
                m_gameManager = Singleton<GameManager>.Instance;
            }
            if (m_character == null)
            {
                m_character = GetComponent<Character>();
            }

            // Copying values
            GameActorsManager gameActorsManager = m_gameManager.GameActorsManager;
            m_maxSqrDistanceToGrabBall = gameActorsManager.MaxSqrDistanceToGrabBall;
            m_minOrientationCoefToGrabBall = gameActorsManager.MinOrientationCoefToGrabBall;
            m_ball = gameActorsManager.Ball;
        }

        public override TaskStatus OnUpdate()
        {
            Character ballOwner = m_ball.CurrentOwner;
            if (ballOwner == null)
            {
                return TaskStatus.Failure;
            }

            Vector3 deltaPos = ballOwner.Position - m_character.Position;
            // Height is dropped so that distance and facing use only the ground plane; otherwise a
            // height gap would count toward distance.
            deltaPos.y = 0;
            if (deltaPos.sqrMagnitude < m_maxSqrDistanceToGrabBall)
            {
                // Example: with the owner 0.6 units straight ahead and a threshold of 0.5,
                // sqrMagnitude is 0.36 and the dot product is 1, so the grab is requested.
                float alignCoef = Vector3.Dot(deltaPos.normalized, m_character.transform.forward);
                if (alignCoef >= m_minOrientationCoefToGrabBall)
                {
                    m_character.Controller.CharacterCommands.RequestGrabBall();
                    return TaskStatus.Success;
                }
            }

            return TaskStatus.Running;
        }
    }
}
