// Stand-in for UnityEngine.UI.Graphic (the engine's base of drawn UI elements): the colour is
// held; dirtying changes nothing, as nothing is drawn or rebuilt.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract partial class Graphic : UIBehaviour
	{
		[SerializeField] private Color m_Color = Color.white;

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

		public virtual void SetAllDirty()
		{
			SetLayoutDirty();
			SetVerticesDirty();
			SetMaterialDirty();
		}

		public virtual void SetLayoutDirty() { }

		public virtual void SetVerticesDirty() { }

		public virtual void SetMaterialDirty() { }

		/// <summary>Nothing calls it (no mesh is built); it is here for src/'s override.</summary>
		protected virtual void OnPopulateMesh(VertexHelper vh) { }

		protected override void OnEnable()
		{
			base.OnEnable();
			SetAllDirty();
		}
	}

	public abstract partial class MaskableGraphic : Graphic
	{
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
