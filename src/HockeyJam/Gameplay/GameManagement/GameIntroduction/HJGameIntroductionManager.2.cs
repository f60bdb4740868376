/*
 * Runs the pre-match intro. StartGameIntro records the start time and switches the camera. It
 * starts the movie and its sound, each optionally after a coroutine delay, and hides field
 * reflections and the ground. It also dresses the projectors and flag bearer for the local team
 * and enables a light modifier. UpdateGameIntro, polled repeatedly, fires the players',
 * cheerleaders' and flag-hit animations once each as their delays from the start time elapse.
 * EndGameIntro reverses these changes and disables the listed animators. Init must come first,
 * since the other methods use the managers it caches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityCustom.MovieTextures;
using UnityCustom.CustomUtils;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Characters;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.GameConfiguration;
using LanvaNix.Gameplay;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.GameFields;
using LanvaNix.Gameplay.GameManagement.GameIntroduction;
using HockeyJam.Gameplay.Characters;

namespace HockeyJam.Gameplay.GameManagement.GameIntroduction
{
    public class HJGameIntroductionManager : IGameIntroductionManager
    {
        /// <summary>
        /// Disabled at the end of the intro and not re-enabled anywhere in this class.
        /// </summary>
        [SerializeField]
        private Animator[]          m_animators;


        [SerializeField]
        [HeaderAttribute("Movie")]
        private MovieTexturePlayer      m_movieTexturePlayer;
        [SerializeField]
        private float                   m_movieStartDelay           = 0.02f;
        [SerializeField]
        private MeshRenderer            m_movieRenderer;
        [SerializeField]
        private float                   m_movieSoundStartDelay      = 0.02f;
        [SerializeField]
        private AudioSource             m_movieSound;


        [SerializeField]
        [HeaderAttribute("Characters")]
        private float               m_charactersAnimDelay       = 16.0f;
        [SerializeField]
        private bool                m_playCheerleadersAnim      = true;
        [SerializeField]
        private float               m_cheerleadersAnimDelay     = 16.0f;
        [SerializeField]
        private float               m_flagHitAnimDelay          = 6.0f;


        [SerializeField]
        [HeaderAttribute("Flag bearer")]
        private float               m_flagBearerDelay;
        [SerializeField]
        private Character           m_flagBearer;
        [SerializeField]
        private MeshRenderer        m_lightModifier;


        [SerializeField]
        [HeaderAttribute("Projectors")]
        private MeshRenderer[]      m_projectorsRenderers;
        /// <summary>
        /// Render queues for the projector and halo materials. Both lie in the transparent range,
        /// and the halos' higher value draws them after the projectors.
        /// </summary>
        [SerializeField]
        private int                 m_projectorsQueue           = 3010;
        [SerializeField]
        private MeshRenderer[]      m_projectorsHaloRenderers;
        [SerializeField]
        private float               m_projectorsHaloAlpha       = 0.6f;
        [SerializeField]
        private int                 m_projectorsHaloQueue       = 3020;


        /// <summary>
        /// A value of -1 means not started; WasIntroPlayed tests for a non-negative value.
        /// </summary>
        [NonSerialized]
        private float                       m_introStartTime    = -1.0f;
        [NonSerialized]
        private GameManager                 m_gameManager;
        [NonSerialized]
        private GameActorsManager           m_gameActorsManager;
        /// <summary>
        /// One-shot flags so each delayed animation fires once. Nothing in this class clears them.
        /// </summary>
        [NonSerialized]
        private bool                        m_hasLaunchedPlayersAnim;
        [NonSerialized]
        private bool                        m_hasLaunchedCheerleadersAnim;
        [NonSerialized]
        private bool                        m_hastLaunchedFlagHitAnim;


        public float        CheerleadersAnimDelay
        {
            get
            {
                return(m_cheerleadersAnimDelay);
            }
        }


        /// <summary>
        /// Caches the managers used by the other methods and initialises the movie player before
        /// any Play call.
        /// </summary>
        public override void Init(GameManager gameManager)
        {
            m_gameManager       = gameManager;
            m_gameActorsManager = gameManager.GameActorsManager;

            m_movieTexturePlayer.Init();
        }


        public override void        StartGameIntro(GameMatchConfiguration gameMatchConfiguration)
        {
            // This time anchors every delay in UpdateGameIntro and makes WasIntroPlayed return
            // true.
            m_introStartTime    = Time.time;


            //Set camera
            m_gameManager.GameCamera.OnIntroStarted();


            //Start video
            if(m_movieStartDelay > 0.0f)
            {
                // A delay of 0 or less starts the video within this call; otherwise a coroutine
                // waits first. The flag bearer below follows the same pattern.
                StartCoroutine(StartVideoDelayed());
            }
            else
            {
                StartVideo();
            }


            //Field settings
            GameFieldRendering      fieldRendering  = m_gameActorsManager.GameField.Rendering;
            // Turned back on in EndGameIntro.
            fieldRendering.EnableReflectiveSurface(false);
            fieldRendering.DisplayGroundRenderers(false);


            //Flag bearer and projector settings
            TeamConfig  localTeamConfig   = gameMatchConfiguration.GetSelectedTeamConfigFromTeamMatchId(0).TeamConfig;


            // Team match id 0 is taken as the local team. Its config drives the projector
            // material, the halo colour and the flag bearer.
            InitProjectorRenderers(localTeamConfig);


            if(m_flagBearerDelay > 0.0f)
            {
                StartCoroutine(PlayFlagBearerAnimDelayed(localTeamConfig));
            }
            else
            {
                PlayFalgBearerAnim(localTeamConfig);
            }


            m_lightModifier.enabled = true;
        }


        private IEnumerator     StartVideoDelayed()
        {
            yield return new WaitForSeconds(m_movieStartDelay);

            StartVideo();
        }


        private void StartVideo()
        {
            //Movie and sound
            m_movieRenderer.enabled      = true;
            m_movieTexturePlayer.Play();

            // The sound delay is counted from when the video starts, so it stacks on top of
            // m_movieStartDelay.
            if(m_movieSoundStartDelay > 0)
            {
                StartCoroutine(PlayMovieSoundDelayed());
            }
            else
            {
                PlayMovieSound();
            }
        }


        private IEnumerator     PlayMovieSoundDelayed()
        {
            yield return new WaitForSeconds(m_movieSoundStartDelay);

            PlayMovieSound();
        }


        private void    PlayMovieSound()
        {
            m_movieSound.Play();
        }


        private IEnumerator     PlayFlagBearerAnimDelayed(TeamConfig localTeamConfig)
        {
            yield return new WaitForSeconds(m_flagBearerDelay);

            PlayFalgBearerAnim(localTeamConfig);
        }


        /// <summary>
        /// Applies the team config to the bearer first, then initialises its animations.
        /// </summary>
        private void    PlayFalgBearerAnim(TeamConfig localTeamConfig)
        {
            m_flagBearer.ChangeFlagBearerConfig(localTeamConfig);
            m_flagBearer.InitAnimations();
        }


        private void InitProjectorRenderers(TeamConfig localTeamConfig)
        {
            if(m_projectorsRenderers.Length > 0)
            {
                // Every projector renderer gets the same material, loaded by the team's projector
                // material id. Setting renderQueue through element 0 therefore affects all of
                // them.
                Material   projectorsMaterial = ResourcesManager.Instance.GameFieldFactoryCenter.GameFieldsMaterialsPackContainer.GetResource<Material>(localTeamConfig.ProjectorsMaterialId);
                for(int i = m_projectorsRenderers.Length - 1; i > -1; i--)
                {
                    m_projectorsRenderers[i].sharedMaterial = projectorsMaterial;
                }

                m_projectorsRenderers[0].sharedMaterial.renderQueue   = m_projectorsQueue;
            }

            if(m_projectorsHaloRenderers.Length > 0)
            {
                // The halo material is instantiated from the first renderer's material and shared
                // by all halo renderers, so the queue and colour changes below leave the original
                // material unchanged.
                Material    haloMaterial    = Instantiate(m_projectorsHaloRenderers[0].sharedMaterial);
                for(int i = m_projectorsHaloRenderers.Length - 1; i > -1; i--)
                {
                    m_projectorsHaloRenderers[i].sharedMaterial = haloMaterial;
                }

                m_projectorsHaloRenderers[0].sharedMaterial.renderQueue   = m_projectorsHaloQueue;

                // The halo uses the team's first colour with its alpha replaced, 0.6 by default.
                Color   haloColor   = localTeamConfig.GetTeamColor(0);
                haloColor.a         = m_projectorsHaloAlpha;
                m_projectorsHaloRenderers[0].sharedMaterial.color   = haloColor;
            }

            // Either array may be empty; its setup block is then skipped and the display loop does
            // nothing for it.
            DisplayProjectorRenderers(true);
        }


        private void DisplayProjectorRenderers(bool display)
        {
            for(int i = m_projectorsRenderers.Length - 1; i > -1; i--)
            {
                m_projectorsRenderers[i].enabled  = display;
            }

            for(int i = m_projectorsHaloRenderers.Length - 1; i > -1; i--)
            {
                m_projectorsHaloRenderers[i].enabled   = display;
            }
        }


        public override void        UpdateGameIntro()
        {
            // Each block fires at most once because of its flag. With the default delays, the flag
            // hit starts 6 s in, and the players and cheerleaders start at 16 s.
            if(!m_hasLaunchedPlayersAnim && Time.time - m_introStartTime >= m_charactersAnimDelay)
            {
                PlayCharactersIntroAnim();
                m_hasLaunchedPlayersAnim    = true;
            }


            // Cheerleaders are driven through the game manager singleton's special-events manager,
            // which must be an HJGameSpecialEventsManager.
            if(m_playCheerleadersAnim && !m_hasLaunchedCheerleadersAnim && Time.time - m_introStartTime >= m_cheerleadersAnimDelay)
            {
                (Singleton<GameManager>.Instance.GameSpecialEventsManager as HockeyJam.Gameplay.GameManagement.GameSpecialEvents.HJGameSpecialEventsManager).PlayCheerleadersIntroAnim();
                m_hasLaunchedCheerleadersAnim   = true;
            }


            if(!m_hastLaunchedFlagHitAnim && Time.time - m_introStartTime >= m_flagHitAnimDelay)
            {
                (m_flagBearer.CharacterAnimations as HJCharacterAnimations).PlayFlagHitAnim();
                m_hastLaunchedFlagHitAnim   = true;
            }
        }


        /// <summary>
        /// Undoes StartGameIntro: the movie, sound, camera, projectors, field rendering and light.
        /// The flag bearer is deactivated rather than reset. Cheerleaders are stopped only if their
        /// animation was launched, so an intro ended before their delay leaves them untouched.
        /// </summary>
        public override void        EndGameIntro()
        {
            m_movieTexturePlayer.Stop(true);
            m_movieRenderer.enabled  = false;
            m_movieSound.Stop();


            m_gameManager.GameCamera.OnIntroFinished();


            m_flagBearer.gameObject.SetActive(false);



            DisplayProjectorRenderers(false);



            // Writes -1 to the intro int of every character, including those whose intro never
            // started.
            StopCharactersIntroAnim();

            GameFieldRendering      fieldRendering  = m_gameActorsManager.GameField.Rendering;
            fieldRendering.EnableReflectiveSurface(true);
            fieldRendering.DisplayGroundRenderers(true);



            m_lightModifier.enabled = false;


            for(int i = m_animators.Length - 1; i > -1; i--)
            {
                m_animators[i].enabled   = false;
            }


            //Cheerleaders
            if(m_playCheerleadersAnim && m_hasLaunchedCheerleadersAnim)
            {
                (Singleton<GameManager>.Instance.GameSpecialEventsManager as HockeyJam.Gameplay.GameManagement.GameSpecialEvents.HJGameSpecialEventsManager).StopCheerleadersAnim();
            }
        }


        /// <summary>
        /// The intro animation id is the team match id times 10 plus a slot code. Team mates 0, 1
        /// and 2 get 3, 2 and 1; substitutes 0, 1 and 2 get 4, 5 and 6. For example, team 1's first
        /// substitute plays 14. Characters beyond index 2 get no intro animation.
        /// </summary>
        private void PlayCharactersIntroAnim()
        {
            TeamData[]  teamsData   = m_gameActorsManager.TeamsData;
            for(int i = teamsData.Length - 1; i > -1; i--)
            {
                int         teamMatchId         = teamsData[i].TeamMatchId;

                Character[]     teamMates   = teamsData[i].TeamMates;
                for(int j = teamMates.Length - 1; j > -1; j--)
                {
                    HJCharacterAnimations   anim    = teamMates[j].CharacterAnimations as HJCharacterAnimations;

                    switch(j)
                    {
                        case 0:
                            anim.PlayIntroAnim(3 + (teamMatchId * 10));
                            break;

                        case 1:
                            anim.PlayIntroAnim(2 + (teamMatchId * 10));
                            break;

                        case 2:
                            anim.PlayIntroAnim(1 + (teamMatchId * 10));
                            break;
                    }
                }

                Character[]    substitutes   = teamsData[i].Substitutes;
                for(int j = substitutes.Length - 1; j > -1; j--)
                {
                    HJCharacterAnimations   anim    = substitutes[j].CharacterAnimations as HJCharacterAnimations;

                    switch(j)
                    {
                        case 0:
                            anim.PlayIntroAnim(4 + (teamMatchId * 10));
                            break;

                        case 1:
                            anim.PlayIntroAnim(5 + (teamMatchId * 10));
                            break;

                        case 2:
                            anim.PlayIntroAnim(6 + (teamMatchId * 10));
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// Covers every team mate and substitute in every team, whatever its index.
        /// </summary>
        private void StopCharactersIntroAnim()
        {
            TeamData[]  teamsData   = m_gameActorsManager.TeamsData;
            for(int i = teamsData.Length - 1; i > -1; i--)
            {
                Character[]     teamMates   = teamsData[i].TeamMates;
                for(int j = teamMates.Length - 1; j > -1; j--)
                {
                    HJCharacterAnimations   anim    = teamMates[j].CharacterAnimations as HJCharacterAnimations;
                    anim.StopIntroAnim();
                }

                Character[]    substitutes   = teamsData[i].Substitutes;
                for(int j = substitutes.Length - 1; j > -1; j--)
                {
                    HJCharacterAnimations   anim    = substitutes[j].CharacterAnimations as HJCharacterAnimations;
                    anim.StopIntroAnim();
                }

            }
        }


        /// <summary>
        /// True once StartGameIntro has run, whether or not EndGameIntro has followed.
        /// </summary>
        public override bool        WasIntroPlayed()
        {
            return(m_introStartTime >= 0.0f);
        }
    }
}
