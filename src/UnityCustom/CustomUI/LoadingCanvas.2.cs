/*
 * Loading popup that runs a rotating image while shown, enabling it after the base display logic
 * and disabling it after the base hide logic. Back cannot close it, and new panels do not hide it.
 */
using UnityEngine;

namespace UnityCustom.CustomUI
{
	public class LoadingCanvas : BaseCanvas
	{
		[Header("Loading UI")]
		[SerializeField] private RotatingImageUI m_rotatingImage;
		
		protected override void OnDisplay(int displayType)
		{
			base.OnDisplay(displayType);
			
			if(m_rotatingImage != null)
			{
				m_rotatingImage.Enable();
			}
		}

		protected override void OnHide(int hideType)
		{
			base.OnHide(hideType);
			
			if(m_rotatingImage != null)
			{
				m_rotatingImage.Disable();
			}
		}

		public override bool CanHideOnBack() { return false; }
		public override bool HideOnNewPanelDisplayed() { return false; }
		public override bool MustAddToNavigationList() { return true; }
		public override bool IsPopup() { return true; }
	}
}
