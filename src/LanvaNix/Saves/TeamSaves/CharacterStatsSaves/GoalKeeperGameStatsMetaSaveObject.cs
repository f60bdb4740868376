/*
 * Serves the game stats records for goal keepers, keyed by a game id and a character id. The only
 * field is GameStatsField from ICharacterGameStatsMetaSaveObject, and the container is built on
 * the first fetch.
 */
using UnityEngine;
using UnityCustom.Saves;

namespace LanvaNix.Saves.TeamSaves.CharacterStatsSaves {
	/// <summary>
	/// Goal keeper game stats meta save object.
	/// </summary>
	[CreateAssetMenu(fileName = "metaSaveObject-goal keeper game stats", menuName = "LanvaNix/Saves/Meta Save Objects/Goal keeper Game Stats")]
	public class GoalKeeperGameStatsMetaSaveObject : ICharacterGameStatsMetaSaveObject {

		/// <summary>
		/// This save object should be fetched using the 'FetchInstance' method, but since it is
		/// created using a reflection process, when 'CreateSaveObject' is called by reflection,
		/// we save the data on a container, rather than returning the object.
		/// </summary>
		TTSaveObjectsContainer<GoalKeeperGameStatsSaveObject, string, int> m_saveObjectContainer = null;

		// Methods.
		public override ISaveObject CreateSaveObject(System.Collections.Generic.List<object> indexesData) {
			// Each call makes a new GoalKeeperGameStatsSaveObject from this asset and the index
			// data.
			return new GoalKeeperGameStatsSaveObject(this, indexesData);
		}

		/// <summary>
		/// The keys match the field player stats asset, but each asset keeps its own container, so
		/// a lookup here is independent of one made there.
		/// </summary>
		public GoalKeeperGameStatsSaveObject FetchSaveObjectInstance(string gameId, int characterId) {
			if (m_saveObjectContainer == null) {
				CreateSaveObjectContainer();
			}

			return m_saveObjectContainer.FetchSaveObjectInstance(gameId, characterId);
		}

		/// <summary>
		/// This should never be directly called. It will be automatically be called 
		/// when trying to get a reference to a saveObject instance ('FetchSaveObjectInstance') 
		/// through the meta save object.
		/// </summary>
		void CreateSaveObjectContainer() {
			// This is reached only from the null check, so the container is built once per loaded
			// asset.
			m_saveObjectContainer = new TTSaveObjectsContainer<GoalKeeperGameStatsSaveObject, string, int>();
			m_saveObjectContainer.Init(this, m_initMaxInstances);
		}
	}
}
