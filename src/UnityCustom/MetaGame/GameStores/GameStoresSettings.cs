/*
 * Asset listing page links for each store and returning the entry for the store the game uses.
 */
using System;
using UnityEngine;

namespace UnityCustom.MetaGame.GameStores
{
    [CreateAssetMenu(fileName = "gameStoresSettings", menuName = "UnityCustom/Meta Game/Game Stores/Game Stores settings")]
    public class GameStoresSettings : ScriptableObject
    {
		//Class types
		[System.Serializable]
		public class GameStoreSettings
        {
			//Class variables
			[SerializeField]
			private GameStoresTypes m_gameStoreType;

			[SerializeField]
			private string m_gamePageLink;

			[SerializeField]
			private string m_editorPageLink;

			//Gets/Sets
			public GameStoresTypes GameStoreType
			{
				get { return m_gameStoreType; }
			}

			public string GamePageLink
            {
				get { return m_gamePageLink;  }
            }

			public string EditorPageLink
			{
				get { return m_editorPageLink; }
			}
		}

		//Class variables
		[SerializeField]
		private GameStoreSettings[] m_gameStoresSettings;

		//Class methods
		public GameStoreSettings GetGameStoreSettings()
        {
			// The public overload always asks for GOOGLE_PLAY_STORE, so entries for other store
			// types are reached only through the private overload.
			return GetGameStoreSettings(GameStoresTypes.GOOGLE_PLAY_STORE);
        }

		private GameStoreSettings GetGameStoreSettings(GameStoresTypes storeType)
		{
			// Scans from the end, so when two entries share a store type the later one wins. It
			// returns null when no entry matches.
			for (int i = m_gameStoresSettings.Length - 1; i > -1; --i)
			{
				if (m_gameStoresSettings[i].GameStoreType == storeType)
				{
					return m_gameStoresSettings[i];
				}
			}

			return null;
		}
	}
}
