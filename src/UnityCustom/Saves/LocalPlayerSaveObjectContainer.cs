namespace UnityCustom.Saves
{
	/// <summary>
	/// Local player save object container.
	/// </summary>
	public class LocalPlayerSaveObjectContainer<T> : ISaveObjectsContainer where T : ISaveObject
	{
		/// <summary>
		/// The save object instance.
		/// </summary>
		private T m_saveObject;

		/// <summary>
		/// Fetchs the save object instance from the container (or create it's not here yet 
		/// - in the container)
		/// </summary>
		/// <returns>The save object instance.</returns>
		public T FetchSaveObjectInstance()
		{
			// If the save object is not instanciated, create it
			if(m_saveObject == null)
			{
				// The instance is created and fetched synchronously with no callback. Later calls
				// reuse it.
				this.CreateSaveObject(null);
			}

			// Return the associated save object
			return m_saveObject;
		}
		
		/// <summary>
		/// Fetchs the save object asynchronously.
		/// </summary>
		/// <param name="onDataFetchedDelegate">On data fetched delegate.</param>
		/// <param name="forceFetchDataFromSaver">Indicates if the data must be fetch from main saver most recent version - instead of cache.</param>
		public void FetchSaveObjectInstanceAsync(ISaveObject.OnDataFetchedDelegate onDataFetchedDelegate, bool forceFetchDataFromSaver = false)
		{
			// If the save object is not instanciated, create it
			if(m_saveObject == null)
			{
				this.CreateSaveObject(onDataFetchedDelegate);
			}
			else
			{
				if(!forceFetchDataFromSaver)
				{
					// A cached instance is reported as found immediately, with no read from the
					// saver.
					onDataFetchedDelegate(m_saveObject, null, true);
				}
				else
				{
					m_saveObject.FetchDataFromMainSaver(onDataFetchedDelegate);
				}
			}
		}
		
		/// <summary>
		/// Creates the save object.
		/// </summary>
		/// <returns>The save object.</returns>
		private T CreateSaveObject(ISaveObject.OnDataFetchedDelegate onDataFetchedDelegate)
		{
			m_saveObject = m_metaSaveObject.CreateSaveObject(null) as T;
			// The fetch starts right after the object is created. The delegate, which may be null,
			// receives the result.
			m_saveObject.FetchDataFromMainSaver(onDataFetchedDelegate);

			return m_saveObject;
		}


	}
}
