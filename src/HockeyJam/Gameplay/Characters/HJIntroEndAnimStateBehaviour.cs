/*
 * Animator state hook that moves the character to its renderer parent's position when the state is
 * left after playing nearly to its end.
 */
using UnityEngine;

namespace HockeyJam.Gameplay.Characters
{
    public class HJIntroEndAnimStateBehaviour : StateMachineBehaviour
    {
        private float m_lastNormalizedTime;

        public override void OnStateUpdate (Animator animator , AnimatorStateInfo stateInfo , int layerIndex)
        {
            m_lastNormalizedTime = stateInfo.normalizedTime;
        }

        public override void OnStateExit (Animator animator , AnimatorStateInfo stateInfo , int layerIndex)
        {
            // A threshold of 0.99 means an exit at 0.5, for example after an interruption, leaves
            // the position untouched.
            if (m_lastNormalizedTime > 0.99f)
            {
                LanvaNix.Gameplay.Characters.Character character = animator.GetComponent<LanvaNix.Gameplay.Characters.Character> ();
                character.SetPositionFromRendererParent ();
            }
        }
    }
}
