/*
 * Draws a character's on-field markers: a tinted circle, a shoot arrow and a charge zone. The
 * arrow and the zone are sprites whose parent transforms are stretched and turned while a button
 * is held. Init tints all three and hides the arrow and zone, and game, period, ball and
 * inactivity events hide one or both again. The holding methods show their sprite and resize it on
 * every call, using the hold time the caller passes in, since nothing here keeps time itself.
 */
namespace LanvaNix.Gameplay.Characters {
	using UnityEngine;

	public class CharacterPlayerUi : MonoBehaviour {

		[SerializeField]
		[Header( "Player color marker" )]
		private SpriteRenderer	m_circle                 = null;
		[SerializeField] [Header( "Shoot ui" )]
		private Transform		m_shootArrowParent       = null;
		[SerializeField]
		private SpriteRenderer	m_shootArrow             = null;
		[SerializeField] [Header( "Charge ui" )]
		private Transform		m_chargeZoneParent       = null;
		[SerializeField]
		private SpriteRenderer	m_chargeZoneSprite       = null;
		[SerializeField]
		private float			m_shootArrowScaleCoef    = 1.0f;
		[SerializeField]
		private float			m_arrowStartScale        = 1.0f;
		[SerializeField]
		private float			m_chargeZoneScaleCoef    = 1.0f;
		[SerializeField]
		private float			m_chargeZoneStartScale   = 1.0f;

		public void Init(Color color) {
			m_circle.color          = color;
			m_shootArrow.color      = color;
			m_chargeZoneSprite.color= color;

			m_shootArrow.enabled        = false;
			m_chargeZoneSprite.enabled  = false;
		}

		public void OnGameStarted() {
			HideUi();
		}

		public void OnGameEnd() {
			HideUi();
		}

		public void OnPeriodEnd() {
			HideUi();
		}

		void HideUi() {
			m_shootArrow.enabled        = false;
			m_chargeZoneSprite.enabled  = false;
		}

		/// <summary>
		/// Taking the ball hides only the charge zone; a shoot arrow already showing stays visible.
		/// </summary>
		public void OnBallTaken() {
			HideChargeUi();
		}

		public void OnBallReleased() {
			HideShootUi();
		}

		public void OnBecameInactive() {
			HideChargeUi();
			HideShootUi();
		}

		/// <summary>
		/// Meant to be called each frame while shooting is held, so the arrow grows with shootTime.
		/// </summary>
		public void OnShootHolding(float shootTime, Vector3 shootDirection) {
			if ( !m_shootArrow.enabled ) {
				m_shootArrow.enabled = true;
			}
			// Only z is scaled, so the arrow stretches along its parent's forward axis: with start
			// scale 1 and coef 2, a hold of 0.5 gives a z scale of 2.
			m_shootArrowParent.transform.localScale   = new Vector3( 1.0f, 1.0f, m_arrowStartScale + shootTime * m_shootArrowScaleCoef );
			m_shootArrowParent.transform.forward      = shootDirection;
		}

		private void HideShootUi() {
			m_shootArrow.enabled = false;
		}

		public void OnChargeHolding( float chargeTime, Vector3 chargeDirection ) {
			if ( !m_chargeZoneSprite.enabled ) {
				m_chargeZoneSprite.enabled = true;
			}
			// Same sizing rule as the shoot arrow: start scale plus chargeTime times coef along z,
			// then aimed by setting forward.
			m_chargeZoneParent.transform.localScale   = new Vector3( 1.0f, 1.0f, m_chargeZoneStartScale + chargeTime * m_chargeZoneScaleCoef );
			m_chargeZoneParent.transform.forward      = chargeDirection;
		}

		public void OnchargeReleased() {
			HideChargeUi();
		}

		private void HideChargeUi() {
			m_chargeZoneSprite.enabled = false;
		}

	}
}
