/*
 * Resolves and caches, by configured index, the game field factory, the ball factory and three
 * resource pack containers (prefabs, materials, sounds) from the base center's lists. It then
 * exposes the containers through properties and builds balls through the ball factory. Init must
 * run before GetballInstance or the properties are used, since the cached references stay null
 * until then. The cached fields are NonSerialized, so they live only in memory and are not written
 * into the asset.
 */
using System;
using UnityEngine;
using LanvaNix.ResourcesManagement.GameFields.Balls;

namespace LanvaNix.ResourcesManagement.GameFields
{
    [CreateAssetMenu(fileName = "gameFieldFactoryCenter", menuName = "LanvaNix/Resources/Game Field/Game Field Factory Center")]
    public class GameFieldFactoryCenter :
        UnityCustom.ResourcesManagement.Factories.FactoryCenter
    {
        #region Serialized fields
        [Header("Characters Center", order = 0)]
        [Header("Factories idx")]
        [SerializeField]
        private int     m_gameFieldFactoryIdx;

        [SerializeField]
        private int     m_ballFactoryIdx = 1;

        [Header("Prefab packs", order = 1)]
        [SerializeField]
        [Header("Resource packs containers idx", order = 0)]
        private int     m_prefabContainerIdx;

        [SerializeField]
        private int     m_materialsContainerIdx = 1;

        [SerializeField]
        private int     m_soundsContainerIdx = 2;

        #endregion

        #region Non-serialized fields

        [NonSerialized]
        private GameFieldFactory            m_gameFieldFactory;

        [NonSerialized]
        private BallFactory                 m_ballFactory;

        [NonSerialized]
        private UnityCustom.ResourcePackContainer   m_gameFieldsPrefabsPackContainer;

        [NonSerialized]
        private UnityCustom.ResourcePackContainer   m_gameFieldsMaterialsPackContainer;

        [NonSerialized]
        private UnityCustom.ResourcePackContainer   m_gameFieldsSoundsPackContainer;

        #endregion

        #region Public methods

        public override void Init(MonoBehaviour coroutineStarter)
        {
            // The base initialisation runs before m_factoriesInfo and m_resourcesPackContainers
            // are read below.
            base.Init(coroutineStarter);

            // Only m_gameFieldFactory is tested, so the lookups run once it resolves; if its cast
            // yields null, the whole block repeats on every Init.
            if(m_gameFieldFactory == null)
            {
                // The as casts return null rather than throwing when an entry holds a factory of
                // another type.
                m_gameFieldFactory = m_factoriesInfo[m_gameFieldFactoryIdx].factory
                                                    as GameFieldFactory;
                m_ballFactory = m_factoriesInfo[m_ballFactoryIdx].factory
                                                    as BallFactory;
                m_gameFieldsPrefabsPackContainer = 
                                            m_resourcesPackContainers[m_prefabContainerIdx];
                m_gameFieldsMaterialsPackContainer = 
                                            m_resourcesPackContainers[m_materialsContainerIdx];
                m_gameFieldsSoundsPackContainer = m_resourcesPackContainers[m_soundsContainerIdx];
            }
        }

        public Gameplay.GameFields.Ball GetballInstance(int configId)
        {
            // Passes this center along with the config id to the ball factory, which requires Init
            // to have set m_ballFactory.
            return m_ballFactory.GetBallInstance(configId, this);
        }
        #endregion

        #region Public properties

        public UnityCustom.ResourcePackContainer GameFieldsPrefabsPackContainer
        {
            get
            {
                return m_gameFieldsPrefabsPackContainer;
            }
        }

        public UnityCustom.ResourcePackContainer GameFieldsMaterialsPackContainer
        {
            get
            {
                return m_gameFieldsMaterialsPackContainer;
            }
        }

        public UnityCustom.ResourcePackContainer GameFieldsSoundsPackContainer
        {
            get
            {
                return m_gameFieldsSoundsPackContainer;
            }
        }

        #endregion
    }
}
