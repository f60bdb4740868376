/*
 * Behaviour-tree action that turns the character in place until it faces the ball. Each frame it
 * normalises the vector from character to ball. It sends that vector as rotation input, or, once
 * the facing check passes, zeroes movement input and succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.GameFields;
using UnityEngine;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    /// <summary>
    /// Look ball owner Position
    /// </summary>
    [TaskCategory("LanvaNix/Move")]
    public class LookBallOwner : Action
    {
        public Character m_character;

        public GameManager m_gameManager;

        public float m_alignCoefSuccess = 0.95f;

        private Ball m_ball;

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
            m_ball = m_gameManager.GameActorsManager.Ball;
        }

        /// <summary>
        /// Update is called once per frame
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            Vector3 deltaPos = (m_ball.Position - m_character.Position).normalized;

            if (IsAlignedWithTarget(deltaPos))
            {
                m_character.Controller.CharacterCommands.SetMoveValues(0, 0);
                return TaskStatus.Success;
            }

            m_character.Controller.CharacterCommands.SetRotationValues(deltaPos.x, deltaPos.z);
            return TaskStatus.Running;
        }

        protected bool IsAlignedWithTarget(Vector3 deltaPos)
        {
            // Both vectors are unit length, so the dot product is the cosine of the angle between
            // them; the default 0.95 accepts about 18 degrees of error. The vertical difference is
            // kept, so a ball above the character lowers the value.
            return Vector3.Dot(m_character.transform.forward, deltaPos) >= m_alignCoefSuccess;
        }
    }
}
