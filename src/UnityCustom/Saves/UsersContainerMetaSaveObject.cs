using System.Collections.Generic;
using UnityEngine;

namespace UnityCustom.Saves
{
	/// <summary>
	/// Users id container meta save object.
	/// </summary>
	[CreateAssetMenu(fileName = "metaSaveObject-users container", menuName = "UnityCustom/Saves/Meta Save Objects/Users container")]
	public class UsersContainerMetaSaveObject : IMetaSaveObject
	{
		/// <summary>
		/// The users identifiers field.
		/// </summary>
		[SerializeField] private MetaSaveObjectsField m_usersIdsField;
		
		/// <summary>
		/// The save object container.
		/// </summary>
		private LocalPlayerSaveObjectContainer<UsersContainerSaveObject> m_saveObjectContainer;

		/// <summary>
		/// Creates the save object.
		/// </summary>
		/// <returns>The save object.</returns>
		/// <param name="indexesData">Indexes data.</param>
		public override ISaveObject CreateSaveObject (List<object> indexesData)
		{
			return new UsersContainerSaveObject (this, indexesData);
		}

		/// <summary>
		/// Fetchs the save object instance.
		///  Warning: has to be called after the save object id is given to the manager
		/// </summary>
		/// <returns>The users container save object instance.</returns>
		public UsersContainerSaveObject FetchSaveObjectInstance()
		{
			// Create save object container
			if(m_saveObjectContainer == null)
			{
				// The container is created lazily on first fetch.
				CreateSaveObjectContainer();
			}

			// Return associated save object instance
			return m_saveObjectContainer.FetchSaveObjectInstance();
		}

		/// <summary>
		/// Creates the save object container.
		/// </summary>
		private void CreateSaveObjectContainer()
		{
			m_saveObjectContainer = new LocalPlayerSaveObjectContainer<UsersContainerSaveObject>();
			m_saveObjectContainer.Init(this, m_initMaxInstances);
		}
		
		/// <summary>
		/// Gets the users IDs field.
		/// </summary>
		/// <value>The users IDs field.</value>
		public MetaSaveObjectsField UsersIdsField { get { return m_usersIdsField; } }
	}
}
