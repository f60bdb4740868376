/*
 * Describes the saved state of one playing character: whether it is unlocked, its playing
 * licences, the licence currently in use, stamina and a grouped data field. Records are keyed by
 * game id and character id. They can be fetched synchronously or through a callback, and both
 * paths share one container that the first fetch creates. CreateSaveObject builds a record from
 * this asset and the index data it is given.
 */
using UnityEngine;
using UnityCustom.Saves;

namespace LanvaNix.Saves.TeamSaves {
	/// <summary>
	/// The command save object of a playing character.
	/// </summary>
	[CreateAssetMenu(fileName = "metaSaveObject-playing character", menuName = "LanvaNix/Saves/Meta Save Objects/Playing character")]
	public class PlayingCharacterMetaSaveObject : IMetaSaveObject {
		/// <summary>
		/// All five fields are wired in the Inspector; an unassigned one stays null, and its
		/// property returns null.
		/// </summary>
		[SerializeField]
		MetaSaveObjectsField m_hasBeenUnlockedField = null;

		[SerializeField]
		MetaSaveObjectsField m_playingLicencesesField = null;

		[SerializeField]
		MetaSaveObjectsField m_currentPlayingLicenceUseField = null;

		[SerializeField]
		MetaSaveObjectsField m_staminaField = null;

		[SerializeField]
		MetaSaveObjectsField m_groupedDataField = null;

		/// <summary>
		/// This save object should be fetched using the 'FetchInstance' method, but since it is
		/// created using a reflection process, when 'CreateSaveObject' is called by reflection,
		/// we save the data on a container, rather than returning the object.
		/// </summary>
		TTSaveObjectsContainer<PlayingCharacterSaveObject, string, int> m_saveObjectContainer = null;

		// Methods.
		public override ISaveObject CreateSaveObject(System.Collections.Generic.List<object> indexesData) {
			// Each call makes a new record, passing the index data on unchanged.
			return new PlayingCharacterSaveObject(this, indexesData);
		}

		/// <summary>
		/// The key pair is the same as for the character stats assets, but this asset's container
		/// is separate from theirs.
		/// </summary>
		public PlayingCharacterSaveObject FetchSaveObjectInstance(string gameId, int characterId) {
			if (m_saveObjectContainer == null) {
				CreateSaveObjectContainer();
			}

			return m_saveObjectContainer.FetchSaveObjectInstance(gameId, characterId);
		}

		/// <summary>
		/// Nothing is returned; the record arrives through onDataFetchedDelegate, and
		/// forceFetchDataFromSaver, false by default, is forwarded unchanged.
		/// </summary>
		public void FetchSaveObjectInstanceAsync(string gameId, int characterId, ISaveObject.OnDataFetchedDelegate onDataFetchedDelegate, 
												 bool forceFetchDataFromSaver = false) {
			// Both fetch methods check the private, unserialized container, so whichever runs
			// first after a load creates it.
			if (m_saveObjectContainer == null) {
				CreateSaveObjectContainer();
			}

			m_saveObjectContainer.FetchSaveObjectInstanceAsync(gameId, characterId, onDataFetchedDelegate, forceFetchDataFromSaver);
		}

		/// <summary>
		/// This should never be directly called. It will be automatically be called 
		/// when trying to get a reference to a saveObject instance ('FetchSaveObjectInstance') 
		/// through the meta save object.
		/// </summary>
		void CreateSaveObjectContainer() {
			// This is called only from those null checks, so an existing container is never
			// replaced.
			m_saveObjectContainer = new TTSaveObjectsContainer<PlayingCharacterSaveObject, string, int>();
			// Init receives this asset and the inherited m_initMaxInstances value.
			m_saveObjectContainer.Init(this, m_initMaxInstances);
		}

		// Properties.
		/// <summary>
		/// Has been unlocked field.
		/// </summary>
		public MetaSaveObjectsField HasBeenUnlockedField {
			get {
				return m_hasBeenUnlockedField;
			}
		}

		/// <summary>
		/// Playing licences used field.
		/// </summary>
		public MetaSaveObjectsField PlayingLicencesesField {
			get {
				return m_playingLicencesesField;
			}
		}

		/// <summary>
		/// Current stamina.
		/// </summary>
		public MetaSaveObjectsField StaminaField {
			get {
				return m_staminaField;
			}
		}

		/// <summary>
		/// Current playing licence that the user is using.
		/// </summary>
		public MetaSaveObjectsField CurrentPlayingLicenceUseField {
			get {
				return m_currentPlayingLicenceUseField;
			}
		}

		/// <summary>
		/// Grouped data field (EndResumedData).
		/// </summary>
		public MetaSaveObjectsField GroupedDataField {
			get {
				return m_groupedDataField;
			}
		}
	}
}
