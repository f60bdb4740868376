/*
 * Factory config mapping a particle system id to the prefab id used to fetch its container from a
 * resource pack.
 */
using UnityEngine;

namespace UnityCustom.ResourcesManagement.Factories.Particles
{
    public class ParticleSystemConfig : IFactoryConfig
    {
        [Header("General")]
        [SerializeField]
        private int m_particleSystemId;

        [SerializeField]
        private int m_prefabId;

        #region getters

        public int PrefabId { get { return m_prefabId; } }
        public int ParticleSystemId { get { return m_particleSystemId; } }

        #endregion
    }
}
