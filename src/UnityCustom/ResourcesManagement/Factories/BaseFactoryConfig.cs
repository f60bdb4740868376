/*
 * Serialized factory config holding an id, a base prefab id and mesh configs read by index;
 * destroying it clears and drops the mesh array.
 */
using System;
using UnityEngine;

namespace UnityCustom.ResourcesManagement.Factories
{
    public class BaseFactoryConfig : IFactoryConfig
    {
        [Header("General")]
        public int m_id; // unique/share among factories
        public int m_basePrefabId = 0; // as defined per-factory

        [Header("Meshes/Sprites")]
        [SerializeField]
        protected MeshConfig[] m_meshConfigs;


        #region getters

        public int MeshConfigsCnt
        {
            get
            {
                return m_meshConfigs.Length;
            }
        }

        /// <summary>
        /// configIdx must lie in 0..MeshConfigsCnt-1, or the array index throws.
        /// </summary>
        public MeshConfig GetMeshConfig(int configIdx)
        {
            return m_meshConfigs[configIdx];
        }

        #endregion

        private void OnDestroy()
        {
            DestroyCommon();
        }

        /// <summary>
        /// Protected so subclasses can reuse it; a second call finds null and does nothing.
        /// </summary>
        protected void DestroyCommon()
        {
            if (m_meshConfigs != null)
            {
                Array.Clear(m_meshConfigs, 0, m_meshConfigs.Length);
                m_meshConfigs = null;
            }
        }
    }
}
