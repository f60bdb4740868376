/*
 * A selectable button that cycles through a configured list of visual states, each able to
 * override the icon sprite, icon tint, label text (plain or localized), label color and background
 * color. Awake clamps the starting index and applies only that state's sprite; every later change
 * goes through SetState, which applies all of the chosen state's overrides. A click either
 * advances to the next state, wrapping at the end, and raises both click events, or, when a
 * CustomToggleGroup has registered itself, hands the click to the group, which sets the states
 * itself.
 */
namespace UnityCustom.CustomUI
{
    using UnityCustom.Localization;

    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class CustomToggleButton : Selectable, IPointerClickHandler
    {
        /// <summary>
        /// Per-state look: each override flag decides whether its paired value is applied in
        /// SetState, so a state with every flag off leaves the previous look in place.
        /// overrideSprite defaults to true, so a state with no sprite hides the icon.
        /// </summary>
        [System.Serializable]
        public class ToggleState
        {
            public string stateName;
            public bool overrideSprite = true;
            public Sprite sprite = null;
            public bool overrideText = false;
            public bool useLocalizedText = false;
            /// <summary>
            /// Read only when both overrideText and useLocalizedText are true; otherwise text is
            /// used.
            /// </summary>
            [StringID]
            public int localizedTextId;
            public string text = null;
            public bool overrideSpriteColor = false;
            public Color spriteColor;
            public bool overrideTextColor = false;
            public Color textColor;
            public bool overridBackgroundColor = false;
            public Color backgroundColor;
        }
        #region UI Elements
        [Header("UI")]
        [SerializeField]
        private Image m_iconImage = null;
        [SerializeField]
        private Graphic m_background = null;
        [SerializeField]
        private Text m_buttonText = null;

        [SerializeField]
        [Header("States")]
        private ToggleState[] m_toggleStates = null;
        [SerializeField]
        private int m_startingState = 0;
        [NonSerialized]
        private int m_currentStateIdx = 0;

        /// <summary>
        /// Assigned by CustomToggleGroup.Init through the ToggleGroup property; while it is
        /// non-null, clicks are routed to the group instead of cycling.
        /// </summary>
        [NonSerialized]
        private CustomToggleGroup m_toggleGroup = null;
        #endregion
        #region 

        [System.Serializable]
        public class ToggleButtonClickedEvent : UnityEngine.Events.UnityEvent<int>
        { }

        /// <summary>
        /// Carries the sender as well as the state index, so one listener can serve several
        /// buttons.
        /// </summary>
        [System.Serializable]
        public class ToggleButtonClickedEventLink : UnityEngine.Events.UnityEvent<int, CustomToggleButton>
        { }

        [Header("Events")]
        [SerializeField]
        private ToggleButtonClickedEvent m_onToggleClicked = null;
        [SerializeField]
        private ToggleButtonClickedEventLink m_onToggleClickedWithLink = null;

        #endregion

        #region Starup/destroy
        protected override void OnDestroy()
        {
            m_onToggleClicked = null;
            m_onToggleClickedWithLink = null;
            m_iconImage = null;
            if(m_toggleStates != null)
            {
                Array.Clear(m_toggleStates, 0, m_toggleStates.Length);
                m_toggleStates = null;
            }
            m_buttonText = null;
        }

        protected override void Awake()
        {
            // Out-of-range starting indices fall back to 0: with 3 states, both -1 and 5 become 0.
            if(m_startingState < 0 || m_startingState > m_toggleStates.Length - 1)
            {
                m_startingState = 0;
            }

            m_currentStateIdx = m_startingState;
            // Only the sprite of the starting state is applied here; its colors and text take
            // effect only after a later SetState call.
            TryUpdateIconSprite();
        }
        #endregion
        #region OnInput

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            TryChangeState();
        }
        #endregion
        #region private methods

        private void TryChangeState()
        {
            // Clicks on an inactive or non-interactable button are ignored entirely.
            if(!IsActive() || !IsInteractable())
            {
                return;
            }

            if(m_toggleGroup == null)
            {
                // Wraps around: with 3 states and the current index 2, (2 + 1) % 3 gives 0.
                SetState((m_currentStateIdx + 1) % m_toggleStates.Length);
                OnStateChanged();
            }
            else
            {
                // The group switches the previously active button off and this one on; the
                // button's own click events are not raised on this path.
                m_toggleGroup.TryChangeState(this);
            }
        }

        private void OnStateChanged()
        {
            if(m_onToggleClicked != null)
            {
                m_onToggleClicked.Invoke(m_currentStateIdx);
            }
            if(m_onToggleClickedWithLink != null)
            {
                m_onToggleClickedWithLink.Invoke(m_currentStateIdx, this);
            }
        }

        /// <summary>
        /// Applies every override of the given state; an out-of-range index falls back to 0, as in
        /// Awake. It does not raise the click events, so the group and other callers can set a
        /// state without notifying listeners.
        /// </summary>
        public void SetState(int currentState)
        {
            if(currentState < 0 || currentState > m_toggleStates.Length - 1)
            {
                currentState = 0;
            }
            m_currentStateIdx = currentState;

            ToggleState toggleState = m_toggleStates[currentState];
            TryUpdateIconSprite(toggleState);

            if(toggleState.overrideSpriteColor)
            {
                m_iconImage.color = toggleState.spriteColor;
            }

            if(m_buttonText != null)
            {
                if(toggleState.overrideText)
                {
                    if(toggleState.useLocalizedText)
                    {
                        // The localized path expects a LocalizedUIText component on the same
                        // object as the Text.
                        m_buttonText.GetComponent<LocalizedUIText>().RefreshText(toggleState.localizedTextId);
                    }
                    else
                    {
                        m_buttonText.text = toggleState.text;
                    }
                }

                if(m_buttonText != null && toggleState.overrideTextColor)
                {
                    m_buttonText.color = toggleState.textColor;
                }
            }

            if(m_background != null && toggleState.overridBackgroundColor)
            {
                m_background.color = toggleState.backgroundColor;
            }
        }

        /// <summary>
        /// With overrideSprite set, a null sprite disables the Image rather than showing an empty
        /// one, and a later state with a sprite enables it again.
        /// </summary>
        private void TryUpdateIconSprite(ToggleState currentToggleState)
        {
            if (m_iconImage != null && currentToggleState.overrideSprite)
            {
                if (currentToggleState.sprite != null)
                {
                    m_iconImage.enabled = true;
                    m_iconImage.sprite = currentToggleState.sprite;
                }
                else
                {
                    m_iconImage.enabled = false;
                }
            }
        }

        private void TryUpdateIconSprite()
        {
            TryUpdateIconSprite(m_toggleStates[m_currentStateIdx]);
        }
        #endregion
        #region public methods

        /// <summary>
        /// Registers only on the event that carries the sender; the index-only event can be wired
        /// only in the Inspector.
        /// </summary>
        public void AddListener(UnityEngine.Events.UnityAction<int, CustomToggleButton> listener)
        {
            m_onToggleClickedWithLink.AddListener(listener);
        }
        #endregion
        #region properties
        public CustomToggleGroup ToggleGroup
        {
            get { return m_toggleGroup; }
            set { m_toggleGroup = value; }
        }
        #endregion
    }
}
