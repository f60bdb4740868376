/*
 * A meta save object, created as an asset from the editor menu, that builds invite data save
 * objects and hands them out keyed by a game id and an invite type. The container is built on
 * first use and caches one object per pair, so repeated calls for the same pair return the same
 * instance.
 */
using UnityEngine;
using UnityCustom.Saves;
using System.Collections.Generic;
using UnityCustom.CustomUtils;

namespace UnityCustom.Saves.SocialSaves
{
    [CreateAssetMenu(fileName = "metaSaveObject-appInvitesData", menuName = "UnityCustom/Saves/Meta Save Objects/Social/App Invites data")]
    public class AppInvitesDataMetaSaveObject : IMetaSaveObject
    {
        /// <summary>
        /// Kind of invitation; its value is the second key of the invite data.
        /// </summary>
        public enum AppInviteType { NORMAL }

        [SerializeField]
        private MetaSaveObjectsField m_pendingInvitesDestinationsField;
        public MetaSaveObjectsField PendingInvitesDestinationsField { get { return m_pendingInvitesDestinationsField; } }

        [SerializeField]
        private MetaSaveObjectsField m_validatedInvitesDestinationsField;
        public MetaSaveObjectsField ValidatedInvitesDestinationsField { get { return m_validatedInvitesDestinationsField; } }

        private TTSaveObjectsContainer<AppInvitesDataSaveObject, string, int> m_saveObjectContainer;

		/// <summary>
		/// Factory the container calls back to build a new object from an index list.
		/// </summary>
		public override ISaveObject CreateSaveObject(List<object> indexesData)
        {
            return new AppInvitesDataSaveObject(this, indexesData);
        }

        public AppInvitesDataSaveObject GetAppInvitesData(string gameId, int inviteType)
        {
            if (m_saveObjectContainer == null)
                CreateSaveObjectContainer();
            // The first call for a pair builds the object and starts its fetch with no callback
            // before returning it.
            AppInvitesDataSaveObject saveObject = m_saveObjectContainer.FetchSaveObjectInstance(gameId, inviteType);
            return saveObject;
        }

        private void CreateSaveObjectContainer()
        {
            m_saveObjectContainer = new TTSaveObjectsContainer<AppInvitesDataSaveObject, string, int>();
            m_saveObjectContainer.Init(this, m_initMaxInstances);
        }
    }
}
