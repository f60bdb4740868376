// Stand-in for UnityEngine.UI.ScrollRect (the engine's scroll view): the content and the
// normalized scroll position (0..1 on each axis; 0 is left and bottom) are held; a change of
// position raises its value-changed event (m_OnValueChanged). Nothing scrolls on screen.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public partial class ScrollRect : UIBehaviour
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		[SerializeField] private RectTransform m_Content;
		[SerializeField] private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);
		[SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		protected ScrollRect() { }

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }

		public float horizontalNormalizedPosition
		{
			get { return m_NormalizedPosition.x; }
			set { SetNormalizedPosition(new Vector2(value, m_NormalizedPosition.y)); }
		}

		private void SetNormalizedPosition(Vector2 position)
		{
			if (position == m_NormalizedPosition) return;
			m_NormalizedPosition = position;
			m_OnValueChanged.Invoke(position);
		}
	}
}
