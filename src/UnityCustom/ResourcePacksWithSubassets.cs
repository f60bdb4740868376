/*
 * Contains packs for meshes and sprites. MeshHolder and SpriteResourceHolder packs load one asset
 * per entry, with id overloads translating to an index and calling the untyped base loaders. Mesh
 * and sprite packs inherit all their behaviour from TParentResourcePack, with sub-items tied to
 * parent entries.
 */
using UnityEngine;

namespace UnityCustom
{
  public class MeshHolderResourcePack : TResourcePack<ResourcePackItem>
  {
    public override void LoadResourceByIdx(int resourceIdx)
    {
      base.LoadResourceByIdxBase<MeshHolder>(resourceIdx);
    }

    public override void LoadResource(int resourceID)
    {
      int idx = m_idToIdxDictionnary[resourceID];
      LoadResourceByIdxBase(idx);
    }

    public override void LoadResourceAsyncByIdx(int resourceIdx)
    {
      base.LoadResourceAsyncByIdxBase<MeshHolder>(resourceIdx);
    }

    public override void LoadResourceAsync(int resourceID)
    {
      int idx = m_idToIdxDictionnary[resourceID];
      LoadResourceAsyncByIdxBase(idx);
    }
  }

  /// <summary>
  /// All behaviour is inherited; the item types are SubResourcePackItem and ParentResourcePackItem.
  /// </summary>
  public class MeshResourcePack : TParentResourcePack<SubResourcePackItem, ParentResourcePackItem>
  {
    
  }

  public class SpriteHolderResourcePack : TResourcePack<ResourcePackItem>
  {
    public override void LoadResourceByIdx(int resourceIdx)
    {
      base.LoadResourceByIdxBase<SpriteResourceHolder>(resourceIdx);
    }

    public override void LoadResource(int resourceID)
    {
      int idx = m_idToIdxDictionnary[resourceID];
      LoadResourceByIdxBase(idx);
    }

    public override void LoadResourceAsyncByIdx(int resourceIdx)
    {
      base.LoadResourceAsyncByIdxBase<SpriteResourceHolder>(resourceIdx);
    }

    public override void LoadResourceAsync(int resourceID)
    {
      int idx = m_idToIdxDictionnary[resourceID];
      LoadResourceAsyncByIdxBase(idx);
    }
  }

  /// <summary>
  /// Same shape as MeshResourcePack, with no added members.
  /// </summary>
  public class SpriteResourcePack : TParentResourcePack<SubResourcePackItem, ParentResourcePackItem>
  {

  }


}
