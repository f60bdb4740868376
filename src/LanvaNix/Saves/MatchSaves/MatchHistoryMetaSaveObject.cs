/*
 * Describes the single-field save record that lists a saved game's match series ids, and serves
 * its records keyed by game id alone, creating the backing container on the first fetch.
 */
using UnityEngine;
using UnityCustom.Saves;

namespace LanvaNix.Saves.MatchSaves {
	/// <summary>
	/// Saved data for the used to show the match history
	/// </summary>
	[CreateAssetMenu(fileName = "metaSaveObject-match history", menuName = "LanvaNix/Saves/Meta Save Objects/Match history")]
	public class MatchHistoryMetaSaveObject : IMetaSaveObject {
		/// <summary>
		/// This is the only field; if it is not wired in the Inspector, it stays null and so does
		/// MatchSeriesIdsField.
		/// </summary>
		[SerializeField]
		[Header("Fields")]
		MetaSaveObjectsField m_matchSeriesIdsField = null;

		/// <summary>
		/// This save object should be fetched using the 'FetchInstance' method, but since it is
		/// created using a reflection process, when 'CreateSaveObject' is called by reflection,
		/// we save the data on a container, rather than returning the object.
		/// </summary>
		TSaveObjectsContainer<MatchHistorySaveObject, string> m_saveObjectContainer = null;

		// Methods.
		public override ISaveObject CreateSaveObject(System.Collections.Generic.List<object> indexesData) {
			return new MatchHistorySaveObject(this, indexesData);
		}

		/// <summary>
		/// Unlike the match data fetch, this returns the base ISaveObject, so callers that need
		/// MatchHistorySaveObject members must cast.
		/// </summary>
		public ISaveObject FetchSaveObjectInstance(string gameId) {
			// The container is not serialized, so it is rebuilt lazily after each load.
			if (m_saveObjectContainer == null) {
				CreateSaveObjectContainer();
			}

			return m_saveObjectContainer.FetchSaveObjectInstance(gameId);
		}

		/// <summary>
		/// This should never be directly called. It will be automatically be called 
		/// when trying to get a reference to a saveObject instance ('FetchSaveObjectInstance') 
		/// through the meta save object.
		/// </summary>
		void CreateSaveObjectContainer() {
			m_saveObjectContainer = new TSaveObjectsContainer<MatchHistorySaveObject, string>();
			m_saveObjectContainer.Init(this, m_initMaxInstances);
		}

		// Properties.
		public MetaSaveObjectsField MatchSeriesIdsField {
			get {
				return m_matchSeriesIdsField;
			}
		}
	}
}
