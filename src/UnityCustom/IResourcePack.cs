/*
 * Declares the abstract contract for a pack of resources stored as a Unity ScriptableObject asset.
 * Resources are addressed either by id or by position, loaded synchronously or asynchronously
 * (optionally constrained to a type), queried for load state, and unloaded one by one or all at
 * once. The m_useAssetBundle flag selects the source, and m_packPath names either the bundle or a
 * Resources folder. Init receives a MonoBehaviour passed as coroutine starter.
 */
using UnityEngine;

namespace UnityCustom
{
  /// <summary>
  /// Interface for Resource packs. Contains a container of ResourcePackItem
  /// </summary>
  public abstract class IResourcePack : ScriptableObject
  {

    /// <summary>
    /// Used as a prefix: sub-items concatenate it directly with their own path, so any separator
    /// must already be part of this string.
    /// </summary>
    [Tooltip("Soit le nom de l'assetbundle, soit le path jusqu'au répertoire parent dans les Resources")]
    public string m_packPath;
    [Header("Asset Bundles")]
    public bool m_useAssetBundle;

    public AssetBundle m_loadedAssetBundle;

    public abstract void Init(MonoBehaviour coroutineStarter);

    public abstract bool IsResourceLoaded(int resourceID);

    public abstract bool IsResourceLoadedByIdx(int resourceIdx);

    public abstract int GetResourcesCnt();

    public abstract int GetResourceID(int resourceIdx);

    public abstract T GetResourceByIdx<T>(int resourceIdx) where T : Object;
    public abstract T GetResource<T>(int resourceID) where T : Object;

    public abstract Object GetResourceByIdx(int resourceIdx);
    
    public abstract Object GetResource(int resourceID);

    public abstract void LoadResourceByIdx(int resourceIdx);

    public abstract void LoadResource(int resourceID);

    public abstract void LoadResourceByIdx<T>(int resourceIdx) where T : Object;

    public abstract void LoadResource<T>(int resourceID) where T : Object;

    public abstract void LoadResourceAsyncByIdx(int resourceIdx);

    public abstract void LoadResourceAsync(int resourceID);

    public abstract void LoadResourceAsyncByIdx<T>(int resourceIdx) where T : Object;

    public abstract void LoadResourceAsync<T>(int resourceID) where T : Object;

    public abstract void LoadAllResourcesAsync();

    public abstract void LoadAllResources();

    public abstract void LoadAllResourcesAsync<T>() where T : Object;

    public abstract void LoadAllResources<T>() where T : Object;

    public abstract bool AreAllResourcesLoaded();

    public abstract void UnloadResources();

    public abstract void UnloadResource(int resourceId);

    /// <summary>
    /// The base answers false for every id, so a pack that does not override this reports
    /// containing nothing.
    /// </summary>
    public virtual bool ContainsResource(int resourceId)
    {
      return false;
    }
  }
}
