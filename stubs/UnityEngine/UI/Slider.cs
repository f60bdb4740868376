// Stand-in for UnityEngine.UI.Slider (the engine's value slider): the value is clamped to
// [minValue, maxValue] (rounded when the data sets m_WholeNumbers) and a change raises its
// value-changed event (m_OnValueChanged).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public partial class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] private RectTransform m_FillRect;
		[SerializeField] private float m_MinValue = 0f;
		[SerializeField] private float m_MaxValue = 1f;
		[SerializeField] private bool m_WholeNumbers;
		[SerializeField] private float m_Value;
		[SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

		protected Slider() { }

		public RectTransform fillRect { get { return m_FillRect; } set { m_FillRect = value; } }

		public float minValue
		{
			get { return m_MinValue; }
			set
			{
				if (m_MinValue == value) return;
				m_MinValue = value;
				Set(m_Value, true);
			}
		}

		public float maxValue
		{
			get { return m_MaxValue; }
			set
			{
				if (m_MaxValue == value) return;
				m_MaxValue = value;
				Set(m_Value, true);
			}
		}

		public virtual float value
		{
			get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
			set { Set(value, true); }
		}

		/// <summary>
		/// This stub only stores the new value and raises the event, unlike Unity's Slider, which
		/// also moves the fill rect's anchors to show the value.
		/// </summary>
		protected virtual void Set(float input, bool sendCallback)
		{
			float newValue = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
			if (m_WholeNumbers) newValue = Mathf.Round(newValue);
			if (m_Value == newValue) return;
			m_Value = newValue;
			if (sendCallback) m_OnValueChanged.Invoke(newValue);
		}
	}
}
