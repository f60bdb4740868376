/*
 * Animator state hook that moves the character to its renderer parent's position when the
 * intro-end state is left after playing almost fully through.
 */
using UnityEngine;
using LanvaNix.Gameplay.Characters;

namespace HockeyJam.Gameplay.Characters
{
    public class HJIntroEndAnimStateBehaviour : StateMachineBehaviour
    {
        private float       m_lastNormalizedTime;


        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            m_lastNormalizedTime    = stateInfo.normalizedTime;
        }


        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Uses the normalized time from the last update. An exit before 99%, such as an
            // interrupted state, leaves the character where it is.
            if(m_lastNormalizedTime > 0.99f)
            {
                Character    character  = animator.GetComponent<Character>();

                character.SetPositionFromRendererParent();
            }
        }
    }
}
