/*
 * Keeps a camera following a target: each LateUpdate moves the local position of m_cameraTransform
 * toward the target plus an offset, faster the farther away it is, and clamps it to bounds when
 * required. Settings come from GameCameraConfig assets, which ChangeCameraConfig copies into
 * private fields that LateUpdate reads, so nothing config-driven works until a config has been
 * applied through CenterCamera, OnIntroFinished or the public ChangeCameraConfig. SetTarget starts
 * a timed blend from the old position, and the game-state handlers re-center the camera, toggle
 * the bounds flag or forward to the optional GameCameraAnimations. Call Init before any of these.
 */
namespace LanvaNix.Gameplay.Cameras
{
	#region Using Directives
	using System.Collections;
	using UnityEngine;

	using UnityCustom.CustomUtils;
	#endregion

	public class GameCamera : MonoBehaviour
	{
		//General
		#region General
		[SerializeField][Header("General")]
		private Camera m_linkedCamera = null;
		/// <summary>
		/// The transform that is actually moved; when left empty, Awake falls back to the linked
		/// camera's transform.
		/// </summary>
		[SerializeField]
		private Transform m_cameraTransform = null;
		/// <summary>
		/// Optional; every call on it is null-checked, so the camera works without animations.
		/// </summary>
		[SerializeField]
		private GameCameraAnimations m_cameraAnimations = null;
		#endregion

		//Camera configs
		#region Camera configs
		[SerializeField][Header("Camera configs")]
		private GameCameraConfig[] m_cameraConfigs = null;
		/// <summary>
		/// Index into m_cameraConfigs that Init makes current; it must be in range, because
		/// ChangeCameraConfig indexes the array directly.
		/// </summary>
		[SerializeField]
		private int m_defaultCameraConfigIdx = 0;
		#endregion

		#region Target choice
		[SerializeField][Header("Target choice")]
		private Transform m_cameraTarget = null;
		#endregion

		#region Target change settings
		/// <summary>
		/// Duration in seconds of the blend after a target change; it is a divisor in LateUpdate,
		/// so it must be positive.
		/// </summary>
		[SerializeField][Header("Target change settings")]
		private float m_targetChangeLerpTime = 0.5f;

		/// <summary>
		/// While set, LateUpdate clears it and skips moving once the target is inside the minimum
		/// distance.
		/// </summary>
		[System.NonSerialized]
		private bool m_isMoving = false;
		/// <summary>
		/// Square of TargetDistanceToMove.x, so it can be compared with sqrMagnitude without a
		/// square root.
		/// </summary>
		[System.NonSerialized]
		private float m_minSqrDistanceToMove;
		/// <summary>
		/// Camera position captured by SetTarget and used as the start of the target-change blend.
		/// </summary>
		[System.NonSerialized]
		private Vector3 m_formerTargetPosition;
		[System.NonSerialized]
		private float m_lastTargetChangeTime;
		[System.NonSerialized]
		private bool m_isChangingTarget = false;
		#endregion

		#region Camera config attributes
		/// <summary>
		/// Copies of the active config's values; LateUpdate reads only these, never the asset
		/// itself.
		/// </summary>
		[System.NonSerialized]
		private GameCameraConfig m_usedConfig;
		[System.NonSerialized]
		private int m_currentCameraConfigIdx;
		[System.NonSerialized]
		private Vector3 m_targetOffset;
		[System.NonSerialized]
		private Vector2 m_cameraMoveSpeed;
		/// <summary>
		/// x is the distance at which speed is CameraMoveSpeed.x, and y the distance at which it
		/// reaches CameraMoveSpeed.y.
		/// </summary>
		[System.NonSerialized]
		private Vector2 m_targetDistanceToMove;
		[System.NonSerialized]
		private Bounds m_cameraBounds;
		/// <summary>
		/// Not taken from the config: OnFaceoffStarted sets it, while OnGoalScored and OnHatTrick
		/// clear it.
		/// </summary>
		[System.NonSerialized]
		private bool m_mustStayInBounds = false;
		[System.NonSerialized]
		private bool m_useConstantHeight = false;
		[System.NonSerialized]
		private float m_constantHeight;
		[System.NonSerialized]
		private bool m_useConstantAngle = false;
		[System.NonSerialized]
		private Vector3 m_constantAngle;
		#endregion

		private void Awake()
		{
			if (m_cameraTransform == null)
			{
				m_cameraTransform = m_linkedCamera.transform;
			}
		}

		/// <summary>
		/// Only records the current index; the config itself is applied later, through
		/// CenterCamera, OnIntroFinished or ChangeCameraConfig.
		/// </summary>
		public void Init()
		{
			m_minSqrDistanceToMove = m_targetDistanceToMove.x * m_targetDistanceToMove.x;

			m_currentCameraConfigIdx = m_defaultCameraConfigIdx;

			if (m_cameraAnimations != null)
			{
				m_cameraAnimations.Init(this);
			}
		}

		/// <summary>
		/// Copies the config, immediately snaps the height and angle when the config locks them,
		/// cancels any target blend and switches the GameManager's input rotation on or off. The
		/// index must be valid.
		/// </summary>
		private void ChangeCameraConfig(int usedConfig)
		{
			m_usedConfig = m_cameraConfigs[usedConfig];

			m_targetOffset = m_usedConfig.TargetOffset;
			m_targetDistanceToMove = m_usedConfig.TargetDistanceToMove;
			m_minSqrDistanceToMove = m_targetDistanceToMove.x * m_targetDistanceToMove.x;
			m_cameraMoveSpeed = m_usedConfig.CameraMoveSpeed;
			m_cameraBounds = m_usedConfig.CameraBounds;

			m_useConstantHeight = m_usedConfig.UseConstantHeight;
			m_constantHeight = m_usedConfig.Height;

			// Only y is replaced; x and z keep the current position.
			if (m_useConstantHeight)
			{
				Vector3 position = Position;
				position.y = m_constantHeight;
				Position = position;
			}

			m_useConstantAngle = m_usedConfig.UseConstantAngle;
			m_constantAngle = m_usedConfig.Angle;

			if (m_useConstantAngle)
			{
				m_cameraTransform.eulerAngles = m_constantAngle;
			}

			// The blend would otherwise pull the camera back toward a position recorded before
			// this snap.
			m_isChangingTarget = false;

			if (m_usedConfig.RotateInput)
			{
				Singleton<GameManager>.Instance.RotateInputs(m_usedConfig.InputRotationAngle);
			}
			else
			{
				Singleton<GameManager>.Instance.StopInputRotation();
			}
		}

		/// <summary>
		/// Runs after Update, so the target has already moved this frame.
		/// </summary>
		private void LateUpdate()
		{
			if (m_cameraTarget == null)
			{
				return;
			}

			Vector3 perfectCameraPosition = m_cameraTarget.position;
			// Vector from the camera to the point the camera should reach, which is the target
			// shifted by the offset.
			Vector3 distanceToCameraTarget = perfectCameraPosition - Position + m_targetOffset;

			if (m_useConstantHeight)
			{
				// With the height locked, any vertical gap cannot be closed, so it must not count
				// toward distance or direction.
				distanceToCameraTarget.y = 0;
			}

			if (m_isMoving && (distanceToCameraTarget.sqrMagnitude < m_minSqrDistanceToMove))
			{
				m_isMoving = false;
				return;
			}

			if (!m_isMoving)
			{
				m_isMoving = true;
			}

			// Maps distance onto the speed range; Mathf.Lerp clamps t. Example: distances (2,6),
			// speeds (1,5), distance 4 gives lerp 0.5 and speed 3; below 2 the speed is 1, above 6
			// it is 5. The two distances must differ.
			float lerp = (distanceToCameraTarget.magnitude - m_targetDistanceToMove.x) / (m_targetDistanceToMove.y - m_targetDistanceToMove.x);
			float actualCameraSpeed = Mathf.Lerp(m_cameraMoveSpeed.x, m_cameraMoveSpeed.y, lerp);
			Vector3 deplacement = distanceToCameraTarget.normalized * actualCameraSpeed * Time.deltaTime;
			Vector3 actualPosition = Position;
			Vector3 targetPosition = actualPosition + deplacement;

			// Clamping happens only while m_mustStayInBounds is set.
			if (m_mustStayInBounds && !m_cameraBounds.Contains(targetPosition))
			{
				targetPosition = m_cameraBounds.ClosestPoint(targetPosition);
			}

			if (m_isChangingTarget)
			{
				// Example: 0.25 s after SetTarget with a 0.5 s blend, lerpTime is 0.5, so the
				// camera sits halfway between the former position and this frame's computed one;
				// Vector3.Lerp clamps beyond 1.
				float lerpTime = (Time.time - m_lastTargetChangeTime) / m_targetChangeLerpTime;

				targetPosition = Vector3.Lerp(m_formerTargetPosition, targetPosition, lerpTime);

				if (lerpTime >= 1)
				{
					m_isChangingTarget = false;
				}
			}

			Position = targetPosition;
		}

		#region Target
		/// <summary>
		/// Reassigning the same target does nothing. A null target stops following, because
		/// LateUpdate returns early. A change made during a blend keeps the original start time and
		/// position.
		/// </summary>
		public void SetTarget(Transform target)
		{
			if (target != m_cameraTarget)
			{
				m_cameraTarget = target;

				if (m_cameraTarget != null && !m_isChangingTarget)
				{
					m_isChangingTarget = true;

					m_lastTargetChangeTime = Time.time;
					m_formerTargetPosition = Position;
				}
			}
		}
		#endregion

		#region Optionnal animations
		/// <summary>
		/// Resets the linked camera's local pose, zeroes x of Position, then reapplies the current
		/// config, which may snap the height and angle.
		/// </summary>
		private void CenterCamera()
		{
			m_linkedCamera.transform.localPosition = Vector3Utils.VECTOR3_ZERO;
			m_linkedCamera.transform.localRotation = Quaternion.identity;
			Vector3 position = Position;
			position.x = 0;
			Position = position;

			ChangeCameraConfig(m_currentCameraConfigIdx);
		}
		#endregion

		#region State machine center camera behaviour
		/// <summary>
		/// Snaps straight to the target plus offset, keeping the current height, and always clamps
		/// into the config bounds whatever m_mustStayInBounds says. The target must not be null.
		/// </summary>
		public void OnGameStarted(Transform target)
		{
			m_cameraTarget = target;
			m_isChangingTarget = false;
			Vector3 position = m_cameraTarget.position + m_targetOffset;
			position.y = Position.y;

			if (!m_cameraBounds.Contains(position))
			{
				position = m_cameraBounds.ClosestPoint(position);
			}

			Position = position;
		}

		public void OnFaceoffStarted()
		{
			if (m_cameraAnimations != null)
			{
				m_cameraAnimations.OnFaceoffStart();
			}

			CenterCamera();
			m_mustStayInBounds = true;
		}

		public void OnFaceoffFinished()
		{
			if (m_cameraAnimations != null)
			{
				m_cameraAnimations.OnFaceoffEnd();
			}
		}

		public void OnGoalScored()
		{
			if (m_cameraAnimations != null)
			{
				m_cameraAnimations.OnGoal();
			}

			m_mustStayInBounds = false;
		}

		/// <summary>
		/// The pose is reset only when animations exist: zero position and a 180-degree yaw.
		/// </summary>
		public void OnIntroStarted()
		{
			if (m_cameraAnimations != null)
			{
				m_cameraAnimations.PlayIntro(true);

				m_cameraTransform.localPosition = Vector3Utils.VECTOR3_ZERO;
				m_cameraTransform.localRotation = Quaternion.Euler(0f, 180f, 0f);
			}
		}

		public void OnGamePeriodInterludeStarted()
		{
			CenterCamera();

			if (m_cameraAnimations != null)
			{
				m_cameraAnimations.PlayPeriodInterludeAnim(true);
			}
		}

		public void OnGamePeriodInterludeEnded()
		{
			if (m_cameraAnimations != null)
			{
				m_cameraAnimations.PlayPeriodInterludeAnim(false);
			}
		}

		/// <summary>
		/// Clearing the target stops LateUpdate from moving the camera, leaving it to the animation
		/// and any CenterCameraOnAsync glide.
		/// </summary>
		public void OnHatTrick()
		{
			if (m_cameraAnimations != null)
			{
				m_cameraAnimations.PlayHattrickAnim();
			}

			m_cameraTarget = null;
			m_mustStayInBounds = false;
		}

		/// <summary>
		/// Both branches end by applying the current config; with animations, CenterCamera does
		/// this after resetting the pose.
		/// </summary>
		public void OnIntroFinished()
		{
			if (m_cameraAnimations != null)
			{
				m_cameraAnimations.PlayIntro(false);
				CenterCamera();
			}
			else
			{
				ChangeCameraConfig(m_currentCameraConfigIdx);
			}
		}

		public void SkipIntroAnimation()
		{
			CenterCamera();
		}

		/// <summary>
		/// Cycles through configs, wrapping around: with 3 configs, index 2 becomes 0. It then
		/// snaps to the target, if one is set.
		/// </summary>
		public void ChangeCameraConfig()
		{
			m_currentCameraConfigIdx = (m_currentCameraConfigIdx + 1) % m_cameraConfigs.Length;
			ChangeCameraConfig(m_currentCameraConfigIdx);

			if (m_cameraTarget != null)
			{
				ResetCameraPosition();
			}
		}
		#endregion

		/// <summary>
		/// Uses the config's Height even when UseConstantHeight is off.
		/// </summary>
		private void ResetCameraPosition()
		{
			Vector3 perfectPosition = m_cameraTarget.position + m_targetOffset;
			perfectPosition.y = m_usedConfig.Height;
			Position = perfectPosition;
		}

		#region Tutorial
		/// <summary>
		/// Sets the pose directly. If a target is still set, LateUpdate keeps moving Position
		/// afterwards.
		/// </summary>
		public void CenterCameraOn(Vector3 position, Vector3 rotation)
		{
			m_cameraTransform.localPosition = position;
			m_cameraTransform.localEulerAngles = rotation;
		}

		public void CenterCameraOnAsync(Vector3 position, Vector3 rotation, float time)
		{
			StartCoroutine(CenterCameraOnAsyncRoutine(position, rotation, time));
		}

		/// <summary>
		/// Linear interpolation of local position and Euler angles over the given time, ending with
		/// an exact assignment. If time is zero or less, the loop is skipped and the pose snaps.
		/// </summary>
		private IEnumerator CenterCameraOnAsyncRoutine(Vector3 position, Vector3 rotation, float time)
		{
			Vector3 startingPos = m_cameraTransform.localPosition;
			Vector3 startingRot = m_cameraTransform.localEulerAngles;

			Vector3 deltaPos = position - startingPos;
			Vector3 deltaRot = rotation - startingRot;

			float elapsedTime = 0.0f;

			while (elapsedTime < time)
			{
				m_cameraTransform.localPosition = (startingPos + deltaPos * (elapsedTime / time));
				m_cameraTransform.localEulerAngles = (startingRot + deltaRot * (elapsedTime / time));

				elapsedTime += Time.deltaTime;
				yield return null;
			}

			m_cameraTransform.localPosition = position;
			m_cameraTransform.localEulerAngles = rotation;
		}
		#endregion

		public Camera LinkedCamera
		{
			get
			{
				return m_linkedCamera;
			}
		}

		/// <summary>
		/// Local position of m_cameraTransform, which is the space that bounds, offsets and
		/// LateUpdate all work in.
		/// </summary>
		public Vector3 Position
		{
			get
			{
				return m_cameraTransform.localPosition;
			}
			set
			{
				m_cameraTransform.localPosition = value;
			}
		}
	}
}
