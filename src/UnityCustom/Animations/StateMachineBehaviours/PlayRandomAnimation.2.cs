/*
 * Lets an Animator state fire a random variant now and then. Entering the state stores the time.
 * Each update past the minimum delay rolls a chance that grows with elapsed time, and on success
 * writes a random integer to the named parameter. Leaving the state restores the default value.
 */
using UnityEngine;

namespace UnityCustom.Animations.StateMachineBehaviours
{
    public class PlayRandomAnimation : StateMachineBehaviour
    {
        [Header("Anim parameter")]
        [SerializeField]
        private string m_animParameter;
        [SerializeField]
        private int m_parameterDefaultValue = -1;

        [SerializeField][Header("Random values")]
        private int m_minRandomValue;
        [SerializeField]
        private int m_maxRandomValue = 1;

        [SerializeField][Header("Delay")]
        private float m_minDelay = 3f;
        [SerializeField]
        private float m_maxDelay = 7f;

        [SerializeField]
        private float m_triggerRandomAnimCoef = 0.05f;


        [System.NonSerialized]
        private float m_startAnimTime;

        //  OVERRIDE OPERATIONS

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            m_startAnimTime = Time.time;
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // When both delays are negative the wait is skipped, so a new value is written on
            // every update.
            if (m_maxDelay < 0 && m_minDelay < 0)
            {
                LaunchAnim(animator);
                return;
            }

            float delay = Time.time - m_startAnimTime;

            if (delay > m_minDelay) // if delay is reached
            {
                // The chance rises linearly from 0 at the minimum delay to the coefficient at the
                // maximum, and keeps growing past it; with the defaults, 5 s in gives 0.05 * 2/4 =
                // 0.025 per frame.
                if (Random.Range(0f, 1f) <= m_triggerRandomAnimCoef * ((delay - m_minDelay) / (m_maxDelay - m_minDelay))) // launch random chance
                {
                    LaunchAnim(animator);
                }
            }
        }

        private void LaunchAnim(Animator animator)
        {
            // The int overload excludes the max, so the defaults 0 and 1 give only 0.
            animator.SetInteger(m_animParameter, Random.Range(m_minRandomValue, m_maxRandomValue));
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.SetInteger(m_animParameter, m_parameterDefaultValue);
        }
    }
}
