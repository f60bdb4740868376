/*
 * Keeps one button of a set of CustomToggleButton instances in an "on" state and the others in an
 * "off" state, both given as indices into each button's own state list. Init must run first: it
 * registers the group on every button, so their clicks come back here through TryChangeState
 * instead of cycling. A change switches the previously active button off and the new one on, then
 * optionally raises an event with the new button's index.
 */
namespace UnityCustom.CustomUI
{
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    
    public class CustomToggleGroup : UIBehaviour
    {
        [System.Serializable]
        public class ToggleGroupStateChangedEvent : UnityEngine.Events.UnityEvent<int>
        { }

        #region UI Elements
        [Header("Toggle Buttons")]
        [SerializeField]
        private CustomToggleButton[] m_toggleButtons = null;
        /// <summary>
        /// Index into each button's state array; SetState turns an out-of-range value into 0.
        /// </summary>
        [SerializeField]
        private int m_offStateIdx = 0;
        [SerializeField]
        private int m_onStateIdx = 1;

        [Header("Events")]
        [SerializeField]
        private ToggleGroupStateChangedEvent m_onStateChanged = null;

        /// <summary>
        /// Index into m_toggleButtons, not a button state; it stays 0 until Init runs.
        /// </summary>
        [NonSerialized]
        private int m_activeToggleIdx = 0;
        #endregion
        #region public methods

        public void Init(int activeToggleIdx)
        {
            m_activeToggleIdx = activeToggleIdx;
            for(int i = m_toggleButtons.Length - 1; i > -1; i--)
            {
                m_toggleButtons[i].ToggleGroup = this;
                if(i != activeToggleIdx)
                {
                    m_toggleButtons[i].SetState(m_offStateIdx);
                }
            }

            // Set after the loop, so the active button ends up in the on state.
            m_toggleButtons[activeToggleIdx].SetState(m_onStateIdx);
        }

        /// <summary>
        /// Returns false both for a button that is not in this group and for the button that is
        /// already active.
        /// </summary>
        public bool TryChangeState(CustomToggleButton button, bool invokeCallback = true)
        {
            int buttonIdx = GetToggleButtonIdx(button);

            if(buttonIdx < 0)
            {
                return false;
            }

            return TryChangeState(buttonIdx, invokeCallback);
        }

        /// <summary>
        /// The parameter is a button index. Example: with button 0 active, passing 2 turns button 0
        /// off and button 2 on, raises the event with 2 and returns true; passing 2 again returns
        /// false and raises nothing. invokeCallback false changes the selection silently.
        /// </summary>
        public bool TryChangeState(int stateIdx, bool invokeCallback = true)
        {
            if (m_activeToggleIdx != stateIdx)
            {
                m_toggleButtons[m_activeToggleIdx].SetState(m_offStateIdx);
                m_activeToggleIdx = stateIdx;
                m_toggleButtons[stateIdx].SetState(m_onStateIdx);

                if(m_onStateChanged != null && invokeCallback)
                {
                    m_onStateChanged.Invoke(m_activeToggleIdx);
                }
                return true;
            }
            return false;
        }
        #endregion
        #region private methods

        /// <summary>
        /// Finds the button by reference; -1 means it is not part of the group.
        /// </summary>
        private int GetToggleButtonIdx(CustomToggleButton button)
        {
            for(int i = m_toggleButtons.Length - 1; i > -1; i--)
            {
                if(m_toggleButtons[i] == button)
                {
                    return i;
                }
            }

            return -1;
        }
        #endregion
        #region properties

        public int ActiveState
        {
            get { return m_activeToggleIdx; }
        }

        #endregion
    }
}
