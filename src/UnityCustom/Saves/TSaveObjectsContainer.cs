using System;
using System.Collections.Generic;

namespace UnityCustom.Saves
{
	/// <summary>
	/// Save objects container type.
	/// </summary>
	public class TSaveObjectsContainer<T1, T2> : ISaveObjectsContainer where T1 : ISaveObject
	{
		/// <summary>
		/// The instances.
		/// </summary>
		[NonSerialized]
		private Dictionary<T2, T1> m_instances;

		/// <summary>
		/// Fetchs the save object instance.
		/// </summary>
		/// <returns>The save object instance.</returns>
		/// <param name="id">Identifier.</param>
		public T1 FetchSaveObjectInstance(T2 id)
		{
			// Init instances if it's the first instance
			if(m_instances == null)
			{
				// m_initMaxInstances only sets the starting capacity. The dictionary grows past
				// it.
				m_instances = new Dictionary<T2, T1>(m_initMaxInstances);
			}
			T1 res = default(T1);

			// If the id is new, register it
			if(!m_instances.ContainsKey(id))
			{
				res = this.CreateSaveObject(id, null);
			}
			else
			{
				res = m_instances[id];
			}
			
			// Return the result
			return res;
		}
		
		/// <summary>
		/// Fetchs the save object asynchronously.
		/// </summary>
		/// <param name="id">Identifier.</param>
		/// <param name="onDataFetchedDelegate">On data fetched delegate.</param>
		/// <param name="forceFetchDataFromSaver">Indicates if the data must be fetch from main saver most recent version - instead of cache.</param>
		public void FetchSaveObjectInstanceAsync(T2 id, ISaveObject.OnDataFetchedDelegate onDataFetchedDelegate, 
			bool forceFetchDataFromSaver = false)
		{
			// Init instances if it's the first instance
			if(m_instances == null)
			{
				m_instances = new Dictionary<T2, T1>(m_initMaxInstances);
			}
			
			// If the id is new, register it
			if(!m_instances.ContainsKey(id))
			{
				this.CreateSaveObject(id, onDataFetchedDelegate);
			}
			else
			{
				ISaveObject save = m_instances[id] as ISaveObject;
				if(!forceFetchDataFromSaver)
				{
					onDataFetchedDelegate(save, null, true);
				}
				else
				{
					save.FetchDataFromMainSaver(onDataFetchedDelegate);
				}
			}
		}

		/// <summary>
		/// Creates the save object.
		/// </summary>
		/// <returns>The save object.</returns>
		/// <param name="id">Identifier.</param>
		private T1 CreateSaveObject(T2 id, ISaveObject.OnDataFetchedDelegate onDataFetchedDelegate)
		{
			// The shared cache list is cleared on get and is only valid until the next
			// IndexesDataCache access.
			List<object> indexesData = IMetaSaveObject.IndexesDataCache;
			indexesData.Add(id);
			
			T1 res = m_metaSaveObject.CreateSaveObject(indexesData) as T1;
			
			// The object is registered before fetching, so a callback that fetches the same id
			// gets this instance instead of a duplicate.
			m_instances.Add(id, res);	
			
			res.FetchDataFromMainSaver(onDataFetchedDelegate);

			return res;
		}
	}

}
