using LanvaNix.Matches.MatchStats;
using System.Collections.Generic;
using UnityEngine;
using UnityCustom.Saves;

namespace LanvaNix.Saves.TeamSaves.CharacterStatsSaves
{
    /// <summary>
    /// This represents the meta save object of the FieldPlayerGameStatsSaveObject save object.
    /// It holds the fetched save objects and give simple access to it.
    /// Just initialize this class once and then get any FieldPlayerGameStatsSaveObject by calling the FetchSaveObjectInstance() method.
    /// </summary>
    [CreateAssetMenu(fileName = "metaSaveObject-field player game stats", menuName = "LanvaNix/Saves/Meta Save Objects/Field Player Game Stats")]
    public class FieldPlayerGameStatsMetaSaveObject : ICharacterGameStatsMetaSaveObject
    {
        /// <summary>
        /// Keyed by game id then character id; the stored field list comes from the base class's
        /// m_gameStatsField.
        /// </summary>
        private TTSaveObjectsContainer<FieldPlayerGameStatsSaveObject, string, int> m_saveObjectContainer;

        public FieldPlayerGameStatsMetaSaveObject() { }

        /// <summary>
        /// The index list holds the key values the instance was requested with.
        /// </summary>
        public override ISaveObject CreateSaveObject(List<object> indexesData)
        {
            return new FieldPlayerGameStatsSaveObject(this, indexesData);
        }

        /// <summary>
        /// The container is built on first use before the lookup.
        /// </summary>
        public FieldPlayerGameStatsSaveObject FetchSaveObjectInstance(string gameId, int characterId)
        {
            if (m_saveObjectContainer == null)
                CreateSaveObjectContainer();

            return m_saveObjectContainer.FetchSaveObjectInstance(gameId, characterId);
        }

        /// <summary>
        /// Sized once from the base-class m_initMaxInstances.
        /// </summary>
        private void CreateSaveObjectContainer()
        {
            m_saveObjectContainer = new TTSaveObjectsContainer<FieldPlayerGameStatsSaveObject, string, int>();
            m_saveObjectContainer.Init(this, m_initMaxInstances);
        }
    }
}
