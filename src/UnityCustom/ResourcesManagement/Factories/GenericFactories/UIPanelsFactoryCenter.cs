/*
 * Sets up UI factories: after the base Init, it picks the panel factory and three pack containers
 * (prefabs, sprites, sounds) by serialized indices into the base class lists, and caches them. It
 * exposes these through accessors, a panel builder and a sprite getter. Init must run before any
 * of them, because the cached fields start null.
 */
using UnityCustom.CustomUI;
using UnityEngine;

namespace UnityCustom.ResourcesManagement.Factories.GenericFactories
{
  [CreateAssetMenu(fileName = "PanelFactoryCenter", menuName = "UnityCustom/Resources/Factories/Generic Factories/UI/PanelFactoryCenter")]
  public class UIPanelsFactoryCenter : FactoryCenter
  {
    /// <summary>
    /// Index into m_factoriesInfo, not an id.
    /// </summary>
    [SerializeField]
    [Header("Factories idx")]
    private int m_panelsFactoryIdx;

    /// <summary>
    /// reference __only pointer__ to the PanelFactory in the loaded factories list
    /// </summary>
    [System.NonSerialized]
    protected UIPanelsFactory m_panelsFactory;

    /// <summary>
    /// Indices into m_resourcesPackContainers; the defaults are 0, 1 and 2.
    /// </summary>
    [SerializeField]
    [Header("Resource packs containers idx", order = 0)]
    private int m_prefabPackContainerIdx;
    [SerializeField]
    private int m_spritePackContainerIdx = 1;
    [SerializeField]
    private int m_soundsPackContainerIdx = 2;

    [System.NonSerialized]
    protected ResourcePackContainer m_uiPrefabsPackContainer;
    [System.NonSerialized]
    protected ResourcePackContainer m_uiSpritesPackContainer;
    [System.NonSerialized]
    protected ResourcePackContainer m_soundsPackContainer;

    public override void Init(MonoBehaviour coroutineStarter)
    {
      base.Init(coroutineStarter);

      // Only the prefab container is tested, so the factory's Init runs on the first pass only.
      if (m_uiPrefabsPackContainer == null)
      {
        // If the factory at this index is not a UIPanelsFactory, the cast gives null and the next
        // line throws.
        m_panelsFactory = m_factoriesInfo[m_panelsFactoryIdx].factory as UIPanelsFactory;
        m_panelsFactory.Init();

        //---------- CONTAINERS --------//

        m_uiPrefabsPackContainer = m_resourcesPackContainers[m_prefabPackContainerIdx];
        m_uiSpritesPackContainer = m_resourcesPackContainers[m_spritePackContainerIdx];
        m_soundsPackContainer = m_resourcesPackContainers[m_soundsPackContainerIdx];
      }
    }


    //---------------------------------------//
    //---------------- PANELS ---------------//
    //---------------------------------------//


    public BaseCanvas GetPanel(int panelId)
    {
      // Passes itself so the factory can reach UiPrefabsPackContainer.
      return m_panelsFactory.GetPanel(panelId, this);
    }


    //---------------------------------------//
    //---------------- ACCESSORS ------------//
    //---------------------------------------//


    public UIPanelsFactory PanelsFactory { get { return m_panelsFactory; } }

    public ResourcePackContainer UiPrefabsPackContainer { get { return m_uiPrefabsPackContainer; } }
    public ResourcePackContainer UiSpritesPackContainer { get { return m_uiSpritesPackContainer; } }
    public ResourcePackContainer SoundsPackContainer { get { return m_soundsPackContainer; } }


    //---------------------------------------//
    //-------------- GETTERS ----------------//
    //---------------------------------------//

    public Sprite GetUiSprite(int spriteId)
    {
      // The sprite id is resolved inside the sprite container and requested as a Sprite.
      return m_uiSpritesPackContainer.GetResource<Sprite>(spriteId);
    }
  }
}
