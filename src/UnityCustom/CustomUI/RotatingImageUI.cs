/*
 * Spins a RectTransform about its forward axis by m_rotationSpeed degrees per second of unscaled
 * time, so it keeps turning when Time.timeScale is 0.
 */
using UnityEngine;

namespace UnityCustom.CustomUI
{
	public class RotatingImageUI : MonoBehaviour
	{
		public RectTransform m_rectTransform;
		public float m_rotationSpeed = 1;
		
		private void OnDestroy()
		{
			m_rectTransform = null;
		}
		
		private void Update()
		{
			m_rectTransform.Rotate(Vector3.forward * m_rotationSpeed * Time.unscaledDeltaTime);
		}

		public void Enable()
		{
			enabled = true;
		}

		public void Disable()
		{
			enabled = false;
		}
	}
}
