using UnityEngine;
using System;
using System.Collections.Generic;

namespace UnityCustom {

	/// <summary>
	/// Base pack mapping numeric ids to items in m_resources. Every id lookup requires Init to have
	/// run first.
	/// </summary>
	public abstract class TResourcePack<T> : IResourcePack where T : ResourcePackItem, new() {
		public T[] 				m_resources;

		/// <summary>
		/// Maps item id to its index in m_resources, so id lookups avoid a linear scan.
		/// </summary>
		protected Dictionary<int, int>	m_idToIdxDictionnary;	// Sacrifie a little bit of memory for CPU speed

		/// <summary>
		/// Builds the map only once. With duplicate ids, the lowest index wins, because the loop
		/// runs backwards and later writes overwrite earlier ones.
		/// </summary>
		override public void Init(MonoBehaviour coroutineStarter) {
			if (m_idToIdxDictionnary == null) {
				m_idToIdxDictionnary = new Dictionary<int, int>(m_resources.Length);
				for (int i = m_resources.Length - 1; i > -1; --i) {
					m_idToIdxDictionnary[m_resources[i].m_id] = i;
				}
			}
		}

		void OnDestroy() {
			OnDestroyCommon();
		}

		/// <summary>
		/// Shared teardown that the subclass also calls, since each class defines its own private
		/// OnDestroy.
		/// </summary>
		protected void OnDestroyCommon() {
			if (m_resources != null) {
				Array.Clear(m_resources, 0, m_resources.Length);
				m_resources = null;
			}
			if (m_idToIdxDictionnary != null) {
				m_idToIdxDictionnary.Clear();
				m_idToIdxDictionnary = null;
			}
		}

		protected bool IsResourceLoadedByIdxBase(int resourceIdx) {
			return m_resources[resourceIdx].IsResourceLoaded(m_useAssetBundle);
		}

		override public bool IsResourceLoaded(int resourceID) {
			int resourceIdx = m_idToIdxDictionnary[resourceID];
			return IsResourceLoadedByIdxBase(resourceIdx);
		}

		override public bool IsResourceLoadedByIdx(int resourceIdx) {
			return IsResourceLoadedByIdxBase(resourceIdx);
		}

		override public int GetResourcesCnt() {
			return m_resources.Length;
		}

		override public int GetResourceID(int resourceIdx) {
			return m_resources[resourceIdx].m_id;
		}

		protected T1 GetResourceByIdxBase<T1>(int resourceIdx) where T1 : UnityEngine.Object {
			T resource = m_resources[resourceIdx];
			if (resource.m_loadedResource == null) {
				// Check when loading from bundle disk or resources
				if (resource.IsLoadAsyncComplete(m_useAssetBundle) == true) {
					resource.m_loadedResource = resource.GetAsyncLoadedAsset(m_useAssetBundle);
				}
				else if (m_useAssetBundle == true) {
					if (m_loadedAssetBundle == null) {
						// Use start of packPath, which should be the name of the bundle
						m_loadedAssetBundle = FormerAssetBundlesManager.Instance.GetAssetBundle(m_packPath);
					}
					resource.m_loadedResource = m_loadedAssetBundle.LoadAsset<T1>(resource.m_path);
				}
				else {
					resource.m_loadedResource = Resources.Load<T1>(m_packPath + resource.m_path);
				}
				resource.ClearAsyncRequests();
			}
			return resource.m_loadedResource as T1;
		}

		override public T1 GetResourceByIdx<T1>(int resourceIdx) {
			return GetResourceByIdxBase<T1>(resourceIdx);
		}

		override public T1 GetResource<T1>(int resourceID) {
			int resourceIdx = m_idToIdxDictionnary[resourceID];
			return GetResourceByIdxBase<T1>(resourceIdx);
		}

		protected UnityEngine.Object GetResourceByIdxBase(int resourceIdx) {
			T resource = m_resources[resourceIdx];
			if (resource.m_loadedResource == null) {
				// Check when loading from bundle disk or resources
				if (resource.IsLoadAsyncComplete(m_useAssetBundle) == true) {
					resource.m_loadedResource = resource.GetAsyncLoadedAsset(m_useAssetBundle);
				}
				else if (m_useAssetBundle == true) {
					if (m_loadedAssetBundle == null) {
						// Use start of packPath, which should be the name of the bundle
						m_loadedAssetBundle = FormerAssetBundlesManager.Instance.GetAssetBundle(m_packPath);
					}
					resource.m_loadedResource = m_loadedAssetBundle.LoadAsset(resource.m_path);
				}
				else {
					resource.m_loadedResource = Resources.Load(m_packPath + resource.m_path);
				}
				resource.ClearAsyncRequests();
			}
			return resource.m_loadedResource;
		}

		override public UnityEngine.Object GetResourceByIdx(int resourceIdx) {
			return GetResourceByIdxBase(resourceIdx);
		}

		override public UnityEngine.Object GetResource(int resourceID) {
			int resourceIdx = m_idToIdxDictionnary[resourceID];
			return GetResourceByIdxBase(resourceIdx);
		}

		/// <summary>
		/// Unlike the other sync loaders, this one clears only the bundle request. A finished
		/// m_resourceRequest is kept on the item.
		/// </summary>
		public void LoadResourceByIdxBase<T1>(int resourceIdx) where T1 : UnityEngine.Object {
			T resource = m_resources[resourceIdx];
			if (resource.m_loadedResource == null) {
				// Check when loading from bundle disk or resources
				if (resource.IsLoadAsyncComplete(m_useAssetBundle) == true) {
					resource.m_loadedResource = resource.GetAsyncLoadedAsset(m_useAssetBundle);
				}
				else if (m_useAssetBundle == true) {
					if (m_loadedAssetBundle == null) {
						// Use start of packPath, which should be the name of the bundle
						m_loadedAssetBundle = FormerAssetBundlesManager.Instance.GetAssetBundle(m_packPath);
					}
					resource.m_loadedResource = m_loadedAssetBundle.LoadAsset<T1>(resource.m_path);
				}
				else {
					resource.m_loadedResource = Resources.Load<T1>(m_packPath + resource.m_path);
				}
				// The null check is not needed, because assigning null has the same effect.
				if (resource.m_assetBundleRequest != null) {
					resource.m_assetBundleRequest = null;
				}
			}
		}

		override public void LoadResourceByIdx<T1>(int resourceIdx) {
			LoadResourceByIdxBase<T1>(resourceIdx);
		}

		override public void LoadResource<T1>(int resourceID) {
			int resourceIdx = m_idToIdxDictionnary[resourceID];
			LoadResourceByIdxBase<T1>(resourceIdx);
		}

		protected void LoadResourceAsyncByIdxBase<T1>(int resourceIdx) where T1 : UnityEngine.Object {
			T resource = m_resources[resourceIdx];
			if (resource.m_loadedResource == null) {
				// Check when loading from bundle disk or resources
				if (resource.WasLoadAsyncStarted(m_useAssetBundle) == true) {
					if (resource.IsStartedLoadAsyncComplete(m_useAssetBundle) == true) {
						resource.m_loadedResource = resource.GetAsyncLoadedAsset(m_useAssetBundle);
					}
				}
				else if (m_useAssetBundle == true) {
					if (m_loadedAssetBundle == null) {
						// Use start of packPath, which should be the name of the bundle
						m_loadedAssetBundle = FormerAssetBundlesManager.Instance.GetAssetBundle(m_packPath);
					}
					// Start asynchronous load and return loaded item on next call
					resource.m_assetBundleRequest = m_loadedAssetBundle.LoadAssetAsync<T1>(resource.m_path);
				}
				else {
					// Start asynchronous load and return loaded item on next call
					resource.m_resourceRequest = Resources.LoadAsync<T1>(m_packPath + resource.m_path);
				}
			}
		}

		override public void LoadResourceAsyncByIdx<T1>(int resourceIdx) {
			LoadResourceAsyncByIdxBase<T1>(resourceIdx);
		}

		override public void LoadResourceAsync<T1>(int resourceID) {
			int resourceIdx = m_idToIdxDictionnary[resourceID];
			LoadResourceAsyncByIdxBase<T1>(resourceIdx);
		}

		/// <summary>
		/// Stores the T1 component of the loaded GameObject rather than the GameObject itself. A
		/// missing object throws, and a missing component leaves the item null.
		/// </summary>
		public void LoadComponentResourceByIdx<T1>(int resourceIdx) where T1 : UnityEngine.Component {
			T resource = m_resources[resourceIdx];
			if (resource.m_loadedResource == null) {
				// Check when loading from bundle disk or resources
				if (resource.IsLoadAsyncComplete(m_useAssetBundle) == true) {
					GameObject loadedGameObj = resource.GetAsyncLoadedAsset(m_useAssetBundle) as GameObject;
					resource.m_loadedResource = loadedGameObj.GetComponent<T1>();
				}
				else if (m_useAssetBundle == true) {
					if (m_loadedAssetBundle == null) {
						// Use start of packPath, which should be the name of the bundle
						m_loadedAssetBundle = FormerAssetBundlesManager.Instance.GetAssetBundle(m_packPath);
					}
					GameObject loadedGameObj = m_loadedAssetBundle.LoadAsset<GameObject>(resource.m_path) as GameObject;
					resource.m_loadedResource = loadedGameObj.GetComponent<T1>();
				}
				else {
					GameObject loadedGameObj = Resources.Load<GameObject>(m_packPath + resource.m_path);
					resource.m_loadedResource = loadedGameObj.GetComponent<T1>();
				}
				resource.ClearAsyncRequests();
			}
		}

		public void LoadComponentResource<T1>(int resourceID) where T1 : UnityEngine.Component {
			int resourceIdx = m_idToIdxDictionnary[resourceID];
			LoadComponentResourceByIdx<T1>(resourceIdx);
		}

		/// <summary>
		/// Only the Resources path loads in the background here. The bundle path loads the
		/// GameObject synchronously on the first call.
		/// </summary>
		public void LoadComponentResourceAsyncByIdx<T1>(int resourceIdx) where T1 : UnityEngine.Component {
			T resource = m_resources[resourceIdx];
			if (resource.m_loadedResource == null) {
				// Check when loading from bundle disk or resources
				if (resource.WasLoadAsyncStarted(m_useAssetBundle) == true) {
					// The completed request is not cleared on this path.
					if (resource.IsStartedLoadAsyncComplete(m_useAssetBundle) == true) {
						GameObject loadedGameObj = resource.GetAsyncLoadedAsset(m_useAssetBundle) as GameObject;
						resource.m_loadedResource = loadedGameObj.GetComponent<T1>();
					}
				}
				else if (m_useAssetBundle == true) {
					if (m_loadedAssetBundle == null) {
						// Use start of packPath, which should be the name of the bundle
						m_loadedAssetBundle = FormerAssetBundlesManager.Instance.GetAssetBundle(m_packPath);
					}
					GameObject loadedGameObj = m_loadedAssetBundle.LoadAsset<GameObject>(resource.m_path) as GameObject;
					resource.m_loadedResource = loadedGameObj.GetComponent<T1>();
				}
				else {
					// Start asynchronous load and return loaded item on next call
					resource.m_resourceRequest = Resources.LoadAsync<GameObject>(m_packPath + resource.m_path);
				}
			}
		}

		public void LoadComponentResourceAsync<T1>(int resourceID) where T1 : UnityEngine.Component {
			int resourceIdx = m_idToIdxDictionnary[resourceID];
			LoadComponentResourceAsyncByIdx<T1>(resourceIdx);
		}

		protected void LoadResourceByIdxBase(int resourceIdx) {
			T resource = m_resources[resourceIdx];
			if (resource.m_loadedResource == null) {
				// Check when loading from bundle disk or resources
				if (resource.IsLoadAsyncComplete(m_useAssetBundle) == true) {
					resource.m_loadedResource = resource.GetAsyncLoadedAsset(m_useAssetBundle);
				}
				else if (m_useAssetBundle == true) {
					if (m_loadedAssetBundle == null) {
						// Use start of packPath, which should be the name of the bundle
						m_loadedAssetBundle = FormerAssetBundlesManager.Instance.GetAssetBundle(m_packPath);
					}
					resource.m_loadedResource = m_loadedAssetBundle.LoadAsset(resource.m_path);
				}
				else {
					resource.m_loadedResource = Resources.Load(m_packPath + resource.m_path);
				}
				resource.ClearAsyncRequests();
			}
		}

		override public void LoadResourceByIdx(int resourceIdx) {
			LoadResourceByIdxBase(resourceIdx);
		}

		override public void LoadResource(int resourceID) {
			int resourceIdx = m_idToIdxDictionnary[resourceID];
			LoadResourceByIdx(resourceIdx);
		}

		protected void LoadResourceAsyncByIdxBase(int resourceIdx) {
			T resource = m_resources[resourceIdx];
			if (resource.m_loadedResource == null) {
				// Check when loading from bundle disk or resources
				if (resource.WasLoadAsyncStarted(m_useAssetBundle) == true) {
					// Clears requests only once the result is taken, so a pending request survives
					// until the call that completes it.
					if (resource.IsStartedLoadAsyncComplete(m_useAssetBundle) == true) {
						resource.m_loadedResource = resource.GetAsyncLoadedAsset(m_useAssetBundle);
						resource.ClearAsyncRequests();
					}
				}
				else if (m_useAssetBundle == true) {
					if (m_loadedAssetBundle == null) {
						// Use start of packPath, which should be the name of the bundle
						m_loadedAssetBundle = FormerAssetBundlesManager.Instance.GetAssetBundle(m_packPath);
					}
					// Start asynchronous load and return loaded item on next call
					resource.m_assetBundleRequest = m_loadedAssetBundle.LoadAssetAsync(resource.m_path);	// bundle must be loaded before calling load async
				}
				else {
					// Start asynchronous load and return loaded item on next call
					resource.m_resourceRequest = Resources.LoadAsync(m_packPath + resource.m_path);
				}
			}
		}

		override public void LoadResourceAsyncByIdx(int resourceIdx) {
			LoadResourceAsyncByIdxBase(resourceIdx);
		}

		override public void LoadResourceAsync(int resourceID) {
			int resourceIdx = m_idToIdxDictionnary[resourceID];
			LoadResourceAsyncByIdxBase(resourceIdx);
		}

		override public void LoadAllResourcesAsync() {
			for (int i = m_resources.Length - 1; i > -1; --i) {
				LoadResourceAsyncByIdx(i);
			}
		}

		override public void LoadAllResources() {
			for (int i = m_resources.Length - 1; i > -1; --i) {
				LoadResourceByIdx(i);
			}
		}

		override public void LoadAllResourcesAsync<T1>() {
			for (int i = m_resources.Length - 1; i > -1; --i) {
				LoadResourceAsyncByIdx<T1>(i);
			}
		}

		override public void LoadAllResources<T1>() {
			for (int i = m_resources.Length - 1; i > -1; --i) {
				LoadResourceByIdx<T1>(i);
			}
		}

		/// <summary>
		/// True only when every item holds an object. An empty pack counts as fully loaded.
		/// </summary>
		override public bool AreAllResourcesLoaded() {
			for (int i = m_resources.Length - 1; i > -1; --i) {
				if (m_resources[i].m_loadedResource == null) return false;
			}
			return true;
		}

		/// <summary>
		/// Linear scan, so this works even before Init has built the id map.
		/// </summary>
		override public bool ContainsResource(int resourceId) {
			for (int i = m_resources.Length - 1; i > -1; --i) {
				if (m_resources[i].m_id == resourceId) return true;
			}
			return false;
		}

		/// <summary>
		/// Drops references only. Nothing is unloaded through Resources here.
		/// </summary>
		override public void UnloadResources() {
			for (int i = m_resources.Length - 1; i > -1; --i) {
				m_resources[i].m_loadedResource = null;
			}
		}

		/// <summary>
		/// Only Resources-loaded non-GameObject, non-Component assets are unloaded explicitly, because
		/// Resources.UnloadAsset does not accept GameObjects or Components. Bundle assets are only dereferenced.
		/// </summary>
		override public void UnloadResource(int resourceID) {
			int resourceIdx = m_idToIdxDictionnary[resourceID];
			if (m_useAssetBundle == false) {
				var loadedResource = m_resources[resourceIdx].m_loadedResource;
				var asGameObject = loadedResource as GameObject;
				// The cast to object gives a real null check, bypassing Unity's overloaded
				// equality for destroyed objects.
				if ((object)asGameObject == null && !(loadedResource is Component)) {
					Resources.UnloadAsset(loadedResource);
				}
			}
			m_resources[resourceIdx].OnResourceUnloaded();
		}
		
	}

}
