/*
 * Provides the per-character save object for a game, keyed by game id and character id, and
 * describes its stored fields. These are unlock state, playing licences, licence use, stamina and
 * grouped data. Both fetch methods create one two-key container on first use, initialize it with
 * this meta object and the inherited instance limit, and forward to it. CreateSaveObject builds a
 * PlayingCharacterSaveObject bound to this meta object.
 */
using LanvaNix.Characters.MatchCharacters;
using System.Collections.Generic;
using UnityEngine;
using UnityCustom.Saves;

namespace LanvaNix.Saves.TeamSaves
{
    /// <summary>
    /// This represents the meta save object of the PlayingCharacterSaveObject save object.
    /// It holds the fetched save objects and give simple access to it.
    /// Just initialize this class once and then get any PlayingCharacterSaveObject by calling the FetchSaveObjectInstance() method.
    /// </summary>
    [CreateAssetMenu(fileName = "metaSaveObject-playing character", menuName = "LanvaNix/Saves/Meta Save Objects/Playing character")]
    public class PlayingCharacterMetaSaveObject : IMetaSaveObject
    {
        /// <summary>
        /// These descriptors are assigned in the inspector without a header; an unassigned one is
        /// returned as null by its property.
        /// </summary>
        [SerializeField] private MetaSaveObjectsField m_hasBeenUnlockedField;
        [SerializeField] private MetaSaveObjectsField m_playingLicencesesField;
        [SerializeField] private MetaSaveObjectsField m_currentPlayingLicenceUseField;
        [SerializeField] private MetaSaveObjectsField m_staminaField;
        [SerializeField] private MetaSaveObjectsField m_groupedDataField;

        /// <summary>
        /// Private and not serialized, so it is null after load. Its keys are gameId then
        /// characterId.
        /// </summary>
        private TTSaveObjectsContainer<PlayingCharacterSaveObject, string, int> m_saveObjectContainer;

        public PlayingCharacterMetaSaveObject() { }

        public override ISaveObject CreateSaveObject(List<object> indexesData)
        {
            return new PlayingCharacterSaveObject(this, indexesData);
        }

        /// <summary>
        /// For game "g" and character 7, the container is asked for ("g", 7).
        /// </summary>
        public PlayingCharacterSaveObject FetchSaveObjectInstance(string gameId, int characterId)
        {
            if (m_saveObjectContainer == null)
                CreateSaveObjectContainer();

            return m_saveObjectContainer.FetchSaveObjectInstance(gameId, characterId);
        }

        /// <summary>
        /// The same lazy setup as the synchronous fetch, over the same container. The result is
        /// delivered through the delegate, and forceFetchDataFromSaver defaults to false.
        /// </summary>
        public void FetchSaveObjectInstanceAsync(string gameId, int characterId, ISaveObject.OnDataFetchedDelegate onDataFetchedDelegate, bool forceFetchDataFromSaver = false)
        {
            if (m_saveObjectContainer == null)
                CreateSaveObjectContainer();

            m_saveObjectContainer.FetchSaveObjectInstanceAsync(gameId, characterId, onDataFetchedDelegate, forceFetchDataFromSaver);
        }

        /// <summary>
        /// Init runs only here, so m_initMaxInstances is read once, at the first fetch of either
        /// kind.
        /// </summary>
        private void CreateSaveObjectContainer()
        {
            m_saveObjectContainer = new TTSaveObjectsContainer<PlayingCharacterSaveObject, string, int>();
            m_saveObjectContainer.Init(this, m_initMaxInstances);
        }

        /// <summary>
        /// Read-only access; the descriptors can only be changed on the asset, not through these
        /// properties.
        /// </summary>
        public MetaSaveObjectsField HasBeenUnlockedField { get { return m_hasBeenUnlockedField; } }
        public MetaSaveObjectsField PlayingLicencesesField { get { return m_playingLicencesesField; } }
        public MetaSaveObjectsField StaminaField { get { return m_staminaField; } }
        public MetaSaveObjectsField CurrentPlayingLicenceUseField { get { return m_currentPlayingLicenceUseField; } }
        public MetaSaveObjectsField GroupedDataField { get { return m_groupedDataField; } }
    }
}
