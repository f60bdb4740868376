using UnityEngine;
using System.Collections.Generic;

namespace UnityCustom.Saves
{
    /// <summary>
    /// Custom save system.
    /// 
    /// It is the core element of the containers and the elements
    /// of the game. It is also a 1-1 relation with the local data container (imagine a cache buffer)
    /// used to load and save the metasaveobject values
    /// 
    /// Each one has a meta data file counter part in order to retrieve data
    /// </summary>
    public abstract class ISaveObject
    {
        // ======================================== MEMBERS ======================================== //
        public delegate void OnDataFetchedDelegate(ISaveObject saveObject, object additionalData, bool success);

        /// <summary>
        /// Invoked from OnDataSaved only for the main saver, then cleared unless the cache saver
        /// reported it.
        /// </summary>
        public delegate void OnDataUpdatedDelegate(ISaveObject saveObject, object additionalData, bool success);

        protected IMetaSaveObject m_metaSaveObject;

        protected bool m_isDirty;
 
        protected bool m_wasMainDataFetched;
        protected bool m_wasCacheDataFetched;
        /// <summary>
        /// Left null when the constructor receives no index data; PlayerPrefsSaver then builds an
        /// empty key suffix.
        /// </summary>
        protected ISaveObjectIndex[] m_indexes;
        /// <summary>
        /// Cached key suffix built lazily by PlayerPrefsSaver from the indexes; empty means not yet
        /// computed.
        /// </summary>
        public string m_indexesKeyPart;
        protected object m_additionalData;
        private OnDataFetchedDelegate m_onDataFetchedDelegate;
        private OnDataUpdatedDelegate m_onDataUpdatedDelegate;

		#region pubic Fields
		public object AdditionalData
		{
			get{ return m_additionalData; }
			set{ m_additionalData = value;}
		}
		// ========================================= PROPERTIES ======================================== //
		public IMetaSaveObject MetaSaveObject
		{
			get { return m_metaSaveObject; }
		}

		public ISaveObjectIndex[] Indexes
		{
			get { return m_indexes; }
		}
		#endregion
		// ======================================== CONSTRUCTORS ======================================== //	

		public ISaveObject(IMetaSaveObject metaSaveObject, List<object> indexesData)
		{
			m_metaSaveObject = metaSaveObject;	
			if (indexesData != null)
			{
				// Récupération des index (et mise à jour des données)
				m_indexes = new ISaveObjectIndex[metaSaveObject.IndexesCnt];
				MetaSaveObjectIndex[] metaIndexes = metaSaveObject.Indexes;

				// Only indexesData.Count entries are filled, so if it holds fewer than IndexesCnt
				// the remaining slots stay null.
				for (int i = indexesData.Count - 1; i > -1; --i)
				{
					m_indexes[i] = metaIndexes[i].CreateIndex(indexesData[i]);
				}
			}
		}


		// Primo chargment ou reset ou second store != livre principal
		public virtual void SetDataToDefault(OnDataUpdatedDelegate onDataUpdatedDelegate = null)
		{
			m_isDirty = true;   
            // Saves immediately because the object was just marked dirty.
            TrySaveDataToMainSaver(onDataUpdatedDelegate);
		}

		/// <summary>
		/// Method used to fetch data
		/// </summary>
		/// <param name="onDataFetched"> delegate, called at the end of the fetch, when the datas are local.</param>
		/// <param name="additionalData"> Additional Data, that will be transmitted.</param>
        public void FetchDataFromMainSaver(OnDataFetchedDelegate onDataFetched, object additionalData = null)
		{
			// Fetch cache datas
			if (m_metaSaveObject.UseSpecificCache)
			{
				// The cache fetch passes no delegate, so the delegate registered by the following
				// main fetch is the one kept.
				FetchData(m_metaSaveObject.CacheSaver, null, additionalData);
			}
            // Fetch main datas
			FetchData(m_metaSaveObject.MainSaver, onDataFetched, additionalData);
		}

		/// <summary>
		/// Base only records the delegate; a null delegate keeps the previously registered one.
		/// </summary>
		public virtual void FetchData(ISaver saver, OnDataFetchedDelegate onDataFetchedDelegate = null, object additionalData = null)
		{
			if (onDataFetchedDelegate != null)
			{
				m_onDataFetchedDelegate = onDataFetchedDelegate;
			}
		}

		/// <summary>
		/// Inform the data have been support the fetch. 
		/// Must be called once, after the success of a fetchdata request using a saver.
		/// </summary>
		/// <param name="saver">Saver, should be either the cacheSaver if specified, or the mainsaver, used to fetch.</param>
		/// <param name="additionalData">Additional data, should be the one used in fetchData function.</param>
		protected void OnDataFetched(ISaver saver, bool success, object additionalData = null)
		{
			// The function must be called two times, for the data ,and for the associated cache (if exists).
			if (m_metaSaveObject.UseSpecificCache)
			{
				// main data haven't been updated and check the fetch was called with mainSaver
				if (!m_wasMainDataFetched && saver == m_metaSaveObject.MainSaver)
				{
					// These flags are set once and never reset here, so a second fetch of the same
					// saver does not reach this branch.
					m_wasMainDataFetched = true;
				}
				// cache data haven't been updated // check the fetch was called with cacheSaver
				else if (!m_wasCacheDataFetched && saver == m_metaSaveObject.CacheSaver)
				{
					m_wasCacheDataFetched = true;
				}
			}

			// Informe the caller and destroy the delegate
			if (m_onDataFetchedDelegate != null)
			{
				m_onDataFetchedDelegate(this, additionalData, success);
				// A callback from the cache saver keeps the delegate so the main saver's callback
				// can still fire it; any other saver clears it.
				if (!m_metaSaveObject.UseSpecificCache || saver != m_metaSaveObject.CacheSaver)
				{
					m_onDataFetchedDelegate = null;
				}
			}
		}


		// Utiliser principalement quand on sait que l'on va charger plus d'une fois (premier chargement toujours fait en fetch/sauvegarde directe)
		// (appelé à chaque changement d'état)
		public void TrySaveDataToMainSaver(OnDataUpdatedDelegate onDataUpdatedDelegate = null)
		{
			// Clearing the flag after the save means a save that fails still counts as done.
			if (m_isDirty)
			{
				SaveDataToMainSaver(onDataUpdatedDelegate);
				m_isDirty = false;
			}
		}
		
		public void TryCacheData(bool changeUpdateTime = true)
		{
			// Cache data
			if (m_metaSaveObject.UseSpecificCache)
			{
				// Cache is written without a delegate, so only the main saver's completion is
				// reported.
				SaveData(m_metaSaveObject.CacheSaver, null, changeUpdateTime);
			}
		}

		/// <summary>
		/// Save the SaveObject's data to main Saver.
		/// Use when changes occurs for the first time.
		/// </summary>
		/// <param name="onDataUpdatedDelegate">On data saved delegate.</param>
        protected void SaveDataToMainSaver(OnDataUpdatedDelegate onDataUpdatedDelegate = null)
		{
			// Main saver first, then cache, so the delegate is registered before the main saver
			// reports completion.
			SaveData(m_metaSaveObject.MainSaver, onDataUpdatedDelegate);

			// Cache data 
			TryCacheData(true);
		}

		protected virtual void SaveData(ISaver saver, OnDataUpdatedDelegate onDataUpdatedDelegate = null, bool changeUpdateTime = true)
		{
			// Delegates accumulate with += until OnDataSaved clears them, so repeated saves before
			// completion all get notified.
			m_onDataUpdatedDelegate += onDataUpdatedDelegate;
		}

		// Abonner par le saveur pour simplifier
		public void OnDataSaved(ISaver saver, object additionalData, bool success)
		{
			// Only the main saver's completion triggers the callbacks; cache saves are ignored
			// here.
			if (m_onDataUpdatedDelegate != null && saver == m_metaSaveObject.MainSaver)
			{
				// Passes the object's own AdditionalData, not the additionalData argument received
				// from the saver.
				m_onDataUpdatedDelegate(this, m_additionalData, success);
				if (!m_metaSaveObject.UseSpecificCache || saver != m_metaSaveObject.CacheSaver)
				{
					m_onDataUpdatedDelegate = null;
				}
			}
		}
	}
}
