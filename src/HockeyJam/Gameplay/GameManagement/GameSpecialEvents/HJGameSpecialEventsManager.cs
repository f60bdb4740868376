/*
 * Drives the local team's hat-trick celebration and the cheerleader dancers. Init builds the
 * cheerleaders once and hides them. A local-team hat trick then tints and plays the particle
 * effects, starts a delayed cheerleader dance and records the statistic, and OnGoalScoredEnd tears
 * all of it down. The period interlude shows the same dance and hides it again when the interlude
 * ends. m_cheerleaders is created only through Init, so every cheerleader method needs Init to
 * have run first.
 */
using HockeyJam.Gameplay.GameFields;
using LanvaNix.Gameplay;
using LanvaNix.Gameplay.Cameras;
using LanvaNix.Gameplay.Characters;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Characters;
using LanvaNix.ResourcesManagement.Teams;
using System.Collections;
using UnityCustom;
using UnityCustom.CustomUtils;
using UnityEngine;
using UnityEngine.Serialization;

namespace HockeyJam.Gameplay.GameManagement.GameSpecialEvents
{
	/**
	 * Main manager to control game's special events like hat tricks and cheerleaders.
	 */
	public class HJGameSpecialEventsManager : IGameSpecialEventsManager
	{
		#region Attributes

		#region Editor Interface

		[Header( "Hat trick" ), SerializeField]
		private ParticleSystem[] m_hatTrickFx;

		[SerializeField]
		private int m_hatTrickMatOffset = 1;

		[SerializeField]
		private int m_hatTrickFxQueue = 3010;

		[Header( "Cheerleaders" ), SerializeField]
		private int m_cheerleadersCnt = 3;

		[SerializeField]
		private int m_cheerleadersVariations = 3;

		/// <summary>
		/// FormerlySerializedAs lets data serialized under the other name load into this field.
		/// </summary>
		[SerializeField, FormerlySerializedAs( "m_cheerleadersDelay" )]
		private float m_cheerleadersHatTrickDelay = 3f;

		#endregion

		#region Allocations & References

		[System.NonSerialized]
		private Character[] m_cheerleaders;

		/// <summary>
		/// Kept so that OnGoalScoredEnd can cancel the dance when the goal ends before the delay
		/// elapses.
		/// </summary>
		private Coroutine m_hatTrickCheerleadersCoroutine;
		#endregion

		#region Other

		/// <summary>
		/// Lets OnGoalScoredEnd tear down only what a hat trick actually started.
		/// </summary>
		[System.NonSerialized]
		private bool m_isPlayingHatTrick = false;

		#endregion

		#endregion
		#region Public

		public override void Init( GameManager gameManager )
		{
			GameActorsManager gameActorsManager = gameManager.GameActorsManager;

			// The cheerleaders take the config of the team at index 0.
			CreateCheerleaders( gameActorsManager.TeamsData[0].TeamConfig );
		}

		/**
		 * Hatrick is performed by the current team
		 * <param name="scorer">The character that performed a hat trick</param>
		 */
		public override void OnHatTrickPerformed( Character scorer )
		{
			if ( scorer == null )
				return;

			// Only the local team's hat tricks are celebrated; hat tricks by other teams are not
			// recorded in the statistics here either.
			if ( scorer.Team.IsLocalTeam == true )
			{
				PlayHatTrickFx( scorer.Team.TeamConfig );

				m_hatTrickCheerleadersCoroutine = StartCoroutine( PlayCheerleadersHatTrickDelayed() );

				m_isPlayingHatTrick = true;

				(Singleton<UnityCustom.MetaGame.GameStatistics.IStatisticsManager>.Instance as LanvaNix.MetaGame.GameStatistics.StatisticsManager).OnHatTrickPerformed( scorer.Team.IsAiTeam == false, scorer.IsControlledByPlayer );
			}
		}

		/**
		 * The end of the current goal
		 */
		public override void OnGoalScoredEnd()
		{
			if ( m_isPlayingHatTrick == true )
			{
				StopHatTrickFx();
				StopCheerleadersAnim();

				m_isPlayingHatTrick = false;

				if ( m_hatTrickCheerleadersCoroutine != null )
				{
					StopCoroutine( m_hatTrickCheerleadersCoroutine );
					m_hatTrickCheerleadersCoroutine = null;
				}
			}
		}

		/**
		 * Real game-period end begin
		 */
		public override void OnGamePeriodInterludeStart()
		{
			// Plays the hat-trick dance, camera call included, whether or not a hat trick
			// happened.
			PlayCheerleadersHatTrickAnim();
		}

		public override void OnGamePeriodInterludeEnd()
		{
			StopCheerleadersAnim();
		}

		#endregion
		#region Private

		private void PlayHatTrickFx( TeamConfig teamConfig )
		{
			// The material id is the team's jersey props id shifted by m_hatTrickMatOffset. Its
			// render queue is then set to m_hatTrickFxQueue.
			Material jerseyPropsMaterial = Singleton<ResourcesManager>.Instance.CharactersFactoryCenter.CharactersMaterialsPackContainer.GetResource<Material>( teamConfig.TeamJerseyPropsMaterialId + m_hatTrickMatOffset );
			jerseyPropsMaterial.renderQueue = m_hatTrickFxQueue;

			for ( int fxId = m_hatTrickFx.Length - 1; fxId > -1; --fxId )
			{
				ParticleSystem fxParticleSystem = m_hatTrickFx[fxId];

				Renderer fxRenderer = fxParticleSystem.GetComponent<Renderer>();
				// Every hat-trick particle system renders with this same material.
				fxRenderer.sharedMaterial = jerseyPropsMaterial;

				fxParticleSystem.Play();
			}
		}

		private void StopHatTrickFx()
		{
			for ( int fxId = m_hatTrickFx.Length - 1; fxId > -1; --fxId )
			{
				ParticleSystem fxParticleSystem = m_hatTrickFx[fxId];
				fxParticleSystem.Stop();
				// Clear removes particles already emitted, so none linger after Stop.
				fxParticleSystem.Clear();
			}
		}

		private void CreateCheerleaders( TeamConfig localTeamConfig )
		{
			// Built only once; on later calls the existing cheerleaders are just hidden, and the
			// config passed in goes unused.
			if ( m_cheerleaders == null )
			{
				CharactersFactoryCenter charactersFactoryCenter = Singleton<ResourcesManager>.Instance.CharactersFactoryCenter;

				m_cheerleaders = new Character[m_cheerleadersCnt];

				for ( int cheerleaderIdx = 0; cheerleaderIdx < m_cheerleadersCnt; ++cheerleaderIdx )
				{
					// Variations cycle by index: with 3 cheerleaders and 2 variations, they get 0,
					// 1 and 0.
					m_cheerleaders[cheerleaderIdx] = charactersFactoryCenter.GetCheerleaderInstance( cheerleaderIdx % m_cheerleadersVariations );

					charactersFactoryCenter.ChangeCheerleaderCharacterConfig( m_cheerleaders[cheerleaderIdx], cheerleaderIdx % m_cheerleadersVariations, localTeamConfig );

					m_cheerleaders[cheerleaderIdx].InitAnimations();
				}
			}

			EnableCheerleaders( false );
		}

		private void EnableCheerleaders( bool enable )
		{
			for ( int cheerleaderIdx = 0; cheerleaderIdx < m_cheerleadersCnt; ++cheerleaderIdx )
			{
				m_cheerleaders[cheerleaderIdx].gameObject.SetActive( enable );
			}
		}

		private IEnumerator PlayCheerleadersHatTrickDelayed()
		{
			yield return new WaitForSeconds( m_cheerleadersHatTrickDelay );

			PlayCheerleadersHatTrickAnim();
		}

		private void PlayCheerleadersHatTrickAnim()
		{
			GameCamera gameCamera = Singleton<GameManager>.Instance.GameCamera;

			gameCamera.OnHatTrick();

			EnableCheerleaders( true );
			for ( int cheerleaderIdx = 0; cheerleaderIdx < m_cheerleadersCnt; ++cheerleaderIdx )
			{
				// In the hat-trick dance, each cheerleader's animation index equals its own index.
				m_cheerleaders[cheerleaderIdx].CharacterAnimations.PlayCheerleaderAnim( cheerleaderIdx );
			}
		}

		public void PlayCheerleadersIntroAnim()
		{
			EnableCheerleaders( true );
			for ( int cheerleaderIdx = 0; cheerleaderIdx < m_cheerleadersCnt; ++cheerleaderIdx )
			{
				// Intro animations are offset past the hat-trick ones: with 3 cheerleaders they
				// use 3, 4 and 5.
				m_cheerleaders[cheerleaderIdx].CharacterAnimations.PlayCheerleaderAnim( cheerleaderIdx + m_cheerleadersCnt );
			}
		}

		public void StopCheerleadersAnim()
		{
			for ( int cheerleaderIdx = 0; cheerleaderIdx < m_cheerleadersCnt; ++cheerleaderIdx )
			{
				m_cheerleaders[cheerleaderIdx].CharacterAnimations.StopCheerleaderAnim();
			}
			// The cheerleaders are deactivated only after their animations are stopped.
			EnableCheerleaders( false );
		}

		#endregion
	}
}
