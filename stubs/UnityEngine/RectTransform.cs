// Stand-in for UnityEngine.RectTransform (the engine's transform of a UI element): holds its
// rectangle settings (anchors, pivot, size and position against the anchors) and works out its
// rect from them and its parent's rect; its local position follows the anchored position.
namespace UnityEngine
{
	public partial class RectTransform : Transform
	{
		private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		private Vector2 m_AnchoredPosition = Vector2.zero;
		private Vector2 m_SizeDelta = new Vector2(100f, 100f);
		private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; FollowAnchors(); } }

		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; FollowAnchors(); } }

		public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; FollowAnchors(); } }

		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; FollowAnchors(); } }

		/// <summary>The rectangle in local space: its size is the anchors' span of the parent's rect
		/// plus sizeDelta, placed around the pivot.</summary>
		public Rect rect
		{
			get
			{
				Vector2 size = Vector2.Scale(m_AnchorMax - m_AnchorMin, ParentRect().size) + m_SizeDelta;
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		private Rect ParentRect()
		{
			RectTransform parentRect = parent as RectTransform;
			return parentRect != null ? parentRect.rect : new Rect(0f, 0f, 0f, 0f);
		}

		/// <summary>Places the local position at the anchors' reference point plus the anchored position.</summary>
		private void FollowAnchors()
		{
			RectTransform parentRect = parent as RectTransform;
			if (parentRect == null) return;
			Rect area = parentRect.rect;
			Vector2 anchor = m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
			Vector2 reference = area.position + Vector2.Scale(anchor, area.size);
			Vector3 local = localPosition;
			localPosition = new Vector3(reference.x + m_AnchoredPosition.x, reference.y + m_AnchoredPosition.y, local.z);
		}
	}
}
