/*
 * Loads UI panels and handles back navigation. Loads go through the IPanelLoader from
 * CreatePanelLoader, and a per-panel callback is kept on the BasePanelInfo while the load is
 * pending. A linked list records displayed panels in display order. Displaying a panel prunes
 * hidden entries from its end, may hide the previous panel and appends the new one. Hiding the
 * last entry pops it and can redisplay the panel beneath. Escape or OnPanelBack walks this list
 * and asks to quit at the default panel. Init builds the list, which displaying and hiding
 * dereference, so Init comes first.
 */
using UnityEngine;
using UnityCustom.CustomUI;
using UnityCustom.CustomUI.PanelLoading;
using System.Collections.Generic;

namespace UnityCustom.UI.PanelsManagement
{
	public abstract class IPanelsManager : MonoBehaviour
	{
		[SerializeField]
		[Header("General")]
		protected Camera m_uiCamera;

		[System.NonSerialized]
		private LinkedList<BaseCanvas> m_panelNavigationList;
		[System.NonSerialized]
		protected IPanelLoader m_panelLoader;

		private void OnDestroy()
		{
			StopAllCoroutines();
		}

		public virtual void Init()
		{
			CreatePanelLoader();
			// Repeated Init calls keep the existing list but call CreatePanelLoader again.
			if(m_panelNavigationList == null)
			{
				m_panelNavigationList = new LinkedList<BaseCanvas>();
			}
		}

		private void Update()
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				OnPanelBack(deviceButtonUsed: true /* Means the device button is used, on pc it's the escape key we have to catch here */);
			}
		}
		
		public bool TryLoadPanel(BasePanelInfo panelInfo, OnPanelLoadedDelegate onLoadedDelegate = null, bool loadAsync = true)
		{
			// A non-null OnPanelLoaded marks a load already pending for this info, so a second
			// request is refused until it clears.
			if(panelInfo.OnPanelLoaded != null) return false;

			LoadPanel(panelInfo, onLoadedDelegate, loadAsync);
			return true;
		}
		
		protected void LoadPanel(BasePanelInfo panelInfo, OnPanelLoadedDelegate onLoadedDelegate, bool loadAsync = true)
		{
			panelInfo.OnPanelLoaded = onLoadedDelegate;
			// The manager's OnPanelLoaded is the loader callback, so it can clear the pending
			// marker. Async loads run as coroutines on this component, which stops them in
			// OnDestroy.
			m_panelLoader.LoadPanel(panelInfo, OnPanelLoaded, loadAsync, coroutineParent: this);
		}
		
		private void OnPanelLoaded(BasePanelInfo panelInfo)
		{
			if(panelInfo.OnPanelLoaded != null)
			{
				panelInfo.OnPanelLoaded.Invoke(panelInfo);
			}
			// Cleared after the call so TryLoadPanel accepts this info again.
			panelInfo.OnPanelLoaded = null;
		}

		public bool OnPanelBack(bool deviceButtonUsed = false)
		{
			if(m_panelNavigationList == null) return false;

			// A panel that hid itself (a cancelled popup) stays last in the list until the next display.
			while(m_panelNavigationList.Last != null && !m_panelNavigationList.Last.Value.IsDisplayed) m_panelNavigationList.RemoveLast();

			int panelCnt = m_panelNavigationList.Count;
			// With one entry, the only outcome is the quit prompt when that entry is the default
			// panel.
			if(m_panelNavigationList.Last != null && panelCnt > 1)
			{
				BaseCanvas panelToHide = m_panelNavigationList.Last.Value;
				// Hiding a popup does not redisplay the panel below it.
				bool mustDisplayPreviousPanel = !panelToHide.IsPopup();
				// Since this means the device button is used, we don't want to go back to the initial panel since it means we want to exit, instead we first ask to confirm we exit

				if(deviceButtonUsed && panelToHide == GetDefaultPanel())
				{
					TryAskToQuitGame();
					return true;
				}

				if(panelToHide.CanHideOnBack())
				{
					panelToHide.Hide();
					// When the pop leaves the default panel last, the list collapses to that panel
					// alone: [Default, A, Default, B] becomes [Default].
					if(OnPanelHidden(panelToHide, mustDisplayPreviousPanel) && m_panelNavigationList.Last.Value == GetDefaultPanel())
					{
						m_panelNavigationList.Clear();
						m_panelNavigationList.AddLast(GetDefaultPanel());
					}
					
					return true;
				}
			}
			else if(panelCnt == 1 && m_panelNavigationList.Last != null && m_panelNavigationList.Last.Value == GetDefaultPanel())
			{
				TryAskToQuitGame();
				return true;
			}

			return false;
		}

		protected virtual void TryAskToQuitGame()
		{
			
		}

		public void OnPanelDisplayed(BaseCanvas canvas)
		{
			if(canvas == null) return;
			if(canvas.MustAddToNavigationList())
			{
				BaseCanvas panelToProcess = m_panelNavigationList.Last == null ? null : m_panelNavigationList.Last.Value;
				while(panelToProcess != null)
				{
					// Trailing entries that are no longer displayed are pruned first.
					if(!panelToProcess.IsDisplayed)
					{
						m_panelNavigationList.RemoveLast();
						panelToProcess = m_panelNavigationList.Last == null ? null : m_panelNavigationList.Last.Value;
					}
					else
					{
						// Unless canvas is already last or is a popup, the last displayed panel is
						// hidden when it asks to be.
						if(m_panelNavigationList.Last.Value != canvas && !canvas.IsPopup() && panelToProcess.HideOnNewPanelDisplayed())
						{
							panelToProcess.Hide();
						}
						break;
					}
				}

				// Displaying the current last panel again does not duplicate it.
				if(m_panelNavigationList.Last == null || m_panelNavigationList.Last.Value != canvas)
				{
                    m_panelNavigationList.AddLast(canvas);
				}
			}
		}

		protected void TryAddUiCamera(BaseCanvas canvas)
		{
			if(canvas.UiCamera == null)
			{
				canvas.SetUiCamera(m_uiCamera);
			}
		}
		
		public void DisplayPanelDefault(BaseCanvas canvas)
		{
			TryAddUiCamera(canvas);
			canvas.Display();
			OnPanelDisplayed(canvas);
		}

		public void TryAddToNavigationList(BaseCanvas canvas)
		{
			OnPanelDisplayed(canvas);
		}

		public void HidePanelDefault(BaseCanvas canvas)
		{
			canvas.Hide();
			OnPanelHidden(canvas);
		}

		public bool OnPanelHidden(BaseCanvas canvas, bool displayPreviousPanel = true)
		{
			// Acts only when canvas is the last entry. Returns true only when a panel remains
			// below, whether or not it is redisplayed; that Display call does not go through
			// OnPanelDisplayed.
			if(canvas.MustAddToNavigationList() && m_panelNavigationList.Last != null && m_panelNavigationList.Last.Value == canvas)
 			{
				m_panelNavigationList.RemoveLast();
				if(m_panelNavigationList.Last != null)
				{
					BaseCanvas panel = m_panelNavigationList.Last.Value;
					if(displayPreviousPanel)
					{
						panel.Display();
					}
					return true;
				}
			}
			return false;
		}

		protected abstract void CreatePanelLoader();
		protected abstract BaseCanvas GetDefaultPanel();
	}
}
