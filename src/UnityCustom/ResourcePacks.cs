/*
 * Provides concrete packs that bind the generic loaders to one asset type each: audio clips,
 * GameObjects looked up by component T, and poolable GameObjects that also carry pool sizes. In
 * each pack the id overloads map the id to an index and then take the index route.
 * DependantResourcesPack pairs a resource id with a pack container.
 */
using UnityCustom.ResourcesManagement.AsyncResourcesLoading;
using UnityEngine;

namespace UnityCustom
{
  /// <summary>
  /// Pairs a resource id with the container that is expected to serve it.
  /// </summary>
  public class DependantResourcesPack
  {
    public int m_resourceId;
    public ResourcePackContainer m_resourcePackContainer;
  }

  /// <summary>
  /// audio clip resource pack; wont use any pools
  /// </summary>
  public class AudioClipResourcePack : TResourcePack<ResourcePackItem>
  {

    public override void LoadResourceByIdx(int resourceIdx)
    {
      base.LoadResourceByIdxBase<AudioClip>(resourceIdx);
    }

    public override void LoadResource(int resourceID)
    {
      // The id route calls the untyped LoadResourceByIdxBase, while the index route passes
      // AudioClip.
      int idx = m_idToIdxDictionnary[resourceID];
      LoadResourceByIdxBase(idx);
    }

    public override void LoadResourceAsyncByIdx(int resourceIdx)
    {
      base.LoadResourceAsyncByIdxBase<AudioClip>(resourceIdx);
    }

    public override void LoadResourceAsync(int resourceID)
    {
      int idx = m_idToIdxDictionnary[resourceID];
      LoadResourceAsyncByIdxBase(idx);
    }
  }

  /// <summary>
  /// World prefabs empty prefabs which does not require any pool
  /// </summary>
  public class EmptyGameobjectResourcePack<T> : TResourcePack<ResourcePackItem> where T : Component
  {

    /// <summary>
    /// Both the id and index routes, sync and async, go through the component helpers with T.
    /// </summary>
    public override void LoadResourceByIdx(int resourceIdx)
    {
      LoadComponentResourceByIdx<T>(resourceIdx);
    }

    public override void LoadResource(int resourceID)
    {
      int idx = m_idToIdxDictionnary[resourceID];
      LoadComponentResourceByIdx<T>(idx);
    }

    public override void LoadResourceAsyncByIdx(int resourceIdx)
    {
      LoadComponentResourceAsyncByIdx<T>(resourceIdx);
    }

    public override void LoadResourceAsync(int resourceID)
    {
      int idx = m_idToIdxDictionnary[resourceID];
      LoadComponentResourceAsyncByIdx<T>(idx);
    }
  }

  /// <summary>
  /// Gameobject are assumed to be <see cref="PoolableGameobject"/>
  /// </summary>
  public class GameobjectResourcePack : TResourcePack<PoolableResourcePackItem>
  {

    public override void LoadResourceByIdx(int resourceIdx)
    {
      base.LoadResourceByIdxBase<GameObject>(resourceIdx);
    }

    public override void LoadResource(int resourceID)
    {
      int idx = m_idToIdxDictionnary[resourceID];
      // As with the audio pack, the id routes call the untyped base loaders, while the index
      // routes pass GameObject.
      base.LoadResourceByIdxBase(idx);
    }

    public override void LoadResourceAsyncByIdx(int resourceIdx)
    {
      base.LoadResourceAsyncByIdxBase<GameObject>(resourceIdx);
    }

    public override void LoadResourceAsync(int resourceID)
    {
      int idx = m_idToIdxDictionnary[resourceID];
      base.LoadResourceAsyncByIdxBase(idx);
    }


    /// <summary>
    /// Reads the serialized item directly, so it works before any load; an index out of range
    /// throws.
    /// </summary>
    public int GetStartingPoolSizeByIdx(int resourceIdx)
    {
      return m_resources[resourceIdx].m_startPoolSize;
    }

    public int GetMaxPoolSizeByIdx(int resourceIdx)
    {
      return m_resources[resourceIdx].m_maxPoolSize;
    }

    public int GetStartingPoolSize(int resourceId)
    {
      return m_resources[m_idToIdxDictionnary[resourceId]].m_startPoolSize;
    }

    public int GetMaxPoolSize(int resourceId)
    {
      return m_resources[m_idToIdxDictionnary[resourceId]].m_maxPoolSize;
    }

    /// <summary>
    /// Does one dictionary lookup for both sizes and the prefab, which is fetched through the typed
    /// base getter.
    /// </summary>
    public GameObject GetResource(int resourceID, out int startPoolSize, out int maxPoolSize)
    {
      int idx = m_idToIdxDictionnary[resourceID];
      startPoolSize = m_resources[idx].m_startPoolSize;
      maxPoolSize = m_resources[idx].m_maxPoolSize;
      return base.GetResourceByIdxBase<GameObject>(idx);
    }

    public GameObject GetResourceByIdx(int resourceIdx, out int startPoolSize, out int maxPoolSize)
    {

      startPoolSize = m_resources[resourceIdx].m_startPoolSize;
      maxPoolSize = m_resources[resourceIdx].m_maxPoolSize;
      return base.GetResourceByIdxBase<GameObject>(resourceIdx);
    }
  }
}
