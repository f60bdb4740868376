// Stand-in for UnityEngine.UI.InputField (the engine's text entry): the text is held (cut to the
// character limit when the data sets one) and a change raises its value-changed event
// (m_OnValueChanged); the end of an edit is done by invoking onEndEdit with the text, as the
// keyboard's Done would.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public partial class InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField] private string m_Text = "";
		[SerializeField] private int m_CharacterLimit;
		[SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
		[SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

		protected InputField() { }

		public string text
		{
			get { return m_Text ?? ""; }
			set
			{
				string newText = value ?? "";
				if (m_CharacterLimit > 0 && newText.Length > m_CharacterLimit)
					newText = newText.Substring(0, m_CharacterLimit);
				if (m_Text == newText) return;
				m_Text = newText;
				m_OnValueChanged.Invoke(m_Text);
			}
		}

		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
	}
}
