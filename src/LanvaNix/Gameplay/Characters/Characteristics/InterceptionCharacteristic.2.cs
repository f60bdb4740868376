/*
 * Makes interception success depend on ball speed through a curve, on top of the base rating
 * mapping.
 */
namespace LanvaNix.Gameplay.Characters.Characteristics {
	using UnityEngine;

	[CreateAssetMenu( fileName = "characterCharac-interception", menuName = "LanvaNix/Characters/Characteristics/Interception Character Characteristic" )]
	public class InterceptionCharacteristic : BaseCharacterCharacteristic {

		[SerializeField]
		[Header( "Interception" )]
		private AnimationCurve		m_velocitySuccessCurve;
		[SerializeField]
		private float						m_velocityForMaxSuccess   = 1.0f;
		[SerializeField]
		private float						m_velocityForMinSuccess   = 15.0f;

		public float GetSuccessMultiplier(float ballSpeed) {
			// With the defaults, speed 1 maps to 0 and speed 15 maps to 1, so a speed of 8
			// evaluates the curve at 0.5.
			return m_velocitySuccessCurve.Evaluate( ( ballSpeed - m_velocityForMaxSuccess ) / ( m_velocityForMinSuccess - m_velocityForMaxSuccess ) );
		}
	}
}
