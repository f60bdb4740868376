/*
 * Per-character command buffer that a controller fills and gameplay code reads. Movement is stored
 * as a unit direction plus a magnitude clamped to 1, with the previous values kept for change
 * detection. Shoot and charge record a start time and report their hold duration once after
 * release. Pass and grab are one-shot flags that OnCommandsProcessed clears. Calling for the ball
 * stays valid for a fixed time. A time of -1 means "not started".
 */
namespace LanvaNix.Gameplay.Characters.CharacterControllers
{
	using UnityEngine;

	public class CharacterCommands
	{
		/// <summary>
		/// Movement counts as running only when the magnitude is strictly above this value.
		/// </summary>
		public const float C_MIN_MOVE_MAGNITUDE_TO_RUN = 0.01f;

		#region Attributes
		//Move
		private Vector2 m_moveValuesRaw = new Vector2();
		private Vector2 m_moveValues = new Vector2();
		private float m_moveMagnitude;

		private Vector2 m_lastMoveValues = new Vector2();
		private float m_lastMoveMagnitude;

		//Shoot
		private bool m_wantsToShoot = false;
		private float m_shootStartTime = -1;

		//Pass
		private bool m_wantsToPass = false;

		//Grab ball
		private bool m_wantsToGrabBall = false;

		//Slide
		private bool m_wantsToCharge = false;
		private float m_chargeStartTime = -1;

		//Call for ball
		private float m_callsForBallStartTime = -1;
		/// <summary>
		/// Seconds that CallsForBall stays true after a request.
		/// </summary>
		private float m_callsForBallValidityTime = 1;
		#endregion

		public CharacterCommands()
		{
			Reset();
		}

		public void Reset()
		{
			CancelPassRequest();
			CancelCallForBallRequest();
			CancelChargeDuration();
			CancelGrabBallRequest();
			CancelShootDuration();

			m_moveValues = Vector2.zero;
		}

		#region Utility functions
		#region Move
		public void SetMoveValues(Vector2 moveValues)
		{
			SetMoveValues(moveValues.x, moveValues.y);
		}

		/// <summary>
		/// Saves the previous values first, then splits the input into direction and magnitude.
		/// Example: (3,4) gives direction (0.6,0.8) and magnitude 5, clamped to 1; (0.3,0.4) gives
		/// the same direction and magnitude 0.5. Zero input stays zero.
		/// </summary>
		public void SetMoveValues(float x, float y)
		{
			m_lastMoveValues = m_moveValues;
			m_lastMoveMagnitude = m_moveMagnitude;

			m_moveValues.x = x;
			m_moveValues.y = y;

			m_moveValuesRaw.x = x;
			m_moveValuesRaw.y = y;

			m_moveMagnitude = m_moveValues.magnitude;

			if (m_moveMagnitude != 0)
			{
				m_moveValues /= m_moveMagnitude;
			}

			m_moveMagnitude = Mathf.Min(m_moveMagnitude, 1);
		}

		/// <summary>
		/// Sets facing only: the magnitude is exactly the threshold, so IsRunning reports false.
		/// </summary>
		public void SetRotationValues(float x, float y)
		{
			m_lastMoveValues = m_moveValues;
			m_lastMoveMagnitude = m_moveMagnitude;

			m_moveValues.x = x;
			m_moveValues.y = y;

			m_moveValuesRaw.x = x;
			m_moveValuesRaw.y = y;

			m_moveMagnitude = C_MIN_MOVE_MAGNITUDE_TO_RUN;
			m_moveValues.Normalize();
		}

		/// <summary>
		/// Rotates only the direction in the XZ plane; the magnitude and raw values are left
		/// unchanged.
		/// </summary>
		public void RotateMoveValues(Quaternion inputRotation)
		{
			Vector3 direction = new Vector3(m_moveValues.x, 0, m_moveValues.y);

			direction = inputRotation * direction;

			m_moveValues = new Vector2(direction.x, direction.z);
		}
		#endregion

		#region Processing
		/// <summary>
		/// Pass and grab last for one processing pass, while shoot and charge persist until
		/// released or cancelled.
		/// </summary>
		public void OnCommandsProcessed()
		{
			if (m_wantsToPass)
			{
				CancelPassRequest();
			}

			if (m_wantsToGrabBall)
			{
				CancelGrabBallRequest();
			}
		}
		#endregion

		#region Shoot
		public bool WantsToShoot
		{
			get { return m_wantsToShoot; }
		}

		public void StartShoot()
		{
			m_shootStartTime = Time.time;
			m_wantsToShoot = true;
		}

		public void EndShoot()
		{
			m_wantsToShoot = false;
		}

		/// <summary>
		/// Returns the hold duration once after release and then resets; returns -1 while still
		/// held or if never started. Example: StartShoot at 2.0 and a read at 2.6 after EndShoot
		/// gives 0.6, measured up to the read rather than up to EndShoot.
		/// </summary>
		public float GetLastShootTime()
		{
			if (m_shootStartTime > -1 && !m_wantsToShoot)
			{
				float shootTime = ShootTime;

				CancelShootDuration();

				return shootTime;
			}

			return -1;
		}

		public void CancelShootDuration()
		{
			m_shootStartTime = -1;
			m_wantsToShoot = false;
		}
		#endregion

		#region Pass
		public bool WantsToPass
		{
			get { return m_wantsToPass; }
		}

		public void RequestPass()
		{
			m_wantsToPass = true;
		}

		private void CancelPassRequest()
		{
			m_wantsToPass = false;
		}
		#endregion

		#region GrabBall
		public bool WantsToGrabBall
		{
			get { return m_wantsToGrabBall; }
		}

		public void RequestGrabBall()
		{
			m_wantsToGrabBall = true;
		}

		private void CancelGrabBallRequest()
		{
			m_wantsToGrabBall = false;
		}
		#endregion

		#region Slide
		public bool WantsToCharge
		{
			get { return m_wantsToCharge; }
		}

		/// <summary>
		/// Starting a charge drops any pending grab request.
		/// </summary>
		public void StartCharge()
		{
			if (m_wantsToGrabBall)
			{
				CancelGrabBallRequest();
			}

			m_chargeStartTime = Time.time;
			m_wantsToCharge = true;
		}

		public void EndCharge()
		{
			m_wantsToCharge = false;
		}

		public float GetLastChargeTime()
		{
			if (m_chargeStartTime > -1 && !m_wantsToCharge)
			{
				float chargeTime = ChargeTime;
				CancelChargeDuration();
				return chargeTime;
			}

			return -1;
		}

		public void CancelChargeDuration()
		{
			m_chargeStartTime = -1;
			m_wantsToCharge = false;
		}
		#endregion

		#region Call for ball
		public void RequestCallForBall()
		{
			m_callsForBallStartTime = Time.time;
		}

		public bool CallsForBall
		{
			// Example: a request at 10.0 stays valid until just before 11.0 with the default
			// validity.
			get { return m_callsForBallStartTime > -1 && Time.time - m_callsForBallStartTime < m_callsForBallValidityTime; }
		}

		public void CancelCallForBallRequest()
		{
			m_callsForBallStartTime = -1;
		}
		#endregion

		#region Misc
		/// <summary>
		/// True only when the threshold is crossed between the previous and current magnitude:
		/// 0.005 to 0.5 is true, 0.5 to 0.8 is false.
		/// </summary>
		public bool HasRunningStatusChanged()
		{
			if ((m_lastMoveMagnitude <= C_MIN_MOVE_MAGNITUDE_TO_RUN && m_moveMagnitude > C_MIN_MOVE_MAGNITUDE_TO_RUN) ||
				(m_moveMagnitude <= C_MIN_MOVE_MAGNITUDE_TO_RUN && m_lastMoveMagnitude > C_MIN_MOVE_MAGNITUDE_TO_RUN))
			{
				return true;
			}

			return false;
		}

		public bool IsRunning()
		{
			return m_moveMagnitude > C_MIN_MOVE_MAGNITUDE_TO_RUN;
		}
		#endregion
		#endregion

		#region Getters / Setters
		public Vector2 MoveValues
		{
			get
			{
				return m_moveValues;
			}
		}

		public Vector3 MoveValuesAsVector3
		{
			get
			{
				return new Vector3(m_moveValues.x, 0, m_moveValues.y);
			}
		}

		/// <summary>
		/// The setter skips the clamp and does not update the previous magnitude.
		/// </summary>
		public float MoveMagnitude
		{
			get
			{
				return m_moveMagnitude;
			}
			set
			{
				m_moveMagnitude = value;
			}
		}

		public float LastMoveMagnitude
		{
			get
			{
				return m_lastMoveMagnitude;
			}
		}

		/// <summary>
		/// Only meaningful while a start time is set; with the -1 sentinel it returns Time.time +
		/// 1.
		/// </summary>
		public float ShootTime
		{
			get { return Time.time - m_shootStartTime; }
		}

		public float ChargeTime
		{
			get { return Time.time - m_chargeStartTime; }
		}

		public float ShootStartTime
		{
			get
			{
				return m_shootStartTime;
			}
		}

		public float ChargeStartTime
		{
			get
			{
				return m_chargeStartTime;
			}
		}

		/// <summary>
		/// Scaled by magnitude, unlike MoveValues, which is a unit vector.
		/// </summary>
		public Vector2 LastMoveValues
		{
			get
			{
				return m_lastMoveValues * m_lastMoveMagnitude;
			}
		}

		public Vector2 MoveValuesRaw
		{
			get
			{
				return m_moveValuesRaw;
			}
		}
		#endregion
	}
}
