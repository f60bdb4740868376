/*
 * Runs the pre-match intro sequence. StartGameIntro records the start time and starts the movie
 * and its sound, each after an optional short delay through a coroutine. It also hides the field's
 * reflective surface and ground, tints the projector lights with the local team's material and
 * colour, and starts the flag bearer. UpdateGameIntro, called repeatedly, fires the players',
 * cheerleaders' and flag-hit animations once each when their delay since the start has passed.
 * EndGameIntro reverses the visual changes and stops the movie, sound and animations. Init must
 * run first, because the other calls use the game manager it stores.
 */
using HockeyJam.Gameplay.Characters;
using HockeyJam.Gameplay.GameManagement.GameSpecialEvents;
using System;
using System.Collections;
using LanvaNix;
using LanvaNix.Configuration;
using LanvaNix.Gameplay;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.GameFields;
using LanvaNix.Gameplay.GameManagement.GameIntroduction;
using LanvaNix.GameConfiguration;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.GameFields;
using LanvaNix.ResourcesManagement.Teams;
using UnityCustom.Configuration;
using UnityCustom.MovieTextures;
using UnityEngine;

namespace HockeyJam.Gameplay.GameManagement.GameIntroduction
{
    public class HJGameIntroductionManager : IGameIntroductionManager
    {
        /// <summary>
        /// Every animator listed here is disabled when the intro ends, and nothing in this class
        /// enables them again.
        /// </summary>
        [SerializeField]
        private Animator[] m_animators;
        
        /// <summary>
        /// For these delays, a value of 0 or less runs the step immediately instead of through a
        /// coroutine.
        /// </summary>
        [SerializeField]
        private float m_movieStartDelay = 0.02f;
        [SerializeField, Header("Movie")]
        private MovieTexturePlayer m_movieTexturePlayer;
        [SerializeField]
        private MeshRenderer m_movieRenderer;
        [SerializeField]
        private AudioSource m_movieSound;
        [SerializeField]
        private float m_movieSoundStartDelay = 0.02f;
        /// <summary>
        /// UpdateGameIntro measures these delays from m_introStartTime instead of chaining them.
        /// With the defaults, the flag hit fires 6 s after the start, and the players and
        /// cheerleaders fire at 16 s.
        /// </summary>
        [SerializeField, Header("Characters")]
        private float m_charactersAnimDelay = 16f;
        [SerializeField, Header("Flag bearer")]
        private float m_flagBearerDelay = 0f;
        [SerializeField]
        private Character m_flagBearer;
        [SerializeField]
        private MeshRenderer m_lightModifier;
        [SerializeField]
        private bool m_playCheerleadersAnim = true;
        [SerializeField]
        private float m_cheerleadersAnimDelay = 16f;
        [SerializeField]
        private float m_flagHitAnimDelay = 6f;
        [SerializeField, Header("Projectors")]
        private MeshRenderer[] m_projectorsRenderers;
        /// <summary>
        /// These render queue values are written to the projector and halo materials, so the halos
        /// at 3020 draw after the projectors at 3010.
        /// </summary>
        [SerializeField]
        private int m_projectorsQueue = 3010;
        [SerializeField]
        private MeshRenderer[] m_projectorsHaloRenderers;
        /// <summary>
        /// This alpha replaces the alpha of the team's primary colour in the halo tint.
        /// </summary>
        [SerializeField]
        private float m_projectorsHaloAlpha = 0.6f;
        [SerializeField]
        private int m_projectorsHaloQueue = 3020;

        /// <summary>
        /// The value stays -1 until the intro starts, and WasIntroPlayed tests it against 0.
        /// </summary>
        [NonSerialized]
        private float m_introStartTime = -1f;
        [NonSerialized]
        private GameManager m_gameManager;
        [NonSerialized]
        private GameActorsManager m_gameActorsManager;
        /// <summary>
        /// These once-only flags make each timed animation fire a single time; nothing in this
        /// class resets them.
        /// </summary>
        [NonSerialized]
        private bool m_hasLaunchedPlayersAnim;
        [NonSerialized]
        private bool m_hasLaunchedCheerleadersAnim;
        [NonSerialized]
        private bool m_hastLaunchedFlagHitAnim;

        
        
        
        
        public override void Init (GameManager gameManager)
        {
            m_gameManager = gameManager;
            m_gameActorsManager = gameManager.GameActorsManager;

            m_movieTexturePlayer.Init ();
        }


        public override void StartGameIntro(GameMatchConfiguration gameMatchConfiguration)
        {
            m_introStartTime = Time.time;
            m_gameManager.GameCamera.OnIntroStarted ();

            if (m_movieStartDelay > 0f)
                StartCoroutine(StartVideoDelayed());
            else
                StartVideo ();


            GameFieldRendering fieldRendering = m_gameActorsManager.GameField.Rendering;
            fieldRendering.EnableReflectiveSurface (false);
            fieldRendering.DisplayGroundRenderers (false);

            // Team match id 0 is used as the local team, so the projectors and the flag bearer
            // take their config from it.
            TeamConfig localTeamConfig = gameMatchConfiguration.GetSelectedTeamConfigFromTeamMatchId (0).TeamConfig;

            InitProjectorRenderers (localTeamConfig);
            if (m_flagBearerDelay > 0f)
                StartCoroutine (PlayFlagBearerAnimDelayed (localTeamConfig));
            else
                PlayFalgBearerAnim (localTeamConfig);

            // The light modifier renderer is on only during the intro, and EndGameIntro turns it
            // off.
            m_lightModifier.enabled = true;
        }

        private IEnumerator StartVideoDelayed()
        {
            yield return new WaitForSeconds (m_movieStartDelay);
            StartVideo ();
        }

        private void StartVideo()
        {
            m_movieRenderer.enabled = true;
            m_movieTexturePlayer.Play ();

            // The sound delay counts from when the video starts. With the defaults, the sound
            // therefore begins m_movieStartDelay + m_movieSoundStartDelay = 0.04 s after the intro
            // starts.
            if (m_movieSoundStartDelay > 0f)
                StartCoroutine (PlayMovieSoundDelayed ());
            else
                PlayMovieSound ();
        }

        private IEnumerator PlayMovieSoundDelayed()
        {
            yield return new WaitForSeconds (m_movieSoundStartDelay);
            PlayMovieSound ();
        }

        private void PlayMovieSound()
        {
            m_movieSound.Play ();
        }

        private IEnumerator PlayFlagBearerAnimDelayed(TeamConfig localTeamConfig)
        {
            yield return new WaitForSeconds (m_flagBearerDelay);
            PlayFalgBearerAnim (localTeamConfig);
        }

        /// <summary>
        /// The flag bearer's config is set before its animations are initialised.
        /// </summary>
        private void PlayFalgBearerAnim(TeamConfig localTeamConfig)
        {
            m_flagBearer.ChangeFlagBearerConfig (localTeamConfig);
            m_flagBearer.InitAnimations ();
        }

        private void InitProjectorRenderers(TeamConfig localTeamConfig)
        {
            if (m_projectorsRenderers.Length > 0)
            {
                // Every projector receives the same shared material from the resources manager.
                // The render queue set below through element 0 therefore applies to all of them
                // and to any other user of that material.
                Material projectorMaterial = Singleton<ResourcesManager>.Instance.GameFieldFactoryCenter.GameFieldsMaterialsPackContainer.GetResource<Material> (localTeamConfig.ProjectorsMaterialId);
                for (int i = m_projectorsRenderers.Length - 1; i > -1; i--)
                    m_projectorsRenderers[i].sharedMaterial = projectorMaterial;
                m_projectorsRenderers[0].sharedMaterial.renderQueue = m_projectorsQueue;
            }

            if (m_projectorsHaloRenderers.Length > 0)
            {
                // The halo material is instantiated first, so the colour and queue changes leave
                // the source material alone. All halos share this one copy, so changing it through
                // element 0 affects every halo.
                Material projectorMaterial = Instantiate(m_projectorsHaloRenderers[0].sharedMaterial);
                for (int i = m_projectorsHaloRenderers.Length - 1; i > -1; i--)
                    m_projectorsHaloRenderers[i].sharedMaterial = projectorMaterial;
                m_projectorsHaloRenderers[0].sharedMaterial.renderQueue = m_projectorsHaloQueue;

                // For example, a primary colour with alpha 1 keeps its RGB values and gets alpha
                // 0.6.
                Color projectorColor = localTeamConfig.GetTeamColor (TeamColor.TEAM_PRIMARY_COLOR);
                projectorColor.a = m_projectorsHaloAlpha;
                m_projectorsHaloRenderers[0].sharedMaterial.color = projectorColor;
            }

            DisplayProjectorRenderers (true);
        }

        private void DisplayProjectorRenderers(bool display)
        {
            for (int i = m_projectorsRenderers.Length - 1; i > -1; i--)
                m_projectorsRenderers[i].enabled = display;

            for (int i = m_projectorsHaloRenderers.Length - 1; i > -1; i--)
                m_projectorsHaloRenderers[i].enabled = display;
        }
        

        /// <summary>
        /// Each check compares the time elapsed since StartGameIntro with its own delay. At 7 s
        /// with the defaults, only the flag hit has fired.
        /// </summary>
        public override void UpdateGameIntro ()
        {
            if(!m_hasLaunchedPlayersAnim && Time.time - m_introStartTime >= m_charactersAnimDelay)
            {
                PlayCharactersIntroAnim ();
                m_hasLaunchedPlayersAnim = true;
            }

            // The cheerleaders play through the special events manager instead of through their
            // animations directly.
            if(m_playCheerleadersAnim && !m_hasLaunchedCheerleadersAnim && Time.time - m_introStartTime >= m_cheerleadersAnimDelay)
            {
                (GameManager.Instance.GameSpecialEventsManager as HJGameSpecialEventsManager).PlayCheerleadersIntroAnim ();
                m_hasLaunchedCheerleadersAnim = true;
            }

            if(!m_hastLaunchedFlagHitAnim && Time.time - m_introStartTime >= m_flagHitAnimDelay)
            {
                (m_flagBearer.CharacterAnimations as HJCharacterAnimations).PlayFlagHitAnim ();
                m_hastLaunchedFlagHitAnim = true;
            }
        }

        /// <summary>
        /// This also deactivates the flag bearer's GameObject, which nothing in this class
        /// reactivates.
        /// </summary>
        public override void EndGameIntro ()
        {
            m_movieTexturePlayer.Stop (true);
            m_movieRenderer.enabled = false;
            m_movieSound.Stop ();
            m_gameManager.GameCamera.OnIntroFinished ();
            m_flagBearer.gameObject.SetActive (false);
            DisplayProjectorRenderers (false);
            StopCharactersIntroAnim ();

            GameFieldRendering fieldRendering = m_gameActorsManager.GameField.Rendering;
            fieldRendering.EnableReflectiveSurface (true);
            fieldRendering.DisplayGroundRenderers (true);

            m_lightModifier.enabled = false;
            for (int i = m_animators.Length - 1; i > -1; i--)
                m_animators[i].enabled = false;

            // Cheerleaders are stopped only if they started, so an intro that ends before the
            // cheerleader delay leaves them untouched.
            if (m_playCheerleadersAnim && m_hasLaunchedCheerleadersAnim)
                (GameManager.Instance.GameSpecialEventsManager as HJGameSpecialEventsManager).StopCheerleadersAnim ();
        }

        

        /// <summary>
        /// Intro animation ids encode team and slot as teamMatchId * 10 plus 3, 2 or 1 for team
        /// mates 0 to 2, and plus 4, 5 or 6 for substitutes 0 to 2. For example, team 1 substitute
        /// 1 gets 15. Characters past index 2 get no intro animation.
        /// </summary>
        private void PlayCharactersIntroAnim()
        {
            TeamData[] teamsData = m_gameActorsManager.TeamsData;
            for(int i = teamsData.Length - 1; i >-1; i--)
            {
                int teamMatchId = teamsData[i].TeamMatchId;
               
                Character[] teamMates = teamsData[i].TeamMates;
                for(int j = teamMates.Length - 1; j > -1; j--)
                {
                    HJCharacterAnimations characterAnimations = teamMates[j].CharacterAnimations as HJCharacterAnimations;
                    switch(j)
                    {
                        case 0:
                            characterAnimations.PlayIntroAnim (teamMatchId * 10 + 3);
                            break;
                        case 1:
                            characterAnimations.PlayIntroAnim (teamMatchId * 10 + 2);
                            break;
                        case 2:
                            characterAnimations.PlayIntroAnim (teamMatchId * 10 + 1);
                            break;
                    }
                }

                Character[] substitutes = teamsData[i].Substitutes;
                for (int j = substitutes.Length - 1; j > -1; j--)
                {
                    HJCharacterAnimations characterAnimations = substitutes[j].CharacterAnimations as HJCharacterAnimations;
                    switch (j)
                    {
                        case 0:
                            characterAnimations.PlayIntroAnim (teamMatchId * 10 + 4);
                            break;
                        case 1:
                            characterAnimations.PlayIntroAnim (teamMatchId * 10 + 5);
                            break;
                        case 2:
                            characterAnimations.PlayIntroAnim (teamMatchId * 10 + 6);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the play method, this stops every team mate and substitute whatever their index,
        /// writing -1 as their intro id.
        /// </summary>
        private void StopCharactersIntroAnim()
        {
            TeamData[] teamsData = m_gameActorsManager.TeamsData;
            for (int i = teamsData.Length - 1; i > -1; i--)
            {
                Character[] teamMates = teamsData[i].TeamMates;
                for (int j = teamMates.Length - 1; j > -1; j--)
                {
                    HJCharacterAnimations characterAnimations = teamMates[j].CharacterAnimations as HJCharacterAnimations;
                    characterAnimations.StopIntroAnim ();
                }

                Character[] substitutes = teamsData[i].Substitutes;
                for (int j = substitutes.Length - 1; j > -1; j--)
                {
                    HJCharacterAnimations characterAnimations = substitutes[j].CharacterAnimations as HJCharacterAnimations;
                    characterAnimations.StopIntroAnim ();
                }
            }
        }
        
        
        
        
        
        public float CheerleadersAnimDelay
        { get { return m_cheerleadersAnimDelay; } }
        
        /// <summary>
        /// This is true once StartGameIntro has run, because it sets the start time to Time.time,
        /// which is never negative.
        /// </summary>
        public override bool WasIntroPlayed()
        { return m_introStartTime >= 0f; }
    }
}
