/*
 * An Animator state behaviour that, while its state is active, sets an integer parameter to a
 * random value and resets the parameter on exit. Once m_minDelay seconds have passed since entry,
 * each update has a chance to fire that grows linearly with time.
 */
using System;
using UnityEngine;

namespace UnityCustom.Animations.StateMachineBehaviours
{
    public class PlayRandomAnimation : StateMachineBehaviour
    {
        [SerializeField] [Header("Anim parameter")] private string m_animParameter;
        [SerializeField] private int m_parameterDefaultValue = -1;
        [SerializeField] [Header("Random values")] private int m_minRandomValue = 0;
        [SerializeField] private int m_maxRandomValue = 1;
        [Header("Delay")]
        [SerializeField] private float m_minDelay = 3f;
        [SerializeField] private float m_maxDelay = 7f;
        [SerializeField] private float m_triggerRandomAnimCoef = 0.05f;
        [NonSerialized] private float m_startAnimTime;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // The check below runs on every update, so after the minimum delay the parameter can
            // be re-randomised many times while the state stays active.
            m_startAnimTime = Time.time;
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // When both delays are negative, the parameter is set on every update.
            if(m_maxDelay < 0 && m_minDelay < 0)
            {
                LaunchAnim(animator);
                return;
            }

            float elaspedTime = Time.time - m_startAnimTime;
            // Chance per update = coef × (elapsed − min) / (max − min). With the defaults 0.05, 3
            // and 7, at 5 s elapsed it is 0.05 × 2 / 4 = 0.025, and it keeps rising after the
            // maximum delay.
            if(elaspedTime > m_minDelay 
                    && UnityEngine.Random.Range(0f, 1f) <= m_triggerRandomAnimCoef * (elaspedTime - m_minDelay) / (m_maxDelay - m_minDelay))
            {
                LaunchAnim(animator);
            }
        }

        private void LaunchAnim(Animator animator)
        {
            // The int overload of Random.Range excludes the maximum, so the defaults 0 and 1
            // always give 0.
            animator.SetInteger(m_animParameter, UnityEngine.Random.Range(m_minRandomValue, m_maxRandomValue));
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Restores the configured default, which is -1 unless changed in the inspector.
            animator.SetInteger(m_animParameter, m_parameterDefaultValue);
        }
    }
}
