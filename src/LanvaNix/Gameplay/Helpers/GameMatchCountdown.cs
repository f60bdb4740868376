/*
 * Tracks time spent in a match period against a set duration, where a negative duration means the
 * period never ends. Callers reset it with StartPeriod, feed frame time through UpdateTime, and
 * read the remaining time either as a float or as whole seconds rounded up.
 */
using UnityEngine;

namespace LanvaNix.Gameplay.Helpers
{
    public class GameMatchCountdown
    {
        private float m_periodDuration;
        private float m_periodTimeElapsed;

        public GameMatchCountdown(float periodDuration)
        {
            m_periodDuration = periodDuration;

            m_periodTimeElapsed = 0.0f;
        }

        public void StartPeriod()
        {
            m_periodTimeElapsed = 0.0f;
        }

        /// <summary>
        /// Adding the time and testing for the end happen in one call, so a single call per frame
        /// both advances and checks the period.
        /// </summary>
        public bool UpdateTime(float deltaTime)
        {
            m_periodTimeElapsed += deltaTime;

            return IsPeriodOver();
        }

        public bool IsPeriodOver()
        {
            if (IsPeriodInfinite())
            { 
                return false;
            }

            //need to know if period ended
            if (m_periodTimeElapsed >= m_periodDuration)
            {
                return true;
            }

            return false;
        }

        public float PeriodTimeElapsed
        {
            get { return m_periodTimeElapsed; }
        }

        public float RemainingTime
        {
            get { return m_periodDuration - m_periodTimeElapsed; }
        }

        public int RemainingTimeToInt
        {
            // Rounds up so a display shows 1 until time is fully used: with a 10 s duration and
            // 9.2 s elapsed, 0.8 becomes 1.
            get { return Mathf.CeilToInt(m_periodDuration - m_periodTimeElapsed); }
        }

        public float PeriodDuration
        {
            get { return m_periodDuration; }
        }

        /// <summary>
        /// Changes only the duration, and elapsed time keeps growing, so RemainingTime turns
        /// negative while IsPeriodOver stays false.
        /// </summary>
        public void SetNextPeriodInfinite()
        {
            m_periodDuration = -1.0f;
        }

        public bool IsPeriodInfinite()
        {
            return m_periodDuration < 0.0f;
        }
    }
}
