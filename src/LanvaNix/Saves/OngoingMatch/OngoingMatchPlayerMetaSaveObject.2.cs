/*
 * Provides the per-player save object for an ongoing match, keyed by game id, team match id and
 * teammate index. It also describes the stored player fields, such as stamina, licenses and match
 * stats. A three-key container is created on the first fetch and initialized with this meta object
 * and the inherited instance limit. CreateSaveObject builds an OngoingMatchPlayerSaveObject bound
 * to this meta object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using LanvaNix.Matches.MatchStats;
using UnityCustom.Saves;

namespace LanvaNix.Saves.OngoingMatch
{
    /// <summary>
    /// This represents the meta save object of the OngoingMatchPlayerSaveObject save object.
    /// It holds the fetched save objects and give simple access to it.
    /// Just initialize this class once and then get any OngoingMatchPlayerSaveObject by calling the FetchSaveObjectInstance() method.
    /// </summary>
    [CreateAssetMenu(fileName = "metaSaveObject-ongoing match player", menuName = "LanvaNix/Saves/Meta Save Objects/Ongoing Match Player")]
    public class OngoingMatchPlayerMetaSaveObject : IMetaSaveObject
    {

        /// <summary>
        /// Attribute order has no effect; this field both serializes and starts the "General Player
        /// info" inspector section.
        /// </summary>
        [SerializeField]
        [Header("General Player info")]
        private MetaSaveObjectsField m_hasPlayedField;
        [SerializeField] private MetaSaveObjectsField m_staminaField;
        [SerializeField] private MetaSaveObjectsField m_playingLicensesField;
        [SerializeField] private MetaSaveObjectsField m_playingLicenseUseField;
        
        /// <summary>
        /// FormerlySerializedAs on the stats field lets assets saved under the name m_matchStats
        /// keep their reference after the rename.
        /// </summary>
        [Header("Game stats")]
        [SerializeField]
        [FormerlySerializedAs("m_matchStats")]
        private MetaSaveObjectsField m_matchStatsField;

        /// <summary>
        /// Not serialized, so null after load. Its keys are gameId, teamMatchId and teammateIdx, in
        /// that order.
        /// </summary>
        private TTTSaveObjectsContainer<OngoingMatchPlayerSaveObject, string, int, int> m_saveObjectContainer;

        public OngoingMatchPlayerMetaSaveObject() { }

        public override ISaveObject CreateSaveObject(List<object> indexesData)
        {
            return new OngoingMatchPlayerSaveObject(this, indexesData);
        }

        /// <summary>
        /// For game "g", team match 1 and teammate 0, the container receives ("g", 1, 0). Swapping
        /// the two ints would address a different player entry.
        /// </summary>
        public OngoingMatchPlayerSaveObject FetchSaveObjectInstance(string gameId, int teamMatchId, int teammateIdx)
        {
            if (m_saveObjectContainer == null)
                CreateSaveObjectContainer();

            return m_saveObjectContainer.FetchSaveObjectInstance(gameId, teamMatchId, teammateIdx);
        }

        /// <summary>
        /// It is built once, on the first fetch; m_initMaxInstances is read only at that moment.
        /// </summary>
        private void CreateSaveObjectContainer()
        {
            m_saveObjectContainer = new TTTSaveObjectsContainer<OngoingMatchPlayerSaveObject, string, int, int>();
            m_saveObjectContainer.Init(this, m_initMaxInstances);
        }

        public MetaSaveObjectsField HasPlayedField { get { return m_hasPlayedField; } }
        public MetaSaveObjectsField StaminaField { get { return m_staminaField; } }
        public MetaSaveObjectsField PlayingLicensesField { get { return m_playingLicensesField; } }
        public MetaSaveObjectsField MatchStatsField { get { return m_matchStatsField; } }
        public MetaSaveObjectsField PlayingLicenseUseField { get { return m_playingLicenseUseField; } }
    }
}
