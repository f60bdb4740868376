/*
 * Holds the tuning numbers for contact between characters and with the ball: owning, faceoffs,
 * passes, shoots, interceptions, grabbing, charges and goal keeper dives. Almost every value is
 * read-only through a property; only ChargeCooldown can be written. Two methods turn a charge time
 * into values, both scaled by m_chargeMaxInactivityTime: GetChargeInactivityTime maps it onto an
 * inactivity time, and GetMaxChargeTimePercent maps it onto a 0 to 1 fraction.
 */
using LanvaNix.GameConfiguration;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.Characters.Characteristics;
using LanvaNix.Gameplay.Game;
using UnityEngine;

namespace LanvaNix.Gameplay.Settings
{
	/// <summary>
	/// CharactersInteractionsSettings.cs
	/// Defines the static read only settings for the different interactions between character : owning, charging, etc. 
	/// Each interaction has a specific settings that relies on another DataSettings, the CharacterCharacteristicSettings.
	/// </summary>
	[CreateAssetMenu(fileName = "charactersInteractionsSettings", menuName = "LanvaNix/Gameplay/Settings/Characters Interactions Settings")]
	public class CharactersInteractionsSettings : ScriptableObject
	{

		/// <summary>
		/// Fields take their serialized asset values; the initializers here only seed new assets
		/// and newly added fields.
		/// </summary>
		[SerializeField, HeaderAttribute("Ball owning")]
		private float m_minTimeBetweenBallOwningAttempt = 0.2f;

		/// <summary>
		/// No initializer, so this threshold and m_minOrientationCoefToCharge start at 0 on a new
		/// asset.
		/// </summary>
		[SerializeField]
		private float m_minOrientationCoefToGrabBall;
		
		
		[HeaderAttribute("Faceoff")]
		[SerializeField]
		private float m_faceoffLoserBonus = 1.2f;

		[HeaderAttribute("Passing")]
		[SerializeField]
		private float m_missedPassDistanceCoef = 2;

		[SerializeField]
		private float m_maxPassDuration = 2;

		
		[HeaderAttribute("Shoot")]
		[SerializeField]
		private float m_superShootTimeCoef = 0.9f;

		[SerializeField]
		private float m_shootMaxDuration = 1.5f;


		[HeaderAttribute("Interception")]
		[SerializeField]
		private float m_interceptionCooldown = 1;

		[SerializeField]
		private float m_maxSqrSpeedForInterception = 100f;

		[SerializeField]
		private float m_noShootInterceptionTime = 1;


		[SerializeField, HeaderAttribute("Grab ball")]
		private float m_maxSqrDistanceToGrabBall = 0.5f;

		[SerializeField]
		private float m_grabBallCooldown = 1;


		[HeaderAttribute("Ball taken")]
		[SerializeField]
		private float m_ballTakenHandicapTime = 1;

		
		[SerializeField, HeaderAttribute("Charge")]
		private float m_superChargeTimeCoef = 0.9f;
		
		[SerializeField]
		private float m_maxSqrDistanceToCharge = 3;

		
		/// <summary>
		/// Together with m_maxChargeInactivityTime, this bounds the range that
		/// GetChargeInactivityTime produces; the minimum must not exceed the maximum for the time
		/// to grow with charge time.
		/// </summary>
		[SerializeField]
		private float m_minChargeInactivityTime = 0.5f;

		[SerializeField]
		private float m_maxChargeInactivityTime = 1;

		/// <summary>
		/// Charge time at which both charge methods reach their upper end; it is the divisor in
		/// each, so it must stay above zero.
		/// </summary>
		[SerializeField]
		private float m_chargeMaxInactivityTime = 1.5f;

		[SerializeField]
		private float m_chargerInactivityTime = 0.5f;

		[SerializeField]
		private float m_chargeCooldown = 1f;

		[SerializeField]
		private float m_minChargeTimeToFall = 0.5f;

		[SerializeField]
		private float m_minOrientationCoefToCharge;


		[HeaderAttribute("Goal keeper")]
		[SerializeField]
		private float m_minDiveReflexesTime = 0.06f;

		[SerializeField]
		private float m_maxDivingBallAlignment = 0.8f;

		/// <summary>
		/// Mathf.Lerp clamps its fraction to 0..1, so every time past m_chargeMaxInactivityTime
		/// gives the maximum. With the defaults 0.5, 1 and 1.5, a charge time of 0.75 gives a
		/// fraction of 0.5 and an inactivity time of 0.75; a charge time of 3 gives 1.
		/// </summary>
		public float GetChargeInactivityTime(float chargeTime)
		{
			//Find the correct inactivity time depending on the current charge time from a linear function : 
			//[0 ---chargeMaxInactivityTime] ==> [minChargeInactivityTime, maxChargeInactivityTime]
			return Mathf.Lerp(m_minChargeInactivityTime, m_maxChargeInactivityTime, chargeTime / m_chargeMaxInactivityTime);
		}

		/// <summary>
		/// With the default divisor of 1.5, a charge time of 0.6 gives 0.4, and anything from 1.5
		/// upward gives 1.
		/// </summary>
		public float GetMaxChargeTimePercent(float chargeTime)
		{
			//Get a normalized caracteristic to be used by UI
			return Mathf.Clamp01(chargeTime / m_chargeMaxInactivityTime);
		}
		
		public float MaxSqrDistanceToGrabBall
		{ get { return m_maxSqrDistanceToGrabBall; } }

		public float MinOrientationCoefToGrabBall
		{ get { return m_minOrientationCoefToGrabBall; } }

		public float GrabBallCooldown
		{ get { return m_grabBallCooldown; } }

		public float BallTakenHandicapTime
		{ get { return m_ballTakenHandicapTime; } }

		public float MaxChargeInactivityTime
		{ get { return m_maxChargeInactivityTime; } }

		public float InterceptionCooldown
		{ get { return m_interceptionCooldown; } }

		public float MaxSqrSpeedForInterception
		{ get { return m_maxSqrSpeedForInterception; } }

		public float MinTimeBetweenBallOwningAttempt
		{ get { return m_minTimeBetweenBallOwningAttempt; } }

		public float ChargerInactivityTime
		{ get { return m_chargerInactivityTime; } }

		/// <summary>
		/// The only setter here; it writes to the shared asset instance, so every reader of this
		/// settings object sees the new cooldown.
		/// </summary>
		public float ChargeCooldown
		{
			get { return m_chargeCooldown; }
			set { m_chargeCooldown = value; }
		}

		public float MinChargeTimeToFall
		{ get { return m_minChargeTimeToFall; } }

		public float ChargeMaxInactivityTime
		{ get { return m_chargeMaxInactivityTime; } }

		public float MissedPassDistanceCoef
		{ get { return m_missedPassDistanceCoef; } }

		public float MaxPassDuration
		{ get { return m_maxPassDuration; } }

		public float NoShootInterceptionTime
		{ get { return m_noShootInterceptionTime; } }

		public float MaxSqrDistanceToCharge
		{ get { return m_maxSqrDistanceToCharge; } }

		public float MinOrientationCoefToCharge
		{ get { return m_minOrientationCoefToCharge; } }

		public float SuperShootTimeCoef
		{ get { return m_superShootTimeCoef; } }

		public float SuperChargeTimeCoef
		{ get { return m_superChargeTimeCoef; } }

		public float ShootMaxDuration
		{ get { return m_shootMaxDuration; } }

		public float MinDiveReflexesTime
		{ get { return m_minDiveReflexesTime; } }

		public float FaceoffLoserBonus
		{ get { return m_faceoffLoserBonus; } }

		public float MaxDivingBallAlignment
		{ get { return m_maxDivingBallAlignment; } }
	}
}
