/*
 * Popup that keeps a rotating image spinning only while it is displayed. It ignores the back
 * button, stays open when other panels appear, and is added to the navigation list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityCustom.Navigation;
using UnityCustom.Utils;

namespace UnityCustom.CustomUI
{
	public class LoadingCanvas : BaseCanvas
	{
		[SerializeField][Header("Loading UI")] private RotatingImageUI m_rotatingImage = null;

		protected override void OnDisplay(int displayType)
		{
			base.OnDisplay(displayType);

			// The rotating image is optional; without one, showing and hiding the canvas change
			// only the base canvas state.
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

		public override bool CanHideOnBack()
		{
			return false;
		}

		public override bool HideOnNewPanelDisplayed()
		{
			return false;
		}

		public override bool MustAddToNavigationList()
		{
			return true;
		}

		public override bool IsPopup()
		{
			return true;
		}
	}
}
