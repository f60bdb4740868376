/*
 * ScriptableObject exposing mesh configs by index, with an overridable preload hook that is empty
 * here and cleanup that nulls the array on destroy.
 */
using System;
using UnityEngine;

namespace UnityCustom.ResourcesManagement.Factories
{
    public class FactoryConfig : ScriptableObject
    {
        [SerializeField]
        protected MeshConfig[] m_meshConfigs;

        #region getters

        /// <summary>
        /// Throws once DestroyCommon has nulled the array.
        /// </summary>
        public int MeshConfigsCnt
        {
            get
            {
                return m_meshConfigs.Length;
            }
        }

        public MeshConfig GetMeshConfig(int configIdx)
        {
            return m_meshConfigs[configIdx];
        }

        #endregion

        public virtual void PreloadResources()
        {
            
        }

        private void OnDestroy()
        {
            DestroyCommon();
        }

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
