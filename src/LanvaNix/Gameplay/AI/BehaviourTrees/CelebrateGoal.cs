/*
 * Drives a character through a goal celebration: it walks toward the team's substitutes position
 * and, after a short delay, plays the celebration chosen on its animations component. If the
 * chosen animation does not allow moving, the walk pauses until the animation's duration has
 * elapsed. The walk then resumes at normal speed, and the task succeeds once the character
 * arrives. The shared substitute counter is reset here, so any later substitute visits start from
 * the first bench slot.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.Characters.CharactersAnimations;
using UnityEngine;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    [TaskCategory("LanvaNix/Goal state/Celebrations")]
    public class CelebrateGoal : IGoToAction
    {
        /// <summary>
        /// Speed multiplier used only while a celebration is set up; it replaces MovingSpeedCoef
        /// until the animation ends or the task ends.
        /// </summary>
        public float m_speedCoef = 0.5f;
        /// <summary>
        /// Seconds after OnStart before the celebration animation is launched.
        /// </summary>
        public float m_animStartDelay = 0.3f;

        public SharedInt m_lastCelebrationSubstitute;

        private bool m_mustMove;
        private Vector3 m_destination;

        private CelebrationAnimationsSettings.CelebrationAnimData m_animData;

        private float m_stateStartTime;
        private float m_animStartTime;
        /// <summary>
        /// Holds the speed coefficient to put back; it is captured only when animation data exists,
        /// which is why OnEnd restores it only in that case.
        /// </summary>
        private float m_defaultSpeedCoef;
        private bool m_hasAnimStarted;
        private bool m_isAnimFinished;
        
        public override void OnStart()
        {
            base.OnStart();
            
            m_animData = m_character.CharacterAnimations.ChosenCelebration;

            m_lastCelebrationSubstitute.Value = 0; //when we start celebrating, we start at the beginning of the bench
            m_destination = m_sharedGameManager.GameActorsManager.GetSubstitutesStaticPosition(m_character);

            m_stateStartTime = Time.time;
            m_mustMove = true;

            // With no chosen celebration the character just walks to the destination at its
            // current speed, and no flags or speed are touched.
            if (m_animData == null)
            {
                return;
            }

            m_defaultSpeedCoef = m_character.MovingSpeedCoef;
            m_character.MovingSpeedCoef = m_speedCoef;

            m_hasAnimStarted = false;
            m_isAnimFinished = false;
        }
        
        public override TaskStatus OnUpdate()
        {
            if (m_animData != null)
            {
                // Example with delay 0.3 and AnimDuration 2 where MustBeMoving is false: the
                // character walks at reduced speed for 0.3 s, then stops and plays the animation,
                // and resumes at default speed once more than 2.3 s have passed.
                if (m_hasAnimStarted == false && Time.time - m_stateStartTime >= m_animStartDelay)
                {
                    StartAnim();
                }

                // Once the duration has elapsed this block runs on every later frame, so the speed
                // restore is repeated each frame until arrival.
                if (m_hasAnimStarted && Time.time - m_animStartTime > m_animData.AnimDuration)
                {
                    m_isAnimFinished = true;
                    if (m_mustMove == false)
                    {
                        m_mustMove = true;
                    }

                    m_character.MovingSpeedCoef = m_defaultSpeedCoef;
                }
            }
            
            if (m_mustMove)
            {
                // Arriving can end the task before the animation has started or finished, as long
                // as the character is still moving at that point.
                if (GoToPosition(m_destination, m_destination))
                {
                    return TaskStatus.Success;
                }
            }

            return TaskStatus.Running;
        }

        private void StartAnim()
        {
            CharacterAnimations animations = m_character.CharacterAnimations;
            animations.LaunchChosenCelebration();

            // The animation data decides whether walking continues during the celebration; if it
            // does not, the move input is zeroed so the character stands still.
            m_mustMove = m_animData.MustBeMoving;
            m_animStartTime = Time.time;
            m_hasAnimStarted = true;

            if (m_mustMove == false)
            {
                m_character.Controller.CharacterCommands.SetMoveValues(Vector2.zero);
            }
        }

        public override void OnEnd()
        {
            base.OnEnd();

            // Always clears move input, so the character does not keep its last input after the
            // task is aborted or succeeds.
            m_character.Controller.CharacterCommands.SetMoveValues(Vector2.zero);

            if (m_animData != null)
            {
                m_character.MovingSpeedCoef = m_defaultSpeedCoef;
            }
        }
    }
}
