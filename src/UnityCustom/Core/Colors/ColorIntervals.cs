/*
 * Maps a number to a color through serialized intervals, each starting at a minimum value.
 */
using UnityEngine;

namespace UnityCustom.Core.Colors
{
    [System.Serializable]
    public class ColorIntervals
    {
        [System.Serializable]
        public struct ColorInterval
        {
            public float m_minValue;
            public Color m_color;
        }

        [SerializeField]
        private ColorInterval[] m_colorIntervals = null;

        /// <summary>
        /// Needs at least one interval, with minimums in ascending order. Returns the color of the
        /// last interval whose minimum is at or below value. With minimums 0, 30 and 60: 45 gives
        /// the second color, -5 the first and 80 the last.
        /// </summary>
        public Color GetColor(float value)
        {
            int length = m_colorIntervals.Length;

            for (int i = 0; i < length; i++)
            {
                if (value < m_colorIntervals[i].m_minValue)
                {
                    return m_colorIntervals[Mathf.Max(0, i - 1)].m_color;
                }
            }

            return m_colorIntervals[length - 1].m_color;
        }
    }
}
