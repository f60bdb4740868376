/*
 * Singleton entry point that holds the UI, character and game field factory centers assigned in
 * the inspector. It initialises them once and forwards preload and creation requests to them. Init
 * must be called before CreateBall, because the game field center only resolves its ball factory
 * inside its own Init.
 */
using System;
using LanvaNix.ResourcesManagement.Characters;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;
using UnityEngine;
using LanvaNix.ResourcesManagement.GameFields;

namespace LanvaNix.ResourcesManagement
{
    public class ResourcesManager :
        Singleton<ResourcesManager>
    {
        #region Serialized fields

        [Header("UI")]
        [SerializeField]
        private SportsUIFactoryCenter           m_uiFactoryCenter;

        [SerializeField]
        [Header("Game")]
        private CharactersFactoryCenter         m_charactersFactoryCenter;

        [SerializeField]
        private GameFieldFactoryCenter          m_gameFieldFactoryCenter;

        #endregion

        #region Non-serialized fields

        [NonSerialized]
        private bool        m_wasInit;

        #endregion

        #region Public properties
        
        public CharactersFactoryCenter CharactersFactoryCenter
        {
            get
            {
                return m_charactersFactoryCenter;
            }
        }

        public GameFieldFactoryCenter GameFieldFactoryCenter
        {
            get
            {
                return m_gameFieldFactoryCenter;
            }
        }

        public SportsUIFactoryCenter UiFactoryCenter
        {
            get
            {
                return m_uiFactoryCenter;
            }
        }
       
        #endregion

        #region Public methods

        public void Init()
        {
            if(m_wasInit)
            {
                return;
            }

            // Each center is optional; an unassigned one is skipped, and the manager passes itself
            // as the MonoBehaviour that each center's Init takes.
            if(m_uiFactoryCenter != null)
            {
                m_uiFactoryCenter.Init(this);
            }

            if(m_charactersFactoryCenter != null)
            {
                m_charactersFactoryCenter.Init(this);
            }

            if(m_gameFieldFactoryCenter != null)
            {
                m_gameFieldFactoryCenter.Init(this);
            }


            m_wasInit = true;
        }
        
        public void PreloadGameResources(int gameSceneId)
        {
            // The scene id serves as the preload key for both the synchronous and the asynchronous
            // call, and a UI center must be assigned here.
            m_uiFactoryCenter.UiSpritesPackContainer.TryPreloadResources(gameSceneId);
            m_uiFactoryCenter.UiSpritesPackContainer.TryPreloadResourcesAsync(gameSceneId);
        }

        public Gameplay.Characters.Character CreateCharacter(int configId, bool isSubstitute = false)
        {
            return m_charactersFactoryCenter.GetCharacterInstance(configId, isSubstitute);
        }

        public Gameplay.GameFields.Ball CreateBall(int configId = 0)
        {
            // configId defaults to 0 and reaches BallFactory.GetBallInstance through the game
            // field center.
            return m_gameFieldFactoryCenter.GetballInstance(configId);
        }

        #endregion
    }
}
