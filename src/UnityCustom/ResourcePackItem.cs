/*
 * Describes pack entries: a serialized id and path, plus transient request handles and the loaded
 * object, which Unity does not serialize. An entry counts as loaded when it holds an object, or
 * when the request for the active source (bundle or Resources) has finished. Subclasses add pool
 * sizes, a parent index or dependency ids. ParentResourcePackItem tracks one request that yields
 * an array of assets from a whole bundle or folder.
 */
using UnityEngine;

namespace UnityCustom
{
  /// <summary>
  /// The items inside the pack.
  /// </summary>
  [System.Serializable]
  public class ResourcePackItem
  {
    public string m_path;
    public int m_id;

    //---------- LOADING ---------//

    [System.NonSerialized]
    public AssetBundleRequest m_assetBundleRequest;
    [System.NonSerialized]
    public ResourceRequest m_resourceRequest;
    [System.NonSerialized]
    public Object m_loadedResource;

    /// <summary>
    /// Also returns true once the matching request has finished, even if its asset has not yet been
    /// copied into m_loadedResource.
    /// </summary>
    public bool IsResourceLoaded(bool useAssetBundle)
    {
      if (m_loadedResource != null)
      {
        return true;
      }
      return IsLoadAsyncComplete(useAssetBundle);
    }

    /// <summary>
    /// Checks only the request that matches the flag; a null request, or a request for the other
    /// source, gives false.
    /// </summary>
    public bool IsLoadAsyncComplete(bool useAssetBundle)
    {

      if (useAssetBundle)
      {
        if (m_assetBundleRequest != null && m_assetBundleRequest.isDone)
        {
          return true;
        }
      }
      else
      {
        if (m_resourceRequest != null && m_resourceRequest.isDone)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Unlike IsLoadAsyncComplete, this does no null check, so call it only after
    /// WasLoadAsyncStarted returned true for the same flag; otherwise it throws
    /// NullReferenceException.
    /// </summary>
    public bool IsStartedLoadAsyncComplete(bool useAssetBundle)
    {
      if (useAssetBundle)
      {
        if(m_assetBundleRequest.isDone)
        {
          return true;
        }
      }
      else
      {
        if (m_resourceRequest.isDone)
        {
          return true;
        }
      }
      return false;
    }

    public bool WasLoadAsyncStarted(bool useAssetBundle)
    {
      if (useAssetBundle)
      {
        if (m_assetBundleRequest != null)
        {
          return true;
        }
      }
      else
      {
        if (m_resourceRequest != null)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Has the same precondition: the request for the chosen source must exist.
    /// </summary>
    public Object GetAsyncLoadedAsset(bool useAssetBundle)
    {
      if (useAssetBundle)
      {
        return m_assetBundleRequest.asset;
      }
      return m_resourceRequest.asset;
    }

    /// <summary>
    /// After the references are dropped, WasLoadAsyncStarted reports false, so a new load can be
    /// started.
    /// </summary>
    public void ClearAsyncRequests()
    {
      if (m_assetBundleRequest != null)
      {
        m_assetBundleRequest = null;
      }
      if (m_resourceRequest != null)
      {
        m_resourceRequest = null;
      }
    }

    /// <summary>
    /// Clears only the object reference. A finished request that is still held keeps
    /// IsResourceLoaded true until ClearAsyncRequests runs.
    /// </summary>
    public void OnResourceUnloaded()
    {
      m_loadedResource = null;
    }

  }

  [System.Serializable]
  public class PoolableResourcePackItem : ResourcePackItem
  {
    /// <summary>
    /// These sizes are read directly by the GameobjectResourcePack getters, without loading
    /// anything.
    /// </summary>
    public int m_startPoolSize;
    public int m_maxPoolSize;
  }

  [System.Serializable]
  public class SubResourcePackItem : ResourcePackItem
  {
    /// <summary>
    /// Parent entry index; m_containsSubassets defaults to true.
    /// </summary>
    public int m_parentResourceIdx;
    public bool m_containsSubassets = true;
  }

  [System.Serializable]
  public class ResourcePackItemWithDependance : ResourcePackItem
  {
    /// <summary>
    /// Holds resource ids, not indices.
    /// </summary>
    [Header("Dependant resources")]
    public int[] m_dependantResourcesIds;
  }

  /// <summary>
  /// Follows the same request-state pattern as ResourcePackItem, but the result is an array
  /// covering every asset under one path.
  /// </summary>
  [System.Serializable]
  public class ParentResourcePackItem
  {
    public string m_path;

    //---------- LOADING ---------//

    [System.NonSerialized]
    public AssetBundleRequest m_assetBundleRequest;
    [System.NonSerialized]
    public ResourceRequest m_resourceRequest;
    [System.NonSerialized]
    public Object[] m_loadedResource;

    public bool IsLoadAsyncComplete(bool useAssetBundle)
    {

      if (useAssetBundle)
      {
        if (m_assetBundleRequest != null && m_assetBundleRequest.isDone)
        {
          return true;
        }
      }
      else
      {
        if (m_resourceRequest != null && m_resourceRequest.isDone)
        {
          return true;
        }
      }
      return false;
    }

    public bool IsStartedLoadAsyncComplete(bool useAssetBundle)
    {
      if (useAssetBundle)
      {
        if (m_assetBundleRequest.isDone)
        {
          return true;
        }
      }
      else
      {
        if (m_resourceRequest.isDone)
        {
          return true;
        }
      }
      return false;
    }

    public bool WasLoadAsyncStarted(bool useAssetBundle)
    {
      if (useAssetBundle)
      {
        if (m_assetBundleRequest != null)
        {
          return true;
        }
      }
      else
      {
        if (m_resourceRequest != null)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// The bundle branch returns the request's assets. The Resources branch ignores
    /// m_resourceRequest and loads synchronously from packPath + m_path, for example "UI/" +
    /// "Icons" giving "UI/Icons". The ref argument is not modified.
    /// </summary>
    public Object[] GetAsyncLoadedAssets(bool useAssetBundle, ref string packPath)
    {
      if (useAssetBundle)
      {
        return m_assetBundleRequest.allAssets;
      }

      return Resources.LoadAll(packPath + m_path);
    }

    /// <summary>
    /// Only the Resources branch filters by T; the bundle branch returns every asset of the
    /// request.
    /// </summary>
    public Object[] GetAsyncLoadedAssets<T>(bool useAssetBundle, ref string packPath) where T : Object
    {
      if(useAssetBundle)
      {
        return m_assetBundleRequest.allAssets;
      }
      return Resources.LoadAll<T>(packPath + m_path);
    }

    public void ClearAsyncRequests()
    {
      if (m_assetBundleRequest != null)
      {
        m_assetBundleRequest = null;
      }
      if (m_resourceRequest != null)
      {
        m_resourceRequest = null;
      }
    }
  }
}
