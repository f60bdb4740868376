using System.Collections.Generic;
using UnityEngine;
using LanvaNix.Matches;
using UnityCustom.Saves;

namespace LanvaNix.Saves.MatchSaves
{
    /// <summary>
    /// This represents the meta save object of the MatchSummarySaveObject save object.
    /// It holds the fetched save objects and give simple access to it.
    /// Just initialize this class once and then get any MatchSummarySaveObject by calling the FetchSaveObjectInstance() method.
    /// </summary>
    [CreateAssetMenu(fileName = "metaSaveObject-match summary", menuName = "LanvaNix/Saves/Meta Save Objects/Match summary")]
    public class MatchSummaryMetaSaveObject : IMetaSaveObject
    {
        /// <summary>
        /// Single stored field holding the goals data of one match.
        /// </summary>
        [SerializeField]
        [Header("Fields")]
        private MetaSaveObjectsField m_goalsDataField;

        /// <summary>
        /// Uses the same three keys as MatchDataMetaSaveObject: game id, match series id, match id.
        /// </summary>
        private TTTSaveObjectsContainer<MatchSummarySaveObject, string, int, int> m_saveObjectContainer;

        public MatchSummaryMetaSaveObject() { }

        public override ISaveObject CreateSaveObject(List<object> indexesData)
        {
            return new MatchSummarySaveObject(this, indexesData);
        }

        /// <summary>
        /// The container is created on demand before the first lookup, so this can be called at any
        /// time.
        /// </summary>
        public MatchSummarySaveObject FetchSaveObjectInstance(string gameId, int matchSeriesId, int matchId)
        {
            if (m_saveObjectContainer == null)
                CreateSaveObjectContainer();

            return m_saveObjectContainer.FetchSaveObjectInstance(gameId, matchSeriesId, matchId);
        }

        /// <summary>
        /// Sized from the base-class m_initMaxInstances at creation only.
        /// </summary>
        private void CreateSaveObjectContainer()
        {
            m_saveObjectContainer = new TTTSaveObjectsContainer<MatchSummarySaveObject, string, int, int>();
            m_saveObjectContainer.Init(this, m_initMaxInstances);
        }

        public MetaSaveObjectsField GoalsDataField { get { return m_goalsDataField; } }
    }
}
