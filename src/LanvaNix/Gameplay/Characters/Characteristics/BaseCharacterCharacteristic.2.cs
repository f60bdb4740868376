/*
 * Describes one tunable characteristic as an asset. It maps a character's raw rating onto a
 * gameplay value, either linearly from a base value to a max value or through an animation curve,
 * across the range from min to max characteristic. The success variants roll a random number
 * between the minimum success coefficient and that mapped value, so a higher rating raises the
 * ceiling of the roll. Subclasses add their own mappings and reuse the range fields.
 */
namespace LanvaNix.Gameplay.Characters.Characteristics {
	using UnityEngine;
	using UnityEngine.Serialization;
	using UnityCustom.Localization;

	[CreateAssetMenu( fileName = "characterCharac", menuName = "LanvaNix/Characters/Characteristics/Character Characteristic" )]
	public class BaseCharacterCharacteristic : ScriptableObject {
		[SerializeField]
		[Header( "General" )]
		private int								m_characteristicId;

		[SerializeField]
		[Header( "Base characteritic range" )]
		protected float						m_minCharacteristicValue;
		[SerializeField]
		protected float						m_maxCharacteristicValue = 10.0f;

		[Header( "Curve value/succes" )]
		[SerializeField]
		protected AnimationCurve			m_curveValues;

		[Header( "Linear value/success" )]
		[SerializeField]
		[FormerlySerializedAs("m_baseSuccessValue")]
		protected float						m_baseValue = 0.5f;
		[SerializeField]
		[FormerlySerializedAs("m_maxSuccessValue")]
		protected float						m_maxValue = 1.0f;

		[Header( "General Success coef" )]
		[SerializeField]
		private float						m_minSuccesCoef;

		[SerializeField]
		[Header( "UI" )]
		[StringID]
		protected int					m_characteristicNameId;

		/// <summary>
		/// The rating is not clamped at the top, so a rating above the max characteristic goes past
		/// m_maxValue.
		/// </summary>
		public float GetLinearBaseValue(float characValueOffset) {
			// The input is shifted by the minimum, then clamped up to zero.
			// With min 0, max 10, base 0.5 and max value 1, a rating of 4 gives 0.5 + 4*0.05 =
			// 0.7. Equal min and max rating divide by zero.
			float coef = m_baseValue + ( Mathf.Max( 0.0f, characValueOffset - m_minCharacteristicValue ) * ( m_maxValue - m_baseValue ) / ( m_maxCharacteristicValue - m_minCharacteristicValue ) );
			return coef;
		}

		/// <summary>
		/// Uses the same formula as GetLinearBaseValue as the upper bound of the roll: with min
		/// success 0.2 and the rating-4 example above, the result is uniform between 0.2 and 0.7.
		/// </summary>
		public float GetLinearSuccessCoef(float characValueOffset) {
			float max = m_baseValue + ( Mathf.Max( 0.0f, characValueOffset - m_minCharacteristicValue ) * ( m_maxValue - m_baseValue ) / ( m_maxCharacteristicValue - m_minCharacteristicValue ) );
			return Random.Range( m_minSuccesCoef, max );
		}

		/// <summary>
		/// The rating shifted by the minimum is divided by the range width, so ratings inside the
		/// range give 0 to 1. With min 0 and max 10, a rating of 4 evaluates the curve at 0.4.
		/// </summary>
		public float GetCurveBaseValue( float characValueOffset ) {
			return m_curveValues.Evaluate( Mathf.Max( 0.0f, characValueOffset - m_minCharacteristicValue ) / ( m_maxCharacteristicValue - m_minCharacteristicValue ) );
		}

		/// <summary>
		/// A random value between the minimum success coefficient and the curve value from
		/// GetCurveBaseValue's normalisation.
		/// </summary>
		public float GetCurveSuccessCoef(float characValueOffset) {
			return Random.Range( m_minSuccesCoef, m_curveValues.Evaluate( Mathf.Max( 0.0f, characValueOffset - m_minCharacteristicValue ) / ( m_maxCharacteristicValue - m_minCharacteristicValue ) ) );
		}

		public float BaseValue {
			get { return m_baseValue; }
		}
		public float MaxCharacteristicValue {
			get { return m_maxCharacteristicValue; }
		}
		public int CharacteristicId {
			get { return m_characteristicId; }
		}
		public int CharacteristicNameId {
			get { return m_characteristicNameId; }
		}
		protected float MinCharacteristicValue {
			get { return m_minCharacteristicValue; }
		}
	}
}
