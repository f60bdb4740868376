/*
 * Stores one character's ratings as an asset: a serialized array of entries, each linking a
 * characteristic asset to a numeric rating. Init fills eleven named shortcuts by reading array
 * positions from a shared settings asset, so the array order must match those indices, and the
 * named getters return null until Init has run. The nested entry type changes its rating with a
 * relative modifier and then an absolute one before passing it to its characteristic's linear or
 * curve mapping.
 */
namespace LanvaNix.Gameplay.Characters.Characteristics {
	using System;
	using UnityEngine;
	using LanvaNix.Gameplay.Settings;

	[CreateAssetMenu( fileName = "characterCharacsValues", menuName = "LanvaNix/Characters/Characteristics/Character Characs Values" )]
	public class CharacterCharacteristicsValues : ScriptableObject {

		[SerializeField]
		[Header( "Settings" )]
		private CharacterCharacteristicsSettings			m_characteristicSettings;
		[SerializeField]
		[Header( "Characteristic values" )]
		private	CharacteristicValue[]		m_characteristicValues;

		/// <summary>
		/// Not serialized, so these shortcuts are rebuilt at runtime from the array instead of
		/// being saved into the asset.
		/// </summary>
		[NonSerialized]
		private CharacteristicValue			m_faceOff;
		[NonSerialized]
		private CharacteristicValue			m_shootPower;
		[NonSerialized]
		private CharacteristicValue			m_shootAccuracy;
		[NonSerialized]
		private CharacteristicValue			m_passing;
		[NonSerialized]
		private CharacteristicValue			m_interception;
		[NonSerialized]
		private CharacteristicValue			m_charge;
		[NonSerialized]
		private CharacteristicValue			m_chargeResistance;
		[NonSerialized]
		private CharacteristicValue			m_moving;
		[NonSerialized]
		private CharacteristicValue			m_goalReflexes;
		[NonSerialized]
		private CharacteristicValue			m_goalBallControl;
		[NonSerialized]
		private CharacteristicValue			m_goalGrabbing;

		public void Init() {
			// The face-off entry acts as the "already resolved" flag, so the lookup runs only once
			// and later calls keep the first references. An index outside the array throws.
			if ( m_faceOff == null ) {
				m_faceOff			= m_characteristicValues[m_characteristicSettings.FaceOffIdx];
				m_shootPower		= m_characteristicValues[m_characteristicSettings.ShootPowerIdx];
				m_shootAccuracy		= m_characteristicValues[m_characteristicSettings.ShootAccuracyIdx];
				m_passing			= m_characteristicValues[m_characteristicSettings.PassingIdx];
				m_interception		= m_characteristicValues[m_characteristicSettings.InterceptionIdx];
				m_charge			= m_characteristicValues[m_characteristicSettings.ChargeIdx];
				m_chargeResistance	= m_characteristicValues[m_characteristicSettings.ChargeResistanceIdx];
				m_moving			= m_characteristicValues[m_characteristicSettings.MovingIdx];
				m_goalReflexes		= m_characteristicValues[m_characteristicSettings.GoalReflexesIdx];
				m_goalBallControl	= m_characteristicValues[m_characteristicSettings.GoalBallControlIdx];
				m_goalGrabbing		= m_characteristicValues[m_characteristicSettings.GoalGrabbingIdx];
			}
		}

		public CharacteristicValue FaceOff {
			get { return m_faceOff; }
		}
		public CharacteristicValue ShootPower {
			get { return m_shootPower; }
		}
		public CharacteristicValue ShootAccuracy {
			get { return m_shootAccuracy; }
		}
		public CharacteristicValue Passing {
			get { return m_passing; }
		}
		public CharacteristicValue Interception {
			get { return m_interception; }
		}
		public CharacteristicValue Charge {
			get { return m_charge; }
		}
		public CharacteristicValue ChargeResistance {
			get { return m_chargeResistance; }
		}
		public CharacteristicValue Moving {
			get { return m_moving; }
		}
		public CharacteristicValue GoalReflexes {
			get { return m_goalReflexes; }
		}
		public CharacteristicValue GoalBallControl {
			get { return m_goalBallControl; }
		}
		public CharacteristicValue GoalGrabbing {
			get { return m_goalGrabbing; }
		}

		public CharacteristicValue[] CharacteristicValues {
			get { return m_characteristicValues; }
		}

		[Serializable]
		public class CharacteristicValue {
			[SerializeField]
			private BaseCharacterCharacteristic		m_characteristic;
			[SerializeField]
			private float							m_characteristicValue;

			public BaseCharacterCharacteristic Characteristic {
				get { return m_characteristic; }
			}
			public float	CurrentCharacteristicValue {
				get { return m_characteristicValue; }
			}
			/// <summary>
			/// Mathf.RoundToInt rounds halves to the even number, so 2.5 shows as 2 and 3.5 as 4.
			/// </summary>
			public int IntCurrentCharacteristicValue {
				get { return Mathf.RoundToInt( m_characteristicValue ); }
			}

			public float GetLinearBaseValue() {
				return m_characteristic.GetLinearBaseValue( m_characteristicValue );
			}
			/// <summary>
			/// The modifier is a fraction of the rating: a rating of 6 with modifier 0.25 is passed
			/// on as 7.5.
			/// </summary>
			public float GetLinearBaseValue(float modifier) {
				return m_characteristic.GetLinearBaseValue( m_characteristicValue * ( 1.0f + modifier ) );
			}
			/// <summary>
			/// The relative modifier is applied first, then the absolute one: 6 * (1 + 0.25) + 1
			/// passes 8.5.
			/// </summary>
			public float GetLinearBaseValue(float relativeModifier, float absoluteModifier) {
				return m_characteristic.GetLinearBaseValue( m_characteristicValue * ( 1.0f + relativeModifier ) + absoluteModifier );
			}
			public float GetCurveBaseValue(float relativeModifier, float absoluteModifier) {
				return m_characteristic.GetCurveBaseValue( m_characteristicValue * ( 1.0f + relativeModifier ) + absoluteModifier );
			}

			public float GetLinearSuccessCoef() {
				return m_characteristic.GetLinearSuccessCoef( m_characteristicValue );
			}
			public float GetLinearSuccessCoef(float modifier) {
				return m_characteristic.GetLinearSuccessCoef( m_characteristicValue * ( 1.0f + modifier ) );
			}
			public float GetLinearSuccessCoef(float relativeModifier, float absoluteModifier) {
				return m_characteristic.GetLinearSuccessCoef( m_characteristicValue * ( 1.0f + relativeModifier ) + absoluteModifier );
			}
			public float GetCurveSuccessCoef(float relativeModifier, float absoluteModifier) {
				return m_characteristic.GetCurveSuccessCoef( m_characteristicValue * ( 1.0f + relativeModifier ) + absoluteModifier );
			}

			/// <summary>
			/// Same relative scaling as above, rounded for display: 6 with 0.25 gives 7.5, which
			/// rounds to 8.
			/// </summary>
			public int GetIntCurrentCharacteristicValue(float characteristicModifier) {
				return Mathf.RoundToInt( m_characteristicValue * ( 1.0f + characteristicModifier ) );
			}

			/// <summary>
			/// The same modified rating that the mapping methods pass on, returned without mapping.
			/// </summary>
			public float GetModifiedValue( float relativeModifier, float absoluteModifier ) {
				return m_characteristicValue * ( 1.0f + relativeModifier ) + absoluteModifier;
			}

		}
	}
}
