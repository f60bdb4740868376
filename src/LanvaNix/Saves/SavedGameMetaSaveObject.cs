/*
 * Describes the top-level saved game record: username, creation and last update dates, selected
 * team, the running championship season id, the daily cup series id and a backend character id.
 * Records are keyed by the game id string alone, which every other record in these assets also
 * takes as its first key. A container built on the first fetch serves them. The asset's fields are
 * set in the Inspector, and the public properties expose them unchanged.
 */
using UnityEngine;
using UnityCustom.Saves;

namespace LanvaNix.Saves {
	/// <summary>
	/// Main save data.
	/// Note that the main save does not actively change the ongoing/resume match saved data,
	/// so this data should *not* be changed after a match finishes, since the data to resume the
	/// match that was save only on the ongoing match save does not change.
	/// </summary>
	[CreateAssetMenu(fileName = "metaSaveObject-saved game", menuName = "LanvaNix/Saves/Meta Save Objects/Saved game")]
	public class SavedGameMetaSaveObject : IMetaSaveObject {
		/// <summary>
		/// The Header attributes here only group fields in the Inspector; they change nothing in
		/// what is saved.
		/// </summary>
		[SerializeField]
		[Header("General save data")]
		MetaSaveObjectsField m_usernameField = null;

		[SerializeField]
		MetaSaveObjectsField m_creationDateField = null;

		[SerializeField]
		MetaSaveObjectsField m_lastUpdateDateField = null;

		[SerializeField]
		[Header("Game data")]
		MetaSaveObjectsField m_selectedTeamIdField = null;

		[SerializeField]
		MetaSaveObjectsField m_championshipSeasonIdField = null;

		[SerializeField]
		MetaSaveObjectsField m_dailycupSeriesIdField = null;

		/// <summary>
		/// This holds the field for the character id used by the backend service; the asset only
		/// stores the field reference.
		/// </summary>
		[SerializeField]
		[Header("Backend services")]
		MetaSaveObjectsField m_playfabCharacterIdField = null;

		/// <summary>
		/// This save object should be fetched using the 'FetchInstance' method, but since it is
		/// created using a reflection process, when 'CreateSaveObject' is called by reflection,
		/// we save the data on a container, rather than returning the object.
		/// </summary>
		TSaveObjectsContainer<SavedGameSaveObject, string> m_saveObjectContainer = null;

		// Methods.
		public override ISaveObject CreateSaveObject(System.Collections.Generic.List<object> indexesData) {
			// Each call builds a new SavedGameSaveObject from this asset and the given index data.
			return new SavedGameSaveObject(this, indexesData);
		}

		/// <summary>
		/// This returns the base ISaveObject type, so callers must cast to reach
		/// SavedGameSaveObject members.
		/// </summary>
		public ISaveObject FetchSaveObjectInstance(string gameId) {
			// The check runs on every call because the private, unserialized container is null
			// after each load.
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
			// Only the null check above reaches this, so an existing container is never replaced.
			m_saveObjectContainer = new TSaveObjectsContainer<SavedGameSaveObject, string>();
			// The container gets this asset and the inherited m_initMaxInstances value.
			m_saveObjectContainer.Init(this, m_initMaxInstances);
		}

		// Properties.
		/// <summary>
		/// Selected team id.
		/// </summary>
		public MetaSaveObjectsField SelectedTeamIdField {
			get {
				return m_selectedTeamIdField;
			}
		}

		/// <summary>
		/// Currently running championship season id.
		/// </summary>
		public MetaSaveObjectsField ChampionshipSeasonIdField {
			get {
				return m_championshipSeasonIdField;
			}
		}

		/// <summary>
		/// The series id of the daily cup through which the last match is
		/// being played on the daily cup. If not being played on a match, set to LanvaNix.Series.SeriesData.INVALID_SERIES
		/// </summary>
		public MetaSaveObjectsField DailycupSeriesIdField {
			get {
				return m_dailycupSeriesIdField;
			}
		}

		/// <summary>
		/// The creation date of the saved game.
		/// </summary>
		public MetaSaveObjectsField CreationDateField {
			get {
				return m_creationDateField;
			}
		}

		/// <summary>
		/// The username of the user.
		/// </summary>
		public MetaSaveObjectsField UsernameField {
			get {
				return m_usernameField;
			}
		}

		/// <summary>
		/// Last time the user played or updated the saved game.
		/// </summary>
		public MetaSaveObjectsField LastUpdateDateField {
			get {
				return m_lastUpdateDateField;
			}
		}

		/// <summary>
		/// Playfab character id.
		/// </summary>
		public MetaSaveObjectsField PlayfabCharacterIdField {
			get {
				return m_playfabCharacterIdField;
			}
		}
	}
}
