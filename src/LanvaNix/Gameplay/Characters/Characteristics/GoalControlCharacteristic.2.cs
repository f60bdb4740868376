/*
 * Scales goal-control success by the speed of the incoming ball through a tunable curve.
 */
namespace LanvaNix.Gameplay.Characters.Characteristics {
	using UnityEngine;

	[CreateAssetMenu( fileName = "characterCharac", menuName = "LanvaNix/Characters/Characteristics/Goal control" )]
	public class GoalControlCharacteristic : BaseCharacterCharacteristic {

		[Header( "Goal control" )]
		[SerializeField]
		private AnimationCurve		m_ballSpeedSuccessModifier;
		[SerializeField]
		private float						m_ballSpeedForMaxModifier       = 20.0f;
		[SerializeField]
		private float						m_maxBallSpeedSuccessModifier    = 1.0f;

		public float GetSuccessModifier( float ballSpeed ) {
			// Speed is divided by the speed for max modifier and the curve result is scaled: 10
			// over the default 20 evaluates at 0.5, then multiplies by 1.
			return m_ballSpeedSuccessModifier.Evaluate( ballSpeed / m_ballSpeedForMaxModifier ) * m_maxBallSpeedSuccessModifier;
		}
	}
}
