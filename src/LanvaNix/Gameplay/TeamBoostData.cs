/*
 * Times one team's boost. A cooldown starts at the first-use delay and counts down to zero, and a
 * boost timer is set on each use. UpdateDuration must run every frame; once the boost timer drops
 * below zero, it tells the game manager that the boost has ended.
 */
using UnityEngine;

namespace LanvaNix.Gameplay
{
    public class TeamBoostData
    {
        private TeamBoostSettings m_teamBoostSettings;
        private float m_remainingCoolDown;
        private float m_inverseCooldown;
        private float m_boostRemainingTime;
        private TeamData m_linkedTeam;

        public TeamBoostData(TeamBoostSettings teamBoostSettings,
            TeamData linkedTeam)
        {
            m_linkedTeam = linkedTeam;
            m_teamBoostSettings = teamBoostSettings;
            m_remainingCoolDown = m_teamBoostSettings.FirstUseDelay;
            // Stored once so GetCooldownPercent can multiply instead of divide.
            m_inverseCooldown = 1.0f / m_teamBoostSettings.Cooldown;
            m_boostRemainingTime = 0.0f;
        }

        public void UpdateDuration()
        {
            if (m_remainingCoolDown > 0.0f)
            {
                m_remainingCoolDown -= Time.deltaTime;
                if (m_remainingCoolDown < 0.0f)
                {
                    // Clamped to exactly zero because IsBoostAvailable tests for equality with
                    // zero.
                    m_remainingCoolDown = 0.0f;
                }
            }

            if (m_boostRemainingTime > 0.0f)
            {
                m_boostRemainingTime -= Time.deltaTime;
                //if ended
                if (m_boostRemainingTime < 0.0f)
                {
                    // Fires once, because the timer is now negative and the outer check fails on
                    // later frames.
                    Singleton<GameManager>.Instance.OnTeamBoostEnd(m_linkedTeam);
                }
            }
        }

        public void OnBoostUse()
        {
            m_remainingCoolDown = m_teamBoostSettings.Cooldown;
            m_boostRemainingTime = m_teamBoostSettings.Duration;
        }

        public float GetCooldownPercent()
        {
            // Goes from 1 right after a use down to 0 when ready: with a 40 s cooldown and 10 s
            // left it gives 0.25, and before the first use, with a 20 s delay, it gives 0.5.
            return m_remainingCoolDown * m_inverseCooldown;
        }

        public bool IsBoostAvailable()
        {
            return m_remainingCoolDown == 0.0f;
        }

        public TeamBoostSettings TeamBoostSettings
        {
            get { return m_teamBoostSettings; }
        }
    }
}
