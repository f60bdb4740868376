/*
 * Provides the top-level save object of a saved game, one per game id, and describes its stored
 * fields. These include the username, creation and update dates, the selected team, the
 * championship and daily cup ids, and a PlayFab character id. A single-key container is created on
 * the first fetch and initialized with this meta object and the inherited instance limit.
 * CreateSaveObject builds a SavedGameSaveObject bound to this meta object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityCustom.Saves;

namespace LanvaNix.Saves
{
    /// <summary>
    /// This represents the meta save object of the SavedGameSaveObject save object.
    /// It holds the fetched save objects and give simple access to it.
    /// Just initialize this class once and then get any SavedGameSaveObject by calling the FetchSaveObjectInstance() method.
    /// </summary>
    [CreateAssetMenu(fileName = "metaSaveObject-saved game", menuName = "LanvaNix/Saves/Meta Save Objects/Saved game")]
    public class SavedGameMetaSaveObject : IMetaSaveObject
    {
        /// <summary>
        /// Headers split the descriptors into general, game and backend sections in the inspector;
        /// they do not change the stored data.
        /// </summary>
        [SerializeField]
        [Header("General save data")]
        private MetaSaveObjectsField m_usernameField;
        [SerializeField] private MetaSaveObjectsField m_creationDateField;
        [SerializeField] private MetaSaveObjectsField m_lastUpdateDateField;
        [Header("Game data")]
        [SerializeField] private MetaSaveObjectsField m_selectedTeamIdField;
        [SerializeField] private MetaSaveObjectsField m_championshipSeasonIdField;
        [SerializeField] private MetaSaveObjectsField m_dailycupSeriesIdField;
        /// <summary>
        /// This section holds the descriptor for the PlayFab character id kept with the saved game.
        /// </summary>
        [Header("Backend services")]
        [SerializeField] private MetaSaveObjectsField m_playfabCharacterIdField;

        /// <summary>
        /// It is not serialized, so it is null after load until FetchSaveObjectInstance creates it.
        /// </summary>
        private TSaveObjectsContainer<SavedGameSaveObject, string> m_saveObjectContainer;

        public SavedGameMetaSaveObject() { }

        public override ISaveObject CreateSaveObject(List<object> indexesData)
        {
            return new SavedGameSaveObject(this, indexesData);
        }

        /// <summary>
        /// The return type is ISaveObject rather than SavedGameSaveObject, so callers need a cast
        /// to reach type-specific members.
        /// </summary>
        public ISaveObject FetchSaveObjectInstance(string gameId)
        {
            if (m_saveObjectContainer == null)
                CreateSaveObjectContainer();

            return m_saveObjectContainer.FetchSaveObjectInstance(gameId);
        }

        /// <summary>
        /// Init runs only on creation, so m_initMaxInstances is read at the first fetch only.
        /// </summary>
        private void CreateSaveObjectContainer()
        {
            m_saveObjectContainer = new TSaveObjectsContainer<SavedGameSaveObject, string>();
            m_saveObjectContainer.Init(this, m_initMaxInstances);
        }

        public MetaSaveObjectsField SelectedTeamIdField { get { return m_selectedTeamIdField; } }
        public MetaSaveObjectsField ChampionshipSeasonIdField { get { return m_championshipSeasonIdField; } }
        public MetaSaveObjectsField CreationDateField { get { return m_creationDateField; } }
        public MetaSaveObjectsField UsernameField { get { return m_usernameField; } }
        public MetaSaveObjectsField LastUpdateDateField { get { return m_lastUpdateDateField; } }
        public MetaSaveObjectsField DailycupSeriesIdField { get { return m_dailycupSeriesIdField; } }
        public MetaSaveObjectsField PlayfabCharacterIdField { get { return m_playfabCharacterIdField; } }
    }
}
