/*
 * Reusable yes/no popup. PrepareToDisplay stores the validate and cancel callbacks, sets up the
 * close button, and can swap in localized texts from a settings entry. The button handlers hide
 * the popup, then run the matching callback. The popup stays open when other panels appear, and
 * back can dismiss it.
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
		public delegate void OnButtonClickedDelegate();
		
		[Header("UI")]
		[SerializeField] private LocalizedUIText	m_titleText		= null;
		[SerializeField] private LocalizedUIText	m_mainText		= null;
		[SerializeField] private LocalizedUIText	m_validateText	= null;
		[SerializeField] private LocalizedUIText	m_cancelText	= null;
		[SerializeField] private Button				m_closeButton;

		/// <summary>
		/// Kept until the matching button is clicked; the close button hides the popup without
		/// running or clearing either callback.
		/// </summary>
		[NonSerialized] private OnButtonClickedDelegate	m_onValidateClicked;
		[NonSerialized] private OnButtonClickedDelegate	m_onCancelClicked;
		
		public void PrepareToDisplay(OnButtonClickedDelegate onValidate, OnButtonClickedDelegate onCancel, ConfirmationCanvasSettings settings = null, bool canBeClosed = false)
		{
			m_onValidateClicked = onValidate;
			m_onCancelClicked = onCancel;

			if(m_closeButton != null)
			{
				// The close button is both shown and clickable only when canBeClosed is true.
				m_closeButton.interactable = canBeClosed;
				m_closeButton.gameObject.SetActive(canBeClosed);
			}
			// With null settings the texts keep whatever they showed before.
			if(settings != null)
			{
				if(m_titleText != null)		{ m_titleText.ForceRefreshText(settings.TitleId); }
				if(m_mainText != null)		{ m_mainText.ForceRefreshText(settings.MainTextId); }
				if(m_validateText != null)	{ m_validateText.ForceRefreshText(settings.ValidateTextId); }
				if(m_cancelText != null)	{ m_cancelText.ForceRefreshText(settings.CancelTextId); }
			}
		}

		public void OnValidateClicked()
		{
			UISoundPlayer.PlayClickSoundOk();

			// Hides before the callback so the callback can open another screen. Each callback is
			// cleared before it runs, and only the clicked one.
			Hide();
			if(m_onValidateClicked != null)
			{
				OnButtonClickedDelegate onValidate = m_onValidateClicked;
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

		public void OnCloseButtonClicked()
		{
			Hide();
		}

		public override bool CanHideOnBack() { return true; }
		public override bool MustAddToNavigationList() { return true; }
		public override bool IsPopup() { return true; }
		public override bool HideOnNewPanelDisplayed() { return false; }
	}
}
