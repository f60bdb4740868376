/*
 * Describes the save record for one match series. The record holds the ordered match id list, the
 * count of matches the player finished, the game mode id, the current phase, the index of the next
 * match and the creation date. Records are keyed by a game id plus an integer series id and come
 * only from FetchSaveObjectInstance. That method builds the container on its first call and reuses
 * it afterwards. CreateSaveObject builds a record from this asset and the supplied index data.
 */
using System;
using UnityEngine;
using UnityCustom.Saves;
using System.Collections.Generic;

namespace LanvaNix.Saves.MatchSaves {
    /// <summary>
    /// This is the save data used to store the season data, with currents matches, 
    /// current phase and more.
    /// </summary>
    [CreateAssetMenu(fileName = "metaSaveObject-match series", menuName = "LanvaNix/Saves/Meta Save Objects/Match series")]
    public class MatchSeriesMetaSaveObject : IMetaSaveObject {
        [Header("Fields")]
        [SerializeField]
        MetaSaveObjectsField m_matchesIdsField = null;
        /// <summary>
        /// FormerlySerializedAs lets assets that stored this reference as m_finishedMatchesCntField
        /// load it into this field; removing the attribute would leave those assets with a null
        /// reference here.
        /// </summary>
        [SerializeField, UnityEngine.Serialization.FormerlySerializedAs("m_finishedMatchesCntField")]
        MetaSaveObjectsField m_playerFinishedMatchesCntField = null;
        [SerializeField]
        MetaSaveObjectsField m_gameModeIdField = null;
        [SerializeField]
        MetaSaveObjectsField m_currentPhaseField = null;
        [SerializeField]
        MetaSaveObjectsField m_nextMatchIdxField = null;
        [SerializeField]
        MetaSaveObjectsField m_seriesCreationDateField = null;

        /// <summary>
        /// This save object should be fetched using the 'FetchInstance' method, but since it is
        /// created using a reflection process, when 'CreateSaveObject' is called by reflection,
        /// we save the data on a container, rather than returning the object.
        /// </summary>
        TTSaveObjectsContainer<MatchSeriesSaveObject, string, int> m_saveObjectContainer = null;

        // Methods.
        public override ISaveObject CreateSaveObject(List<object> indexesData) {
            return new MatchSeriesSaveObject(this, indexesData);
        }

        /// <summary>
        /// Only a synchronous fetch is offered for series records, unlike MatchDataMetaSaveObject;
        /// gameId and seriesId are passed on in this order.
        /// </summary>
        public MatchSeriesSaveObject FetchSaveObjectInstance(string gameId, int seriesId) {
            // A null container means no fetch has happened since the asset was loaded, because the
            // field is private and not serialized.
            if (m_saveObjectContainer == null) {
                CreateSaveObjectContainer();
            }

            return m_saveObjectContainer.FetchSaveObjectInstance(gameId, seriesId);
        }

		/// <summary>
		/// This should never be directly called. It will be automatically be called 
		/// when trying to get a reference to a saveObject instance ('FetchSaveObjectInstance') 
		/// through the meta save object.
		/// </summary>
		void CreateSaveObjectContainer() {
			// This is called only from the null check above, so an existing container is never
			// replaced.
			m_saveObjectContainer = new TTSaveObjectsContainer<MatchSeriesSaveObject, string, int>();
			// The container receives this asset and the inherited m_initMaxInstances setting.
			m_saveObjectContainer.Init(this, m_initMaxInstances);
		}

        // Properties.
        /// <summary>
        /// Ordered list with all matches used in the season.
        /// </summary>
        public MetaSaveObjectsField MatchesIdsField {
            get {
                return m_matchesIdsField;
            }
        }

        /// <summary>
        /// Amount of matches finished by the user.
        /// </summary>
        public MetaSaveObjectsField PlayerFinishedMatchesCntField {
            get {
                return m_playerFinishedMatchesCntField;
            }
        }

        /// <summary>
        /// Season current phase.
        /// </summary>
        public MetaSaveObjectsField CurrentPhaseField {
            get {
                return m_currentPhaseField;
            }
        }

        /// <summary>
        /// Index of the next match to be played (ordering the matches using the MatchesIds).
        /// </summary>
        public MetaSaveObjectsField NextMatchIdxField {
            get {
                return m_nextMatchIdxField;
            }
        }

        /// <summary>
        /// Game mode id.
        /// </summary>
        public MetaSaveObjectsField GameModeIdField {
            get {
                return m_gameModeIdField;
            }
        }

        /// <summary>
        /// Date when the series was created (Ticks).
        /// </summary>
        public MetaSaveObjectsField SeriesCreationDateField {
            get {
                return m_seriesCreationDateField;
            }
        }
    }
}
