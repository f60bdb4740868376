/*
 * Describes, as an asset made from the editor's Create menu, which save fields make up one match's
 * record: both team ids, both scores, whether extra time was played and a grouped data list.
 * Callers reach a record only through FetchSaveObjectInstance or its async form, both keyed by a
 * game id, a match series id and a match id. The first of these calls builds the container, and
 * every later call reuses it. CreateSaveObject builds a new record around this asset and the index
 * data it is given.
 */
using UnityEngine;
using UnityCustom.Saves;

namespace LanvaNix.Saves.MatchSaves {
    /// <summary>
    /// Saved data for a single match.
    /// </summary>
    [CreateAssetMenu(fileName = "metaSaveObject-match data", menuName = "LanvaNix/Saves/Meta Save Objects/Match data")]
    public class MatchDataMetaSaveObject : IMetaSaveObject {
        /// <summary>
        /// Each field reference is assigned in the Inspector; one left unassigned stays null, and
        /// its property below then returns null.
        /// </summary>
        [Header("Fields")]
        [SerializeField]
        MetaSaveObjectsField m_teamIdAField = null;
        [SerializeField]
        MetaSaveObjectsField m_teamIdBField = null;
        [SerializeField]
        MetaSaveObjectsField m_teamAScoreField = null;
        [SerializeField]
        MetaSaveObjectsField m_teamBScoreField = null;
        [SerializeField]
        MetaSaveObjectsField m_playedExtraTimeField = null;
        [SerializeField]
        MetaSaveObjectsField m_groupedDataListField = null;

        /// <summary>
        /// This save object should be fetched using the 'FetchInstance' method, but since it is
        /// created using a reflection process, when 'CreateSaveObject' is called by reflection,
        /// we save the data on a container, rather than returning the object.
        /// </summary>
        TTTSaveObjectsContainer<MatchDataSaveObject, string, int, int> m_saveObjectContainer = null;

        // Methods.
        public override ISaveObject CreateSaveObject(System.Collections.Generic.List<object> indexesData) {
            // The index data list is passed on untouched, together with this asset, so the new
            // record holds a reference to the asset whose field properties it exposes.
            return new MatchDataSaveObject(this, indexesData);
        }

        /// <summary>
        /// The keys are positional, and matchSeriesId and matchId are both int, so swapping them
        /// still compiles but addresses a different record.
        /// </summary>
        public MatchDataSaveObject FetchSaveObjectInstance(string gameId, int matchSeriesId, int matchId) {
            // The container is private and not marked SerializeField, so Unity does not keep it
            // with the asset; it is null until the first fetch after a load, which is why every
            // entry point checks it.
            if (m_saveObjectContainer == null) {
                CreateSaveObjectContainer();
            }

            return m_saveObjectContainer.FetchSaveObjectInstance(gameId, matchSeriesId, matchId);
        }

        public void FetchSaveObjectInstanceAsync(string gameId, int matchSeriesId, int matchId, 
                                                 ISaveObject.OnDataFetchedDelegate onDataFetchedDelegate, 
                                                 bool forceFetchDataFromSaver = false) {
            if (m_saveObjectContainer == null) {
                CreateSaveObjectContainer();
            }

            // Nothing is returned here; the record arrives through onDataFetchedDelegate, and
            // forceFetchDataFromSaver, false by default, is forwarded unchanged.
            m_saveObjectContainer.FetchSaveObjectInstanceAsync(gameId, matchSeriesId, matchId, 
                                                               onDataFetchedDelegate, forceFetchDataFromSaver);
        }

        /// <summary>
        /// This should never be directly called. It will be automatically be called 
        /// when trying to get a reference to a saveObject instance ('FetchSaveObjectInstance') 
        /// through the meta save object.
        /// </summary>
        void CreateSaveObjectContainer() {
            // Only the null checks in the two fetch methods call this, so an existing container is
            // never overwritten.
            m_saveObjectContainer = new TTTSaveObjectsContainer<MatchDataSaveObject, string, int, int>();
            // Init gets this asset and the inherited m_initMaxInstances value as it stands at the
            // first fetch.
            m_saveObjectContainer.Init(this, m_initMaxInstances);
        }

        // Properties.
        /// <summary>
        /// Team A score.
        /// </summary>
        public MetaSaveObjectsField TeamAScoreField {
            get {
                // Like every property here, this returns the Inspector reference as is, with no
                // lazy setup, so it is null if the asset was not configured.
                return m_teamAScoreField;
            }
        }

        /// <summary>
        /// Team B score.
        /// </summary>
        public MetaSaveObjectsField TeamBScoreField {
            get {
                return m_teamBScoreField;
            }
        }

        /// <summary>
        /// Team Id A
        /// </summary>
        public MetaSaveObjectsField TeamIdAField {
            get {
                return m_teamIdAField;
            }
        }

        /// <summary>
        /// Team Id B
        /// </summary>
        public MetaSaveObjectsField TeamIdBField {
            get {
                return m_teamIdBField;
            }
        }

        /// <summary>
        /// Played extra time.
        /// </summary>
        public MetaSaveObjectsField PlayedExtraTimeField {
            get {
                return m_playedExtraTimeField;
            }
        }

        /// <summary>
        /// Grouped match data list (MatchSimulation.GroupedDataList).
        /// </summary>
        public MetaSaveObjectsField GroupedDataListField {
            get {
                return m_groupedDataListField;
            }
        }
    }
}
