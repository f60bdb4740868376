using LanvaNix.Matches.MatchStats;
using System.Collections.Generic;
using UnityEngine;
using UnityCustom.Saves;

namespace LanvaNix.Saves.TeamSaves.CharacterStatsSaves
{
    /// <summary>
    /// This represents the meta save object of the GoalKeeperGameStatsSaveObject save object.
    /// It holds the fetched save objects and give simple access to it.
    /// Just initialize this class once and then get any GoalKeeperGameStatsSaveObject by calling the FetchSaveObjectInstance() method.
    /// </summary>
    [CreateAssetMenu(fileName = "metaSaveObject-goal keeper game stats", menuName = "LanvaNix/Saves/Meta Save Objects/Goal keeper Game Stats")]
    public class GoalKeeperGameStatsMetaSaveObject : ICharacterGameStatsMetaSaveObject
    {
        /// <summary>
        /// Same key layout as FieldPlayerGameStatsMetaSaveObject: game id then character id.
        /// </summary>
        private TTSaveObjectsContainer<GoalKeeperGameStatsSaveObject, string, int> m_saveObjectContainer;

        public GoalKeeperGameStatsMetaSaveObject() { }

        /// <summary>
        /// The index list holds the key values the instance was requested with.
        /// </summary>
        public override ISaveObject CreateSaveObject(List<object> indexesData)
        {
            return new GoalKeeperGameStatsSaveObject(this, indexesData);
        }

        /// <summary>
        /// The container is built on first use before the lookup.
        /// </summary>
        public GoalKeeperGameStatsSaveObject FetchSaveObjectInstance(string gameId, int characterId)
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
            m_saveObjectContainer = new TTSaveObjectsContainer<GoalKeeperGameStatsSaveObject, string, int>();
            m_saveObjectContainer.Init(this, m_initMaxInstances);
        }
    }
}
