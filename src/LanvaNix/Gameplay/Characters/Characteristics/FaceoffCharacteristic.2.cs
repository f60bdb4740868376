/*
 * Maps a face-off rating onto a speed modifier used by the AI, going linearly from
 * m_maxFaceoffSpeed toward m_minFaceoffSpeedModifier across the rating range.
 */
namespace LanvaNix.Gameplay.Characters.Characteristics {
	using UnityEngine;

	[CreateAssetMenu( fileName = "faceoffCharac", menuName = "LanvaNix/Characters/Characteristics/Faceoff Characteristic" )]
	public class FaceoffCharacteristic : BaseCharacterCharacteristic {

		[SerializeField]
		[Header( "Faceoff", order = 0 )]
		[Header( "AI", order = 1 )]
		private float		m_minFaceoffSpeedModifier = 1.0f;
		[SerializeField]
		private float		m_maxFaceoffSpeed = 0.5f;

		public float GetFaceoffMaxSpeedModifier(float characValueOffset) {
			// Unlike the base mapping, the rating is clamped up to the minimum but not shifted by
			// it. With min 0, max 10 and the defaults, a rating of 4 gives 0.5 + 4 * 0.05 = 0.7.
			return m_maxFaceoffSpeed + ( Mathf.Max( m_minCharacteristicValue, characValueOffset ) * ( m_minFaceoffSpeedModifier - m_maxFaceoffSpeed ) / ( m_maxCharacteristicValue - m_minCharacteristicValue ) );
		}
	}
}
