// Stand-in for UnityEngine.UI.Graphic (the engine's base of drawn UI elements): the colour and
// raycast flag are held; dirtying is recorded and Rebuild runs OnPopulateMesh into a VertexHelper
// that keeps the mesh data. Nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public enum CanvasUpdate
	{
		Prelayout = 0,
		Layout = 1,
		PostLayout = 2,
		PreRender = 3,
		LatePreRender = 4,
		MaxUpdateValue = 5
	}

	public abstract partial class Graphic : UIBehaviour
	{
		[SerializeField] private Color m_Color = Color.white;
		[SerializeField] private bool m_RaycastTarget = true;
		[System.NonSerialized] private bool m_VertsDirty;
		[System.NonSerialized] private bool m_MaterialDirty;
		[System.NonSerialized] private bool m_LayoutDirty;
		[System.NonSerialized] private VertexHelper m_Mesh;

		protected Graphic() { }

		public virtual Color color
		{
			get { return m_Color; }
			set
			{
				if (m_Color == value) return;
				m_Color = value;
				SetVerticesDirty();
			}
		}

		public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

		/// <summary>A UI element always has a RectTransform (the engine requires one).</summary>
		public RectTransform rectTransform
		{
			get
			{
				if (!(transform is RectTransform))
					gameObject.AddComponent(typeof(RectTransform));
				return (RectTransform)transform;
			}
		}

		public CanvasRenderer canvasRenderer
		{
			get
			{
				CanvasRenderer renderer = GetComponent<CanvasRenderer>();
				return renderer != null ? renderer : gameObject.AddComponent<CanvasRenderer>();
			}
		}

		/// <summary>Stand-in side: the mesh built by the last Rebuild (empty before one).</summary>
		public VertexHelper mesh
		{
			get
			{
				if (m_Mesh == null) m_Mesh = new VertexHelper();
				return m_Mesh;
			}
		}

		public virtual void SetAllDirty()
		{
			SetLayoutDirty();
			SetVerticesDirty();
			SetMaterialDirty();
		}

		public virtual void SetLayoutDirty() { m_LayoutDirty = true; }

		public virtual void SetVerticesDirty() { m_VertsDirty = true; }

		public virtual void SetMaterialDirty() { m_MaterialDirty = true; }

		/// <summary>What the canvas runs before drawing: the mesh of a dirty graphic is built again.</summary>
		public virtual void Rebuild(CanvasUpdate update)
		{
			if (update != CanvasUpdate.PreRender) return;
			if (m_VertsDirty)
			{
				UpdateGeometry();
				m_VertsDirty = false;
			}
			m_MaterialDirty = false;
			m_LayoutDirty = false;
		}

		protected virtual void UpdateGeometry()
		{
			mesh.Clear();
			OnPopulateMesh(mesh);
		}

		/// <summary>The default mesh: the rect as one quad of the graphic's colour.</summary>
		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			Rect r = rectTransform.rect;
			vh.Clear();
			Color32 c = color;
			vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
			vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
			vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
			vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
			vh.AddTriangle(0, 1, 2);
			vh.AddTriangle(2, 3, 0);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			SetAllDirty();
		}
	}

	public abstract partial class MaskableGraphic : Graphic
	{
		[SerializeField] private bool m_Maskable = true;

		public bool maskable { get { return m_Maskable; } set { m_Maskable = value; } }

		/// <summary>Culls the graphic when the clip rect is invalid or misses the graphic's rect.</summary>
		public virtual void Cull(Rect clipRect, bool validRect)
		{
			bool cull = !validRect || !clipRect.Overlaps(WorldRect());
			canvasRenderer.cull = cull;
		}

		public virtual void RecalculateClipping() { }

		public virtual void RecalculateMasking() { SetMaterialDirty(); }

		private Rect WorldRect()
		{
			Rect local = rectTransform.rect;
			Vector3 min = transform.TransformPoint(new Vector3(local.xMin, local.yMin));
			Vector3 max = transform.TransformPoint(new Vector3(local.xMax, local.yMax));
			return Rect.MinMaxRect(Mathf.Min(min.x, max.x), Mathf.Min(min.y, max.y), Mathf.Max(min.x, max.x), Mathf.Max(min.y, max.y));
		}
	}
}
