namespace UnityCustom.CustomUI.PanelLoading
{
	/// <summary>
	/// Called once a panel's canvas is loaded; the panel info then holds the canvas.
	/// </summary>
	public delegate void OnPanelLoadedDelegate(BasePanelInfo panelInfo);

	/// <summary>
	/// Called once a loaded panel is displayed.
	/// </summary>
	public delegate void OnPanelDisplayedDelegate(BasePanelInfo panelInfo);
}
