/*
 * Describes one panel to load. The canvas reference and panel id come from serialized data, while
 * the display parameters and the loaded and displayed callbacks are runtime-only fields that
 * serialization skips. The loader stores the loaded canvas back through Canvas.
 */
namespace UnityCustom.CustomUI.PanelLoading
{
	[System.Serializable]
	public class BasePanelInfo
	{
		[UnityEngine.SerializeField]
		private BaseCanvas m_canvas;
		[UnityEngine.SerializeField]
		private int m_panelId;
	
		[System.NonSerialized]
		private object m_displayParams;
		[System.NonSerialized]
		private OnPanelLoadedDelegate m_onPanelLoaded;
		[System.NonSerialized]
		private OnPanelDisplayedDelegate m_onPanelDisplayed;

		public BaseCanvas Canvas
		{
			get { return m_canvas; }
			set { m_canvas = value; }
		}

		/// <summary>
		/// Read-only here: no shown code sets the id except serialization.
		/// </summary>
		public int PanelId
		{
			get { return m_panelId; }
		}

		public OnPanelLoadedDelegate OnPanelLoaded
		{
			get { return m_onPanelLoaded; }
			set { m_onPanelLoaded = value; }
		}

		public OnPanelDisplayedDelegate OnPanelDisplayed
		{
			get { return m_onPanelDisplayed; }
			set { m_onPanelDisplayed = value; }
		}

		public object DisplayParams
		{
			get { return m_displayParams; }
			set { m_displayParams = value; }
		}
	}
}
