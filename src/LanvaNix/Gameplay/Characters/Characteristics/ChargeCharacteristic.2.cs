/*
 * Adds charge-specific tuning on top of the base rating mapping. A charge's success multiplier is
 * built from three curves: one for the share of charge time held, one for distance and one for
 * velocity.
 */
namespace LanvaNix.Gameplay.Characters.Characteristics {
	using UnityEngine;

	[CreateAssetMenu( fileName = "characterCharac-charge", menuName = "LanvaNix/Characters/Characteristics/Charge Character Characteristic" )]
	public class ChargeCharacteristic : BaseCharacterCharacteristic {

		[Header( "Charge success modifiers", order = 0 )]
		[SerializeField]
		[Header( "Charge time", order = 1 )]
		private AnimationCurve		m_chargeSuccessCoefByChargeTime;

		[SerializeField]
		[Header( "Charge distance" )]
		private AnimationCurve		m_successModifierByDistance;

		[SerializeField]
		private float						m_minDistance           = 0.5f;
		[SerializeField]
		private float						m_maxDistance           = 2.0f;

		[SerializeField]
		[Header( "Charge velocity" )]
		private AnimationCurve		m_successModifierByVelocity;

		[SerializeField]
		private float						m_minVelocity;
		[SerializeField]
		private float						m_maxvelocity           = 2.0f;

		/// <summary>
		/// Distance and velocity are normalised over their ranges without clamping, so 1.25 with
		/// the 0.5 to 2 defaults evaluates at 0.5. The three factors are multiplied, so any factor
		/// of zero makes the whole result zero.
		/// </summary>
		public float GetChargeSuccessCoef( float chargeTimePercent, float distance, float velocity ) {
			float success1	= m_successModifierByDistance.Evaluate( ( distance - m_minDistance ) / ( m_maxDistance - m_minDistance ) );
			float success2	= m_successModifierByVelocity.Evaluate( ( velocity - m_minVelocity ) / ( m_maxvelocity - m_minVelocity ) );

			return m_chargeSuccessCoefByChargeTime.Evaluate( chargeTimePercent ) * success1 * success2;
		}
	}
}
