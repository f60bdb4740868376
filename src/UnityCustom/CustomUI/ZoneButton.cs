/*
 * A press zone that treats a pointer press and, on touch-capable devices, the pointer entering it
 * as two separate activation sources. Two flags record which sources are on; the activation event
 * and the graphic's scale-up happen only when the first source arrives, and the deactivation event
 * and scale reset only when the last one leaves. Turning Interactable off clears both sources and
 * runs the deactivation path, so listeners get a deactivation event with null data even if the
 * zone was not active.
 */
namespace UnityCustom.CustomUI
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class ZoneButton : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField]
        [Header("Graphic feedback")]
        private Graphic m_targetGraphic = null;

        /// <summary>
        /// Captured in Awake and used for both scale-up and reset, so scale changes made to the
        /// graphic after Awake are overwritten.
        /// </summary>
        private Vector3 m_scaleAtStart;

        private bool m_isActivatedByPointerDown;
        private bool m_isActivatedByPointerEnter;

        [Header("Activation")]
        [SerializeField]
        private ZoneButtonActivationEvent m_onActivationEvent = null;
        [SerializeField]
        private ZoneButtonActivationEvent m_onDeactivationEvent = null;

        /// <summary>
        /// Protected so DraggableZoneButton can apply the same check to drags.
        /// </summary>
        [SerializeField]
        [Tooltip("Can the Selectable be interacted with?")]
        protected bool m_interactable = true;

        [SerializeField]
        private bool m_scaleImage = true;

        /// <summary>
        /// Multiplies the starting scale while active: a start scale of (1, 1, 1) with 1.1 becomes
        /// (1.1, 1.1, 1.1).
        /// </summary>
        [SerializeField]
        private float m_scaleFactor = 1.1f;

        #region Lifetime cycle management
        private void OnDestroy()
        {
            m_targetGraphic = null;

            m_onActivationEvent = null;
            m_onDeactivationEvent = null;
        }

        protected override void Awake()
        {
            base.Awake();

            // m_targetGraphic must be assigned, as its starting scale is read here.
            m_scaleAtStart = m_targetGraphic.transform.localScale;
            m_isActivatedByPointerDown = false;
            m_isActivatedByPointerEnter = false;
        }
        #endregion
        #region Input callbacks
        public void OnPointerDown(PointerEventData eventData)
        {
            if (!m_interactable)
            {
                return;
            }

            // TryActivate runs before this source's flag is set, so it only succeeds if the
            // pointer has not already activated the zone by entering: enter then press raises one
            // activation event, not two.
            if (TryActivate() && m_onActivationEvent != null)
            {
                m_onActivationEvent.Invoke(eventData);
            }

            m_isActivatedByPointerDown = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!m_interactable)
            {
                return;
            }

            // The flag is cleared before TryDeactivate so that the check sees only the remaining
            // source; if the pointer is still inside through enter, nothing is deactivated.
            m_isActivatedByPointerDown = false;
            if (TryDeactivate() && m_onDeactivationEvent != null)
            {
                m_onDeactivationEvent.Invoke(eventData);
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Enter and exit are ignored without touch support, so on mouse-only platforms
            // hovering does not activate the zone and only a press does.
            if (!Input.touchSupported)
            {
                return;
            }

            if (!m_interactable)
            {
                return;
            }

            if (TryActivate() && m_onActivationEvent != null)
            {
                m_onActivationEvent.Invoke(eventData);
            }

            m_isActivatedByPointerEnter = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (!Input.touchSupported)
            {
                return;
            }

            if (!m_interactable)
            {
                return;
            }

            m_isActivatedByPointerEnter = false;
            if (TryDeactivate() && m_onDeactivationEvent != null)
            {
                m_onDeactivationEvent.Invoke(eventData);
            }
        }
        #endregion

        /// <summary>
        /// Succeeds only while no source is on; callers set their own flag afterward, so the first
        /// source wins.
        /// </summary>
        private bool TryActivate()
        {
            if(!m_isActivatedByPointerDown && !m_isActivatedByPointerEnter)
            {
                if(m_scaleImage)
                {
                    m_targetGraphic.transform.localScale = m_scaleAtStart * m_scaleFactor;
                }
                return true;
            }
            return false;
        }

        private bool TryDeactivate()
        {
            if (!m_isActivatedByPointerDown && !m_isActivatedByPointerEnter)
            {
                if (m_scaleImage)
                {
                    m_targetGraphic.transform.localScale = m_scaleAtStart;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Clears both sources first, so TryDeactivate always succeeds and the deactivation event
        /// fires with null pointer data.
        /// </summary>
        private void ForceDeactivate()
        {
            m_isActivatedByPointerEnter = false;
            m_isActivatedByPointerDown = false;
            if (TryDeactivate() && m_onDeactivationEvent != null)
            {
                m_onDeactivationEvent.Invoke(null);
            }
        }

        #region public methods 
        public void Display(bool display, bool changeInteractable)
        {
            m_targetGraphic.enabled = display;
            if (changeInteractable)
            {
                Interactable = display;
            }
        }

        /// <summary>
        /// With changeInteractable, deactivation runs after the object is already inactive, so the
        /// forced deactivation event is raised while it is hidden.
        /// </summary>
        public void Activate(bool activate, bool changeInteractable)
        {
            gameObject.SetActive(activate);
            if (changeInteractable)
            {
                Interactable = activate;
            }
        }
        #endregion

        #region properties
        public bool Interactable
        {
            get { return m_interactable; }
            // Setting false forces deactivation every time, even when the zone was already
            // non-interactable.
            set
            {
                if (!value)
                {
                    ForceDeactivate();
                }
                m_interactable = value;
            }
        }
        #endregion

        /// <summary>
        /// Shared by the activation and deactivation events here and the drag event in
        /// DraggableZoneButton.
        /// </summary>
        [System.Serializable]
        public class ZoneButtonActivationEvent : UnityEngine.Events.UnityEvent<PointerEventData>
        { }
    }
}
