/*
 * Mutable runtime quality settings for debugging rather than an asset. It records a chosen Unity
 * quality level by index and name, plus a resolution cap, a variant list and a shadow switch that
 * debug code can edit.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityCustom.Quality.DebugQuality
{
    public class DebugQualityConfig
    {
        /// <summary>
        /// The name and the index stay null and 0 until SetQualitySettings runs.
        /// </summary>
        private string m_unityQualitySettingsName;
        private int m_unityQualitySettingsIdx;
        private List<string> m_usedVariants;
        private int m_maxResolution = -1;
        private bool m_useShadows = true;

        public void SetQualitySettings(int settingsIdx)
        {
            m_unityQualitySettingsIdx = settingsIdx;
            // Caches the name from QualitySettings.names. An index outside the configured levels
            // throws IndexOutOfRangeException.
            m_unityQualitySettingsName = QualitySettings.names[settingsIdx];
        }

        public int MaxResolution
        {
            get
            {
                return m_maxResolution;
            }
            set
            {
                m_maxResolution = value;
            }
        }

        public string UnityQualitySettingsName
        {
            get
            {
                return m_unityQualitySettingsName;
            }
        }

        public int UnityQualitySettingsIdx
        {
            get
            {
                return m_unityQualitySettingsIdx;
            }
        }

        public List<string> UsedVariants
        {
            get
            {
                // Created on first access, so callers always get a list, and their additions stay
                // in this object.
                if(m_usedVariants == null)
                {
                    m_usedVariants = new List<string>();
                }
                return m_usedVariants;
            }
        }

        public bool UseShadows
        {
            get
            {
                return m_useShadows;
            }
            set
            {
                m_useShadows = value;
            }
        }
    }
}
