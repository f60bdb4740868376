/*
 * Gives a goalkeeper's diving tuning. Success depends on the time before the ball reaches the
 * goal, and the dive distance is a random curve sample that depends on the rating.
 */
namespace LanvaNix.Gameplay.Characters.Characteristics {
	using UnityEngine;

	[CreateAssetMenu( fileName = "characterCharac-goal reflexes", menuName = "LanvaNix/Characters/Characteristics/Goal reflexes" )]
	public class GoalReflexesCharacteristic : BaseCharacterCharacteristic {

		[Header( "Goal reflexes", order = 0 )]
		[SerializeField]
		[Header( "Diving success", order = 1 )]
		private AnimationCurve		m_timeToGoalSuccessMultiplier;
		[SerializeField]
		private float						m_timeForMaxSucess = 1.0f;
		[SerializeField]
		private float						m_timeForMinSucess = 0.2f;
		[Header( "Diving distance modifier" )]
		[SerializeField]
		private AnimationCurve		m_divingDistanceModifier;

		public float GetTimeToGoalSuccessMultiplier(float timeToGoal) {
			// Time is normalised so 0.2 maps to 0 and 1.0 maps to 1 with the defaults. A time of
			// 0.6 therefore evaluates the curve at 0.5.
			return m_timeToGoalSuccessMultiplier.Evaluate( ( timeToGoal - m_timeForMinSucess ) / ( m_timeForMaxSucess - m_timeForMinSucess ) );
		}
		public float GetDivingDistanceModifier(float characValueOffset) {
			// The lower bound is the rating divided by the range width, without subtracting the
			// minimum, so higher ratings move the roll toward 1. With a 0 to 10 range, a rating of
			// 4 draws from 0.4 to 1.
			float rand = Random.Range( characValueOffset / ( m_maxCharacteristicValue - m_minCharacteristicValue ), 1.0f );
			return m_divingDistanceModifier.Evaluate( rand );
		}
	}
}
