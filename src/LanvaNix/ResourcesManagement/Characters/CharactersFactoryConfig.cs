/*
 * Per-character config asset read by CharactersFactory. It holds the id the config is registered
 * under, the prefab to instantiate, goalkeeper and mirroring flags, and one mesh config per
 * renderer slot. It also holds the head and hat slot indices that character data can override, and
 * five particle effect configs. All values are set in the inspector and exposed read-only.
 */
using UnityCustom.ResourcesManagement.Factories;
using UnityEngine;
using UnityEngine.Serialization;

namespace LanvaNix.ResourcesManagement.Characters
{
    [CreateAssetMenu(fileName = "charactersFactoryConfig", menuName = "LanvaNix/Resources/Characters/Characters Factory config")]
    public class CharactersFactoryConfig : IFactoryConfig
    {
        [SerializeField, Header("General")]
        private int m_prefabId;
        /// <summary>
        /// Key in the factory's dictionary, and it must be unique there. Composed ids (base plus
        /// the substitute, left-handed or cheerleader offsets) each need a config that carries
        /// them.
        /// </summary>
        [SerializeField]
        private int m_configId;
        [SerializeField]
        private bool m_isGoalKeeper;


        /// <summary>
        /// Entries line up by index with the character's RendererInfo array. Their material codes
        /// are replaced by GetMaterialId according to the header above.
        /// </summary>
        [SerializeField, Header("material ids : 0 => body, 1 => props, 10 => head, 20 => numbers, 30 = flag ")]
        [Header("Renderers", order = 1)]
        private BaseMeshConfig[] m_meshConfigs;
        /// <summary>
        /// FormerlySerializedAs keeps values saved under the earlier field name.
        /// </summary>
        [SerializeField, FormerlySerializedAs("m_mirrorRenderers")]
        private bool m_mirrorCharacter;
        /// <summary>
        /// Renderer slot whose mesh is replaced when the character data asks for a head override.
        /// </summary>
        [SerializeField]
        private int m_headRendererIdx;
        /// <summary>
        /// Renderer slot that is emptied and disabled when the character data asks to hide the hat.
        /// </summary>
        [SerializeField]
        private int m_hatRendererIdx;


        /// <summary>
        /// An effect is only instantiated when its config has a non-negative prefab id. The team
        /// boost config is only used for player-controlled characters.
        /// </summary>
        [SerializeField, FormerlySerializedAs("m_superShootFx"), Header("FX")]
        private RuntimeParticleSystemContainerConfig m_superShootFxConfig;
        [SerializeField]
        private RuntimeParticleSystemContainerConfig m_superChargeFxConfig;
        [SerializeField]
        private RuntimeParticleSystemContainerConfig m_superGoalStopFxConfig;
        [SerializeField]
        private RuntimeParticleSystemContainerConfig m_moveLoopFxConfig;
        [SerializeField]
        private RuntimeParticleSystemContainerConfig m_teamBoostFxConfig;



        #region ACCESSORS
        public int PrefabId
        {
            get { return m_prefabId; }
        }

        public int ConfigId
        {
            get { return m_configId; }
        }

        public BaseMeshConfig[] MeshConfigs
        {
            get { return m_meshConfigs; }
        }

        public bool IsGoalKeeper
        {
            get { return m_isGoalKeeper; }
        }

        public RuntimeParticleSystemContainerConfig SuperShootFxConfig
        {
            get { return m_superShootFxConfig; }
        }

        public RuntimeParticleSystemContainerConfig SuperChargeFxConfig
        {
            get { return m_superChargeFxConfig; }
        }

        public RuntimeParticleSystemContainerConfig SuperGoalStopFxConfig
        {
            get { return m_superGoalStopFxConfig; }
        }

        public RuntimeParticleSystemContainerConfig MoveLoopFxConfig
        {
            get { return m_moveLoopFxConfig; }
        }

        public RuntimeParticleSystemContainerConfig TeamBoostFxConfig
        {
            get { return m_teamBoostFxConfig; }
        }

        public bool MirrorCharacter
        {
            get { return m_mirrorCharacter; }
        }

        public int HeadRendererIdx
        {
            get { return m_headRendererIdx; }
        }

        public int HatRendererIdx
        {
            get { return m_hatRendererIdx; }
        }
        #endregion
    }
}
