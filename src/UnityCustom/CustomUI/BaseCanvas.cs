using System;
using UnityEngine;

namespace UnityCustom.CustomUI
{
	/// <summary>
	/// Base of every panel and popup. Showing and hiding switch the Canvas component of the object
	/// on and off; the object itself stays active, so a hidden panel keeps its coroutines and
	/// listeners. The four navigation answers tell the panels manager how the panel behaves in its
	/// navigation list; the defaults are those of a plain full-screen panel.
	/// </summary>
	public class BaseCanvas : MonoBehaviour
	{
		/// <summary>
		/// The kind of display and hide that Display and Hide pass to OnDisplay and OnHide when the
		/// caller names none.
		/// </summary>
		public const int DISPLAY_TYPE_DEFAULT = 0;
		public const int HIDE_TYPE_DEFAULT = 0;

		[NonSerialized] protected bool m_isDisplayed = false;
		[NonSerialized] private Camera m_canvasUiCamera = null;
		[NonSerialized] private Canvas m_canvas = null;

		/// <summary>
		/// Sets the camera that renders the panel and, by default, hides it until it is displayed.
		/// </summary>
		public void Init(Camera uiCamera, bool hideOnInit = true)
		{
			SetUiCamera(uiCamera);

			if(hideOnInit)
			{
				Hide();
			}
		}

		public void SetUiCamera(Camera uiCamera)
		{
			m_canvasUiCamera = uiCamera;

			Canvas canvas = LinkedCanvas;
			if(canvas != null)
			{
				canvas.worldCamera = uiCamera;
			}
		}

		/// <summary>
		/// Shows the panel. A panel that is already shown only gets its focus back (a panel shown
		/// over it has gone), so its display preparation is not run twice.
		/// </summary>
		public void Display(int displayType = DISPLAY_TYPE_DEFAULT)
		{
			if(m_isDisplayed)
			{
				OnFocusGained();
				return;
			}

			OnDisplay(displayType);
		}

		/// <summary>
		/// Hides the panel; OnHide runs even when it was not shown, as on the hide done by Init.
		/// </summary>
		public void Hide(int hideType = HIDE_TYPE_DEFAULT)
		{
			OnHide(hideType);
		}

		protected virtual void OnDisplay(int displayType)
		{
			m_isDisplayed = true;
			SetCanvasVisible(true);
		}

		protected virtual void OnHide(int hideType)
		{
			m_isDisplayed = false;
			SetCanvasVisible(false);
		}

		protected virtual void OnFocusGained()
		{
		}

		private void SetCanvasVisible(bool visible)
		{
			Canvas canvas = LinkedCanvas;
			if(canvas != null)
			{
				canvas.enabled = visible;
			}
		}

		#region navigation
		/// <summary>
		/// True when the back button may close the panel.
		/// </summary>
		public virtual bool CanHideOnBack()
		{
			return true;
		}

		/// <summary>
		/// True when the panel is kept in the navigation list, so that back returns to the panel
		/// under it.
		/// </summary>
		public virtual bool MustAddToNavigationList()
		{
			return true;
		}

		/// <summary>
		/// True when the panel is hidden as another full-screen panel is displayed over it.
		/// </summary>
		public virtual bool HideOnNewPanelDisplayed()
		{
			return true;
		}

		/// <summary>
		/// A popup is shown over the current panel, which stays displayed under it.
		/// </summary>
		public virtual bool IsPopup()
		{
			return false;
		}
		#endregion

		public bool IsDisplayed
		{
			get { return m_isDisplayed; }
		}

		public Camera UiCamera
		{
			get { return m_canvasUiCamera; }
		}

		/// <summary>
		/// The Canvas component of the panel's object (a panel parents its parts' UI to it).
		/// </summary>
		public Canvas Canvas
		{
			get { return LinkedCanvas; }
		}

		/// <summary>
		/// The Canvas component of the panel's object, looked up on first use.
		/// </summary>
		private Canvas LinkedCanvas
		{
			get
			{
				if(m_canvas == null)
				{
					m_canvas = GetComponent<Canvas>();
				}
				return m_canvas;
			}
		}
	}
}
