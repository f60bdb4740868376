/*
 * Debug quality panel that adds a reflective-surface dropdown to the base panel. Its change
 * handler takes an option index and reads that option's text label.
 */
using UnityCustom.Localization;
using UnityCustom.Quality;
using UnityCustom.Quality.DebugQuality;
using UnityEngine;
using UnityEngine.UI;
using LanvaNix.Quality;
using UnityEngine.Serialization;

namespace LanvaNix.Quality.DebugQuality
{
    public class SportsDebugQualityPanel : DebugQualityPanel
    {
        /// <summary>
        /// FormerlySerializedAs keeps the dropdown assigned in scenes and prefabs saved under the
        /// earlier field name.
        /// </summary>
        [FormerlySerializedAs("m_iceReflectionDropdown")]
        [SerializeField, Header("Ice reflection")]
        private Dropdown m_reflectiveSurfaceDropdown;

        public void OnIceReflectionResolutionChanged(int resolutionIdx)
        {
            string newResolution = m_reflectiveSurfaceDropdown.options[resolutionIdx].text;
        }
    }
}
