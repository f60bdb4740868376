/*
 * A reusable two-button confirmation popup. Callers run PrepareToDisplay with validate and cancel
 * callbacks, optional text settings and closability before showing it. Each button hides the
 * dialog, then clears its callback and runs it once. ConfirmationCanvasSettings holds the dialog's
 * string ids under a settings id, and ConfirmationCanvasSettingsContainer looks an entry up by
 * that id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityCustom.Localization;
using UnityCustom.Sounds.UISounds;

namespace UnityCustom.CustomUI.GenericCanvas.Confirmation
{
	public class ConfirmationCanvas : BaseCanvas
	{
		[SerializeField][Header("UI")] private LocalizedUIText m_titleText = null;
		[SerializeField] private LocalizedUIText m_mainText = null;
		[SerializeField] private LocalizedUIText m_validateText = null;
		[SerializeField] private LocalizedUIText m_cancelText = null;
		[SerializeField] private Button m_closeButton = null;

		[NonSerialized] private OnButtonClickedDelegate m_onValidateClicked = null;
		[NonSerialized] private OnButtonClickedDelegate m_onCancelClicked = null;

		/// <summary>
		/// Both callbacks are replaced on every call, so any callback left from an earlier
		/// preparation is dropped. Null settings leave the texts from the last preparation or the
		/// prefab.
		/// </summary>
		public void PrepareToDisplay(OnButtonClickedDelegate onValidate, OnButtonClickedDelegate onCancel, ConfirmationCanvasSettings settings=null, bool canBeClosed=false)
		{
			m_onValidateClicked = onValidate;
			m_onCancelClicked = onCancel;

			if(m_closeButton != null)
			{
				// The close button is shown and clickable only when canBeClosed is true.
				m_closeButton.interactable = canBeClosed;
				m_closeButton.gameObject.SetActive(canBeClosed);
			}

			if(settings != null)
			{
				if(m_titleText != null)
				{
					m_titleText.ForceRefreshText(settings.TitleId);
				}

				if(m_mainText != null)
				{
					m_mainText.ForceRefreshText(settings.MainTextId);
				}

				if(m_validateText != null)
				{
					m_validateText.ForceRefreshText(settings.ValidateTextId);
				}

				if(m_cancelText != null)
				{
					m_cancelText.ForceRefreshText(settings.CancelTextId);
				}
			}
		}

		public void OnValidateClicked()
		{
			UISoundPlayer.PlayClickSoundOk();

			// Hiding comes before the callback, so a callback that prepares and shows the dialog
			// again is not undone by this hide.
			Hide();

			if(m_onValidateClicked != null)
			{
				OnButtonClickedDelegate onValidate = m_onValidateClicked;
				// Cleared before it runs, so a second click does not run it again.
				m_onValidateClicked = null;
				onValidate();
			}
		}

		public void OnCancelClicked()
		{
			UISoundPlayer.PlayClickSoundOk();

			Hide();

			if(m_onCancelClicked != null)
			{
				OnButtonClickedDelegate onCancel = m_onCancelClicked;
				m_onCancelClicked = null;
				onCancel();
			}
		}

		/// <summary>
		/// Closes without running either callback. Stored callbacks remain until the next
		/// PrepareToDisplay.
		/// </summary>
		public void OnCloseButtonClicked()
		{
			Hide();
		}

		public override bool CanHideOnBack()
		{
			return true;
		}

		public override bool MustAddToNavigationList()
		{
			return true;
		}

		public override bool IsPopup()
		{
			return true;
		}

		/// <summary>
		/// Stays open underneath when another panel is displayed over it.
		/// </summary>
		public override bool HideOnNewPanelDisplayed()
		{
			return false;
		}

		public delegate void OnButtonClickedDelegate();
	}

	[Serializable]
	public class ConfirmationCanvasSettings
	{
		[SerializeField][Header("General")] private int m_settingsId = 0;

		[SerializeField][Header("Texts"), StringID] private int m_titleId = 0;
		[SerializeField, StringID] private int m_mainTextId = 0;
		[SerializeField, StringID] private int m_validateTextId = 0;
		[SerializeField, StringID] private int m_cancelTextId = 0;

		public int TitleId
		{
			get
			{
				return m_titleId;
			}
		}

		public int MainTextId
		{
			get
			{
				return m_mainTextId;
			}
		}

		public int ValidateTextId
		{
			get
			{
				return m_validateTextId;
			}
		}

		public int CancelTextId
		{
			get
			{
				return m_cancelTextId;
			}
		}

		public int SettingsId
		{
			get
			{
				return m_settingsId;
			}
		}
	}

	[CreateAssetMenu(fileName="ConfirmationCanvasSettingsContainer", menuName="UnityCustom/UI/Confirmation canvas settings container")]
	public class ConfirmationCanvasSettingsContainer : ScriptableObject
	{
		[SerializeField] private ConfirmationCanvasSettings[] m_confirmationSettings = null;

		public ConfirmationCanvasSettings GetConfirmationCanvasSettings(int settingsId)
		{
			// Searches from the end, so with duplicate ids the last entry wins. Returns null when
			// no entry matches.
			for(int i = m_confirmationSettings.Length - 1; i >= 0; i--)
			{
				if(m_confirmationSettings[i].SettingsId == settingsId)
				{
					return m_confirmationSettings[i];
				}
			}

			return null;
		}
	}
}
