/*
 * Sends a character at reduced speed to the team's fixed substitutes position. The task stays
 * Running indefinitely, so it only ends when the tree interrupts it. On ending, it zeroes move
 * input and restores the character's previous speed coefficient.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    [TaskCategory("LanvaNix/Goal state")]
    public class GoSeeSubstitutes : IGoToAction
    {
        public float m_speedCoef = 0.5f;

        private Vector3 m_destination;
        private float m_defaultSpeedCoef;

        public override void OnStart()
        {
            base.OnStart();
            // The destination is computed once at start.
            m_destination = m_sharedGameManager.GameActorsManager.GetSubstitutesStaticPosition(m_character);
            m_defaultSpeedCoef = m_character.MovingSpeedCoef;
            m_character.MovingSpeedCoef = m_speedCoef;
        }

        public override TaskStatus OnUpdate()
        {
            // The arrival result is ignored, so the task keeps steering toward the spot every
            // frame.
            if (GoToPosition(m_destination, m_destination))
            {
                // we don't check that we arrived so the players will all look in the same direction
            }

            return TaskStatus.Running;
        }

        public override void OnEnd()
        {
            base.OnEnd();

            m_character.Controller.CharacterCommands.SetMoveValues(Vector2.zero);
            m_character.MovingSpeedCoef = m_defaultSpeedCoef;
        }
    }
}
