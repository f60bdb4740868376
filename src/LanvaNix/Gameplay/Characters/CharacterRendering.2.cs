/*
 * Passes a character's gameplay events on to its visual parts: the player UI marker, several
 * particle effect containers and the transform that holds the mesh renderers. Init stores the
 * owning character, which UpdateRendering and OnSuperShoot read, so it must run before them. Each
 * event method checks its target for null first, so a character without a UI or without a given
 * effect skips it. Mirroring is kept as the sign of the renderers parent's x scale, which
 * SetRenderersParentScale keeps and SetMirrorSettings sets.
 */
namespace LanvaNix.Gameplay.Characters {
	using System;
	using UnityEngine;
	using UnityCustom.CustomUtils;
	using UnityCustom.StructUtils;
	using UnityCustom.Graphics.Fx;
	using Gameplay.Characters.CharacterControllers;

	public class CharacterRendering : MonoBehaviour {

		[Header( "Rendering" )]
		[SerializeField]
		private Vector3					m_renderersParentDefaultOffset = Vector3.down;
		[SerializeField]
		private Transform				m_renderersParent           = null;
		[SerializeField]
		private RendererInfo[]			m_meshRenderersInfo         = null;
		[SerializeField]
		[Header( "UI" )]
		private CharacterPlayerUi		m_playerUi                  = null;
		[SerializeField] [Header( "FX" )]
		private ParticleSystemsContainer
										m_superShootFx              = null;
		[SerializeField]
		private ParticleSystemsContainer
										m_superChargeFx             = null;
		[SerializeField]
		private ParticleSystemsContainer
										m_superGoalStopFx           = null;
		[SerializeField]
		private bool					m_removeSupershootFxParent  = true;
		[SerializeField]
		private ParticleSystemsContainer
										m_moveLoopFx                = null;
		[SerializeField]
		private ParticleSystemsContainer
										m_teamBoostFx               = null;

		[NonSerialized]
		private	bool					m_isVisible;
		[NonSerialized]
		protected Character				m_parentCharacter;

		public void Init(Character parentCharacter) {
			m_parentCharacter = parentCharacter;
		}

		public void SetRenderersParentScale(Vector3 scale) {
			// Keeps the current mirroring when the size changes: with a current x scale of -1, a
			// new scale of (2,2,2) is stored as (-2,2,2).
			bool isMirrored = IsMirrored( m_renderersParent.localScale );
			if ( isMirrored ) {
				scale.x *= -1.0f;
			}
			m_renderersParent.localScale  = scale;
		}

		public void SetMirrorSettings( bool isMirrored ) {
			var scale	= m_renderersParent.localScale;
			// Taking the absolute value first makes repeated calls give the same result instead of
			// flipping the sign each time.
			scale.x		= Mathf.Abs( scale.x ) * ( isMirrored ? -1.0f : 1.0f );
			m_renderersParent.localScale	= scale;
		}

		public void ResetRenderersPosition() {
			m_renderersParent.localPosition = RenderersParentDefaultOffset;
			m_renderersParent.localRotation = QuaternionUtils.QUATERNION_IDENTITY;
		}

		private bool IsMirrored(Vector3 scale) {
			return ( scale.x < 0.0f );
		}

		public void OnGameStarted() {
			if ( m_playerUi != null ) {
				m_playerUi.OnGameStarted();
			}
		}

		public void OnGameEnd() {
			if ( m_playerUi != null ) {
				m_playerUi.OnGameEnd();
			}
		}

		public void OnPeriodEnd() {
			if ( m_playerUi != null ) {
				m_playerUi.OnPeriodEnd();
			}
		}

		/// <summary>
		/// Reparents the UI under this object and zeroes its local pose, so it follows the
		/// character and sits at its origin.
		/// </summary>
		public void AddPlayerUi(CharacterPlayerUi playerUi) {
			m_playerUi = playerUi;

			var tr    = m_playerUi.transform;
			tr.SetParent( transform );
			tr.localRotation  = QuaternionUtils.QUATERNION_IDENTITY;
			tr.localPosition  = Vector3Utils.VECTOR3_ZERO;
		}

		public void OnVisibilityChanged(bool isVisible) {
			m_isVisible = isVisible;
		}

		/// <summary>
		/// Shooting wins over charging when both are requested. Hold times are capped at the
		/// character's maximum, so with ShootTime 3 and MaxShootTime 2 the arrow is sized for 2.
		/// Both markers point along this object's forward.
		/// </summary>
		public void UpdateRendering(CharacterCommands commands) {
			if ( m_playerUi != null ) {
				if ( commands.WantsToShoot ) {
					m_playerUi.OnShootHolding( Mathf.Min( commands.ShootTime, m_parentCharacter.MaxShootTime ), transform.forward );
				}
				else if ( commands.WantsToCharge ) {
					m_playerUi.OnChargeHolding( Mathf.Min( commands.ChargeTime, m_parentCharacter.MaxChargeTime ), transform.forward );
				}
			}
		}

		public void OnStartRunning() {
			if ( m_moveLoopFx != null ) {
				m_moveLoopFx.Play();
			}
		}

		public void OnStoppedRunning() {
			if ( m_moveLoopFx != null ) {
				m_moveLoopFx.Stop();
			}
		}

		public void OnBecameInactive() {
			if ( m_playerUi != null ) {
				m_playerUi.OnBecameInactive();
			}
		}

		public void OnBallReleased() {
			if ( m_playerUi != null ) {
				m_playerUi.OnBallReleased();
			}
		}

		public void OnBallTaken() {
			if ( m_playerUi != null ) {
				m_playerUi.OnBallTaken();
			}
		}

		/// <summary>
		/// A completed charge hides the charge zone through the UI's release handler.
		/// </summary>
		public void HasCharged() {
			if ( m_playerUi != null ) {
				m_playerUi.OnchargeReleased();
			}
		}

		public void OnSuperShoot() {
			if ( m_superShootFx != null ) {
				// Unparenting lets the effect stay where the shot was taken instead of following
				// the character. With no parent, the local position and rotation set below are
				// world values. Once detached, later calls only move it back to the character's
				// current position and rotation.
				if ( m_removeSupershootFxParent ) {
					Transform tr	= m_superShootFx.transform;
					tr.SetParent( null );
					tr.localPosition	= m_parentCharacter.Position;
					tr.localRotation	= m_parentCharacter.transform.rotation;
				}
				m_superShootFx.Play();
			}
		}

		public void OnSuperCharge() {
			if ( m_superChargeFx != null ) {
				m_superChargeFx.Play();
			}
		}

		public void OnSuperGoalStop() {
			if ( m_superGoalStopFx != null ) {
				m_superGoalStopFx.Play();
			}
		}

		public void OnTeamBoostLaunched() {
			if ( m_teamBoostFx != null ) {
				m_teamBoostFx.Play();
			}
		}

		// Getter/ Setter
		public CharacterPlayerUi PlayerUi {
			get	{ return m_playerUi; }
		}
		public bool IsVisible {
			get { return m_isVisible; }
		}
		public RendererInfo[] MeshRenderersInfo {
			get { return m_meshRenderersInfo; }
		}
		public ParticleSystemsContainer SuperShootFx {
			get { return m_superShootFx; }
			set { m_superShootFx = value; }
		}
		public Transform RenderersParent {
			get { return m_renderersParent; }
		}
		public ParticleSystemsContainer SuperChargeFx {
			get { return m_superChargeFx; }
			set { m_superChargeFx = value; }
		}
		public ParticleSystemsContainer SuperGoalStopFx {
			get { return m_superGoalStopFx; }
			set { m_superGoalStopFx = value; }
		}
		public ParticleSystemsContainer MoveLoopFx {
			get { return m_moveLoopFx; }
			set { m_moveLoopFx = value; }
		}
		public ParticleSystemsContainer TeamBoostFx {
			get { return m_teamBoostFx; }
			set { m_teamBoostFx = value; }
		}
		public Vector3 RenderersParentDefaultOffset {
			get { return m_renderersParentDefaultOffset; }
		}
	}
}
