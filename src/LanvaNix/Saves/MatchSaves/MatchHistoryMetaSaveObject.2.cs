using System.Collections.Generic;
using UnityEngine;
using LanvaNix.Matches;
using UnityCustom.Saves;

namespace LanvaNix.Saves.MatchSaves
{
    /// <summary>
    /// This represents the meta save object of the MatchHistorySaveObject save object.
    /// It holds the fetched save objects and give simple access to it.
    /// Just initialize this class once and then get any MatchHistorySaveObject by calling the FetchSaveObjectInstance() method.
    /// </summary>
    [CreateAssetMenu(fileName = "metaSaveObject-match history", menuName = "LanvaNix/Saves/Meta Save Objects/Match history")]
    public class MatchHistoryMetaSaveObject : IMetaSaveObject
    {
        /// <summary>
        /// Only one stored field: the ids of the match series that belong to the game.
        /// </summary>
        [SerializeField]
        [Header("Fields")]
        private MetaSaveObjectsField m_matchSeriesIdsField;

        /// <summary>
        /// Keyed by game id alone, so there is one history record per saved game.
        /// </summary>
        private TSaveObjectsContainer<MatchHistorySaveObject, string> m_saveObjectContainer;

        public MatchHistoryMetaSaveObject() { }

        public override ISaveObject CreateSaveObject(List<object> indexesData)
        {
            return new MatchHistorySaveObject(this, indexesData);
        }

        /// <summary>
        /// Returns the base ISaveObject type, so callers must cast to MatchHistorySaveObject
        /// themselves.
        /// </summary>
        public ISaveObject FetchSaveObjectInstance(string gameId)
        {
            if (m_saveObjectContainer == null)
                CreateSaveObjectContainer();

            return m_saveObjectContainer.FetchSaveObjectInstance(gameId);
        }

        /// <summary>
        /// Built lazily on the first fetch, sized by m_initMaxInstances from the base class.
        /// </summary>
        private void CreateSaveObjectContainer()
        {
            m_saveObjectContainer = new TSaveObjectsContainer<MatchHistorySaveObject, string>();
            m_saveObjectContainer.Init(this, m_initMaxInstances);
        }

        public MetaSaveObjectsField MatchSeriesIdsField { get { return m_matchSeriesIdsField; } }
    }
}
