/*
 * Ties one playing field's goals, rendering, physics and sound together for a match, and passes
 * match events on to them. Init must run first. It wires each goal to the score callback and the
 * ball, hands the first two teams' configs to rendering and sound, and passes this field to
 * physics, which forwards it to the breakable-parts manager. After that, the On... methods relay
 * game-flow events, mostly to the sound manager; goals are also told when the game starts and when
 * a period ends. The Change...Rendering methods look up stadium, wall, crowd and flag materials by
 * id in the resources manager's material pack, and skip the crowd materials when the quality
 * settings hide the crowd.
 */
using UnityEngine;
using System;
using UnityCustom;
using UnityCustom.Sounds;
using UnityCustom.Graphics.Fx; 
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Teams;

namespace LanvaNix.Gameplay.GameFields
{
	/// <summary>
	/// Class that manages the rendering, sound and the physics of a gamefield in a match.
	/// </summary>
	public class GameField : MonoBehaviour
	{
        [Header("Renderers")]
		[SerializeField] private GameFieldRendering m_rendering;

        [Header("Physics")]
        [SerializeField] private GameFieldPhysics m_physics;

        [Header("Sound Manager")]
        [SerializeField] private GameFieldSoundManager m_gamefieldSoundManager;

        [Header("Field structure")]
        [SerializeField] private float[] m_offsideLinesDistances;
        [Header("Goals")]
        [SerializeField] private Goal[] m_goals;
        [Header("Substitutes")]
        [SerializeField] private Vector3[] m_substitutesLocations;





#region PROPERTIES

        public Goal[] Goals
		{
			get{ return m_goals; }
		}

        public float[] OffsideLinesDistances
        {
            get { return m_offsideLinesDistances; }
        }

        public Vector3[] SubstitutesLocations
        {
            get
            {
                return m_substitutesLocations;
            }
        }

        public GameFieldRendering Rendering
        {
            get { return m_rendering; }
        }

        public GameFieldSoundManager GamefieldSoundManager
        {
            get { return m_gamefieldSoundManager; }
        }

#endregion
    





#region PUBLIC_METHODS

        public void Init(Action<int> onGoalScored, Ball ball, TeamData[] teams)
        {
            // Every goal shares the one onGoalScored callback and the same ball; the int passed to
            // the callback comes from Goal, not from this loop.
            for (int i = m_goals.Length - 1; i > -1; --i)
            {
                m_goals[i].Init(onGoalScored, ball);
                m_goals[i].OffSideLineLocationX = m_offsideLinesDistances[i];
            }

            // Only teams[0] and teams[1] are read, as home and visitor in that order, so teams
            // needs at least two entries; the same pair goes to the sound manager below.
            m_rendering.Init(teams[0].TeamConfig, teams[1].TeamConfig);

            // Physics receives this field so that the breakable-parts manager it may hold can
            // reach back to it.
            m_physics.Init(this);

            // Sound clips come from the global resources manager here, unlike the
            // Change...Rendering methods, which take the manager as a parameter.
            m_gamefieldSoundManager.Init(teams[0].TeamConfig, teams[1].TeamConfig, Singleton<ResourcesManager>.Instance.GameFieldFactoryCenter.GameFieldsSoundsPackContainer);
        }
    

        public void OnNewGame()
        {
            m_gamefieldSoundManager.OnNewGame();
        }

        public void OnFaceoffPreparationStarted()
        {
            m_gamefieldSoundManager.OnFaceoffPreparationStarted();
        }

        public void OnGameStarted()
        {
            for (int i = m_goals.Length - 1; i > -1; --i)
            {
                m_goals[i].OnGameStart();
            }
        }

        public void OnGoalScored(TeamConfig scoringTeamConfig)
        {
            m_gamefieldSoundManager.OnGoalScored(scoringTeamConfig);
        }

        public void OnPeriodEnd()
        {
            m_gamefieldSoundManager.PlayGamePeriodEndSound();

            for (int i = m_goals.Length - 1; i > -1; --i)
            {
                m_goals[i].OnPeriodEnd();
            }
        }

        public void OnMatchEnd(TeamConfig winningTeam)
        {
            m_gamefieldSoundManager.OnMatchEnd(winningTeam);
        }

        /// <summary>
        /// The two arguments index different things: teamMatchId selects the rendering's boost
        /// particle slot, while teamConfig picks the crowd's team boost sound.
        /// </summary>
        public void PlayTeamBoostFx(TeamConfig teamConfig, int teamMatchId)
        {
            m_rendering.PlayTeamBoostFx(teamMatchId);
            m_gamefieldSoundManager.PlayTeamBoost(teamConfig);
        }

        /// <summary>
        /// Only the particles stop; a boost crowd sound that has already started is not touched
        /// here.
        /// </summary>
        public void StopTeamBoostFx(int teamId)
        {
            m_rendering.StopTeamBoostFx(teamId);
        }







        /// <summary>
        /// One material covers both the stadium meshes and every goal's structure, so the goals
        /// always match the stadium.
        /// </summary>
        public void SetStadiumRenderers(Material stadiumMaterial)
        {
            m_rendering.SetStadiumRenderers(stadiumMaterial);

            for (int i = m_goals.Length - 1; i > -1; --i)
            {
                m_goals[i].SetGoalStructureMaterial(stadiumMaterial);
            }
        }

        

        public void ChangeGameFieldRendering(TeamConfig localTeam, TeamConfig visitorTeam, ResourcesManager resourcesManager)
        {
            ChangeLocalTeamRendering(localTeam, resourcesManager);
            ChangeVisitorTeamRendering(visitorTeam, resourcesManager);
        }

        public void ChangeLocalTeamRendering(TeamConfig localTeam, ResourcesManager resourcesManager)
        {
            ResourcePackContainer gameFieldsMaterialsPackContainer = resourcesManager.GameFieldFactoryCenter.GameFieldsMaterialsPackContainer;

            // Stadium and wall materials are applied before the quality check, so they change even
            // when the crowd is hidden.
            SetStadiumRenderers(gameFieldsMaterialsPackContainer.GetResource<Material>(localTeam.StadiumMaterialId));
            m_rendering.SetStadiumWallsRenderers(gameFieldsMaterialsPackContainer.GetResource<Material>(localTeam.WallMaterialId));

            var qualityManager = Singleton<UnityCustom.Quality.QualityManager>.Instance as LanvaNix.Quality.SportsQualityManager;

            // Returning here leaves the local crowd and flag renderers with their previous
            // materials; GameFieldRendering.Init already hid them under the same quality setting.
            if(qualityManager.MustHideCrowd())
            {
                return;
            }

            m_rendering.SetLocalSupportersRenderers(gameFieldsMaterialsPackContainer.GetResource<Material>(localTeam.CrowdMaterialId));
            m_rendering.SetLocalSupportersFlagsRenderers(gameFieldsMaterialsPackContainer.GetResource<Material>(localTeam.FlagMaterialId));
        }

        public void ChangeVisitorTeamRendering(TeamConfig visitorTeam, ResourcesManager resourcesManager)
        {
            ResourcePackContainer gameFieldsMaterialsPackContainer = resourcesManager.GameFieldFactoryCenter.GameFieldsMaterialsPackContainer;

            var qualityManager = Singleton<UnityCustom.Quality.QualityManager>.Instance as LanvaNix.Quality.SportsQualityManager;

            // The visitor side has no stadium materials to set, so when the crowd is hidden this
            // method changes nothing.
            if(qualityManager.MustHideCrowd())
            {
                return;
            }

            m_rendering.SetVisitorSupportersRenderers(gameFieldsMaterialsPackContainer.GetResource<Material>(visitorTeam.CrowdMaterialId));
            m_rendering.SetVisitorSupportersFlagsRenderers(gameFieldsMaterialsPackContainer.GetResource<Material>(visitorTeam.FlagMaterialId));
        }

#endregion
    }
}
