/*
 * Provides the save object for one team in an ongoing match, keyed by game id and team match id.
 * It also describes the stored team fields: selection, player ids, and shots and goals per period.
 * FetchSaveObjectInstance creates a two-key container the first time it finds it null, initializes
 * it with this meta object and the inherited instance limit, and forwards the keys.
 * CreateSaveObject builds an OngoingMatchTeamSaveObject bound to this meta object.
 */
using System.Collections.Generic;
using UnityEngine;
using LanvaNix.Matches;
using UnityCustom.Saves;

namespace LanvaNix.Saves.OngoingMatch
{
    /// <summary>
    /// This represents the meta save object of the OngoingMatchTeamSaveObject save object.
    /// It holds the fetched save objects and give simple access to it.
    /// Just initialize this class once and then get any OngoingMatchTeamSaveObject by calling the FetchSaveObjectInstance() method.
    /// </summary>
    [CreateAssetMenu(fileName = "metaSaveObject-ongoing match team", menuName = "LanvaNix/Saves/Meta Save Objects/Ongoing Match Team")]
    public class OngoingMatchTeamMetaSaveObject : IMetaSaveObject
    {
        /// <summary>
        /// Descriptors are assigned in the inspector under the "Ongoing match team" header; an
        /// unassigned one comes back as null from its property.
        /// </summary>
        [SerializeField]
        [Header("Ongoing match team")]
        private MetaSaveObjectsField m_teamSelectionField;
        [SerializeField] private MetaSaveObjectsField m_playersIdsField;
        [SerializeField] private MetaSaveObjectsField m_shootsPerPeriodField;
        [SerializeField] private MetaSaveObjectsField m_goalsPerPeriodField;

        /// <summary>
        /// Private and not serialized, so it starts null after each load and is filled by the first
        /// fetch.
        /// </summary>
        private TTSaveObjectsContainer<OngoingMatchTeamSaveObject, string, int> m_saveObjectContainer;
        
        public OngoingMatchTeamMetaSaveObject() { }

        public override ISaveObject CreateSaveObject(List<object> indexesData)
        {
            return new OngoingMatchTeamSaveObject(this, indexesData);
        }

        /// <summary>
        /// The keys are forwarded as string then int; game "g" with team match 1 becomes ("g", 1).
        /// </summary>
        public OngoingMatchTeamSaveObject FetchSaveObjectInstance(string gameId, int teamMatchId)
        {
            if (m_saveObjectContainer == null)
                CreateSaveObjectContainer();

            return m_saveObjectContainer.FetchSaveObjectInstance(gameId, teamMatchId);
        }

        /// <summary>
        /// Init receives m_initMaxInstances only here, so the limit is fixed once the container
        /// exists.
        /// </summary>
        private void CreateSaveObjectContainer()
        {
            m_saveObjectContainer = new TTSaveObjectsContainer<OngoingMatchTeamSaveObject, string, int>();
            m_saveObjectContainer.Init(this, m_initMaxInstances);
        }

        public MetaSaveObjectsField TeamSelectionField { get { return m_teamSelectionField; } }
        public MetaSaveObjectsField ShootsPerPeriodField { get { return m_shootsPerPeriodField; } }
        public MetaSaveObjectsField GoalsPerPeriodField { get { return m_goalsPerPeriodField; } }
        public MetaSaveObjectsField PlayersIdsField { get { return m_playersIdsField; } }
    }
}
