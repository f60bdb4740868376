/*
 * Shows or hides a stamina bar panel. Display turns on the optional title object and pushes the
 * stamina value to the bar. Depending on the flag, it then either shows the restore part and
 * enables the restore button and animator, or hides the restore part and disables both. Hide turns
 * off the title object, restore button and animator, but leaves the bar and restore part as they
 * are. Every serialized reference except the bar is skipped when unassigned.
 */
namespace LanvaNix.UI.Common.CharacterDataUI
{
	#region Namespaces.

	using UnityEngine;
	using UnityEngine.UI;
	using UnityCustom.CustomUI;
	using DatabaseManagement;

	#endregion

	public class StaminaBarPart : MonoBehaviour
	{
		#region Fields.

		[SerializeField]
		[Header ("Stamina bar")]
		private GameObject m_staminaTitleParent;
		[SerializeField]
		protected IStaminaBar m_staminaBar;
		[SerializeField]
		private RestoreStaminaPart m_restoreStaminaPart;
		[SerializeField]
		private Button m_restoreStaminaButton;
		[SerializeField]
		private Animator m_animator;

		#endregion

		#region API.

		/// <summary>
		/// Empty hook that subclasses can override; StaminaRestorationCanvas calls it before
		/// Display.
		/// </summary>
		public virtual void Init (CharacterRuntimeData characterRuntimeData)
		{
		}

		/// <summary>
		/// Displays the part.
		/// </summary>
		/// <param name="currentStamina">Current stamina.</param>
		/// <param name="displayRestorePart">If set to <c>true</c> display restore part.</param>
		public void Display (float currentStamina, bool displayRestorePart)
		{
			if (m_staminaTitleParent != null)
			{
				m_staminaTitleParent.SetActive (true);
			}

			// Unlike the other references this one is not null-checked, so it must be assigned.
			m_staminaBar.UpdateStaminaBar (currentStamina);

			if (displayRestorePart == false)
			{
				if (m_restoreStaminaPart != null)
				{
					m_restoreStaminaPart.Hide ();
				}

				if (m_restoreStaminaButton != null)
				{
					m_restoreStaminaButton.enabled = false;
				}

				if (m_animator != null)
				{
					m_animator.enabled = false;
				}
			}
			else
			{
				if (m_restoreStaminaPart != null)
				{
					m_restoreStaminaPart.Display ();
				}

				if (m_restoreStaminaButton != null)
				{
					m_restoreStaminaButton.enabled = true;
				}

				if (m_animator != null)
				{
					m_animator.enabled = true;
				}
			}
		}

		/// <summary>
		/// Hides the part.
		/// </summary>
		public void Hide ()
		{
			if (m_staminaTitleParent != null)
			{
				m_staminaTitleParent.SetActive (false);
			}

			if (m_restoreStaminaButton != null)
			{
				m_restoreStaminaButton.enabled = false;
			}

			if (m_animator != null)
			{
				m_animator.enabled = false;
			}
		}


		#endregion
	}
}
