/*
 * Touch control layer for a match: a joystick, zone buttons for shoot, pass, call-for-pass, charge
 * and faceoff, and a team boost indicator. The game-state methods switch fixed sets of these
 * controls on or off. Pointer callbacks set pressed flags that gameplay reads through the
 * accessors. Most flags follow the press and release of their button. The faceoff flag is cleared
 * when it is read. The team boost flag stays set until it is reset explicitly or the boost control
 * is deactivated.
 */
using System;
using UnityCustom.CustomUI;
using UnityCustom.CustomUI.Inputs.Touch;
using UnityEngine;
using UnityEngine.EventSystems;

namespace LanvaNix.UI.InGame.InGameCanvas
{
    /// <summary>
    /// Holds the on-screen controls and the pressed state that gameplay polls.
    /// </summary>
    public class TouchInputsPart : MonoBehaviour
    {
        [SerializeField]
        private CanvasGroup m_canvasGroup = null;

        [Header("Joystick")]
        [SerializeField]
        private TouchJoystick m_joystick = null;

        [Header("Game Buttons")]
        [SerializeField]
        private ZoneButton m_shootButton = null;
        [SerializeField]
        private ZoneButton m_passButton = null;
        [SerializeField]
        private ZoneButton m_callForPassButton = null;
        [SerializeField]
        private ZoneButton m_chargeButton = null;

        [Header("Faceoff")]
        [SerializeField]
        private ZoneButton m_faceoffButton = null;

        [Header("Team boost")]
        [SerializeField]
        private TeamBoostIndicator m_teamBoostIndicator = null;

        /// <summary>
        /// Multiplies the joystick axis in JoystickValues; at 1.2, a full deflection of (1, 0)
        /// reads as (1.2, 0).
        /// </summary>
        [SerializeField]
        private float m_joystickSensibility = 1.2f;

        /// <summary>
        /// The pressed flags below are written by the pointer callbacks and read through the
        /// accessors.
        /// </summary>
        [NonSerialized]
        private bool m_isShootButtonPressed = false;
        [NonSerialized]
        private bool m_isPassButtonPressed = false;
        [NonSerialized]
        private bool m_isCallForPassButtonPressed = false;
        [NonSerialized]
        private bool m_isChargeButtonPressed = false;
        [NonSerialized]
        private bool m_isFaceoffButtonPressed = false;
        [NonSerialized]
        private bool m_isTeamBoostButtonPressed = false;

        //***************** HANDLING OF OBJECTS BEHAVIOUR *****************//
        #region UI Activation/Deactivation upon game states

        public void Init(Camera uiCamera)
        {
            // The joystick is the only control that receives the UI camera.
            m_joystick.Init(uiCamera);
        }

        public void Display(bool display)
        {
            // Hides the controls with zero alpha and no interaction instead of deactivating
            // objects, so each button keeps its own activation state for when it is shown again.
            m_canvasGroup.alpha = display ? 1.0f : 0.0f;
            m_canvasGroup.interactable = display;
            m_teamBoostIndicator.Activate(display);
        }

        /// <summary>
        /// Only the faceoff, joystick and boost controls change here; the ball buttons keep
        /// whatever the ownership methods last set.
        /// </summary>
        public void OnGameSequenceStart()
        {
            ActivateFaceoffButton(false);

            ActivateJoystick(true);
            ActivateTeamBoostButton(true);
        }

        /// <summary>
        /// During faceoff preparation every control is turned off except the faceoff button.
        /// </summary>
        public void OnFaceoffPreparationSequenceStart()
        {
            ActivateChargeButton(false);
            ActivatePassBallButton(false);
            ActivateShootBallButton(false);
            ActivateCallForPassBallButton(false);
            ActivateJoystick(false);
            ActivateTeamBoostButton(false);

            ActivateFaceoffButton(true);
        }

        /// <summary>
        /// The owning character gets pass and shoot; charge and call-for-pass are turned off.
        /// </summary>
        public void OnBallOwnedByCharacter()
        {
            ActivateChargeButton(false);

            ActivatePassBallButton(true);
            ActivateShootBallButton(true);
            ActivateCallForPassBallButton(false);
        }

        /// <summary>
        /// When a teammate has the ball, charge and call-for-pass are offered instead of pass and
        /// shoot.
        /// </summary>
        public void OnBallOwnedBySameTeam()
        {
            ActivateChargeButton(true);

            ActivatePassBallButton(false);
            ActivateShootBallButton(false);
            ActivateCallForPassBallButton(true);
        }

        /// <summary>
        /// The other team holding the ball and a free ball (OnBallFree) produce the same layout:
        /// charge only.
        /// </summary>
        public void OnBallOwnedByOtherTeam()
        {
            ActivateChargeButton(true);

            ActivatePassBallButton(false);
            ActivateShootBallButton(false);
            ActivateCallForPassBallButton(false);
        }

        public void OnBallFree()
        {
            ActivateChargeButton(true);

            ActivatePassBallButton(false);
            ActivateShootBallButton(false);
            ActivateCallForPassBallButton(false);
        }

        private void ActivatePassBallButton(bool activate)
        {
            m_passButton.Activate(activate, true);
        }

        private void ActivateCallForPassBallButton(bool activate)
        {
            m_callForPassButton.Activate(activate, true);
        }

        private void ActivateShootBallButton(bool activate)
        {
            m_shootButton.Activate(activate, true);
        }

        private void ActivateChargeButton(bool activate)
        {
            m_chargeButton.Activate(activate, true);
        }

        private void ActivateFaceoffButton(bool activate)
        {
            m_faceoffButton.Activate(activate, true);
        }

        private void ActivateJoystick(bool activate)
        {
            m_joystick.Activate(activate);
        }

        /// <summary>
        /// Turning the boost off also clears a pending boost press, so an old press is not reported
        /// once the boost comes back.
        /// </summary>
        private void ActivateTeamBoostButton(bool activate)
        {
            m_teamBoostIndicator.Activate(activate);
            if (!activate)
                m_isTeamBoostButtonPressed = false;
        }
        #endregion

        //***************** BUTTON CALLBACKS *****************//
        #region Tap Callbacks

        #region Game Buttons Callbacks

        public void OnShootButtonActivated(PointerEventData eventData)
        {
            m_isShootButtonPressed = true;
        }

        public void OnShootButtonDeactivated(PointerEventData eventData)
        {
            m_isShootButtonPressed = false;
        }

        public void OnPassButtonActivated(PointerEventData eventData)
        {
            m_isPassButtonPressed = true;
        }

        public void OnPassButtonDeactivated(PointerEventData eventData)
        {
            m_isPassButtonPressed = false;
        }

        public void OnCallForPassButtonActivated(PointerEventData eventData)
        {
            m_isCallForPassButtonPressed = true;
        }

        public void OnCallForPassButtonDeactivated(PointerEventData eventData)
        {
            m_isCallForPassButtonPressed = false;
        }

        public void OnChargeButtonActivated(PointerEventData eventData)
        {
            m_isChargeButtonPressed = true;
        }

        public void OnChargeButtonDeactivated(PointerEventData eventData)
        {
            m_isChargeButtonPressed = false;
        }
        #endregion

        /// <summary>
        /// The faceoff button has no release callback; its flag is cleared only when
        /// IsFaceoffButtonPressed is read.
        /// </summary>
        public void OnFaceoffButtonActivated(PointerEventData eventData)
        {
            m_isFaceoffButtonPressed = true;
        }

        /// <summary>
        /// The flag stays true until ResetTeamBoostButtonState or ActivateTeamBoostButton(false)
        /// clears it.
        /// </summary>
        public void OnTeamBoostButtonPressed()
        {
            m_isTeamBoostButtonPressed = true;
        }

        public void ResetTeamBoostButtonState()
        {
            m_isTeamBoostButtonPressed = false;
        }
        #endregion

        //***************** ACCESSORS *****************//
        #region Accessors

        public bool IsShootButtonPressed
        {
            get { return m_isShootButtonPressed; }
        }

        public bool IsPassButtonPressed
        {
            get { return m_isPassButtonPressed; }
        }

        public bool IsCallForPassButtonPressed
        {
            get { return m_isCallForPassButtonPressed; }
        }

        public bool IsChargeButtonPressed
        {
            get { return m_isChargeButtonPressed; }
        }

        public Vector2 JoystickValues
        {
            // The raw joystick axis scaled by m_joystickSensibility.
            get { return m_joystick.AxisValue * m_joystickSensibility; }
        }

        public bool IsFaceoffButtonPressed
        {
            // Read-and-clear: the first read after a tap returns true and later reads return
            // false, so a second read in the same frame misses the press.
            get
            {
                bool isFaceoff = m_isFaceoffButtonPressed;
                if (isFaceoff)
                {
                    m_isFaceoffButtonPressed = false;
                }
                return isFaceoff;
            }
        }

        public bool IsTeamBoostButtonPressed
        {
            get
            {
                return m_isTeamBoostButtonPressed;
            }
        }
        #endregion
    }
}
