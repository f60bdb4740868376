/*
 * Switches an Image between configured states by index, each state setting the sprite and, if its
 * flag allows, the tint. Awake applies the starting index unless it is negative, and indices past
 * the end are ignored. With m_hideImageOnNullSprite set, the Image is disabled whenever the chosen
 * state has no sprite. Hide and Display switch the Image on or off without changing the current
 * state.
 */
namespace UnityCustom.CustomUI
{
    using UnityCustom.Localization;

    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    
    public class ExtendedCustomToggleImage : UIBehaviour
    {
        #region UI Elements

        [System.Serializable]
        public class ToggleImageState
        {
            [SerializeField]
            private Sprite m_sprite = null;
            [SerializeField]
            private Color m_spriteTint;
            [SerializeField]
            private bool m_changeSpriteTint = true;

            public Sprite Sprite
            {
                get { return m_sprite; }
            }

            public Color SpriteTint
            {
                get { return m_spriteTint; }
            }

            public bool ChangeSpriteTint
            {
                get { return m_changeSpriteTint; }
            }
        }
        #region UI Elements
        [SerializeField]
        private Image m_iconImage = null;
        [SerializeField]
        private ToggleImageState[] m_states = null;
        [SerializeField]
        private int m_startingState = 0;
        /// <summary>
        /// Only when true does ChangeState touch the Image's enabled flag; otherwise a null sprite
        /// leaves the Image as it was.
        /// </summary>
        [SerializeField]
        private bool m_hideImageOnNullSprite = false;

        [NonSerialized]
        private int m_currentStateIdx = 0;
        #endregion

        protected override void Awake()
        {
            // A negative starting index skips initialization, leaving the Image as authored.
            if (m_startingState > -1)
            {
                Init(m_startingState);
            }
        }
        #endregion
        #region public methods

        public void Init(int state)
        {
            ChangeState(state);
        }

        public int GetStatesCnt()
        {
            return m_states.Length;
        }

        public void ChangeState(int state)
        {
            // Indices at or above the state count are ignored: with 2 states, ChangeState(2)
            // leaves the Image unchanged.
            if (state < m_states.Length)
            {
                ToggleImageState toggleImageState = m_states[state];
                m_iconImage.sprite = toggleImageState.Sprite;
                // A state whose tint flag is off keeps the color set by the previous state.
                if (toggleImageState.ChangeSpriteTint)
                {
                    m_iconImage.color = toggleImageState.SpriteTint;
                }
                if (m_hideImageOnNullSprite)
                {
                    if (m_iconImage.sprite == null)
                    {
                        m_iconImage.enabled = false;
                    }
                    else
                    {
                        m_iconImage.enabled = true;
                    }
                }
            }
        }

        public void Hide()
        {
            if (m_iconImage.enabled)
            {
                m_iconImage.enabled = false;
            }
        }

        public void Display()
        {
            if (!m_iconImage.enabled)
            {
                m_iconImage.enabled = true;
            }
        }
        #endregion
    }
}
