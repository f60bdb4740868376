/*
 * Asset describing one quality level: a numeric id, the name of the Unity quality setting it maps
 * to, resource variant names and resolution limits. Only the setting index is writable from code,
 * through QualitySettingsIdx; everything else is set in the inspector. Nested serializable classes
 * pair a category id with a resource variant, one of them adding a particle toggle.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace UnityCustom.Quality
{
    /// <summary>
    /// Config de la qualite du jeu en cours
    /// 
    /// Un container par jeu / platform
    /// </summary>
    public class QualityConfig : ScriptableObject
    {
        [Header("General")]
        [SerializeField]
        private int m_qualityId;

        /// <summary>
        /// FormerlySerializedAs lets data saved under m_qualitySettingsName still load into this
        /// field.
        /// </summary>
        [Header("Quality settings")]
        [FormerlySerializedAs("m_qualitySettingsName")]
        [SerializeField]
        private string m_unityQualitySettingsName;

        /// <summary>
        /// Unity does not save this field, so it holds 0 after loading until something assigns it
        /// through QualitySettingsIdx.
        /// </summary>
        [NonSerialized]
        private int m_qualitySettingsIdx;


        //variants dispo dans le jeu
        [Header("Variants")]
        [SerializeField]
        private string[] m_usedVariants;


        [Header("Resolution")]
        [Tooltip("inférieur à 0 = résolution illimitée, sinon résolution maximale en hauteur")]
        [SerializeField]
        private int m_maxResolution = -1;

        [Tooltip("inférieur à 0 = pas de réduction, sinon pourcentage de réduction de la résolution")]
        [SerializeField]
        private int m_resolutionReductionPercent = -1;


        public string UnityQualitySettingsName
        {
            get { return m_unityQualitySettingsName; }
        }

        public int QualitySettingsIdx
        {
            get { return m_qualitySettingsIdx; }
            set { m_qualitySettingsIdx = value; }
        }

        public int MaxResolution
        {
            get { return m_maxResolution; }
        }

        public int ResolutionReductionPercent
        {
            get { return m_resolutionReductionPercent; }
        }

        public int QualityId
        {
            get {return m_qualityId;}
        }

        public string[] UsedVariants
        {
            get { return m_usedVariants; }
        }



        [Serializable]
        public class ResourcesQualityConfig
        {
            /// <summary>
            /// Public fields, so Unity serializes them without SerializeField and code writes them
            /// directly.
            /// </summary>
            public int m_categoryId;
            public string m_resourcesVariant;
        }

        [Serializable]
        public class ParticlesQualityConfig : ResourcesQualityConfig
        {
            /// <summary>
            /// Particles stay enabled for a category unless this is turned off.
            /// </summary>
            public bool m_useParticles = true;
        }
    }
}
