/*
 * Holds the on-screen shoot/pass button and the joystick. Init initialises and starts both, wiring
 * the JoystickGameInput found on the joystick's own object and the UI camera; Display(true) only
 * resets both inputs, and Display(false) changes nothing.
 */
using Entities.EntitiesComponents.InputModule;
using LanvaNix.InputManagement.GameInput;
using UnityCustom.CustomUI;
using UnityCustom.Entities;
using UnityEngine;

namespace LanvaNix.UI.InGame.InGameCanvas
{
	public class TouchInputsPart : MonoBehaviour
	{
		// Serialized variables
		[SerializeField] private BasicInputEntity m_basicShootPassInput = null;
		[SerializeField] private RollerInputEntity m_joystickInput = null;

		// API
		public void Init(Camera uiCamera)
		{
			m_basicShootPassInput.Init();
            m_basicShootPassInput.StartInput();

			// The joystick entity gets the JoystickGameInput component from its own object before
			// it is initialised with the camera.
			m_joystickInput.SetJoystickGameInput(m_joystickInput.GetComponent<JoystickGameInput>());
			m_joystickInput.Init(uiCamera);
            m_joystickInput.StartInput();
        }
			
		// Public
		public void Display(bool display)
		{
			if( display )
			{
				Reset();
			}
		}

		// Public
		public void Reset()
		{
            m_basicShootPassInput.ResetInputs();
			m_joystickInput.ResetInputs();
		}
	}
}
