/*
 * Gives access to match series save objects keyed by game id and series id, and describes their
 * stored fields. FetchSaveObjectInstance creates the two-key container the first time it finds it
 * null, initializes it with this meta object and the inherited instance limit, and then forwards
 * the keys. CreateSaveObject builds a MatchSeriesSaveObject tied to this meta object. The
 * properties expose the inspector-assigned descriptors.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using LanvaNix.Matches;
using UnityCustom.Saves;

namespace LanvaNix.Saves.MatchSaves
{
    /// <summary>
    /// This represents the meta save object of the MatchSeriesSaveObject save object.
    /// It holds the fetched save objects and give simple access to it.
    /// Just initialize this class once and then get any MatchSeriesSaveObject by calling the FetchSaveObjectInstance() method.
    /// </summary>
    [CreateAssetMenu(fileName = "metaSaveObject-match series", menuName = "LanvaNix/Saves/Meta Save Objects/Match series")]
    public class MatchSeriesMetaSaveObject : IMetaSaveObject
    {
        [Header("Fields")]
        [SerializeField] private MetaSaveObjectsField m_matchesIdsField;
        /// <summary>
        /// FormerlySerializedAs lets assets saved while this field was named
        /// m_finishedMatchesCntField keep their assigned descriptor after the rename. Without it,
        /// that reference would load as null on those assets.
        /// </summary>
        [FormerlySerializedAs("m_finishedMatchesCntField")]
        [SerializeField] private MetaSaveObjectsField m_playerFinishedMatchesCntField;
        [SerializeField] private MetaSaveObjectsField m_gameModeIdField;
        [SerializeField] private MetaSaveObjectsField m_currentPhaseField;
        [SerializeField] private MetaSaveObjectsField m_nextMatchIdxField;
        [SerializeField] private MetaSaveObjectsField m_seriesCreationDateField;

        /// <summary>
        /// It is private and not serialized, so Unity leaves it null after loading, and the first
        /// fetch fills it in.
        /// </summary>
        private TTSaveObjectsContainer<MatchSeriesSaveObject, string, int> m_saveObjectContainer;

        public MatchSeriesMetaSaveObject() { }

        public override ISaveObject CreateSaveObject(List<object> indexesData)
        {
            return new MatchSeriesSaveObject(this, indexesData);
        }

        /// <summary>
        /// There is no asynchronous variant here, so callers get the series object straight from
        /// the container.
        /// </summary>
        public MatchSeriesSaveObject FetchSaveObjectInstance(string gameId, int seriesId)
        {
            if (m_saveObjectContainer == null)
                CreateSaveObjectContainer();

            // Arguments follow the container's key order, string then int; game "g" and series 3
            // are forwarded as ("g", 3).
            return m_saveObjectContainer.FetchSaveObjectInstance(gameId, seriesId);
        }

        private void CreateSaveObjectContainer()
        {
            // Init receives m_initMaxInstances as it stands at the first fetch; later edits to
            // that value do not affect this container.
            m_saveObjectContainer = new TTSaveObjectsContainer<MatchSeriesSaveObject, string, int>();
            m_saveObjectContainer.Init(this, m_initMaxInstances);
        }

        public MetaSaveObjectsField MatchesIdsField { get { return m_matchesIdsField; } }
        public MetaSaveObjectsField PlayerFinishedMatchesCntField { get { return m_playerFinishedMatchesCntField; } }
        public MetaSaveObjectsField CurrentPhaseField { get { return m_currentPhaseField; } }
        public MetaSaveObjectsField NextMatchIdxField { get { return m_nextMatchIdxField; } }
        public MetaSaveObjectsField GameModeIdField { get { return m_gameModeIdField; } }
        public MetaSaveObjectsField SeriesCreationDateField { get { return m_seriesCreationDateField; } }
    }
}
