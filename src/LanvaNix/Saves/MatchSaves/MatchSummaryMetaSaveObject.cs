/*
 * Describes the save record holding a match's grouped goals data, and serves its records by game
 * id, match series id and match id, creating the container on the first fetch.
 */
using UnityEngine;
using UnityCustom.Saves;

namespace LanvaNix.Saves.MatchSaves {
	/// <summary>
	/// Saved data for a summary of a match.
	/// </summary>
	[CreateAssetMenu(fileName = "metaSaveObject-match summary", menuName = "LanvaNix/Saves/Meta Save Objects/Match summary")]
	public class MatchSummaryMetaSaveObject : IMetaSaveObject {
		/// <summary>
		/// This is the only field on the asset; when it is unassigned, GoalsDataField returns null.
		/// </summary>
		[SerializeField]
		[Header("Fields")]
		MetaSaveObjectsField m_goalsDataField = null;

		/// <summary>
		/// This save object should be fetched using the 'FetchInstance' method, but since it is
		/// created using a reflection process, when 'CreateSaveObject' is called by reflection,
		/// we save the data on a container, rather than returning the object.
		/// </summary>
		TTTSaveObjectsContainer<MatchSummarySaveObject, string, int, int> m_saveObjectContainer = null;

		// Methods.
		public override ISaveObject CreateSaveObject(System.Collections.Generic.List<object> indexesData) {
			return new MatchSummarySaveObject(this, indexesData);
		}

		/// <summary>
		/// The three keys are the same, in the same order, as in MatchDataMetaSaveObject, so a
		/// match's summary and its data are fetched with identical arguments.
		/// </summary>
		public MatchSummarySaveObject FetchSaveObjectInstance(string gameId, int matchSeriesId, int matchId) {
			// The container is private and unserialized, so it starts null on each load.
			if (m_saveObjectContainer == null) {
				CreateSaveObjectContainer();
			}

			return m_saveObjectContainer.FetchSaveObjectInstance(gameId, matchSeriesId, matchId);
		}

		/// <summary>
		/// This should never be directly called. It will be automatically be called 
		/// when trying to get a reference to a saveObject instance ('FetchSaveObjectInstance') 
		/// through the meta save object.
		/// </summary>
		void CreateSaveObjectContainer() {
			m_saveObjectContainer = new TTTSaveObjectsContainer<MatchSummarySaveObject, string, int, int>();
			m_saveObjectContainer.Init(this, m_initMaxInstances);
		}

		// Properties.
		/// <summary>
		/// Grouped goals data.
		/// </summary>
		public MetaSaveObjectsField GoalsDataField {
			get {
				return m_goalsDataField;
			}
		}
	}
}
