/*
 * Describes the save record for the saved game's strong money, made of two fields under the
 * Backend services header. Its records are keyed by game id and served through a synchronous and
 * an asynchronous fetch that share one lazily built container.
 */
using UnityEngine;
using UnityCustom.Saves;

namespace LanvaNix.Saves {
	/// <summary>
	/// The meta save object of the saved game's strong money
	/// </summary>
	[CreateAssetMenu(fileName = "metaSaveObject-saved game money", menuName = "LanvaNix/Saves/Meta Save Objects/Saved Game Money")]
	public class SavedGameMoneyMetaSaveObject : IMoneyMetaSaveObject {
		/// <summary>
		/// Either field, if left unassigned in the Inspector, makes its property return null.
		/// </summary>
		[SerializeField]
		[Header("Backend services")]
		MetaSaveObjectsField m_lastValidatedStrongMoneyField = null;

		[SerializeField]
		MetaSaveObjectsField m_strongMoneyEncryptedValueField = null;


		/// <summary>
		/// This save object should be fetched using the 'FetchInstance' method, but since it is
		/// created using a reflection process, when 'CreateSaveObject' is called by reflection,
		/// we save the data on a container, rather than returning the object.
		/// </summary>
		TSaveObjectsContainer<MoneySaveObject, string> m_saveObjectContainer = null;

		// Methods.
		public override ISaveObject CreateSaveObject (System.Collections.Generic.List<object> indexesData)
		{
			// Each call builds a SavedGameMoneySaveObject from this asset and the given index
			// data.
			return new SavedGameMoneySaveObject(this, indexesData);
		}

		/// <summary>
		/// This returns the base ISaveObject type rather than a money-specific one.
		/// </summary>
		public ISaveObject FetchSaveObjectInstance(string gameId) {
			if (m_saveObjectContainer == null) {
				CreateSaveObjectContainer();
			}

			return m_saveObjectContainer.FetchSaveObjectInstance(gameId);
		}

		/// <summary>
		/// The result comes through onDataFetchedDelegate instead of a return value;
		/// forceFetchDataFromSaver defaults to false and is forwarded unchanged.
		/// </summary>
		public void FetchSaveObjectInstanceAsync(string gameId, ISaveObject.OnDataFetchedDelegate onDataFetchedDelegate, 
												 bool forceFetchDataFromSaver = false) {
			// Both fetch paths run this check, so whichever is called first after a load creates
			// the container.
			if (m_saveObjectContainer == null) {
				CreateSaveObjectContainer();
			}

			m_saveObjectContainer.FetchSaveObjectInstanceAsync(gameId, onDataFetchedDelegate, forceFetchDataFromSaver);
		}

		/// <summary>
		/// This should never be directly called. It will be automatically be called 
		/// when trying to get a reference to a saveObject instance ('FetchSaveObjectInstance') 
		/// through the meta save object.
		/// </summary>
		void CreateSaveObjectContainer() {
			m_saveObjectContainer = new TSaveObjectsContainer<MoneySaveObject, string>();
			// The container gets this asset and the inherited m_initMaxInstances value.
			m_saveObjectContainer.Init(this, m_initMaxInstances);
		}

		// Properties.
		public MetaSaveObjectsField LastValidatedStrongMoneyField {
			get {
				return m_lastValidatedStrongMoneyField;
			}
		}

		public MetaSaveObjectsField StrongMoneyEncryptedValueField {
			get {
				return m_strongMoneyEncryptedValueField;
			}
		}
	}
}
