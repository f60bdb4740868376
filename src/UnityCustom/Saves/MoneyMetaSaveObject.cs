using System.Collections.Generic;
using UnityEngine;

namespace UnityCustom.Saves
{
	/// <summary>
	/// Money meta save object.
	/// </summary>
	[CreateAssetMenu(fileName = "metaSaveObject-money", menuName = "UnityCustom/Saves/Meta Save Objects/Money")]
	public class MoneyMetaSaveObject : IMoneyMetaSaveObject
	{
		/// <summary>
		/// The save object container.
		/// </summary>
		private UserIndexedSaveObjectsContainer m_saveObjectContainer;

		/// <summary>
		/// Creates a money save object, given a list of indexes values to fetch the object.
		/// </summary>
		/// <returns>The save object.</returns>
		/// <param name="indexesData">Indexes data.</param>
		public override ISaveObject CreateSaveObject(List<object> indexesData)
		{
			// The object is built from the index values given by the container, here the user
			// data.
			return new MoneySaveObject(this, indexesData);
		}

		/// <summary>
		/// Fetchs the save object instance.
		/// </summary>
		/// <returns>The save object instance.</returns>
		/// <param name="user">User.</param>
		public ISaveObject FetchSaveObjectInstance(UserData user)
		{
			// Create save object container
			if (m_saveObjectContainer == null)
			{
				CreateSaveObjectContainer();
			}
			// Instances are cached per user, so repeated calls for the same user reuse one object.
			return m_saveObjectContainer.FetchSaveObjectInstance(user);
		}

		/// <summary>
		/// Fetchs the save object instance asynchronously.
		/// </summary>
		/// <param name="user">User id.</param>
		/// <param name="onDataFetchedDelegate">On data fetched delegate.</param>
		/// <param name="forceFetchDataFromSaver">Indicates if the data must be fetch from main saver most recent version - instead of cache.</param>
		public void FetchSaveObjectInstanceAsync(UserData user, ISaveObject.OnDataFetchedDelegate onDataFetchedDelegate,
			bool forceFetchDataFromSaver = false)
		{
			// Create save object container
			if (m_saveObjectContainer == null)
			{
				CreateSaveObjectContainer();
			}
			// The callback comes from cache unless forceFetchDataFromSaver asks for a fresh read
			// from the main saver.
			m_saveObjectContainer.FetchSaveObjectInstanceAsync(user, onDataFetchedDelegate, forceFetchDataFromSaver);
		}

		/// <summary>
		/// Creates the save object container.
		/// </summary>
		private void CreateSaveObjectContainer()
		{
			m_saveObjectContainer = new UserIndexedSaveObjectsContainer();
			m_saveObjectContainer.Init(this, m_initMaxInstances);
		}
	}
}
