/*
 * A Unity asset that names the save fields for the local user's data: saved game ids, the PlayFab
 * id, the total played games count and the last rating popup time, grouped under inspector
 * headers. It creates UserDataSaveObject instances. It lazily builds a
 * LocalPlayerSaveObjectContainer, so FetchSaveObjectInstance takes no game or index arguments.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityCustom.Saves;

namespace LanvaNix.Saves
{
	[CreateAssetMenu(fileName = "metaSaveObject-user data", menuName = "LanvaNix/Saves/Meta Save Objects/User data")]
	public class UserDataMetaSaveObject : IMetaSaveObject
	{
		[Header("Saved games")]
		[SerializeField]
		private MetaSaveObjectsField m_savedGamesIdsField;
		[Header("Back end")]
		[SerializeField]
		private MetaSaveObjectsField m_playfabIdField;
		[Header("Progression")]
		[SerializeField]
		private MetaSaveObjectsField m_totalPlayedGamesCntField;
		[Header("Ratings")]
		[SerializeField]
		private MetaSaveObjectsField m_lastRatingPopupDisplayedTimeField;

		/// <summary>
		/// Null until the first FetchSaveObjectInstance call creates it with m_initMaxInstances.
		/// </summary>
		private LocalPlayerSaveObjectContainer<UserDataSaveObject> m_saveObjectContainer;

		//======================================================
		public override ISaveObject CreateSaveObject(List<object> indexesData)
		{
			return new UserDataSaveObject (this, indexesData);
		}

		public UserDataSaveObject FetchSaveObjectInstance()
		{
			if (m_saveObjectContainer == null)
			{
				CreateSaveObjectContainer();
			}
			return m_saveObjectContainer.FetchSaveObjectInstance();
		}

		private void CreateSaveObjectContainer()
		{
			m_saveObjectContainer = new LocalPlayerSaveObjectContainer<UserDataSaveObject>();
			m_saveObjectContainer.Init(this, m_initMaxInstances);
		}

		//======================================================
		public MetaSaveObjectsField SavedGamesIdsField 					{ get { return m_savedGamesIdsField; } }
		public MetaSaveObjectsField PlayfabIdField 						{ get { return m_playfabIdField; } }
		public MetaSaveObjectsField LastRatingPopupDisplayedTimeField 	{ get { return m_lastRatingPopupDisplayedTimeField; } }
		public MetaSaveObjectsField TotalPlayedGamesCntField 			{ get { return m_totalPlayedGamesCntField; } }
	}
}
