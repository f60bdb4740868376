/*
 * An editor-created asset that holds one camera view: offset, angle, speed and distance ranges,
 * bounds, height lock and input rotation. It exposes these only through read-only properties.
 * GameCamera copies all of them into its own fields whenever this config becomes current.
 */
namespace LanvaNix.Gameplay.Cameras
{
	#region Using Directives
	using UnityEngine;
	#endregion

	[CreateAssetMenu(fileName = "cameraConfig", menuName = "LanvaNix/Gameplay/Camera/Camera config")]
	public class GameCameraConfig : ScriptableObject
	{
		#region Attributes
		#region Inspector
		[SerializeField]
		[Header("Position")]
		private Vector3 m_targetOffset = Vector3.zero;
		[SerializeField]
		private Vector3 m_angle = Vector3.zero;

		/// <summary>
		/// x is the speed at the near distance and y the speed at the far distance of
		/// m_targetDistanceToMove.
		/// </summary>
		[SerializeField]
		[Header("Camera moves settings")]
		private Vector2 m_cameraMoveSpeed = Vector2.zero;
		/// <summary>
		/// Near (x) and far (y) distances for the speed ramp; x is also the stop radius. They must
		/// differ, because GameCamera divides by y minus x.
		/// </summary>
		[SerializeField]
		private Vector2 m_targetDistanceToMove = Vector2.zero;
		/// <summary>
		/// Zero-size at the origin by default; OnGameStarted always clamps into it, so leaving it
		/// unset collapses that snap to the origin.
		/// </summary>
		[SerializeField]
		private Bounds m_cameraBounds = default(Bounds);

		[SerializeField]
		[Header("Input Rotation")]
		private bool m_rotateInput = false;

		[SerializeField]
		private bool m_useConstantHeight = true;
		[SerializeField]
		private float m_height = 8;

		[SerializeField]
		[Header("Orientation")]
		private bool m_useConstantAngle = true;
		/// <summary>
		/// Passed to GameManager.RotateInputs only when m_rotateInput is set.
		/// </summary>
		[SerializeField]
		private float m_inputRotationAngle = 90;
		#endregion
		#endregion

		#region Accessors
		public Vector3 TargetOffset { get { return m_targetOffset; } }
		public Vector2 CameraMoveSpeed { get { return m_cameraMoveSpeed; } }
		public Vector2 TargetDistanceToMove { get { return m_targetDistanceToMove; } }
		public Bounds CameraBounds { get { return m_cameraBounds; } }
		public bool UseConstantHeight { get { return m_useConstantHeight; } }
		public float Height { get { return m_height; } }
		public bool UseConstantAngle { get { return m_useConstantAngle; } }
		public Vector3 Angle { get { return m_angle; } }
		public bool RotateInput { get { return m_rotateInput; } }
		public float InputRotationAngle { get { return m_inputRotationAngle; } }
		#endregion
	}
}
