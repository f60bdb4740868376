// Stand-in for UnityEngine.UI.Toggle (the engine's on/off switch): setting isOn to a new value
// raises its value-changed event (m_OnValueChanged, which a prefab's data may set up).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public partial class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] private bool m_IsOn;
		[SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();

		protected Toggle() { }

		public bool isOn
		{
			get { return m_IsOn; }
			set { Set(value, true); }
		}

		private void Set(bool value, bool sendCallback)
		{
			if (m_IsOn == value) return;
			m_IsOn = value;
			if (sendCallback) m_OnValueChanged.Invoke(m_IsOn);
		}
	}
}
