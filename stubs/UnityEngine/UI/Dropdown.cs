// Stand-in for UnityEngine.UI.Dropdown (the engine's drop-down list): the options and the chosen
// index are held; choosing another index raises its value-changed event (m_OnValueChanged, which
// a prefab's data may set up).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public partial class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			[SerializeField] private string m_Text;

			public OptionData() { }

			public string text { get { return m_Text; } set { m_Text = value; } }
		}

		[Serializable]
		public class DropdownEvent : UnityEvent<int> { }

		[SerializeField] private List<OptionData> m_Options = new List<OptionData>();
		[SerializeField] private int m_Value;
		[SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

		protected Dropdown() { }

		public List<OptionData> options { get { return m_Options; } set { m_Options = value; } }

		public int value
		{
			get { return m_Value; }
			set
			{
				int newValue = Mathf.Clamp(value, 0, Math.Max(0, m_Options.Count - 1));
				if (m_Value == newValue) return;
				m_Value = newValue;
				m_OnValueChanged.Invoke(m_Value);
			}
		}
	}
}
