/*
 * Switches a goal's revolving light effect on and off by toggling a set of effect renderers
 * together with an Animator. Init leaves it off; Goal starts it when a goal is scored and stops it
 * when the goal sequence ends.
 */
using UnityCustom.Graphics.Fx;
using UnityEngine;

namespace LanvaNix.Gameplay.GameFields.Hockey
{
    public class GoalRevolvingLight : MonoBehaviour
    {
        [SerializeField, Header("Rendering")] private Renderer m_mainRenderer = null;
        [SerializeField] private Renderer [] m_fxRenderers = null;

        [SerializeField, Header("Animation")] private Animator m_animator = null;

        public void Init()
        {
            StopFx();
        }

        public void StartFx()
        {
            DisplayFxRenderers(true);
            m_animator.enabled = true;
        }

        public void StopFx()
        {
            DisplayFxRenderers(false);
            m_animator.enabled = false;
        }

        private void DisplayFxRenderers(bool display)
        {
            for (int i = m_fxRenderers.Length - 1; i > -1; --i)
            {
                m_fxRenderers[i].enabled = display;
            }
        }
    }
}
