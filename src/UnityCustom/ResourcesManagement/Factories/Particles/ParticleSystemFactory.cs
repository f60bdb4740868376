/*
 * Resolves a particle system id to its config through a dictionary that Init builds once. It then
 * fetches the container prefab from a given resource pack, optionally with its pool sizes. Init
 * must run first, or lookups throw on the null dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityCustom.ResourcesManagement.Factories.Particles
{
    public class ParticleSystemFactory : IResourceFactory
    {
        #region attributes

        private Dictionary<int, ParticleSystemConfig> m_particleSystemIdToConfig;

        #endregion

        #region methods

        public void Init()
        {
            if (m_particleSystemIdToConfig == null)
            {
                int configsCnt = m_configs.Length;

                m_particleSystemIdToConfig = new Dictionary<int, ParticleSystemConfig>(configsCnt);

                for (int i = 0; i < configsCnt; ++i)
                {
                    // Every config must be a ParticleSystemConfig, or the cast yields null and the
                    // next line throws; duplicate particle system ids also throw on Add.
                    ParticleSystemConfig particleSystemConfig = m_configs[i] as ParticleSystemConfig;
                    m_particleSystemIdToConfig.Add(particleSystemConfig.ParticleSystemId, particleSystemConfig);
                }
            }
        }

        /// <summary>
        /// The container returns the prefab together with its start and max pool sizes.
        /// </summary>
        public GameObject GetParticleSytemsContainerPrefab(int fxID, ResourcePackContainer prefabsContainer, out int startPoolSize, out int maxPoolSize)
        {
            ParticleSystemConfig particleSystemConfig = GetConfigFromId(fxID);
            GameObject particleSystemContainerPrefab = prefabsContainer.GetPoolableResource(particleSystemConfig.PrefabId, out startPoolSize, out maxPoolSize);
            return particleSystemContainerPrefab;
        }

        public GameObject GetParticleSytemsContainerPrefab(int fxID, ResourcePackContainer prefabsContainer)
        {
            ParticleSystemConfig particleSystemConfig = GetConfigFromId(fxID);
            GameObject particleSystemContainerPrefab = prefabsContainer.GetResource<GameObject>(particleSystemConfig.PrefabId);
            return particleSystemContainerPrefab;
        }

        protected ParticleSystemConfig GetConfigFromId(int fxId)
        {
            // Throws KeyNotFoundException for an unknown id.
            return m_particleSystemIdToConfig[fxId];
        }

        #endregion
    }
}
