/*
 * Looks up, once, the game-field and ball factories and three resource pack containers from the
 * lists in the base FactoryCenter, using the serialized indices, then caches them. It exposes ball
 * creation and the cached containers. Init must run before GetballInstance or any container
 * property, because the cached fields stay null until it does. Later Init calls still call
 * base.Init but do not look the entries up again.
 */
using UnityEngine;

using UnityCustom;
using UnityCustom.ResourcesManagement.Factories;

using LanvaNix.Gameplay.GameFields;

namespace LanvaNix.ResourcesManagement.GameFields
{
    [CreateAssetMenu(fileName = "gameFieldFactoryCenter", menuName = "LanvaNix/Resources/Game Field/Game Field Factory Center")]
    public class GameFieldFactoryCenter : FactoryCenter
    {

        /// <summary>
        /// Indices into m_factoriesInfo. By default the game-field factory is entry 0 and the ball
        /// factory is entry 1.
        /// </summary>
        [SerializeField]
        [Header("Factories idx")]
        [Header("Characters Center", order = 0)]
        private int m_gameFieldFactoryIdx;
        [SerializeField]
        private int m_ballFactoryIdx = 1;

        /// <summary>
        /// Indices into m_resourcesPackContainers. By default prefabs are 0, materials 1 and sounds
        /// 2.
        /// </summary>
        [SerializeField]
        [Header("Resource packs containers idx", order = 0)]
        [Header("Prefab packs", order = 1)]
        private int m_prefabContainerIdx;
        [SerializeField]
        private int m_materialsContainerIdx = 1;
        [SerializeField]
        private int m_soundsContainerIdx = 2;

        /// <summary>
        /// Not serialized, so these cached references are never written into the asset and are
        /// rebuilt by Init.
        /// </summary>
        [System.NonSerialized]
        private GameFieldFactory m_gameFieldFactory;
        [System.NonSerialized]
        private LanvaNix.ResourcesManagement.GameFields.Balls.BallFactory m_ballFactory;

        [System.NonSerialized]
        private ResourcePackContainer m_gameFieldsPrefabsPackContainer;
        [System.NonSerialized]
        private ResourcePackContainer m_gameFieldsMaterialsPackContainer;
        [System.NonSerialized]
        private ResourcePackContainer m_gameFieldsSoundsPackContainer;

        public override void Init(MonoBehaviour coroutineStarter)
        {
            base.Init(coroutineStarter);

            // Only the game-field factory is tested, but all five fields are set together, so one
            // check stands for all of them.
            if (m_gameFieldFactory == null)
            {
                // The "as" cast gives null when the indexed entry is not of the expected factory
                // type.
                m_gameFieldFactory = m_factoriesInfo[m_gameFieldFactoryIdx].factory as GameFieldFactory;
                m_ballFactory = m_factoriesInfo[m_ballFactoryIdx].factory as LanvaNix.ResourcesManagement.GameFields.Balls.BallFactory;

                m_gameFieldsPrefabsPackContainer = m_resourcesPackContainers[m_prefabContainerIdx];
                m_gameFieldsMaterialsPackContainer = m_resourcesPackContainers[m_materialsContainerIdx];
                m_gameFieldsSoundsPackContainer = m_resourcesPackContainers[m_soundsContainerIdx];
            }
        }

        public Ball GetballInstance(int configId)
        {
            // Passes this center along with the config id, so the ball factory gets both.
            return m_ballFactory.GetBallInstance(configId, this);
        }


        public ResourcePackContainer GameFieldsPrefabsPackContainer
        {
            get { return m_gameFieldsPrefabsPackContainer; }
        }

        public ResourcePackContainer GameFieldsMaterialsPackContainer
        {
            get { return m_gameFieldsMaterialsPackContainer; }
        }

        public ResourcePackContainer GameFieldsSoundsPackContainer
        {
            get { return m_gameFieldsSoundsPackContainer; }
        }
    }
}
