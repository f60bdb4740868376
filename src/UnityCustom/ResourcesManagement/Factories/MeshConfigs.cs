/*
 * Serializable per-slot settings for meshes and particle systems, each pairing change flags with
 * the ids or values to apply; SetRenderers consumes BaseMeshConfig.
 */
using System;
using UnityEngine;

namespace UnityCustom.ResourcesManagement.Factories
{
    [Serializable]
    public class BaseMeshConfig : BaseRendererConfig
    {
        [Header("Mesh")]
        public bool m_changeMesh;
        public int m_meshId;

        [Header("Material")]
        public bool m_changeMaterials;
        /// <summary>
        /// SetRenderers applies length 1 or 2; any other length leaves materials unchanged.
        /// </summary>
        public int[] m_materialsIds;
    }

    [Serializable]
    public class BaseParticleSystemConfig : BaseRendererConfig
    {
        [Header("Material")]
        public bool m_changeMaterial;
        /// <summary>
        /// A single material id, unlike the id array used for meshes.
        /// </summary>
        public int m_materialsId;
    }

    [Serializable]
    public class BaseParticleSystemContainerConfig
    {
        [Header("Location")]
        [Header("General")]
        public bool m_changePosition;
        public bool m_changeRotation;
        public Vector3 m_position;
        public Vector3 m_rotation;


        [Header("Material")]
        public bool m_changeMaterial;
        public int m_materialsId;
    }

    [Serializable]
    public class RuntimeParticleSystemContainerConfig : BaseParticleSystemContainerConfig
    {
        [Header("Loading")]
        public int m_fxPrefabId = -1; // in the prefab pools context
    }
}
