// Stand-in for UnityEngine.UI.Scrollbar (the engine's scroll bar): the value (0..1) and the handle
// size are held; a change of value raises its value-changed event (m_OnValueChanged).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public partial class Scrollbar : Selectable
	{
		[Serializable]
		public class ScrollEvent : UnityEvent<float> { }

		[SerializeField] private float m_Value;
		[SerializeField] private float m_Size = 0.2f;
		[SerializeField] private ScrollEvent m_OnValueChanged = new ScrollEvent();

		protected Scrollbar() { }

		public float value
		{
			get { return m_Value; }
			set { Set(value, true); }
		}

		public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }

		private void Set(float input, bool sendCallback)
		{
			float newValue = Mathf.Clamp01(input);
			if (m_Value == newValue) return;
			m_Value = newValue;
			if (sendCallback) m_OnValueChanged.Invoke(newValue);
		}
	}
}
