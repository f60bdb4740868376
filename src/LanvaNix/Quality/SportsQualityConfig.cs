/*
 * Quality config asset that adds two sport-specific settings to the base quality config: a
 * crowd-hiding flag and a reflective-surface resolution. Each is exposed through a read-only
 * property, and instances are created from the asset menu.
 */
using UnityCustom.Quality;
using UnityCustom.ResourcesManagement.Factories;
using UnityEngine;

namespace LanvaNix.Quality
{
    [CreateAssetMenu(fileName = "qualityConfig", menuName = "HockeyJam/Quality/Quality config")]
    public class SportsQualityConfig : QualityConfig
    {
        [SerializeField, Header("Crowd")]
        private bool m_hideCrowd;
        
        
        [SerializeField, Header("Ice reflection")]
        private int m_reflectiveSurfaceResolution = 512;
        
        public int ReflectiveSurfaceResolution
        {
            get
            {
                return m_reflectiveSurfaceResolution;
            }
        }

        public bool HideCrowd
        {
            get
            {
                return m_hideCrowd;
            }
        }
    }
}
