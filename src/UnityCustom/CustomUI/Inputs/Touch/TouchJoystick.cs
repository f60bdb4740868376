/*
 * Drives an on-screen virtual joystick: pointer positions in screen space are compared with the
 * screen position of the background image to get an axis value limited to the unit circle, and the
 * knob is moved to match. The base position is captured through RenderingCamera in Init or
 * Activate, so one of them must run before any pointer handler; until then offsets are measured
 * from the screen origin. The touched, moved and released handlers take PointerEventData, matching
 * ZoneButtonActivationEvent, and releasing returns the axis to zero.
 */
namespace UnityCustom.CustomUI.Inputs.Touch
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class TouchJoystick : MonoBehaviour
    {
        [Header("UI")]
        [SerializeField]
        private Image m_joystickBackground = null;
        [SerializeField]
        private Image m_joystickMovingPart = null;
        [SerializeField]
        private DraggableZoneButton m_zoneButton = null;

        [Header("Input")]
        [SerializeField]
        private float m_moveRange = 150f;

        [System.NonSerialized]
        private Vector2 m_axisValue = Vector2.zero;

        [System.NonSerialized]
        private Vector2 m_basePositon = new Vector2(0f, 0f);

        [System.NonSerialized]
        private bool m_wasEnabled = false;

        [System.NonSerialized]
        private Camera m_renderingCamera = null;

        #region public methods

        /// <summary>
        /// A null camera keeps any existing one, and RenderingCamera then falls back to the parent
        /// canvas camera.
        /// </summary>
        public void Init(Camera camera)
        {
            if(camera != null)
            {
                m_renderingCamera = camera;
            }

            m_basePositon = RenderingCamera.WorldToScreenPoint(m_joystickBackground.transform.position);
        }

        public void Activate(bool activate)
        {
            if(activate)
            {
                Activate();
            }
            else
            {
                Deactivate();
            }
        }

        public void Activate()
        {
            gameObject.SetActive(true);
            m_zoneButton.Interactable = true;
            // The base position is recomputed on every activation, and feeding the base position
            // itself to OnAxisValueChanged resets the axis and the knob to zero.
            m_basePositon = RenderingCamera.WorldToScreenPoint(m_joystickBackground.transform.position);
            OnAxisValueChanged(m_basePositon);
        }

        public void Deactivate()
        {
            // Interactable is turned off while the object is still active; ZoneButton's setter
            // then forces its deactivation event before the object is hidden.
            m_zoneButton.Interactable = false;
            gameObject.SetActive(false);
        }

        public void OnJoystickTouched(PointerEventData eventData)
        {
            OnAxisValueChanged(eventData.position);
        }

        public void OnJoystickReleased(PointerEventData eventData)
        {
            OnAxisValueChanged(m_basePositon);
        }

        public void OnJoystickMoved(PointerEventData eventData)
        {
            OnAxisValueChanged(eventData.position);
        }

        private void OnAxisValueChanged(Vector2 referencePosition)
        {
            Vector2 moveDirection = referencePosition - m_basePositon;
            // Example with a range of 150: a pointer 75 px right of the base gives (0.5, 0); 300
            // px right gives (2, 0), whose squared magnitude 4 exceeds 1, so it is normalized to
            // (1, 0).
            m_axisValue = moveDirection / m_moveRange;
            if (m_axisValue.sqrMagnitude > 1)
            {
                m_axisValue.Normalize();
            }

            // The knob is placed at axis × range from its anchor, so it never moves farther than
            // m_moveRange from it.
            m_joystickMovingPart.rectTransform.anchoredPosition = m_axisValue * m_moveRange;
        }

        private void DisplayRenderers(bool display)
        {
            m_joystickBackground.enabled = display;
            m_joystickMovingPart.enabled = display;
        }  
        #endregion
        #region parobilites methods

        public Vector2 AxisValue
        {
            get { return m_axisValue; }  
        }

        /// <summary>
        /// Resolved lazily: on first use it takes the worldCamera of the nearest parent Canvas and
        /// caches it.
        /// </summary>
        public Camera RenderingCamera
        {
            get
            {
                if(m_renderingCamera == null)
                {
                    Canvas canvas = GetComponentInParent<Canvas>();
                    m_renderingCamera = canvas.worldCamera;
                }

                return m_renderingCamera;
            }
        }
        #endregion
    }
}
