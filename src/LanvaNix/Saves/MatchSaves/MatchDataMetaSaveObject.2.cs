/*
 * Provides the match data save object for a given game, match series and match, and names the
 * stored fields through inspector-assigned descriptors. The first call to either fetch method
 * builds a three-key container and initializes it with this meta object and the inherited
 * m_initMaxInstances. Both fetch methods then forward their keys to that same container.
 * CreateSaveObject builds a MatchDataSaveObject bound to this meta object from an index list. The
 * read-only properties hand the field descriptors to the code that reads and writes match data.
 */
using System.Collections.Generic;
using UnityEngine;
using LanvaNix.Matches;
using UnityCustom.Saves;

namespace LanvaNix.Saves.MatchSaves
{
    /// <summary>
    /// This represents the meta save object of the MatchDataSaveObject save object.
    /// It holds the fetched save objects and give simple access to it.
    /// Just initialize this class once and then get any MatchDataSaveObject by calling the FetchSaveObjectInstance() method.
    /// </summary>
    [CreateAssetMenu(fileName = "metaSaveObject-match data", menuName = "LanvaNix/Saves/Meta Save Objects/Match data")]
    public class MatchDataMetaSaveObject : IMetaSaveObject
    {
        /// <summary>
        /// Each descriptor is set on the asset in the inspector; until it is set there, the
        /// matching property returns null.
        /// </summary>
        [Header("Fields")]
        [SerializeField] private MetaSaveObjectsField m_teamIdAField;
        [SerializeField] private MetaSaveObjectsField m_teamIdBField;
        [SerializeField] private MetaSaveObjectsField m_teamAScoreField;
        [SerializeField] private MetaSaveObjectsField m_teamBScoreField;
        [SerializeField] private MetaSaveObjectsField m_playedExtraTimeField;
        [SerializeField] private MetaSaveObjectsField m_groupedDataListField;
        
        /// <summary>
        /// It is not marked for serialization, so it is null after every load. Its keys are typed
        /// in the order gameId, match series id, match id.
        /// </summary>
        private TTTSaveObjectsContainer<MatchDataSaveObject, string, int, int> m_saveObjectContainer;

        public MatchDataMetaSaveObject() { }

        /// <summary>
        /// Hands over this meta object along with the index list, so the new save object can reach
        /// the field descriptors below.
        /// </summary>
        public override ISaveObject CreateSaveObject(List<object> indexesData)
        {
            return new MatchDataSaveObject(this, indexesData);
        }

        public MatchDataSaveObject FetchSaveObjectInstance(string gameId, int matchSeriesId, int matchId)
        {
            // Lazy creation: the first fetch, synchronous or asynchronous, builds the container,
            // and later calls reuse it.
            if (m_saveObjectContainer == null)
                CreateSaveObjectContainer();

            // Keys are forwarded in the container's key order; game "g", series 2, match 5 becomes
            // ("g", 2, 5).
            return m_saveObjectContainer.FetchSaveObjectInstance(gameId, matchSeriesId, matchId);
        }
        /// <summary>
        /// The result reaches the caller through the delegate rather than a return value.
        /// forceFetchDataFromSaver defaults to false and is passed on unchanged.
        /// </summary>
        public void FetchSaveObjectInstanceAsync(string gameId, int matchSeriesId, int matchId, ISaveObject.OnDataFetchedDelegate onDataFetchedDelegate, bool forceFetchDataFromSaver = false)
        {
            if (m_saveObjectContainer == null)
                CreateSaveObjectContainer();

            m_saveObjectContainer.FetchSaveObjectInstanceAsync(gameId, matchSeriesId, matchId, onDataFetchedDelegate, forceFetchDataFromSaver);
        }

        /// <summary>
        /// Init runs only when the container is created, so m_initMaxInstances is read once, at the
        /// first fetch. Changing it later does not reach the existing container.
        /// </summary>
        private void CreateSaveObjectContainer()
        {
            m_saveObjectContainer = new TTTSaveObjectsContainer<MatchDataSaveObject, string, int, int>();
            m_saveObjectContainer.Init(this, m_initMaxInstances);
        }

        public MetaSaveObjectsField TeamAScoreField { get { return m_teamAScoreField; } }
        public MetaSaveObjectsField TeamBScoreField { get { return m_teamBScoreField; } }
        public MetaSaveObjectsField TeamIdAField { get { return m_teamIdAField; } }
        public MetaSaveObjectsField TeamIdBField { get { return m_teamIdBField; } }
        public MetaSaveObjectsField PlayedExtraTimeField { get { return m_playedExtraTimeField; } }
        public MetaSaveObjectsField GroupedDataListField { get { return m_groupedDataListField; } }

    }
}
