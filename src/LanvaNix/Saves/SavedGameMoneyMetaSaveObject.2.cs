/*
 * Provides the money save object of a saved game, one per game id, through a single-key container
 * typed on MoneySaveObject. Either fetch method creates that container on first use and
 * initializes it with this meta object and the inherited instance limit. CreateSaveObject builds a
 * SavedGameMoneySaveObject bound to this meta object. The two properties expose the descriptors
 * for the last validated strong money and its encrypted value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityCustom.Saves;

namespace LanvaNix.Saves
{
    /// <summary>
    /// This represents the meta save object of the SavedGameMoneySaveObject save object.
    /// It holds the fetched save objects and give simple access to it.
    /// Just initialize this class once and then get any SavedGameMoneySaveObject by calling the FetchSaveObjectInstance() method.
    /// </summary>
    [CreateAssetMenu(fileName = "metaSaveObject-saved game money", menuName = "LanvaNix/Saves/Meta Save Objects/Saved Game Money")]
    public class SavedGameMoneyMetaSaveObject : IMoneyMetaSaveObject
    {
        /// <summary>
        /// Both descriptors are explicitly initialized to null; they stay null until assigned on
        /// the asset.
        /// </summary>
        [SerializeField]
        [Header("Backend services")]
        private MetaSaveObjectsField m_lastValidatedStrongMoneyField = null;
        [SerializeField] private MetaSaveObjectsField m_strongMoneyEncryptedValueField = null;

        /// <summary>
        /// It is not serialized and is typed on MoneySaveObject, so the fetch methods hand results
        /// back as ISaveObject.
        /// </summary>
        private TSaveObjectsContainer<MoneySaveObject, string> m_saveObjectContainer;

        public SavedGameMoneyMetaSaveObject() { }

        public override ISaveObject CreateSaveObject(List<object> indexesData)
        {
            return new SavedGameMoneySaveObject(this, indexesData);
        }

        public ISaveObject FetchSaveObjectInstance(string gameId)
        {
            if (m_saveObjectContainer == null)
                CreateSaveObjectContainer();

            return m_saveObjectContainer.FetchSaveObjectInstance(gameId);
        }
        /// <summary>
        /// Shares the container with the synchronous fetch; whichever call runs first creates it.
        /// The delegate receives the result, and forceFetchDataFromSaver is forwarded as given.
        /// </summary>
        public void FetchSaveObjectInstanceAsync(string gameId, ISaveObject.OnDataFetchedDelegate onDataFetchedDelegate, bool forceFetchDataFromSaver = false)
        {
            if (m_saveObjectContainer == null)
                CreateSaveObjectContainer();

            m_saveObjectContainer.FetchSaveObjectInstanceAsync(gameId, onDataFetchedDelegate, forceFetchDataFromSaver);
        }

        /// <summary>
        /// m_initMaxInstances is passed only on creation, so later changes do not affect this
        /// container.
        /// </summary>
        private void CreateSaveObjectContainer()
        {
            m_saveObjectContainer = new TSaveObjectsContainer<MoneySaveObject, string>();
            m_saveObjectContainer.Init(this, m_initMaxInstances);
        }
        public MetaSaveObjectsField LastValidatedStrongMoneyField { get { return m_lastValidatedStrongMoneyField; } }
        public MetaSaveObjectsField StrongMoneyEncryptedValueField { get { return m_strongMoneyEncryptedValueField; } }
    }
}
