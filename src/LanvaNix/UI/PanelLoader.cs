/*
 * Supplies panels to the panel-loading base class: every panel id counts as already loaded, and
 * each panel instance is fetched by id from the UI factory of the ResourcesManager singleton.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI {
	/// <summary>
	/// Implementation for panel loading dependencies
	/// </summary>
	public class PanelLoader : UnityCustom.CustomUI.PanelLoading.IPanelLoader {

		public PanelLoader () {}
		
		protected override void LoadPanelResources (int panelId) {}

		protected override bool ArePanelResourcesLoaded(int panelId){
			return true;
		}
		
		/// <summary>
		/// The id passes unchanged to the factory, so an id it does not know gives whatever that
		/// factory returns.
		/// </summary>
		protected override UnityCustom.CustomUI.BaseCanvas GetPanelInstance (int panelId) {
			return Singleton<LanvaNix.ResourcesManagement.ResourcesManager>.Instance.UiFactoryCenter.GetPanel (panelId);
		}
	}
}
