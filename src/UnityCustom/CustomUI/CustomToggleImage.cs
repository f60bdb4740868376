/*
 * Swaps an Image's sprite among a fixed list chosen by index, with optional hiding when the chosen
 * sprite is null. Awake applies the starting index unless it is negative, so -1 leaves the image
 * as authored until Init or ChangeState is called. Hide and Display switch the Image component on
 * or off without touching the current sprite.
 */
namespace UnityCustom.CustomUI
{
    using UnityCustom.Localization;

    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    
    public class CustomToggleImage : UIBehaviour
    {
        #region UI Elements
        [SerializeField]
        private Image m_iconImage = null;
        [SerializeField]
        private Sprite[] m_sprites = null;
        [SerializeField]
        private int m_startingState = 0;
        [SerializeField]
        private bool m_hideImageOnNullSprite = false;

        [NonSerialized]
        private int m_currentStateIdx = 0;
        #endregion
        #region start destroy
        protected override void OnDestroy()
        {
            m_iconImage = null;
            if (m_sprites != null)
            {
                Array.Clear(m_sprites, 0, m_sprites.Length);
                m_sprites = null;
            }
        }

        protected override void Awake()
        {
            if(m_startingState > -1)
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
            return m_sprites.Length;
        }  

        public void ChangeState(int state)
        {
            // Indices at or above the sprite count are ignored and the current sprite stays: with
            // 3 sprites, state 3 changes nothing.
            if(state < m_sprites.Length)
            {
                m_iconImage.sprite = m_sprites[state];
                if(m_hideImageOnNullSprite)
                {
                    if(m_iconImage.sprite == null)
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
            if(m_iconImage.enabled)
            {
                m_iconImage.enabled = false;
            }
        }

        public void Display()
        {
            if(!m_iconImage.enabled)
            {
                m_iconImage.enabled = true;
            }
        }
        #endregion
    }
}
