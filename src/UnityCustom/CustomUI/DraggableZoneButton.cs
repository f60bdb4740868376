/*
 * Adds drag reporting to ZoneButton: the start and end of a drag reuse the enter and exit
 * handling, and each drag step raises a drag event with the pointer data while the button is
 * interactable.
 */
namespace UnityCustom.CustomUI
{
    using UnityEngine.EventSystems;

    public class DraggableZoneButton : ZoneButton, IDragHandler, IEndDragHandler, IBeginDragHandler
    {
        [UnityEngine.Header("Drag")]
        [UnityEngine.SerializeField]
        private ZoneButtonActivationEvent m_onDragged = null;

        public void OnDrag(PointerEventData eventData)
        {
            if (!m_interactable)
            {
                return;
            }

            if (m_onDragged != null)
            {
                m_onDragged.Invoke(eventData);
            }
        }

        /// <summary>
        /// OnPointerEnter does nothing when touch is not supported, so starting a drag activates
        /// the button only on touch-capable devices.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            OnPointerEnter(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            OnPointerExit(eventData);
        }
    }
}
