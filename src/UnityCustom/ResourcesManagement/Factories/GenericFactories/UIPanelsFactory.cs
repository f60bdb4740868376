/*
 * Builds UI panels from config assets. Init maps each config's panel id to its index once.
 * GetPanel uses that map to find the config, fetches the prefab by id from the center's prefab
 * container, instantiates it and returns its BaseCanvas component.
 */
using UnityCustom.CustomUI;
using UnityEngine;

namespace UnityCustom.ResourcesManagement.Factories.GenericFactories
{
  [CreateAssetMenu(fileName = "PanelFactory", menuName = "UnityCustom/Resources/Factories/Generic Factories/UI/PanelFactory")]
  public class UIPanelsFactory : IResourceFactory
  {
    [System.NonSerialized]
    private System.Collections.Generic.Dictionary<int, int> m_panelIdToConfigIdx;

    public void Init()
    {
      // The null guard makes repeated Init calls do nothing. A duplicate PanelId makes
      // Dictionary.Add throw, and a config that is not a UIPanelsFactoryConfig becomes null and
      // throws.
      if(m_panelIdToConfigIdx == null)
      {
        int cnt = m_configs.Length;
        m_panelIdToConfigIdx = new System.Collections.Generic.Dictionary<int, int>(cnt);
        for (int configIdx = 0; configIdx < cnt; configIdx++)
        {
          m_panelIdToConfigIdx.Add((m_configs[configIdx] as UIPanelsFactoryConfig).PanelId, configIdx);
        }
      }
    }

    /// <summary>
    /// Requires Init to have run. An unknown panel id throws KeyNotFoundException, and a prefab
    /// without BaseCanvas yields null while its instance stays in the scene.
    /// </summary>
    public BaseCanvas GetPanel(int panelId, UIPanelsFactoryCenter uiFactoryCenter)
    {
      int panelConfigIdx = m_panelIdToConfigIdx[panelId];
      UIPanelsFactoryConfig panelConfig = m_configs[panelConfigIdx] as UIPanelsFactoryConfig;

      var panelPrefab = uiFactoryCenter.UiPrefabsPackContainer.GetResource<GameObject>(panelConfig.PrefabId);

      var panelGo = GameObject.Instantiate(panelPrefab);
      BaseCanvas panel = panelGo.GetComponent<BaseCanvas>();
      return panel;
    }


  }
}
