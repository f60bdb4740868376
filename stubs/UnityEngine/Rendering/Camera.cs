// Stand-in for UnityEngine.Camera (the engine's view into the scene): holds its settings and does
// the plain projection math (perspective or orthographic, from its transform); nothing is drawn.
namespace UnityEngine
{
	public partial class Camera : Behaviour
	{
		private float m_fieldOfView = 60f;
		private bool m_orthographic;
		private float m_orthographicSize = 5f;
		private float m_nearClipPlane = 0.3f;
		private float m_farClipPlane = 1000f;
		private int m_cullingMask = -1;
		private Color m_backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		private bool m_useOcclusionCulling = true;
		private RenderTexture m_targetTexture;
		[System.NonSerialized] private float m_aspect = -1f;

		/// <summary>The main camera: the stand-in has no tags, so an enabled camera on an active object
		/// named "Main Camera" (the engine's name for it), else the first enabled camera of the scene.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Engine.SceneObjects)
				{
					if (go.m_destroyed || !go.activeInHierarchy) continue;
					foreach (Component c in go.m_components)
					{
						Camera camera = c as Camera;
						if (camera == null || camera.m_destroyed || !camera.enabled) continue;
						if (go.name == "Main Camera") return camera;
						if (first == null) first = camera;
					}
				}
				return first;
			}
		}

		public float fieldOfView { get { return m_fieldOfView; } set { m_fieldOfView = value; } }
		public bool orthographic { get { return m_orthographic; } set { m_orthographic = value; } }
		public float nearClipPlane { get { return m_nearClipPlane; } set { m_nearClipPlane = value; } }
		public float farClipPlane { get { return m_farClipPlane; } set { m_farClipPlane = value; } }
		public int cullingMask { get { return m_cullingMask; } set { m_cullingMask = value; } }
		public Color backgroundColor { get { return m_backgroundColor; } set { m_backgroundColor = value; } }
		public bool useOcclusionCulling { get { return m_useOcclusionCulling; } set { m_useOcclusionCulling = value; } }
		public RenderTexture targetTexture { get { return m_targetTexture; } set { m_targetTexture = value; } }

		public int pixelWidth { get { return m_targetTexture != null ? m_targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return m_targetTexture != null ? m_targetTexture.height : Screen.height; } }

		/// <summary>Width over height: the view's unless set.</summary>
		public float aspect
		{
			get { return m_aspect > 0f ? m_aspect : (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); }
			set { m_aspect = value; }
		}

		/// <summary>Changes nothing: the stand-in draws nothing.</summary>
		public void SetReplacementShader(Shader shader, string replacementTag) { }

		/// <summary>Draws nothing: the stand-in has no renderer.</summary>
		public void Render() { }

		/// <summary>x, y in 0..1 across the view (0,0 bottom left); z is the distance in front of the camera.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight, halfWidth;
			if (m_orthographic)
			{
				halfHeight = m_orthographicSize;
			}
			else
			{
				float depth = Mathf.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
				halfHeight = Mathf.Tan(m_fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
			}
			halfWidth = halfHeight * aspect;
			return new Vector3(local.x / halfWidth * 0.5f + 0.5f, local.y / halfHeight * 0.5f + 0.5f, local.z);
		}

		/// <summary>x, y in pixels of the view; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 viewport = WorldToViewportPoint(position);
			return new Vector3(viewport.x * pixelWidth, viewport.y * pixelHeight, viewport.z);
		}
	}
}
