/*
 * Walks a character toward one substitute on the bench at reduced speed. The substitute is picked
 * by index through a shared variable. The character stops at an offset from that substitute while
 * facing it, and the task succeeds on arrival. Speed is restored and move input cleared when the
 * task ends.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    [TaskCategory("LanvaNix/Goal state/Celebrations")]
    public class GoSeeSubstitute : IGoToAction
    {
        /// <summary>
        /// Added to the substitute's position to get where the character stands. Example: a
        /// substitute at (5,0,3) with the default Vector3.back gives a stop point of (5,0,2).
        /// </summary>
        public Vector3 m_offsetFromSubstitute = Vector3.back;
        public float m_speedCoef = 0.5f;

        public SharedInt m_nextSubstituteToSee;

        private Vector3 m_destination;
        private Vector3 m_lookPosition;

        private float m_defaultSpeedCoef;
        private bool m_arrivedAtDestination;

        public override void OnStart()
        {
            base.OnStart();
            GameActorsManager manager = m_sharedGameManager.GameActorsManager;

            // The shared index is read once at start, so changing it mid-task does not retarget
            // the character.
            m_lookPosition = manager.GetSubstitutePosition(m_character, m_nextSubstituteToSee.Value);
            m_destination = m_lookPosition + m_offsetFromSubstitute;

            m_defaultSpeedCoef = m_character.MovingSpeedCoef;
            m_character.MovingSpeedCoef = m_speedCoef;

            m_arrivedAtDestination = false;
        }

        public override TaskStatus OnUpdate()
        {
            // Moving toward the destination while looking at the substitute keeps the character
            // facing the substitute rather than its own stop point.
            if (GoToPosition(m_destination, m_lookPosition))
            {
                m_arrivedAtDestination = true;
                return TaskStatus.Success;
            }

            return TaskStatus.Running;
        }

        public override void OnEnd()
        {
            // Both resets run whether the task succeeded or was interrupted.
            m_character.Controller.CharacterCommands.SetMoveValues(Vector2.zero);
            m_character.MovingSpeedCoef = m_defaultSpeedCoef;
        }
    }
}
