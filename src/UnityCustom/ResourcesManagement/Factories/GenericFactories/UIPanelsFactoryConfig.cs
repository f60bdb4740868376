/*
 * Config asset pairing a panel id, the key UIPanelsFactory maps, with the prefab id looked up in
 * the center's prefab container.
 */
using UnityEngine;

namespace UnityCustom.ResourcesManagement.Factories.GenericFactories
{
  [CreateAssetMenu(fileName = "PanelFactoryConfig", menuName = "UnityCustom/Resources/Factories/Generic Factories/UI/PanelFactoryConfig")]
  public class UIPanelsFactoryConfig : IFactoryConfig
  {
    [Header("General")]
    [SerializeField]
    private int m_panelId;
    [SerializeField]
    private int m_prefabId;

    public int PrefabId { get { return m_prefabId; } }
    public int PanelId { get { return m_panelId; } }
  }
}
