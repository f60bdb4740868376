/*
 * Loads a panel's canvas either at once or across frames, stores it in the BasePanelInfo, then
 * invokes a callback with that info. Subclasses supply resource loading, a readiness check and
 * instance retrieval by panel id. Asynchronous loads run as a coroutine and are counted, so
 * IsLoadingPanel reports pending async work.
 */
using System.Collections;
using UnityCustom.CustomUI;

namespace UnityCustom.CustomUI.PanelLoading
{
	public abstract class IPanelLoader
	{
		private int m_panelsLoadingCnt;

		public IPanelLoader ()
		{
			m_panelsLoadingCnt = 0;
		}

		public void PreloadPanelResources(BasePanelInfo panelInfo)
		{
			LoadPanelResources(panelInfo.PanelId);
		}

		public void LoadPanel(BasePanelInfo panelInfo, OnPanelLoadedDelegate onPanelLoadedDelegate, bool loadAsync = false, UnityEngine.MonoBehaviour coroutineParent = null)
		{
			if(loadAsync)
			{
				// coroutineParent must be non-null when loadAsync is true, or this call throws.
				coroutineParent.StartCoroutine(LoadPanelAsync(panelInfo, onPanelLoadedDelegate));
			}
			else
			{
				LoadPanelSync(panelInfo, onPanelLoadedDelegate);
			}
		}

		private IEnumerator LoadPanelAsync(BasePanelInfo panelInfo, OnPanelLoadedDelegate onPanelLoadedDelegate)
		{
			++m_panelsLoadingCnt;
			LoadPanelResources(panelInfo.PanelId);

			while(!ArePanelResourcesLoaded(panelInfo.PanelId))
			{
				yield return null;
			}

			--m_panelsLoadingCnt;
			BaseCanvas loadedPanel = GetPanelInstance(panelInfo.PanelId);
			panelInfo.Canvas = loadedPanel;

			if(onPanelLoadedDelegate != null)
			{
				onPanelLoadedDelegate.Invoke(panelInfo);
			}
		}

		private void LoadPanelSync(BasePanelInfo panelInfo, OnPanelLoadedDelegate onPanelLoadedDelegate)
		{
			// The sync path never calls LoadPanelResources, so resources may need to be preloaded
			// through PreloadPanelResources.
			BaseCanvas loadedPanel = GetPanelInstance(panelInfo.PanelId);
			panelInfo.Canvas = loadedPanel;

			if(onPanelLoadedDelegate != null)
			{
				onPanelLoadedDelegate.Invoke(panelInfo);
			}
		}

		public bool IsLoadingPanel()
		{
			return m_panelsLoadingCnt != 0;
		}
		
		protected abstract void LoadPanelResources(int panelId);
		protected abstract bool ArePanelResourcesLoaded(int panelId);
		protected abstract BaseCanvas GetPanelInstance(int panelId);
	}
}
