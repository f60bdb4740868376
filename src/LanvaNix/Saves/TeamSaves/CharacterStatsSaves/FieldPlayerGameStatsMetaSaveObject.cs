/*
 * Serves the game stats records for field players, keyed by a game id and a character id. The only
 * field is the GameStatsField inherited from ICharacterGameStatsMetaSaveObject, and the container
 * is built on the first fetch.
 */
using UnityEngine;
using UnityCustom.Saves;

namespace LanvaNix.Saves.TeamSaves.CharacterStatsSaves {
	/// <summary>
	/// Field player game stats meta save object.
	/// </summary>
	[CreateAssetMenu(fileName = "metaSaveObject-field player game stats", menuName = "LanvaNix/Saves/Meta Save Objects/Field Player Game Stats")]
	public class FieldPlayerGameStatsMetaSaveObject : ICharacterGameStatsMetaSaveObject {

		/// <summary>
		/// This save object should be fetched using the 'FetchInstance' method, but since it is
		/// created using a reflection process, when 'CreateSaveObject' is called by reflection,
		/// we save the data on a container, rather than returning the object.
		/// </summary>
		TTSaveObjectsContainer<FieldPlayerGameStatsSaveObject, string, int> m_saveObjectContainer = null;

		// Methods.
		public override ISaveObject CreateSaveObject(System.Collections.Generic.List<object> indexesData) {
			// Each call builds a new FieldPlayerGameStatsSaveObject from this asset and the index
			// data.
			return new FieldPlayerGameStatsSaveObject(this, indexesData);
		}

		/// <summary>
		/// The keys follow those of the goal keeper and playing character assets: gameId, then
		/// characterId.
		/// </summary>
		public FieldPlayerGameStatsSaveObject FetchSaveObjectInstance(string gameId, int characterId) {
			// The container is null until the first fetch after a load, since the field is not
			// serialized.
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
			m_saveObjectContainer = new TTSaveObjectsContainer<FieldPlayerGameStatsSaveObject, string, int>();
			m_saveObjectContainer.Init(this, m_initMaxInstances);
		}
	}
}
