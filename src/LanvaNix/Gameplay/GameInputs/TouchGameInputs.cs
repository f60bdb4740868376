/*
 * Turns touch UI state into character commands. Each frame, ProcessGameInputs compares each button
 * with the matching command flag, so a start call happens on press and an end call on release
 * rather than on every held frame. Ball ownership decides which buttons matter: shoot and pass
 * while carrying the ball, charge and call-for-ball otherwise. Ball and sequence events are passed
 * straight on to the touch UI part so it can update its buttons.
 */
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.Characters.CharacterControllers;
using LanvaNix.UI.InGame.InGameCanvas;
using System;
using UnityEngine;

namespace LanvaNix.Gameplay.GameInputs
{
    public class TouchGameInputs : TGameInputs<CharacterCommands>
    {
        [NonSerialized]
        private TouchInputsPart m_touchInputPart;
        [NonSerialized]
        private Character m_character;

        public TouchGameInputs(TouchInputsPart inputPart)
        {
            m_touchInputPart = inputPart;
        }
        
        public override void Init(Character character)
        {
            // The base call must come first; it fills m_characterCommands, which ProcessGameInputs
            // uses.
            base.Init(character);
            m_character = character;
        }

        public override void ProcessGameInputs()
        {
            // Joystick values are forwarded every frame whatever the ball state.
            m_characterCommands.SetMoveValues(m_touchInputPart.JoystickValues);

            if (m_character.OwnedBall != null) // shoot.
            {
                bool shootButtonPressed = (m_touchInputPart.IsShootButtonPressed);
                // Starts a shoot only on the frame the button goes down while no shoot is wanted,
                // and ends it only once the button is up while one still is.
                if (shootButtonPressed && !m_characterCommands.WantsToShoot)
                {
                    m_character.TryStartShoot();
                }
                else if (!shootButtonPressed && m_characterCommands.WantsToShoot)
                {
                    m_character.TryEndShoot();
                }
            }
            else if (m_character.CanCharge(Time.time)) // charge
            {
                bool chargeButtonPressed = m_touchInputPart.IsChargeButtonPressed;
                if (chargeButtonPressed && !m_characterCommands.WantsToCharge)
                {
                    m_character.TryStartCharge();
                }
                else if (!chargeButtonPressed && m_characterCommands.WantsToCharge)
                {
                    m_character.TryEndCharge();
                }
            }

            if (m_character.OwnedBall != null) // pass
            {
                bool passButtonPressed = m_touchInputPart.IsPassButtonPressed;
                // Only a press is handled here; releasing the pass button sends nothing.
                if (passButtonPressed && !m_characterCommands.WantsToPass)
                {
                    m_characterCommands.RequestPass();
                }
            }
            else  // call for ball
            {
                bool callForBallButtonPressed = m_touchInputPart.IsCallForPassButtonPressed;
                if (callForBallButtonPressed && !m_characterCommands.CallsForBall)
                {
                    m_characterCommands.RequestCallForBall();
                }
            }

            // player team boost
            if (m_touchInputPart.IsTeamBoostButtonPressed)
            {
                GameManager.Instance.TryUseTeamBoost(m_character);
                m_touchInputPart.ResetTeamBoostButtonState();
            }
        }

        public override void ProcessFaceoffInputs()
        {
            // Forwarded on every call while the button reads as pressed.
            if (m_touchInputPart.IsFaceoffButtonPressed)
            {
                m_character.Team.OnFaceoffPressed();
            }
        }

        public override void OnBallOwnedByCharacter()
        {
            m_touchInputPart.OnBallOwnedByCharacter();
        }

        public override void OnBallOwnedBySameTeam()
        {
            m_touchInputPart.OnBallOwnedBySameTeam();
        }

        public override void OnBallOwnedByOtherTeam()
        {
            m_touchInputPart.OnBallOwnedByOtherTeam();
        }

        public override void OnBallFree()
        {
            m_touchInputPart.OnBallFree();
        }

        public override void OnGameSequenceStart()
        {
            m_touchInputPart.OnGameSequenceStart();
        }

        public override void OnFaceoffPreparationSequenceStart()
        {
            m_touchInputPart.OnFaceoffPreparationSequenceStart();
        }
    }
}
