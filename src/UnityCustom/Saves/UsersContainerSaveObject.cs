/*
 * Saves one list of user id strings under the key of the meta object's UsersIdsField. Fetching
 * passes the caller's additionalData through to OnDataFetched. Saving calls the saver's OnPreSave,
 * writes the list, then calls Save with the given update-time choice.
 */
using System.Collections.Generic;

using UnityCustom.Saves;

namespace UnityCustom.Saves {    
    /// <summary>
    /// Used to save a container of users ids.
    /// 
    /// **Warning** there are no checks that elements are unique !
    /// </summary>
    public class UsersContainerSaveObject : ISaveObject
    {
        /// <summary>
        /// Null until a fetch succeeds, then never null. The same id may appear more than once.
        /// </summary>
        private List<string> m_usersIds;
        // ======================================== CONSTRUCTORS ======================================== //
        public UsersContainerSaveObject(IMetaSaveObject metaSaveObject, List<object> indexesData) : base(metaSaveObject, indexesData)
        {
        }


        // ======================================== METHODS ======================================== //

        public override void FetchData(ISaver saver, OnDataFetchedDelegate onDataFetchedDelegate = null, object additionalData = null)
        {
            base.FetchData(saver, onDataFetchedDelegate, additionalData);
            saver.Fetch(this, additionalData, OnFetched);
        }

        private void OnFetched(ISaver saver, bool success, object additionalData = null)
        {
            if (success)
            {
                UsersContainerMetaSaveObject metaSaveObject = MetaSaveObject as UsersContainerMetaSaveObject;
                // A null result means nothing was stored, and it is replaced with an empty list.
                m_usersIds = saver.GetStringList(this, metaSaveObject.UsersIdsField.FieldKey, m_usersIds);
                if (m_usersIds == null)
                {
                    m_usersIds = new List<string>();
                }
            }
            OnDataFetched(saver, success, additionalData);
        }
        

        protected override void SaveData(ISaver saver, OnDataUpdatedDelegate onDataUpdatedDelegate = null, bool changeUpdateTime = true)
        {
            base.SaveData(saver, onDataUpdatedDelegate);

            // Direct to Save
            saver.OnPreSave(this);

            UsersContainerMetaSaveObject metaSaveObject = MetaSaveObject as UsersContainerMetaSaveObject;
            saver.SetStringList(this, m_usersIds, metaSaveObject.UsersIdsField.FieldKey);
            
            // changeUpdateTime is passed on here, so a cache write made with false leaves the
            // saver's last update time unchanged.
            saver.Save(this, changeUpdateTime);
        }
    }
}
