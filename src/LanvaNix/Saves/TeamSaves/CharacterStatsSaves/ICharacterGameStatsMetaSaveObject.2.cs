using UnityEngine;
using UnityCustom.Saves;

namespace LanvaNix.Saves.TeamSaves.CharacterStatsSaves
{
    /// <summary>
    /// This represents the meta save object of the ICharacterGameStatsSaveObject save object.
    /// It holds the fetched save objects and give simple access to it.
    /// </summary>
    public abstract class ICharacterGameStatsMetaSaveObject : IMetaSaveObject
    {
        /// <summary>
        /// Shared by the field player and goalkeeper subclasses; each asset assigns its own
        /// descriptor.
        /// </summary>
        [SerializeField] protected MetaSaveObjectsField m_gameStatsField = null;

        /// <summary>
        /// Protected, so only the concrete stats subclasses can be instantiated.
        /// </summary>
        protected ICharacterGameStatsMetaSaveObject() { }

        public MetaSaveObjectsField GameStatsField { get { return m_gameStatsField; } }
    }
}
