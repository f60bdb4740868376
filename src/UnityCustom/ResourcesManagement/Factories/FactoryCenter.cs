using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityCustom.ResourcesManagement.Factories
{
    /// <summary>
    /// In charge of instantiating needed resources (from given factory ids)
    /// </summary>
    public class FactoryCenter : ScriptableObject
    {
        #region attributes

        /// <summary>
        /// All factories setup with design defined configurations
        /// </summary>
        [Header("General")]
        public FactoryInfo[] m_factoriesInfo;

        /// <summary>
        /// Containers of resource packs (per mesh pack, sprite pack, loaded prefabs...)
        /// </summary>
        public ResourcePackContainer[] m_resourcesPackContainers;

        /// <summary>
        /// Indexed factories
        /// </summary>
        protected Dictionary<int, int> m_factoryIdToIdx;

        #endregion

        #region methods

        private void OnDestroy()
        {
            OnDestroyCommon();
        }

        protected void OnDestroyCommon()
        {
            if (m_factoriesInfo != null)
            {
                Array.Clear(m_factoriesInfo, 0, m_factoriesInfo.Length);
                m_factoriesInfo = null;
            }

            if (m_resourcesPackContainers != null)
            {
                Array.Clear(m_resourcesPackContainers, 0, m_resourcesPackContainers.Length);
                m_resourcesPackContainers = null;
            }

            if (m_factoryIdToIdx != null)
            {
                m_factoryIdToIdx.Clear();
                m_factoryIdToIdx = null;
            }
        }

        /// <summary>
        /// Inits the instance with design defined configurations
        /// </summary>
        /// <param name="coroutineStarter">coroutine starter</param>
        public virtual void Init(MonoBehaviour coroutineStarter)
        {
            if (m_resourcesPackContainers != null)
            {
                for (int i = m_resourcesPackContainers.Length, j = 0; j < i; ++j)
                {
                    m_resourcesPackContainers[j].Init(coroutineStarter);
                }
            }

            if (m_factoryIdToIdx == null)
            {
                int factoriesCnt = m_factoriesInfo.Length;

                m_factoryIdToIdx = new Dictionary<int, int>(factoriesCnt);

                for (int i = 0; i < factoriesCnt; ++i)
                {
                    m_factoryIdToIdx.Add(m_factoriesInfo[i].factoryID, i);
                }
            }
        }

        /// <summary>
        /// Inits the prefab of given factory
        /// <para>May trigger an asyn call...</para>
        /// </summary>
        /// <param name="factoryID"></param>
        /// <param name="configIdx"></param>
        /// <returns></returns>
        public UnityEngine.Object LoadPrefabInstance(int factoryID, int configIdx = 0)
        {
            // Throws when factoryID was never registered by Init.
            return m_factoriesInfo[m_factoryIdToIdx[factoryID]].factory.LoadPrefabInstance(configIdx);
        }

        /// <summary>
        /// Inits the prefab of given factory
        /// <para>May trigger an asyn call...</para>
        /// </summary>
        /// <param name="factoryIdx"></param>
        /// <param name="configIdx"></param>
        /// <returns></returns>
        public UnityEngine.Object LoadPrefabInstanceByIdx(int factoryIdx, int configIdx = 0)
        {
            // The Idx variants skip the dictionary lookup and index m_factoriesInfo directly.
            return m_factoriesInfo[factoryIdx].factory.LoadPrefabInstance(configIdx);
        }

        /// <summary>
        /// Inits the prefab of given factory
        /// <para>triggers an asyn call...</para>
        /// </summary>
        /// <param name="factoryID"></param>
        /// <param name="configIdx"></param>
        public void LoadPrefabInstanceAsync(int factoryID, int configIdx = 0)
        {
            m_factoriesInfo[m_factoryIdToIdx[factoryID]].factory.LoadPrefabInstanceAsync(configIdx);
        }

        /// <summary>
        /// Change config of given instantiated prefab
        /// </summary>
        /// <param name="factoryID"></param>
        /// <param name="prefabInstance"></param>
        /// <param name="configIdx"></param>
        public void ChangeConfig(int factoryID, UnityEngine.Object prefabInstance, int configIdx)
        {
            m_factoriesInfo[m_factoryIdToIdx[factoryID]].factory.ChangeConfig(prefabInstance, configIdx);
        }

        /// <summary>
        /// Change config of given instantiated prefab
        /// </summary>
        /// <param name="factoryIdx"></param>
        /// <param name="prefabInstance"></param>
        /// <param name="configIdx"></param>
        public void ChangeConfigByIdx(int factoryIdx, UnityEngine.Object prefabInstance, int configIdx)
        {
            m_factoriesInfo[factoryIdx].factory.ChangeConfig(prefabInstance, configIdx);
        }


        /// <summary>
        /// Retrieve the count of factories of current instance
        /// </summary>
        /// <returns></returns>
        public int GetFactoriesCnt()
        {
            // Throws after OnDestroy has cleared the array.
            return m_factoriesInfo.Length;
        }

        #endregion
    }
}
