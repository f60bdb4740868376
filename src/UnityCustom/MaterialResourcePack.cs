/*
 * Loads materials through the dependency-aware base loaders. Index overloads pass Material as the
 * type, while id overloads first translate the id to an index and then call the untyped base
 * loaders.
 */
using UnityCustom.ResourcesManagement.AsyncResourcesLoading;
using UnityEngine;

namespace UnityCustom
{
  /// <summary>
  /// Material with dependances
  /// </summary>
  public class MaterialResourcePack : TResourceWithDependancePack<ResourcePackItemWithDependance>
  {
    public override void LoadResourceByIdx(int resourceIdx)
    {
      base.LoadResourceByIdxBase<Material>(resourceIdx);
    }

    public override void LoadResource(int resourceID)
    {
      // The dictionary indexer throws KeyNotFoundException for an id that is not in the pack.
      int idx = m_idToIdxDictionnary[resourceID];
      LoadResourceByIdxBase(idx);
    }

    public override void LoadResourceAsyncByIdx(int resourceIdx)
    {
      base.LoadResourceWithDependanceAsyncByIdxBase<Material>(resourceIdx);
    }

    public override void LoadResourceAsync(int resourceID)
    {
      int idx = m_idToIdxDictionnary[resourceID];
      LoadResourceWithDependanceAsyncByIdxBase(idx);
    }
  }
}
