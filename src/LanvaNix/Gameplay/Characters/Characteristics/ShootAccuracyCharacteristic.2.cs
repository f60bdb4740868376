/*
 * Turns a shot accuracy rating into random precision values for the AI. Pairs of curves give the
 * lower and upper bound of each roll at a given rating.
 */
namespace LanvaNix.Gameplay.Characters.Characteristics {
	using UnityEngine;

	[CreateAssetMenu( fileName = "characterCharac-shoot accuracy", menuName = "LanvaNix/Characters/Characteristics/Shoot accuracy Character Characteristic" )]
	public class ShootAccuracyCharacteristic : BaseCharacterCharacteristic {

		[SerializeField]
		[Header( "AI" )]
		private AnimationCurve		m_minAccuracyAICurve;
		[SerializeField]
		private AnimationCurve		m_maxAccuracyAICurve;

		[SerializeField]
		private AnimationCurve		m_minAccuracyOffsetAICurve;
		[SerializeField]
		private AnimationCurve		m_maxAccuracyOffsetAICurve;
		[SerializeField]
		public float				m_accuracyOffsetCoef = 1 ;

		/// <summary>
		/// The rating is normalised over the characteristic range, here without clamping. The two
		/// curves evaluated there bound a uniform roll, so at rating 5 of 0 to 10 both curves are
		/// read at 0.5.
		/// </summary>
		public float GetAiPrecisionCoef( float accuracy ) {
			float percent	= ( accuracy - m_minCharacteristicValue ) / ( m_maxCharacteristicValue - m_minCharacteristicValue );

			float min		= m_minAccuracyAICurve.Evaluate( percent );
			float max		= m_maxAccuracyAICurve.Evaluate( percent );
			return Random.Range( min, max );
		}

		/// <summary>
		/// Same normalisation and roll as GetAiPrecisionCoef but using the offset curves, and the
		/// result is multiplied by m_accuracyOffsetCoef.
		/// </summary>
		public float GetAiPrecisionCoefOffset( float accuracy ) {
			float percent	= ( accuracy - m_minCharacteristicValue ) / ( m_maxCharacteristicValue - m_minCharacteristicValue );

			float min		= m_minAccuracyOffsetAICurve.Evaluate( percent );
			float max		= m_maxAccuracyOffsetAICurve.Evaluate( percent );
			return Random.Range(min , max) * m_accuracyOffsetCoef;
		}
	}
}
