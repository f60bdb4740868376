/*
 * Groups several resource packs into one Unity asset and routes each resource ID to the pack that
 * holds it. Init must run first. It initialises every pack and fills the ID-to-slot map that
 * GetResource, the async loaders, GetPoolableResource, UnloadResource and multi-pack LoadResource
 * all look up. Each ResourcePackInfo resolves its pack lazily, either from a direct reference or
 * by loading it from a Resources path plus the current variant suffix. Level preloading reads each
 * slot's preload type and scene IDs. Quality variant changes arrive through a static event that
 * the asset listens to while enabled.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Serialization;

using UnityCustom.Quality;


namespace UnityCustom
{
	/// <summary>
	/// Settings for one pack slot. ResourcePack resolves the actual pack on first access and caches
	/// it in m_loadedResourcePack until a variant change replaces it.
	/// </summary>
	[System.Serializable]
	public class ResourcePackInfo
	{
		/// <summary>
		/// When this is set, it is used as the pack, and the path and variant suffix play no part
		/// in loading.
		/// </summary>
		[FormerlySerializedAs("m_resourcePack")]
		[SerializeField]
		[Header("Default Pack")]
		IResourcePack m_resourcePack;

		/// <summary>
		/// Resources path without the variant suffix, used only when no direct pack reference is
		/// set.
		/// </summary>
		[SerializeField]
		[Header("Pack Loading")]
		string m_resourcePackPath;

		/// <summary>
		/// Cache filled by the ResourcePack getter or by a variant reload. It is not serialized, so
		/// it starts empty each time the asset is loaded.
		/// </summary>
		[System.NonSerialized]
		IResourcePack m_loadedResourcePack;


		[Header("Pack variants")]
		[SerializeField]
		bool m_usePackVariants;

		[SerializeField]
		PackVariant[] m_variants;

		/// <summary>
		/// Index into m_variants. As a non-serialized int it starts at 0, so the first path load
		/// uses the first variant, and later selecting that same variant changes nothing.
		/// </summary>
		[System.NonSerialized]
		int m_resourcePackVariantIdx;

		[SerializeField]
		[Header("Resources Preloading")]
		PreloadType m_preloadResource;

		/// <summary>
		/// Level IDs for which TryPreloadResources, TryPreloadResourcesAsync and
		/// AreAllResourcesLoaded consider this slot, matched with Array.IndexOf.
		/// </summary>
		[SerializeField]
		int[] m_preloadScenesIDs;

		DependantResourcesPack[] m_dependantResourcesToLoad;

		/// <summary>
		/// A direct reference is returned without calling Init here. Only a pack loaded from a path
		/// is initialised on the spot, with a null coroutine starter.
		/// </summary>
		public IResourcePack ResourcePack
		{
			get
			{
				if(m_loadedResourcePack == null)
				{
					if (m_resourcePack != null)
					{
						m_loadedResourcePack = m_resourcePack;
					}
					else
					{
						LoadResourcePack();
					}
				}
				return m_loadedResourcePack;
			}
		}

		/// <summary>
		/// Appends the current variant's suffix when variants are enabled, e.g. path "Packs/Ui"
		/// with suffix "_hd" loads "Packs/Ui_hd". The asset must exist at that path, because the
		/// result is initialised without a null check.
		/// </summary>
		private void LoadResourcePack()
		{
			string packPath = m_resourcePackPath;
			if (m_usePackVariants)
			{
				packPath += m_variants[m_resourcePackVariantIdx].PackSuffix;
			}
			m_loadedResourcePack = Resources.Load<IResourcePack>(packPath);
			m_loadedResourcePack.Init(null);
		}

		#region Dependant resources accessors
		public int GetDependantResourcesCnt()
		{
			return 0;
		}

		public bool HasDependantResources
		{
			get
			{
				return false;
			}
		}
		#endregion
		/// <summary>
		/// Unknown variant names are ignored, and selecting the current variant does nothing;
		/// otherwise, unless a direct pack reference is set, the old pack is unloaded before the
		/// new one is loaded.
		/// </summary>
		public void OnVariantChange(string variantName)
		{
			int foundVariantIdx = GetVariantIdx(variantName);
			if(foundVariantIdx < 0)
			{
				return;
			}

			if (m_resourcePackVariantIdx != foundVariantIdx)
			{
				m_resourcePackVariantIdx = foundVariantIdx;
				// A direct pack reference has no path variants, so it is kept as is.
				if (m_resourcePack != null)
				{
					return;
				}
				// The previous variant's resources are released before its cached pack is replaced
				// by the newly loaded one.
				if (m_loadedResourcePack != null)
				{
					m_loadedResourcePack.UnloadResources();
				}
				LoadResourcePack();
			}
		}

		/// <summary>
		/// Scans from the end, so if two variants share a name the one with the higher index is
		/// chosen. Returns -1 when no name matches.
		/// </summary>
		int GetVariantIdx(string variantName)
		{
			for(int variantIdx = m_variants.Length - 1; variantIdx > -1; --variantIdx)
			{
				if(m_variants[variantIdx].VariantName == variantName)
				{
					return variantIdx;
				}
			}
			return -1;
		}

		public PreloadType PreloadResource
		{
			get
			{
				return m_preloadResource;
			}
		}
		public int[] PreloadScenesIDs
		{
			get
			{
				return m_preloadScenesIDs;
			}
		}
		public DependantResourcesPack[] DependantResourcesToLoad
		{
			get
			{
				return m_dependantResourcesToLoad;
			}
		}

		/// <summary>
		/// Pairs a name, matched against the name passed to OnVariantChange, with the suffix
		/// appended to the pack path.
		/// </summary>
		[System.Serializable]
		public class PackVariant
		{
			[SerializeField]
			string m_variantName;

			[SerializeField]
			string m_packSuffix;

			public string VariantName
			{
				get
				{
					return m_variantName;
				}
			}

			public string PackSuffix
			{
				get
				{
					return m_packSuffix;
				}
			}
		}
	}

	public class ResourcePackContainer : ScriptableObject
	{
		public ResourcePackInfo[] m_resourcesPack;

		/// <summary>
		/// Maps each resource ID to the index of its slot in m_resourcesPack. It is null until Init
		/// runs and again after OnDestroy.
		/// </summary>
		protected Dictionary<int, int> m_idToPackIdxDictionnary;


		/// <summary>
		/// Drops the references to the slots and the map so the destroyed asset no longer holds
		/// them.
		/// </summary>
		public void OnDestroy()
		{
			if(m_resourcesPack != null)
			{
				System.Array.Clear(m_resourcesPack, 0, m_resourcesPack.Length);
				m_resourcesPack = null;
			}
			if(m_idToPackIdxDictionnary != null)
			{
				m_idToPackIdxDictionnary.Clear();
				m_idToPackIdxDictionnary = null;
			}
		}

		/// <summary>
		/// The event is static, so the handler is removed again in OnDisable to stop it reaching a
		/// disabled asset.
		/// </summary>
		private void OnEnable()
		{
			QualityManager.OnVariantChangedEvent += OnVariantChanged;
		}

		private void OnDisable()
		{
			QualityManager.OnVariantChangedEvent -= OnVariantChanged;
		}


		/// <summary>
		/// Runs only while the map is null, so repeated calls return at once. Packs are walked from
		/// last to first, and later writes overwrite earlier ones, so an ID found in several packs
		/// maps to the lowest index; e.g. ID 7 in packs 0 and 2 ends as 7 → 0. Every pack,
		/// including direct references, gets its Init call here with the given coroutine starter.
		/// </summary>
		public void Init(MonoBehaviour coroutineStarter)
		{
			if(m_idToPackIdxDictionnary == null)
			{
				m_idToPackIdxDictionnary = new Dictionary<int, int>(m_resourcesPack.Length);

				for (int resPackIdx = m_resourcesPack.Length - 1; resPackIdx > -1; --resPackIdx)
				{
					IResourcePack resourcePack = m_resourcesPack[resPackIdx].ResourcePack;
					resourcePack.Init(coroutineStarter);
					for (int i = resourcePack.GetResourcesCnt() - 1; i > -1; --i)
					{
						m_idToPackIdxDictionnary[resourcePack.GetResourceID(i)] = resPackIdx;
					}

					// Init dependancies
					for (int i = m_resourcesPack[resPackIdx].GetDependantResourcesCnt() - 1; i > -1; --i)
					{
						m_resourcesPack[resPackIdx].DependantResourcesToLoad[i].m_resourcePackContainer.Init(coroutineStarter);
					}
				}
			}
		}

		/// <summary>
		/// For each slot whose type is not NONE and whose scene IDs contain levelID: ASYNC requests
		/// every resource asynchronously, IMMEDIATE loads every resource synchronously, and
		/// PRELOAD_DEPENDENT_RESOURCES_ASYNC requests the slot's dependant containers instead of
		/// the pack itself.
		/// </summary>
		public void TryPreloadResources(int levelID)
		{
			for (int resPackIdx = m_resourcesPack.Length - 1; resPackIdx > -1; --resPackIdx)
			{
				if(m_resourcesPack[resPackIdx].PreloadResource == PreloadType.NONE)
				{
					continue;
				}

				if(System.Array.IndexOf(m_resourcesPack[resPackIdx].PreloadScenesIDs, levelID) < 0)
				{
					continue;
				}

				if (m_resourcesPack[resPackIdx].PreloadResource == PreloadType.ASYNC)
				{
					IResourcePack resourcePack = m_resourcesPack[resPackIdx].ResourcePack;
					for (int i = resourcePack.GetResourcesCnt() - 1; i > -1; --i)
					{
						resourcePack.LoadResourceAsyncByIdx(i);
					}
				}
				else if (m_resourcesPack[resPackIdx].PreloadResource == PreloadType.IMMEDIATE)
				{
					IResourcePack resourcePack = m_resourcesPack[resPackIdx].ResourcePack;
					for (int i = resourcePack.GetResourcesCnt() - 1; i > -1; --i)
					{
						resourcePack.LoadResourceByIdx(i);
					}
				}
				else if (m_resourcesPack[resPackIdx].PreloadResource == PreloadType.PRELOAD_DEPENDENT_RESOURCES_ASYNC)
				{
					for (int i = m_resourcesPack[resPackIdx].GetDependantResourcesCnt() - 1; i > -1; --i)
					{
						DependantResourcesPack dependantResourcesPack = m_resourcesPack[resPackIdx].DependantResourcesToLoad[i];
						// A negative resource ID in a dependant entry stands for the whole
						// dependant container.
						if (dependantResourcesPack.m_resourceId < 0)
						{
							ResourcePackContainer packContainer = dependantResourcesPack.m_resourcePackContainer;
							for (int j = packContainer.GetResourcesCnt() - 1; j > -1; --j)
							{
								packContainer.LoadResourceAsync(j);
							}
						}
						else
						{
							dependantResourcesPack.m_resourcePackContainer.LoadResourceAsync(dependantResourcesPack.m_resourceId);
						}
					}
				}
			}
		}

		/// <summary>
		/// Uses the same filter as TryPreloadResources, but IMMEDIATE slots are also requested
		/// through the async loaders.
		/// </summary>
		public void TryPreloadResourcesAsync(int levelID)
		{
			for (int resPackIdx = m_resourcesPack.Length - 1; resPackIdx > -1; --resPackIdx)
			{
				if (m_resourcesPack[resPackIdx].PreloadResource == PreloadType.NONE)
				{
					continue;
				}

				if (System.Array.IndexOf(m_resourcesPack[resPackIdx].PreloadScenesIDs, levelID) < 0)
				{
					continue;
				}

				if (m_resourcesPack[resPackIdx].PreloadResource == PreloadType.ASYNC ||
					m_resourcesPack[resPackIdx].PreloadResource == PreloadType.IMMEDIATE)
				{
					IResourcePack resourcePack = m_resourcesPack[resPackIdx].ResourcePack;
					for (int i = resourcePack.GetResourcesCnt() - 1; i > -1; --i)
					{
						resourcePack.LoadResourceAsyncByIdx(i);
					}
				}
				else if (m_resourcesPack[resPackIdx].PreloadResource == PreloadType.PRELOAD_DEPENDENT_RESOURCES_ASYNC)
				{
					for (int i = m_resourcesPack[resPackIdx].GetDependantResourcesCnt() - 1; i > -1; --i)
					{
						DependantResourcesPack dependantResourcesPack = m_resourcesPack[resPackIdx].DependantResourcesToLoad[i];
						if (dependantResourcesPack.m_resourceId < 0)
						{
							ResourcePackContainer packContainer = dependantResourcesPack.m_resourcePackContainer;
							for (int j = packContainer.GetResourcesCnt() - 1; j > -1; --j)
							{
								packContainer.LoadResourceAsync(j);
							}
						}
						else
						{
							dependantResourcesPack.m_resourcePackContainer.LoadResourceAsync(dependantResourcesPack.m_resourceId);
						}
					}
				}
			}
		}

		/// <summary>
		/// Finds the owning slot through the map, so Init must have run. An ID missing from the map
		/// makes the Dictionary indexer throw KeyNotFoundException.
		/// </summary>
		public T GetResource<T>(int resourceID) where T : UnityEngine.Object
		{
			return m_resourcesPack[m_idToPackIdxDictionnary[resourceID]].ResourcePack.GetResource<T>(resourceID);
		}

		#region Loading methods
		/// <summary>
		/// Dependant resources are loaded synchronously before the resource itself.
		/// </summary>
		public void LoadResource(int resourceID)
		{
			ResourcePackInfo resourcesPack = null;
			if(m_resourcesPack.Length == 1)
			{
				// We know our container only has 1 resource pack, do not bother indexing
				resourcesPack = m_resourcesPack[0];
			}
			else
			{
				resourcesPack = m_resourcesPack[m_idToPackIdxDictionnary[resourceID]];
			}

			LoadDependantResources(resourcesPack);

			resourcesPack.ResourcePack.LoadResource(resourceID);
		}
		public void LoadResource<T>(int resourceID) where T : UnityEngine.Object
		{
			ResourcePackInfo resourcesPack = null;
			if (m_resourcesPack.Length == 1)
			{
				// We know our container only has 1 resource pack, do not bother indexing
				resourcesPack = m_resourcesPack[0];
			}
			else
			{
				resourcesPack = m_resourcesPack[m_idToPackIdxDictionnary[resourceID]];
			}

			LoadDependantResources(resourcesPack);

			resourcesPack.ResourcePack.LoadResource<T>(resourceID);
		}
		/// <summary>
		/// A negative m_resourceId loads every resource of the dependant container; otherwise only
		/// that one ID is loaded.
		/// </summary>
		private void LoadDependantResources(ResourcePackInfo resourcePackInfo)
		{
			for (int i = resourcePackInfo.GetDependantResourcesCnt() - 1; i > -1; --i)
			{
				DependantResourcesPack depPack = resourcePackInfo.DependantResourcesToLoad[i];
				if (depPack.m_resourceId < 0)
				{
					depPack.m_resourcePackContainer.LoadAllResources();
				}
				else
				{
					depPack.m_resourcePackContainer.LoadResource(depPack.m_resourceId);
				}
			}
		}

		/// <summary>
		/// Unlike LoadResource, this always goes through the map, even when there is a single pack.
		/// </summary>
		public void LoadResourceAsync(int resourceID)
		{
			ResourcePackInfo resourcesPack = m_resourcesPack[m_idToPackIdxDictionnary[resourceID]];
			if (resourcesPack.HasDependantResources)
			{
				LoadDependantResourcesAsync(resourcesPack);
			}
			else
			{
				resourcesPack.ResourcePack.LoadResourceAsync(resourceID);
			}
		}
		public void LoadResourceAsync<T>(int resourceID) where T : UnityEngine.Object
		{
			ResourcePackInfo resourcesPack = m_resourcesPack[m_idToPackIdxDictionnary[resourceID]];
			if (resourcesPack.HasDependantResources)
			{
				LoadDependantResourcesAsync(resourcesPack);
			}
			else
			{
				resourcesPack.ResourcePack.LoadResourceAsync<T>(resourceID);
			}
		}
		private void LoadDependantResourcesAsync(ResourcePackInfo resourcePackInfo)
		{
			for (int i = resourcePackInfo.GetDependantResourcesCnt() - 1; i > -1; --i)
			{
				DependantResourcesPack depPack = resourcePackInfo.DependantResourcesToLoad[i];
				if (depPack.m_resourceId < 0)
				{
					depPack.m_resourcePackContainer.LoadAllResourcesAsync();
				}
				else
				{
					depPack.m_resourcePackContainer.LoadResourceAsync(depPack.m_resourceId);
				}
			}
		}

		/// <summary>
		/// Loads every resource of every pack synchronously by index, resolving each pack through
		/// its lazy getter. It uses no map, so it also works before Init.
		/// </summary>
		public void LoadAllResources()
		{
			for (int resPackIdx = m_resourcesPack.Length - 1; resPackIdx > -1; --resPackIdx)
			{
				IResourcePack resourcePack = m_resourcesPack[resPackIdx].ResourcePack;
				for (int i = resourcePack.GetResourcesCnt() - 1; i > -1; --i)
				{
					resourcePack.LoadResourceByIdx(i);
				}
			}
		}

		public void LoadAllResourcesAsync()
		{
			for (int resPackIdx = m_resourcesPack.Length - 1; resPackIdx > -1; --resPackIdx)
			{
				IResourcePack resourcePack = m_resourcesPack[resPackIdx].ResourcePack;
				for (int i = resourcePack.GetResourcesCnt() - 1; i > -1; --i)
				{
					resourcePack.LoadResourceAsyncByIdx(i);
				}
			}
		}
		#endregion

		/// <summary>
		/// Returns false as soon as one slot that preloads for levelID reports unloaded resources.
		/// Slots set to NONE or not listing the level are ignored, so a level with no matching
		/// slots gives true.
		/// </summary>
		public bool AreAllResourcesLoaded(int levelID)
		{
			for (int resPackIdx = m_resourcesPack.Length - 1; resPackIdx > -1; --resPackIdx)
			{
				if (m_resourcesPack[resPackIdx].PreloadResource == PreloadType.NONE)
				{
					continue;
				}

				if(System.Array.IndexOf(m_resourcesPack[resPackIdx].PreloadScenesIDs, levelID) < 0)
				{
					continue;
				}


				if (!m_resourcesPack[resPackIdx].ResourcePack.AreAllResourcesLoaded())
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Sums the counts of all packs, so an ID held by two packs is counted twice.
		/// </summary>
		public int GetResourcesCnt()
		{
			int cnt = 0;
			for (int resPackIdx = 0; resPackIdx < m_resourcesPack.Length; ++resPackIdx)
			{
				cnt += m_resourcesPack[resPackIdx].ResourcePack.GetResourcesCnt();
			}
			return cnt;
		}

		/// <summary>
		/// Resolves the slot through the map and casts its pack with as, so the pack holding
		/// resourceID must be a GameobjectResourcePack. The pool sizes come back through the out
		/// parameters.
		/// </summary>
		public GameObject GetPoolableResource(int resourceID, out int startPoolSize, out int maxPoolSize)
		{
			int resPackIdx = m_idToPackIdxDictionnary[resourceID];
			GameobjectResourcePack gameObjectResPack = m_resourcesPack[resPackIdx].ResourcePack as GameobjectResourcePack;
			return gameObjectResPack.GetResource(resourceID, out startPoolSize, out maxPoolSize);
		}

		/// <summary>
		/// Asks each pack directly instead of using the map, so it answers even before Init.
		/// Resolving a pack here can load it from its path.
		/// </summary>
		public bool IsResourceInPackContainer(int resourceId)
		{
			for(int resPackgIdx = 0; resPackgIdx < m_resourcesPack.Length; ++resPackgIdx)
			{
				if(m_resourcesPack[resPackgIdx].ResourcePack.ContainsResource(resourceId))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Forwards the variant name to every slot, and each slot ignores names it does not know.
		/// </summary>
		void OnVariantChanged(string variantName)
		{
			for (int packIdx = m_resourcesPack.Length - 1; packIdx > -1; --packIdx)
			{
				m_resourcesPack[packIdx].OnVariantChange(variantName);
			}
		}

		#region Unloading methods
		/// <summary>
		/// Routes through the map like GetResource, so Init must have run first.
		/// </summary>
		public void UnloadResource(int resourceID)
		{
			m_resourcesPack[m_idToPackIdxDictionnary[resourceID]].ResourcePack.UnloadResource(resourceID);
		}
		#endregion
	}
}
