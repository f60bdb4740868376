/*
 * Switches the goal light effect on or off by enabling or disabling the effect renderers and the
 * animator together. Init turns it off, so it shows only between StartFx and StopFx.
 */
using UnityEngine;

namespace LanvaNix.Gameplay.GameFields.Hockey {
    public class GoalRevolvingLight : MonoBehaviour {
        [Header("Rendering")]
        [SerializeField]
        private Renderer m_mainRenderer;
        [SerializeField]
        private Renderer[] m_fxRenderers;

        [Header("Animation")]
        [SerializeField]
        private Animator m_animator;

        public void Init() {
            StopFx();
        }

        public void StartFx() {
            DisplayFxRenderers(true);
            m_animator.enabled = true;
        }

        public void StopFx() {
            DisplayFxRenderers(false);
            m_animator.enabled = false;
        }

        private void DisplayFxRenderers(bool display) {
            for (int i = m_fxRenderers.Length - 1; i > -1; i--) {
                m_fxRenderers[i].enabled = display;
            }
        }
    }
}
