/*
 * Extends the generic resource pack so that, on the async paths, items listing dependant resource
 * IDs get those dependencies requested from a serialized list of other packs. Each dependency ID
 * is resolved by asking those packs which one contains it. Every async entry point goes through
 * one helper that checks whether all of an item's dependencies are loaded. If they are not, it
 * requests each dependency from a pack that holds it; otherwise it hands the item to the base
 * async load.
 */
using System;

using UnityEngine;


namespace UnityCustom
{
	public abstract class TResourceWithDependancePack<T> : TResourcePack<T> where T : ResourcePackItemWithDependance, new()
	{
		[SerializeField]
		IResourcePack[] m_dependantResourcesPacks;

		/// <summary>
		/// Runs the base cleanup, then drops the references to the dependant packs.
		/// </summary>
		private void OnDestroy()
		{
			OnDestroyCommon();

			if(m_dependantResourcesPacks != null)
			{
				Array.Clear(m_dependantResourcesPacks, 0, m_dependantResourcesPacks.Length);
				m_dependantResourcesPacks = null;
			}
		}

		#region Loading methods

		#region Async loading
		/// <summary>
		/// Requests the item only when every dependency is loaded. Otherwise this call requests the
		/// dependencies instead, and the item is requested by a later call that finds them loaded.
		/// </summary>
		protected void LoadResourceWithDependanceAsyncByIdxBase(int resourceIdx)
		{
			T resourcePackItem = m_resources[resourceIdx];
			if (!AreDependantResourcesLoaded(resourcePackItem))
			{
				LoadAllDependantResourceAsync(resourcePackItem);
			}
			else
			{
				LoadResourceAsyncByIdxBase(resourceIdx);
			}
		}

		protected void LoadResourceWithDependanceAsyncByIdxBase<T1>(int resourceIdx) where T1 : UnityEngine.Object
		{
			T resourcePackItem = m_resources[resourceIdx];
			if (!AreDependantResourcesLoaded(resourcePackItem))
			{
				LoadAllDependantResourceAsync<T1>(resourcePackItem);
			}
			else
			{
				LoadResourceAsyncByIdxBase<T1>(resourceIdx);
			}
		}

		/// <summary>
		/// Translates the ID to an item index through the inherited map, then takes the
		/// dependency-aware path.
		/// </summary>
		public override void LoadResourceAsync(int resourceID)
		{
			int resourceIdx = m_idToIdxDictionnary[resourceID];

			LoadResourceWithDependanceAsyncByIdxBase(resourceIdx);
		}

		/// <summary>
		/// The type argument is passed on, so this loads through the typed path.
		/// </summary>
		public override void LoadResourceAsyncByIdx<T1>(int resourceIdx)
		{
			LoadResourceWithDependanceAsyncByIdxBase<T1>(resourceIdx);
		}

		/// <summary>
		/// Each item gets its own dependency check, so items whose dependencies are unloaded only
		/// have those dependencies requested on this pass.
		/// </summary>
		public override void LoadAllResourcesAsync()
		{
			for(int resourceIdx = m_resources.Length - 1; resourceIdx > -1; --resourceIdx)
			{
				LoadResourceWithDependanceAsyncByIdxBase(resourceIdx);
			}
		}
		public override void LoadAllResourcesAsync<T1>()
		{
			for (int resourceIdx = m_resources.Length - 1; resourceIdx > -1; --resourceIdx)
			{
				LoadResourceWithDependanceAsyncByIdxBase<T1>(resourceIdx);
			}
		}
		#endregion
		#endregion

		#region Utils
		/// <summary>
		/// A dependency ID held by no listed pack counts as loaded; e.g. dependencies {3, 9}, with
		/// 3 loaded in one pack and 9 in no pack, give true. An empty ID list also gives true.
		/// </summary>
		private bool AreDependantResourcesLoaded(T resourcePackItem)
		{
			for (int depId = resourcePackItem.m_dependantResourcesIds.Length - 1; depId > -1; --depId)
			{
				int resId = resourcePackItem.m_dependantResourcesIds[depId];
				for (int resPkgIdx = m_dependantResourcesPacks.Length - 1; resPkgIdx > -1; --resPkgIdx)
				{
					if (m_dependantResourcesPacks[resPkgIdx].ContainsResource(resId) && !m_dependantResourcesPacks[resPkgIdx].IsResourceLoaded(resId))
					{
						return false;
					}
				}
			}
			return true;
		}

		private bool IsDependantResourceLoaded(int dependantResourceId)
		{
			for (int i = m_dependantResourcesPacks.Length - 1; i > -1; --i)
			{
				if (m_dependantResourcesPacks[i].ContainsResource(dependantResourceId))
				{
					return m_dependantResourcesPacks[i].IsResourceLoaded(dependantResourceId);
				}
			}
			return false;
		}

		/// <summary>
		/// For each dependency ID, searches the packs from the last and requests it from the first
		/// one that contains it. IDs that no pack holds are skipped.
		/// </summary>
		private void LoadAllDependantResourceAsync(T resourcePackItem)
		{
			for (int depId = resourcePackItem.m_dependantResourcesIds.Length - 1; depId > -1; --depId)
			{
				int resId = resourcePackItem.m_dependantResourcesIds[depId];
				for (int resPkgIdx = m_dependantResourcesPacks.Length - 1; resPkgIdx > -1; --resPkgIdx)
				{
					if (m_dependantResourcesPacks[resPkgIdx].ContainsResource(resId))
					{
						m_dependantResourcesPacks[resPkgIdx].LoadResourceAsync(resId);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Same search as the untyped version, passing the type argument on to the dependant pack.
		/// </summary>
		private void LoadAllDependantResourceAsync<T1>(T resourcePackItem) where T1 : UnityEngine.Object
		{
			for (int depId = resourcePackItem.m_dependantResourcesIds.Length - 1; depId > -1; --depId)
			{
				int resId = resourcePackItem.m_dependantResourcesIds[depId];
				for (int resPkgIdx = m_dependantResourcesPacks.Length - 1; resPkgIdx > -1; --resPkgIdx)
				{
					if (m_dependantResourcesPacks[resPkgIdx].ContainsResource(resId))
					{
						m_dependantResourcesPacks[resPkgIdx].LoadResourceAsync<T1>(resId);
						break;
					}
				}
			}
		}
		#endregion
	}
}
