/*
 * Asset describing one graphics quality preset: the Unity quality level it maps to, the resource
 * variants it uses and how the screen resolution is capped or reduced. The quality level is named
 * in the asset. Its index is a runtime value that other code sets through QualitySettingsIdx and
 * that is never saved into the asset.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System;

namespace UnityCustom.Quality
{
    public class QualityConfig : ScriptableObject
    {
        /// <summary>
        /// Pairs a resource category id with the variant name chosen for that category at this
        /// quality.
        /// </summary>
        [Serializable]
        public class ResourcesQualityConfig
        {
            //Class variables
            public int m_categoryId;
            public string m_resourcesVariant;
        }

        /// <summary>
        /// Adds a switch for whether particles are used at all, on top of the variant choice.
        /// </summary>
        [Serializable]
        public class ParticlesQualityConfig : ResourcesQualityConfig
        {
            //Class variables
            public bool m_useParticles = true;
        }

        [Header("General")]
        [SerializeField]
        private int m_qualityId;

        /// <summary>
        /// FormerlySerializedAs keeps values that were saved under the old name
        /// m_qualitySettingsName.
        /// </summary>
        [FormerlySerializedAs("m_qualitySettingsName")]
        [Header("Quality settings")]
        [SerializeField]
        private string m_unityQualitySettingsName;

        /// <summary>
        /// Runtime only: being NonSerialized, it is 0 after each load until something sets it.
        /// </summary>
        [NonSerialized]
        private int m_qualitySettingsIdx;

        [Header("Variants")]
        [SerializeField]
        private string[] m_usedVariants;

        [Header("Resolution")]
        [SerializeField]
        [Tooltip("inférieur à 0 = résolution illimitée, sinon résolution maximale en hauteur")]
        private int m_maxResolution = -1;

        /// <summary>
        /// Both resolution fields default to -1, the value their tooltips treat as no limit.
        /// </summary>
        [SerializeField]
        [Tooltip("inférieur à 0 = pas de réduction, sinon pourcentage de réduction de la résolution")]
        private int m_resolutionReductionPercent = -1;

        //Class methods
        public string UnityQualitySettingsName
        {
            get
            {
                return m_unityQualitySettingsName;
            }
        }

        public int QualitySettingsIdx
        {
            get
            {
                return m_qualitySettingsIdx;
            }
            set
            {
                m_qualitySettingsIdx = value;
            }
        }

        public int MaxResolution
        {
            get
            {
                return m_maxResolution;
            }
        }

        public int ResolutionReductionPercent
        {
            get
            {
                return m_resolutionReductionPercent;
            }
        }

        public int QualityId
        {
            get
            {
                return m_qualityId;
            }
        }

        public string[] UsedVariants
        {
            get { return m_usedVariants; }
        }
    }
}
