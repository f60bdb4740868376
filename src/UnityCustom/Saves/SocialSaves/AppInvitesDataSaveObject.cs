/*
 * Keeps two lists of invite destination ids: pending and validated. FetchData asks the saver to
 * fetch, then loads both lists under the meta object's field keys, using empty lists when nothing
 * is stored. TryAddPendingInvites and TryValidateInvitations change the lists, mark the object
 * dirty and call TrySaveDataToMainSaver. Through SaveData, that writes both lists and calls
 * saver.Save. Both lists are null until a fetch succeeds, so they must be fetched before the
 * mutating methods are called.
 */
using System.Collections.Generic;

namespace UnityCustom.Saves.SocialSaves {    
    public class AppInvitesDataSaveObject : ISaveObject
    {
        // ========================================= MEMBERS ======================================== //
        private List<string> m_pendingInvitesDestinations = null;
        private List<string> m_validatedInvitesDestinations = null;
        
		#region public Methods
		// ======================================== CONSTRUCTORS ======================================== //	

        public AppInvitesDataSaveObject(IMetaSaveObject metaSaveObject, List<object> indexesData) : base(metaSaveObject, indexesData)
        {
        }
        // ======================================== METHODS ======================================== //

        public override void FetchData(ISaver saver, OnDataFetchedDelegate onDataFetchedDelegate = null, object additionalData = null)
        {
            base.FetchData(saver, onDataFetchedDelegate, additionalData);
            // Null is passed as additional data, so OnDataFetched sees null instead of the
            // caller's additionalData. With PlayerPrefsSaver, OnDataUpToDate runs before this call
            // returns.
            saver.Fetch(this, null, OnDataUpToDate);
        }

        /// <summary>
        /// Raises the data fetched event. Coming from meta save.
        /// </summary>
        /// <param name="saver">Saver.</param>
        /// <param name="additionalData">Additional data.</param>
        /// <param name="success">If set to <c>true</c> success.</param>
        private void OnDataUpToDate(ISaver saver, bool success, object additionalData = null)
        {
            if (success)
			{
				AppInvitesDataMetaSaveObject metaSaveObject = MetaSaveObject as AppInvitesDataMetaSaveObject;
				// The current list is passed in to be cleared and reused. A null return means
				// nothing was stored, so a fresh list takes its place.
				m_pendingInvitesDestinations = saver.GetStringList(this, metaSaveObject.PendingInvitesDestinationsField.FieldKey, m_pendingInvitesDestinations);
				if (m_pendingInvitesDestinations == null)
				{
					m_pendingInvitesDestinations = new List<string>();
				}

				m_validatedInvitesDestinations = saver.GetStringList(this, metaSaveObject.ValidatedInvitesDestinationsField.FieldKey, m_validatedInvitesDestinations);
				if (m_validatedInvitesDestinations == null)
				{
					m_validatedInvitesDestinations = new List<string>();
				}
            }
   
            // Runs on failure too. The lists then keep whatever they held before.
            OnDataFetched(saver, success, null);
        }

        protected override void SaveData(ISaver saver, OnDataUpdatedDelegate onDataUpdatedDelegate = null, bool changeUpdateTime = true)
        {
            // The base registers the delegate first. A saver that reports completion from inside
            // Save, as PlayerPrefsSaver does, then finds it already in place.
            base.SaveData(saver, onDataUpdatedDelegate, changeUpdateTime);
            AppInvitesDataMetaSaveObject metaSaveObject = MetaSaveObject as AppInvitesDataMetaSaveObject;
            saver.SetStringList(this, m_pendingInvitesDestinations, metaSaveObject.PendingInvitesDestinationsField.FieldKey);
            saver.SetStringList(this, m_validatedInvitesDestinations, metaSaveObject.ValidatedInvitesDestinationsField.FieldKey);

            saver.Save(this); // Toujours avec update timestamp
        }

        /// <summary>
        /// Search for ids in installaded ids that are found in the pendings list to update it
        /// </summary>
        /// <param name="installedIds">Installed identifiers.</param>
        public void TryValidateInvitations(List<string> installedIds)
        {
            // Each installed id found in pending moves to validated. A repeated id in installedIds
            // moves only once, because it is gone from pending on the second pass.
            for (int i = installedIds.Count - 1; i > -1; --i)
            {
                string validateId = installedIds[i];
                if (m_pendingInvitesDestinations.Contains(validateId))
                {
                    m_pendingInvitesDestinations.Remove(validateId);
                    m_validatedInvitesDestinations.Add(validateId);
                    m_isDirty = true;
                }
            }

            // Writes only if something moved; otherwise m_isDirty is still false and nothing is
            // saved.
            TrySaveDataToMainSaver();
        }


        /// <summary>
        /// Add invitees to ones waiting
        /// </summary>
        /// <param name="pendingInvitesIds">Pending invites identifiers.</param>
        public void TryAddPendingInvites(string[] pendingInvitesIds)
        {
            // A null array returns early, without touching the dirty flag or saving.
            if (pendingInvitesIds == null)
            {
                return;
            }
            else
            {
                for (int i = pendingInvitesIds.Length - 1; i > -1; --i)
                {
                    string invitedId = pendingInvitesIds[i];
                    // Ids that are already validated never go back to pending. The Contains check
                    // below stops duplicates. Scanning backwards appends ["a","b"] to pending as
                    // b, then a.
                    if (m_validatedInvitesDestinations.Contains(invitedId))
                    {
                        continue;
                    }

                    if (!m_pendingInvitesDestinations.Contains(invitedId))
                    {
                        m_pendingInvitesDestinations.Add(invitedId);
                        m_isDirty = true;
                    }
                }

                TrySaveDataToMainSaver();
            }
        }

        public int GetValidatedInvitations()
        {
            return m_validatedInvitesDestinations.Count;
        }
		#endregion
    }
}
