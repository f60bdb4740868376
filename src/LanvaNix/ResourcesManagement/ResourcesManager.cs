/*
 * A singleton that starts the UI, character and game-field factory centers, passing itself as
 * their coroutine starter. It then forwards character creation, ball creation and per-scene UI
 * sprite preloading to those centers. Init skips any center that is not assigned. The forwarding
 * methods do no null checks, so each one needs its center assigned and started first.
 */
using UnityEngine;
using LanvaNix.ResourcesManagement.Characters;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;
using LanvaNix.ResourcesManagement.GameFields;

namespace LanvaNix.ResourcesManagement
{
    public class ResourcesManager : Singleton<ResourcesManager>
    {
        [Header("UI")]
        [SerializeField]
        private SportsUIFactoryCenter m_uiFactoryCenter;
        [SerializeField]
        [Header("Game")]
        private CharactersFactoryCenter m_charactersFactoryCenter;
        [SerializeField]
        private GameFieldFactoryCenter m_gameFieldFactoryCenter;

        /// <summary>
        /// Not serialized, so the flag starts false on every run and Init does its work once per
        /// run.
        /// </summary>
        [System.NonSerialized]
        private bool m_wasInit;

        public void Init()
        {
            if(m_wasInit)
            {
                return;
            }

            if (m_uiFactoryCenter != null)
            {
                // The manager itself is passed as the MonoBehaviour that the center uses to start
                // coroutines.
                m_uiFactoryCenter.Init(this);
            }
            if (m_charactersFactoryCenter != null)
            {
                m_charactersFactoryCenter.Init(this);
            }
            if (m_gameFieldFactoryCenter != null)
            {
                m_gameFieldFactoryCenter.Init(this);
            }

            // Set only after every assigned center has been started. If one Init throws, the flag
            // stays false and the next call tries all centers again.
            m_wasInit = true;
        }

        public void PreloadGameResources(int gameSceneId)
        {
            // Calls both the blocking and the async preload with the same scene id. The container
            // decides which resources each call loads.
            m_uiFactoryCenter.UiSpritesPackContainer.TryPreloadResources(gameSceneId);
            m_uiFactoryCenter.UiSpritesPackContainer.TryPreloadResourcesAsync(gameSceneId);
        }

        public LanvaNix.Gameplay.Characters.Character CreateCharacter(int configId, bool isSubstitute = false)
        {
            return m_charactersFactoryCenter.GetCharacterInstance(configId, isSubstitute);
        }

        public LanvaNix.Gameplay.GameFields.Ball CreateBall(int configId = 0)
        {
            return m_gameFieldFactoryCenter.GetballInstance(configId);
        }

        public CharactersFactoryCenter CharactersFactoryCenter
        {
            get { return m_charactersFactoryCenter; }
        }

        public GameFieldFactoryCenter GameFieldFactoryCenter
        {
            get { return m_gameFieldFactoryCenter; }
        }

        public SportsUIFactoryCenter UiFactoryCenter
        {
            get { return m_uiFactoryCenter; }
        }

    }
}
