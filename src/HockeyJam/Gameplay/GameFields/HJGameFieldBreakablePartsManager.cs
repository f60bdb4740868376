/*
 * Accumulates impact damage from collisions with the field's breakable parts and breaks the part
 * nearest the contact point once enough damage has built up. OnPartCollision turns each hit into a
 * damage share and adds it to m_damagesSinceLastBrokenPart. Past the threshold, it asks
 * GetClosestPart for a target and hands that part to BreakPart. BreakPart runs the base break,
 * places and plays a particle effect, plays a sound through the field's sound manager, and credits
 * the ball's last shooter in the statistics. Init must run first, since it resolves the break cap
 * and resets the broken-part count.
 */
using LanvaNix.Gameplay;
using LanvaNix.Gameplay.Cameras;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.GameFields;
using LanvaNix.ResourcesManagement.Characters;
using LanvaNix.ResourcesManagement.Teams;
using UnityCustom;
using UnityCustom.Core;
using UnityCustom.CustomUtils;
using UnityCustom.Graphics.Fx;
using UnityEngine;

namespace HockeyJam.Gameplay.GameFields
{
	/**
	 * Manages the state of the game field breakable parts.
	 */
	public class HJGameFieldBreakablePartsManager : GameFieldBreakablePartsManager
	{
		#region Attributes

		#region Editor Interface

		[Header( "Damages" ), SerializeField]
		private int m_maxBrokenParts = -1;

		[SerializeField]
		private float m_minSpeedToDamage = 10.0f;

		[SerializeField]
		private float m_maxDamageSpeed = 30.0f;

		[SerializeField]
		private float m_damageCoef = 1.0f;

		[SerializeField ]
		private float m_damagesBetweenBrokenParts;

		[Header( "Hockey", order = 0 ), Header( "FX", order = 1 ), SerializeField]
		private ParticleSystemsContainer[] m_breakingFx;

		[SerializeField]
		private int[] m_soundsFxIds;

		#endregion

		#region Other

		[System.NonSerialized]
		private int m_brokenParts;

		[System.NonSerialized]
		private float m_damagesSinceLastBrokenPart;

		#endregion

		#endregion
		#region Public

		public override void Init( GameField gameField )
		{
			base.Init( gameField );

			if ( m_maxBrokenParts < 0 )
			{
				m_maxBrokenParts = m_breakableParts.Length;
			}

			m_brokenParts = 0;
		}

		#endregion
		#region Private

		protected override void OnPartCollision( Collision collision )
		{
			// Once the cap is reached, every later hit is ignored, and no damage accumulates
			// either.
			if ( m_brokenParts >= m_maxBrokenParts )
				return;

			// Impact speed along the contact normal; taking the absolute value makes the normal's
			// direction irrelevant.
			float damage = Mathf.Abs( Vector3.Dot( collision.contacts[0].normal, collision.relativeVelocity ) );

			if ( damage >= m_minSpeedToDamage )
			{
				// The speed above the minimum is scaled so that m_maxDamageSpeed gives
				// m_damageCoef. With min 10, max 30 and coef 1, a hit at 20 adds 0.5. The result
				// is not clamped, so a hit at 40 adds 1.5.
				float g = ( damage - m_minSpeedToDamage ) * m_damageCoef / ( m_maxDamageSpeed - m_minSpeedToDamage );

				m_damagesSinceLastBrokenPart += g;

				// With the threshold left at 0, any hit at or above the minimum speed qualifies.
				if ( m_damagesSinceLastBrokenPart >= m_damagesBetweenBrokenParts )
				{
					GameFieldBreakablePart goodPartition = GetClosestPart( collision.contacts[0].point );

					// If the nearest part is already broken, the accumulated damage is kept, so
					// the next qualifying hit tries again.
					if ( goodPartition != null && goodPartition.IsBroken == false )
					{
						BreakPart( goodPartition );

						m_damagesSinceLastBrokenPart = 0.0f;
						++m_brokenParts;
					}
				}
			}
		}

		private GameFieldBreakablePart GetClosestPart( Vector3 collisionPos )
		{
			float minDist = float.MaxValue;
			GameFieldBreakablePart closestPart = null;

			// Scans all parts, broken ones included. On equal distances the strict comparison
			// keeps the higher index. Returns null only when there are no parts.
			for ( int partIdx = m_breakableParts.Length - 1; partIdx > -1; --partIdx )
			{
				float dist = ( collisionPos - m_breakableParts[partIdx].CenterPosition ).sqrMagnitude;

				if ( dist < minDist )
				{
					minDist = dist;
					closestPart = m_breakableParts[partIdx];
				}
			}

			return closestPart;
		}

		protected override void BreakPart( GameFieldBreakablePart part )
		{
			base.BreakPart( part );

			// Play pFx
			ParticleSystemsContainer breakingFx = GetBreakingFx( part.BreakingFxId );
			if ( breakingFx != null )
			{
				Vector3 breakingFxPosition = part.BreakingFxPosition;

				breakingFx.transform.position = breakingFxPosition;
				// Orients the effect toward the world origin.
				breakingFx.transform.LookAt( Vector3Utils.VECTOR3_ZERO, Vector3.up );

				breakingFx.Play();
			}

			// Play SFx
			PlaySoundFx( part.BreakingSoundFxId );

			Ball ball = Singleton<GameManager>.Instance.GameActorsManager.Ball;
			Character lastShooter = ball.LastShooter;
			// The break is credited to whoever last shot the ball; when there is no last shooter,
			// no statistic is recorded.
			if ( lastShooter != null )
			{
				(Singleton<UnityCustom.MetaGame.GameStatistics.IStatisticsManager>.Instance as LanvaNix.MetaGame.GameStatistics.StatisticsManager).OnGamefieldPartBroken( lastShooter.Team.IsAiTeam == false, lastShooter.IsControlledByPlayer );
			}
		}

		private ParticleSystemsContainer GetBreakingFx( int fxId )
		{
			// An id past the end of m_breakingFx yields null, and BreakPart then skips the visual
			// effect.
			if ( m_breakingFx.Length > fxId )
			{
				return m_breakingFx[fxId];
			}
			return null;
		}

		private void PlaySoundFx( int soundFxId )
		{
			m_gameField.GamefieldSoundManager.PlayBreakingSound( soundFxId );
		}

		#endregion
	}
}
