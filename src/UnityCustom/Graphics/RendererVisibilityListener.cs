/*
 * Passes Unity's visibility callbacks for the renderer on this GameObject to two listeners: a
 * delegate set from code through Init and a UnityEvent wired up in the inspector. The delegate is
 * NonSerialized, so it must be set again at run time.
 */
using UnityEngine;

namespace UnityCustom.Graphics
{
    public class RendererVisibilityListener : MonoBehaviour
    {
        public delegate void OnRendererVisibleDelegate(bool isVisible, RendererVisibilityListener listener);
        [System.NonSerialized]
        private OnRendererVisibleDelegate m_visibilityDelegate;

        [System.Serializable]
        public class VisibilityEvent : UnityEngine.Events.UnityEvent<bool>
        { }


        [SerializeField]
        private VisibilityEvent m_visibilityEvent;



        /// <summary>
        /// Replaces any earlier delegate; passing null turns the code listener off.
        /// </summary>
        public void Init(OnRendererVisibleDelegate visibilityDelegate)
        {
            m_visibilityDelegate = visibilityDelegate;
        }

        /// <summary>
        /// The code delegate runs before the inspector event. Both receive false here and true in
        /// OnBecameVisible.
        /// </summary>
        public void OnBecameInvisible()
        {
            if (m_visibilityDelegate != null)
                m_visibilityDelegate(false, this);

            if (m_visibilityEvent != null)
                m_visibilityEvent.Invoke(false);
        }

        public void OnBecameVisible()
        {
            if (m_visibilityDelegate != null)
                m_visibilityDelegate(true, this);

            if (m_visibilityEvent != null)
                m_visibilityEvent.Invoke(true);
        }


    }
}
