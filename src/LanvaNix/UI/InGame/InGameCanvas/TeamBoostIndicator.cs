/*
 * Shows the team boost cooldown as a fill image and fades the indicator in as the boost recharges.
 * Init binds a team's boost data and forces a first refresh; UpdateIndicator then acts only when
 * the remaining fraction changes. Reaching a full bar plays the ready effect and makes the
 * indicator clickable, while dropping below the visibility threshold hides it, blocks input and
 * clears the effect.
 */
using LanvaNix.Gameplay;
using System;
using UnityCustom.Graphics.Fx;
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.InGame.InGameCanvas
{
    public class TeamBoostIndicator : MonoBehaviour
    {
        // Serialized fields
        [Header("UI")]
        [SerializeField] private CanvasGroup m_canvasGroup = null;
        [SerializeField] private Image m_cooldownImage = null;

        [Header("FX")]
        [SerializeField] private ParticleSystemsContainer m_boostAvailableFx = null;

        [Header("Opacity")]
        [SerializeField] private float m_visiblityMinUsePercent = 0.1f;
        [SerializeField] private float m_maxOpacity = 0.9f;

        // Non serialized fields
        [NonSerialized] private TeamBoostData m_teamBoostData = null;
        [NonSerialized] private float m_lastUsePercent = 0.0f;

        // API
        public void Init(TeamData team)
        {
            m_teamBoostData = team.TeamBoostData;
            // -1 differs from any fill value between 0 and 1, so the UpdateIndicator call below
            // always applies.
            m_lastUsePercent = -1.0f;

            UpdateIndicator();
        }
        // Public
        public void UpdateIndicator()
        {
            float percentRemaining = 1.0f - m_teamBoostData.GetCooldownPercent();
            if (percentRemaining != m_lastUsePercent)
            {
                m_cooldownImage.fillAmount = percentRemaining;
                // Exact comparison: the effect and interaction are enabled only when the fill
                // reaches exactly 1, once per change.
                if(percentRemaining == 1.0f)
                {
                    OnBoostAvailable();
                }

                UpdateOpacity(percentRemaining);
            }

            m_lastUsePercent = percentRemaining;
        }

        private void UpdateOpacity(float currentUsePercent)
        {
            if (currentUsePercent < m_visiblityMinUsePercent)
            {
                // The hide work runs only when the indicator is not already hidden, so the effect
                // is cleared once per hide.
                if (m_canvasGroup.alpha != 0.0f)
                {
                    m_canvasGroup.alpha = 0.0f;
                    m_canvasGroup.interactable = false;
                    m_canvasGroup.blocksRaycasts = false;
                    m_boostAvailableFx.Clear();
                }
            }
            else
            {
                // The fill is rescaled from [threshold, 1] to [0, max opacity]: with 0.1 and 0.9,
                // a fill of 0.55 gives 0.45 / 0.9 * 0.9 = 0.45, and a full fill gives 0.9. This
                // branch never re-enables input; only OnBoostAvailable does.
                m_canvasGroup.alpha = ((currentUsePercent - m_visiblityMinUsePercent) / (1.0f - m_visiblityMinUsePercent)) * m_maxOpacity;
            }
        }

        private void OnBoostAvailable()
        {
            m_boostAvailableFx.Play();
            m_canvasGroup.interactable = true;
            m_canvasGroup.blocksRaycasts = true;
        }
        public void OnBoostUsed()
        {
            m_boostAvailableFx.Stop();
        }

        // Public
        public void Activate(bool activate)
        {
            gameObject.SetActive(activate);

            // Re-enabling the object replays the ready effect when the boost is already full,
            // since UpdateIndicator would not fire again for an unchanged value.
            if (activate)
            {
                float percentRemaining = 1.0f - m_teamBoostData.GetCooldownPercent();
                if (percentRemaining == 1.0f)
                {
                    m_boostAvailableFx.Play();
                }
            }
        }
    }
}
