/*
 * Resolves the items of a resource pack that live as sub-assets inside a shared parent asset,
 * loaded from either an asset bundle or Resources depending on m_useAssetBundle. A parent entry is
 * loaded as a whole group (LoadAssetWithSubAssets or Resources.LoadAll), and FillSubAssets then
 * hands each waiting child item the object whose name equals the child's m_path. Every single-item
 * getter and loader first makes sure the item's parent group is loaded, then loads the item
 * directly only if the fill left it null. The async variants are meant to be polled: one call
 * starts a request, and a later call collects the result once it is done. The bundle is fetched
 * lazily from FormerAssetBundlesManager by m_packPath and cached in m_loadedAssetBundle for every
 * item and parent.
 */
using UnityEngine;
using System;

namespace UnityCustom {
	public abstract class TParentResourcePack<T, T2> : TResourcePack<T> where T : SubResourcePackItem, new() where T2 : ParentResourcePackItem, new() {
		/// <summary>
		/// Indexed by each item's m_parentResourceIdx; each entry holds its path inside the pack,
		/// the loaded group array and any pending async request.
		/// </summary>
		public T2[]				m_parentResources;

		/// <summary>
		/// Clears the item array and ID map through OnDestroyCommon, then drops the parent array so
		/// the cleared entries no longer hold loaded groups.
		/// </summary>
		void OnDestroy() {
			OnDestroyCommon();
			if (m_parentResources != null) {
				Array.Clear(m_parentResources, 0, m_parentResources.Length);
				m_parentResources = null;
			}
		}

		/// <summary>
		/// Loads the parent group synchronously with a T1 filter, so only sub-assets of type T1 end
		/// up in the group and can be matched to children.
		/// </summary>
		public void LoadParentResource<T1>(int parentResourceIdx) where T1 : UnityEngine.Object {
			T2 parentResource = m_parentResources[parentResourceIdx];
			// Reuses a finished async request instead of loading the same group a second time.
			if (parentResource.IsLoadAsyncComplete(m_useAssetBundle) == true) {
				parentResource.m_loadedResource = parentResource.GetAsyncLoadedAssets<T1>(m_useAssetBundle, ref m_packPath);
			}
			else if (m_useAssetBundle == true) {
				if (m_loadedAssetBundle == null) {
					// Cached on first use, so later items and parents skip the manager lookup.
					m_loadedAssetBundle = FormerAssetBundlesManager.Instance.GetAssetBundle(m_packPath);
				}
				parentResource.m_loadedResource = m_loadedAssetBundle.LoadAssetWithSubAssets<T1>(parentResource.m_path);
			}
			else {
				// No separator is inserted between the two parts, so m_packPath must end with its
				// own, e.g. "Packs/UI/" + "Atlas" gives "Packs/UI/Atlas".
				parentResource.m_loadedResource = Resources.LoadAll<T1>(m_packPath + parentResource.m_path);
			}
			// Dropped after every path so a stale request is not read again on a later load.
			parentResource.ClearAsyncRequests();
			// Children already holding an object are left untouched by the fill.
			FillSubAssets(parentResource, parentResourceIdx);
		}

		/// <summary>
		/// Untyped overload: the group contains sub-assets of every type, so children of any type
		/// can be matched.
		/// </summary>
		public void LoadParentResource(int parentResourceIdx) {
			T2 parentResource = m_parentResources[parentResourceIdx];
			if (parentResource.IsLoadAsyncComplete(m_useAssetBundle) == true) {
				parentResource.m_loadedResource = parentResource.GetAsyncLoadedAssets(m_useAssetBundle, ref m_packPath);
			}
			else if (m_useAssetBundle == true) {
				if (m_loadedAssetBundle == null) {
					m_loadedAssetBundle = FormerAssetBundlesManager.Instance.GetAssetBundle(m_packPath);
				}
				parentResource.m_loadedResource = m_loadedAssetBundle.LoadAssetWithSubAssets(parentResource.m_path);
			}
			else {
				parentResource.m_loadedResource = Resources.LoadAll(m_packPath + parentResource.m_path);
			}
			parentResource.ClearAsyncRequests();
			FillSubAssets(parentResource, parentResourceIdx);
		}

		/// <summary>
		/// Must be called repeatedly: the first call starts a request, later calls do nothing until
		/// the request completes, and the call that sees it complete stores the group and fills the
		/// children.
		/// </summary>
		public void LoadParentResourceAsync<T1>(int parentResourceIdx) where T1 : UnityEngine.Object {
			T2 parentResource = m_parentResources[parentResourceIdx];
			if (parentResource.m_loadedResource == null) {
				// A started but unfinished request falls through with no action, so no second
				// request is ever issued for the same parent.
				if (parentResource.WasLoadAsyncStarted(m_useAssetBundle) == true) {
					if (parentResource.IsStartedLoadAsyncComplete(m_useAssetBundle) == true) {
						parentResource.m_loadedResource = parentResource.GetAsyncLoadedAssets<T1>(m_useAssetBundle, ref m_packPath);
						parentResource.ClearAsyncRequests();
						FillSubAssets(parentResource, parentResourceIdx);
					}
				}
				else if (m_useAssetBundle == true) {
					if (m_loadedAssetBundle == null) {
						m_loadedAssetBundle = FormerAssetBundlesManager.Instance.GetAssetBundle(m_packPath);
					}
					// Start asynchronous load and return loaded item on next call
					parentResource.m_assetBundleRequest = m_loadedAssetBundle.LoadAssetWithSubAssetsAsync<T1>(parentResource.m_path);
				}
				else {
					// Start asynchronous load and return loaded item on next call
					parentResource.m_resourceRequest = Resources.LoadAsync<T1>(m_packPath + parentResource.m_path);
				}
			}
		}

		/// <summary>
		/// Untyped twin of the generic polling loader; same start, wait and collect cycle.
		/// </summary>
		public void LoadParentResourceAsync(int parentResourceIdx) {
			T2 parentResource = m_parentResources[parentResourceIdx];
			if (parentResource.m_loadedResource == null) {
				if (parentResource.WasLoadAsyncStarted(m_useAssetBundle) == true) {
					if (parentResource.IsStartedLoadAsyncComplete(m_useAssetBundle) == true) {
						parentResource.m_loadedResource = parentResource.GetAsyncLoadedAssets(m_useAssetBundle, ref m_packPath);
						parentResource.ClearAsyncRequests();
						FillSubAssets(parentResource, parentResourceIdx);
					}
				}
				else if (m_useAssetBundle == true) {
					if (m_loadedAssetBundle == null) {
						m_loadedAssetBundle = FormerAssetBundlesManager.Instance.GetAssetBundle(m_packPath);
					}
					// Start asynchronous load and return loaded item on next call
					parentResource.m_assetBundleRequest = m_loadedAssetBundle.LoadAssetWithSubAssetsAsync(parentResource.m_path);
				}
				else {
					// Start asynchronous load and return loaded item on next call
					parentResource.m_resourceRequest = Resources.LoadAsync(m_packPath + parentResource.m_path);
				}
			}
		}

		/// <summary>
		/// Scans every item from last to first and only considers those flagged as sub-assets of
		/// this parent that are still empty.
		/// </summary>
		protected void FillSubAssets(T2 parentResource, int parentResourceIdx) {
			for (int i = m_resources.Length - 1; i > -1; --i) {
				if (m_resources[i].m_containsSubassets == true && m_resources[i].m_parentResourceIdx == parentResourceIdx && m_resources[i].m_loadedResource == null) {
					string assetName = m_resources[i].m_path;
					UnityEngine.Object[] assetsGroup = parentResource.m_loadedResource;
					// The group is searched from its end, so if two objects share a name, the
					// later one in the array is the one assigned.
					for (int j = assetsGroup.Length - 1; j > -1; --j) {
						if (assetsGroup[j].name == assetName) {
							m_resources[i].m_loadedResource = assetsGroup[j];
							// Next line will exit early to reduce load, but it is an assumption that
							// there will be only one child with a given name in a given assetbundle.
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Example: item m_path "Icon" under parent "Atlas" with T1 = Sprite loads "Atlas" with all
		/// Sprite sub-assets, the fill assigns the one named "Icon", and the direct load below is
		/// skipped.
		/// </summary>
		protected T1 GetResourceByIdxBase<T1>(int resourceIdx) where T1 : UnityEngine.Object {
			T resource = m_resources[resourceIdx];
			// The parent index is read only for items flagged as sub-assets; plain items go
			// straight to the direct load.
			if (resource.m_containsSubassets == true && m_parentResources[resource.m_parentResourceIdx].m_loadedResource == null) {
				LoadParentResource<T1>(resource.m_parentResourceIdx);
			}
			// Still null here if the item is not a sub-asset or no object in the group carried its
			// name, so it is loaded by its own path.
			if (resource.m_loadedResource == null) {
				// Check when loading from bundle disk or resources
				if (resource.IsLoadAsyncComplete(m_useAssetBundle) == true) {
					resource.m_loadedResource = resource.GetAsyncLoadedAsset(m_useAssetBundle);
				}
				else if (m_useAssetBundle == true) {
					if (m_loadedAssetBundle == null) {
						m_loadedAssetBundle = FormerAssetBundlesManager.Instance.GetAssetBundle(m_packPath);
					}
					resource.m_loadedResource = m_loadedAssetBundle.LoadAsset<T1>(resource.m_path);
				}
				else {
					resource.m_loadedResource = Resources.Load<T1>(m_packPath + resource.m_path);
				}
				resource.ClearAsyncRequests();
			}
			// Yields null if the stored object is not a T1, for example one filled earlier from an
			// untyped parent load.
			return resource.m_loadedResource as T1;
		}

		/// <summary>
		/// Routes the base class's public entry points to this class's version so parent groups are
		/// handled.
		/// </summary>
		override public T1 GetResourceByIdx<T1>(int resourceIdx) {
			return GetResourceByIdxBase<T1>(resourceIdx);
		}

		override public T1 GetResource<T1>(int resourceID) {
			// Needs the map built by Init; the Dictionary indexer throws KeyNotFoundException for
			// an unknown ID.
			int resourceIdx = m_idToIdxDictionnary[resourceID];
			return GetResourceByIdxBase<T1>(resourceIdx);
		}

		/// <summary>
		/// Untyped counterpart: the parent group is loaded with no type filter, and the item
		/// returns whatever object was stored.
		/// </summary>
		protected UnityEngine.Object GetResourceByIdxBase(int resourceIdx) {
			T resource = m_resources[resourceIdx];
			if (resource.m_containsSubassets == true && m_parentResources[resource.m_parentResourceIdx].m_loadedResource == null) {
				LoadParentResource(resource.m_parentResourceIdx);
			}
			if (resource.m_loadedResource == null) {
				// Check when loading from bundle disk or resources
				if (resource.IsLoadAsyncComplete(m_useAssetBundle) == true) {
					resource.m_loadedResource = resource.GetAsyncLoadedAsset(m_useAssetBundle);
				}
				else if (m_useAssetBundle == true) {
					if (m_loadedAssetBundle == null) {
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
		/// Same steps as the typed getter without returning the object; used by LoadAllResources to
		/// load every item in turn.
		/// </summary>
		public void LoadMultipleResourceByIdx<T1>(int resourceIdx) where T1 : UnityEngine.Object {
			T resource = m_resources[resourceIdx];
			if (resource.m_containsSubassets == true && m_parentResources[resource.m_parentResourceIdx].m_loadedResource == null) {
				LoadParentResource<T1>(resource.m_parentResourceIdx);
			}
			if (resource.m_loadedResource == null) {
				// Check when loading from bundle disk or resources
				if (resource.IsLoadAsyncComplete(m_useAssetBundle) == true) {
					resource.m_loadedResource = resource.GetAsyncLoadedAsset(m_useAssetBundle);
				}
				else if (m_useAssetBundle == true) {
					if (m_loadedAssetBundle == null) {
						m_loadedAssetBundle = FormerAssetBundlesManager.Instance.GetAssetBundle(m_packPath);
					}
					resource.m_loadedResource = m_loadedAssetBundle.LoadAsset<T1>(resource.m_path);
				}
				else {
					resource.m_loadedResource = Resources.Load<T1>(m_packPath + resource.m_path);
				}
				resource.ClearAsyncRequests();
			}
		}

		public void LoadMultipleResource<T1>(int resourceID) where T1 : UnityEngine.Object {
			int resourceIdx = m_idToIdxDictionnary[resourceID];
			// Goes through the overridden typed loader, whose parent step uses the untyped group
			// load rather than the T1 filter.
			LoadResourceByIdx<T1>(resourceIdx);
		}

		/// <summary>
		/// Returns right after touching the parent, so no separate request for the item is issued
		/// while its group is pending; once the group arrives the fill has already set the item.
		/// </summary>
		public void LoadMultipleResourceAsyncByIdx<T1>(int resourceIdx) where T1 : UnityEngine.Object {
			T resource = m_resources[resourceIdx];
			if (resource.m_containsSubassets == true && m_parentResources[resource.m_parentResourceIdx].m_loadedResource == null) {
				LoadParentResourceAsync<T1>(resource.m_parentResourceIdx);
				return;
			}
			if (resource.m_loadedResource == null) {
				// Check when loading from bundle disk or resources
				if (resource.WasLoadAsyncStarted(m_useAssetBundle) == true) {
					if (resource.IsStartedLoadAsyncComplete(m_useAssetBundle) == true) {
						resource.m_loadedResource = resource.GetAsyncLoadedAsset(m_useAssetBundle);
					}
				}
				else if (m_useAssetBundle == true) {
					if (m_loadedAssetBundle == null) {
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

		public void LoadMultipleResourceAsync<T1>(int resourceID) where T1 : UnityEngine.Object {
			int resourceIdx = m_idToIdxDictionnary[resourceID];
			// Ends in LoadResourceAsyncByIdxBase of T1, which polls the same way as the ByIdx
			// variant.
			LoadResourceAsyncByIdx<T1>(resourceIdx);
		}

		/// <summary>
		/// Untyped synchronous load of one item, parent group first when the item is a sub-asset.
		/// </summary>
		protected void LoadResourceByIdxBase(int resourceIdx) {
			T resource = m_resources[resourceIdx];
			if (resource.m_containsSubassets == true && m_parentResources[resource.m_parentResourceIdx].m_loadedResource == null) {
				LoadParentResource(resource.m_parentResourceIdx);
			}
			if (resource.m_loadedResource == null) {
				// Check when loading from bundle disk or resources
				if (resource.IsLoadAsyncComplete(m_useAssetBundle) == true) {
					resource.m_loadedResource = resource.GetAsyncLoadedAsset(m_useAssetBundle);
				}
				else if (m_useAssetBundle == true) {
					if (m_loadedAssetBundle == null) {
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
			LoadResourceByIdxBase(resourceIdx);
		}

		/// <summary>
		/// The item itself is loaded as T1, but its parent group is loaded untyped, so siblings of
		/// every type are filled.
		/// </summary>
		protected void LoadResourceByIdxBase<T1>(int resourceIdx) where T1 : UnityEngine.Object {
			T resource = m_resources[resourceIdx];
			if (resource.m_containsSubassets == true && m_parentResources[resource.m_parentResourceIdx].m_loadedResource == null) {
				LoadParentResource(resource.m_parentResourceIdx);
			}
			if (resource.m_loadedResource == null) {
				// Check when loading from bundle disk or resources
				if (resource.IsLoadAsyncComplete(m_useAssetBundle) == true) {
					resource.m_loadedResource = resource.GetAsyncLoadedAsset(m_useAssetBundle);
				}
				else if (m_useAssetBundle == true) {
					if (m_loadedAssetBundle == null) {
						m_loadedAssetBundle = FormerAssetBundlesManager.Instance.GetAssetBundle(m_packPath);
					}
					resource.m_loadedResource = m_loadedAssetBundle.LoadAsset<T1>(resource.m_path);
				}
				else {
					resource.m_loadedResource = Resources.Load<T1>(m_packPath + resource.m_path);
				}
				resource.ClearAsyncRequests();
			}
		}

		override public void LoadResourceByIdx<T1>(int resourceIdx) {
			LoadResourceByIdxBase<T1>(resourceIdx);
		}

		override public void LoadResource<T1>(int resourceID) {
			int resourceIdx = m_idToIdxDictionnary[resourceID];
			LoadResourceByIdxBase<T1>(resourceIdx);
		}

		/// <summary>
		/// Untyped polling load; the early return keeps the item waiting on its parent's request.
		/// </summary>
		protected void LoadResourceAsyncByIdxBase(int resourceIdx) {
			T resource = m_resources[resourceIdx];
			if (resource.m_containsSubassets == true && m_parentResources[resource.m_parentResourceIdx].m_loadedResource == null) {
				LoadParentResourceAsync(resource.m_parentResourceIdx);
				return;
			}
			if (resource.m_loadedResource == null) {
				// Check when loading from bundle disk or resources
				if (resource.WasLoadAsyncStarted(m_useAssetBundle) == true) {
					// On completion the item's request is not cleared here; a later call skips
					// this branch because the item is no longer null.
					if (resource.IsStartedLoadAsyncComplete(m_useAssetBundle) == true) {
						resource.m_loadedResource = resource.GetAsyncLoadedAsset(m_useAssetBundle);
					}
				}
				else if (m_useAssetBundle == true) {
					if (m_loadedAssetBundle == null) {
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

		/// <summary>
		/// Typed polling load; the parent request also uses the T1 filter.
		/// </summary>
		protected void LoadResourceAsyncByIdxBase<T1>(int resourceIdx) where T1 : UnityEngine.Object {
			T resource = m_resources[resourceIdx];
			if (resource.m_containsSubassets == true && m_parentResources[resource.m_parentResourceIdx].m_loadedResource == null) {
				LoadParentResourceAsync<T1>(resource.m_parentResourceIdx);
				return;
			}
			if (resource.m_loadedResource == null) {
				// Check when loading from bundle disk or resources
				if (resource.WasLoadAsyncStarted(m_useAssetBundle) == true) {
					if (resource.IsStartedLoadAsyncComplete(m_useAssetBundle) == true) {
						resource.m_loadedResource = resource.GetAsyncLoadedAsset(m_useAssetBundle);
					}
				}
				else if (m_useAssetBundle == true) {
					if (m_loadedAssetBundle == null) {
						m_loadedAssetBundle = FormerAssetBundlesManager.Instance.GetAssetBundle(m_packPath);
					}
					// Start asynchronous load and return loaded item on next call
					resource.m_assetBundleRequest = m_loadedAssetBundle.LoadAssetAsync<T1>(resource.m_path);	// bundle must be loaded before calling load async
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
		/// Items sharing one parent each reach the same parent entry, but only the first starts a
		/// request; the rest poll it.
		/// </summary>
		override public void LoadAllResourcesAsync<T1>() {
			for (int i = m_resources.Length - 1; i > -1; --i) {
				LoadMultipleResourceAsyncByIdx<T1>(i);
			}
		}

		override public void LoadAllResources<T1>() {
			for (int i = m_resources.Length - 1; i > -1; --i) {
				LoadMultipleResourceByIdx<T1>(i);
			}
		}

		/// <summary>
		/// Walks items rather than m_parentResources, so a parent with no sub-asset children is
		/// never requested, and a shared parent is visited once per child.
		/// </summary>
		public void LoadAllParentResourcesAsync() {
			for (int i = m_resources.Length - 1; i > -1; --i) {
				if (m_resources[i].m_containsSubassets == true) {
					LoadParentResourceAsync(m_resources[i].m_parentResourceIdx);
				}
			}
		}

		/// <summary>
		/// Typed form: each parent group is requested with the T1 filter.
		/// </summary>
		public void LoadAllParentResourcesAsync<T1>() where T1 : UnityEngine.Object {
			for (int i = m_resources.Length - 1; i > -1; --i) {
				if (m_resources[i].m_containsSubassets == true) {
					LoadParentResourceAsync<T1>(m_resources[i].m_parentResourceIdx);
				}
			}
		}
	}
}
