/*
 * Turns a shot power rating into a multiplier for how fast a shot charges, interpolating between
 * two tuned bounds.
 */
namespace LanvaNix.Gameplay.Characters.Characteristics {
	using UnityEngine;

	[CreateAssetMenu( fileName = "characterCharac-shoot power", menuName = "LanvaNix/Characters/Characteristics/Shoot power Character Characteristic" )]
	public class ShootPowerCharacteristic : BaseCharacterCharacteristic {

		[SerializeField]
		[Header( "Charge speed modifier" )]
		private float			m_minShootChargeSpeedModifier = 1.0f;
		[SerializeField]
		private float			m_maxShootChargeSpeedModifier = 1.25f;

		public float GetShootChargeSpeedModifier(float shootPower) {
			// Mathf.Lerp clamps its factor to 0 to 1, so ratings outside the range give the
			// bounds. A rating of 5 out of 0 to 10 gives 1.125 with the defaults.
			float val	= Mathf.Lerp( m_minShootChargeSpeedModifier, m_maxShootChargeSpeedModifier, ( shootPower - m_minCharacteristicValue ) / ( m_maxCharacteristicValue - m_minCharacteristicValue ) );
			return val;
		}
	}
}
