/*
 * Displays one invitation step: its text with the number of friends to invite, its reward, and one
 * of three looks chosen by Refresh. Init stores the panel's click callback, and OnButtonClicked
 * passes this part to it.
 */
using UnityCustom.CustomUI;
using UnityCustom.Localization;
using UnityEngine;
using UnityEngine.UI;
using CustomButton = UnityCustom.CustomUI.CustomToggleButton;

namespace LanvaNix.UI.Menu.MenuPanels.FacebookInvitationsUi
{
	public class FacebookInvitationPart : MonoBehaviour
	{
		#region Fields and properties
		//Serialized fields and properties
		#region Ui
		[Header("UI", order = 0)]
		[Header("General", order = 1)]
		[SerializeField]
		private LocalizedUIText m_descText = null;

		[SerializeField]
		private Common.MoneyUI.MoneyUIPart m_rewardPart = null;

		[Header("Validation state")]
		[SerializeField]
		private Button m_inviteFriendButton = null;

		[SerializeField]
		private CustomButton m_passivePart = null;

		[SerializeField]
		private CanvasGroup m_canvasGroup = null;

		[SerializeField]
		[Header("Ui settings")]
		private FacebookInvitationPartUiSettings m_uiSettings = null;
		#endregion
		#endregion

		#region Fields and properties
		//Non serialized fields and properties
		[System.NonSerialized]
		System.Action<FacebookInvitationPart> m_onPartClicked = null;
		#endregion


		//--------------------------------------------------------------
		#region Init
		public void Init(int friendsToInvite, float[] reward, System.Action<FacebookInvitationPart> onPartClicked)
		{
			m_onPartClicked = onPartClicked;

			string nbFriendsToInvite =
				Singleton<LocalizationManager>.Instance.GetString (m_descText.StringID);

			// The localized description has the settings' placeholder replaced by the friend
			// count, so with the default "$" and 5 friends the token becomes 5.
			m_descText.RefreshText (

				nbFriendsToInvite.Replace (
					m_uiSettings.CharacterToReplace,
					friendsToInvite.ToString()),

				true
			);

			m_rewardPart.UpdateMoney(reward);
		}
		#endregion

		#region Refresh
		public void Refresh(bool isValidated, bool isCurrentStep)
		{
			// The current step shows the invite button; any other step shows the passive part
			// instead.
			m_inviteFriendButton.gameObject.SetActive(isCurrentStep);
			m_passivePart.gameObject.SetActive (!isCurrentStep);

			// Only locked steps, neither validated nor current, are dimmed to the configured
			// opacity.
			if (isValidated || isCurrentStep)
				m_canvasGroup.alpha = 1.0f;
			else
				m_canvasGroup.alpha = m_uiSettings.DisabledOpacity;

			// The passive state is set only while the passive part is visible, choosing the
			// validated or locked index from the settings.
			if (!isCurrentStep)
			{
				if (isValidated)
					m_passivePart.SetState (m_uiSettings.ValidatedStateIdx);
				else
					m_passivePart.SetState (m_uiSettings.LockedStateIdx);
			}
		}
		#endregion

		#region Callbacks
		public void OnButtonClicked()
		{
			// Does nothing if Init has not yet set the callback.
			m_onPartClicked?.Invoke (this);
		}
		#endregion
	}
}
