/*
 * Provides the save object for the match in progress, one per game id, and describes its stored
 * fields. The fields are grouped by inspector headers into general match data and money. On the
 * first fetch, a single-key container is built lazily and initialized with this meta object and
 * the inherited instance limit. CreateSaveObject builds an OngoingMatchSaveObject bound to this
 * meta object. The properties let that save object and other callers read the assigned
 * descriptors.
 */
using System.Collections.Generic;
using UnityEngine;
using LanvaNix.Matches;
using UnityCustom.Saves;

namespace LanvaNix.Saves.OngoingMatch
{
    /// <summary>
    /// This represents the meta save object of the OngoingMatchSaveObject save object.
    /// It holds the fetched save objects and give simple access to it.
    /// Just initialize this class once and then get any OngoingMatchSaveObject by calling the FetchSaveObjectInstance() method.
    /// </summary>
    [CreateAssetMenu(fileName = "metaSaveObject-ongoing match", menuName = "LanvaNix/Saves/Meta Save Objects/Ongoing Match")]
    public class OngoingMatchMetaSaveObject : IMetaSaveObject
    {
        /// <summary>
        /// Header only groups these descriptors in the inspector; it does not change what is
        /// stored.
        /// </summary>
        [Header("General data")]
        [SerializeField] private MetaSaveObjectsField m_gameModeIdField;
        [SerializeField] private MetaSaveObjectsField m_teamIdAField;
        [SerializeField] private MetaSaveObjectsField m_teamIdBField;
        [SerializeField] private MetaSaveObjectsField m_matchSeriesField;
        [SerializeField] private MetaSaveObjectsField m_matchIdField;
        [SerializeField] private MetaSaveObjectsField m_currentPeriodField;

        /// <summary>
        /// Money-related descriptors are kept in a separate inspector section, for spending and for
        /// purchases made during the match.
        /// </summary>
        [Header("Money")]
        [SerializeField] private MetaSaveObjectsField m_spentMoneyField;
        [SerializeField] private MetaSaveObjectsField m_playingLicensesPurchasedField;
        [SerializeField] private MetaSaveObjectsField m_staminaRestoredField;

        /// <summary>
        /// It is keyed by game id alone, so the fetch below can tell apart only one ongoing match
        /// per game id.
        /// </summary>
        private TSaveObjectsContainer<OngoingMatchSaveObject, string> m_saveObjectContainer;

        public OngoingMatchMetaSaveObject() { }

        /// <summary>
        /// The index list goes to the new save object unchanged, together with this meta object.
        /// </summary>
        public override ISaveObject CreateSaveObject(List<object> indexesData)
        {
            return new OngoingMatchSaveObject(this, indexesData);
        }

        public OngoingMatchSaveObject FetchSaveObjectInstance(string gameId)
        {
            // The first fetch creates the container; there is no other path that builds it.
            if (m_saveObjectContainer == null)
                CreateSaveObjectContainer();

            return m_saveObjectContainer.FetchSaveObjectInstance(gameId);
        }

        private void CreateSaveObjectContainer()
        {
            // Init runs only here, so the instance limit passed is the value of m_initMaxInstances
            // at the first fetch.
            m_saveObjectContainer = new TSaveObjectsContainer<OngoingMatchSaveObject, string>();
            m_saveObjectContainer.Init(this, m_initMaxInstances);
        }

        /// <summary>
        /// The getters are listed in a different order from the fields; order has no effect on
        /// access or serialization.
        /// </summary>
        public MetaSaveObjectsField MatchSeriesField { get { return m_matchSeriesField; } }
        public MetaSaveObjectsField MatchIdField { get { return m_matchIdField; } }
        public MetaSaveObjectsField CurrentPeriodField { get { return m_currentPeriodField; } }

        public MetaSaveObjectsField SpentMoneyField { get { return m_spentMoneyField; } }
        public MetaSaveObjectsField GameModeIdField { get { return m_gameModeIdField; } }
        public MetaSaveObjectsField TeamIdAField { get { return m_teamIdAField; } }
        public MetaSaveObjectsField TeamIdBField { get { return m_teamIdBField; } }
        public MetaSaveObjectsField PlayingLicensesPurchasedField { get { return m_playingLicensesPurchasedField; } }
        public MetaSaveObjectsField StaminaRestoredField { get { return m_staminaRestoredField; } }
    }
}
