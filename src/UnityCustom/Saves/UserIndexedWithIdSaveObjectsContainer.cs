/*
 * Caches save objects per user and per integer id in a dictionary of dictionaries, building each
 * through the meta save object with the user and id as its index list. Sync lookups start a fetch
 * with no callback on a miss. The async lookup hands the caller's delegate to the fetch on a miss
 * and returns. On a hit it calls the delegate at once, or refetches when forced.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityCustom.Saves
{
    public class UserIndexedWithIdSaveObjectsContainer : ISaveObjectsContainer
    {
        [System.NonSerialized]
        private Dictionary<UserData, Dictionary<int, ISaveObject>> m_instances = null;

        public UserIndexedWithIdSaveObjectsContainer()
        {
        }

        public ISaveObject FetchSaveObjectInstance(UserData user, int secondaryId)
        {
            if (m_instances == null)
                m_instances = new Dictionary<UserData, Dictionary<int, ISaveObject>>(m_initMaxInstances);

            ISaveObject instance = null;

            // The first object for a user also creates that user's inner dictionary; later ids for
            // the same user are added to it.
            if (!m_instances.ContainsKey(user))
            {
                instance = CreateSaveObject(user, secondaryId);
                Dictionary<int, ISaveObject> data = new Dictionary<int, ISaveObject>();
                data.Add(secondaryId, instance);
                m_instances.Add(user, data);
                instance.FetchDataFromMainSaver(null, null);
            }
            else
            {
                Dictionary<int, ISaveObject> data = m_instances[user];
                if (!data.ContainsKey(secondaryId))
                {
                    instance = CreateSaveObject(user, secondaryId);
                    data.Add(secondaryId, instance);
                    instance.FetchDataFromMainSaver(null, null);
                }
                else
                    instance = data[secondaryId];
            }

            return instance;
        }

        public void FetchSaveObjectInstanceAsync(UserData user, int secondaryId, ISaveObject.OnDataFetchedDelegate onDataFetchedDelegate, bool forceFetchDataFromSaver = false)
        {
            if (m_instances == null)
                m_instances = new Dictionary<UserData, Dictionary<int, ISaveObject>>(m_initMaxInstances);

            ISaveObject instance = null;

            if (!m_instances.ContainsKey(user))
            {
                instance = CreateSaveObject(user, secondaryId);
                Dictionary<int, ISaveObject> data = new Dictionary<int, ISaveObject>();
                data.Add(secondaryId, instance);
                m_instances.Add(user, data);
                instance.FetchDataFromMainSaver(onDataFetchedDelegate, null);
                // Returning here keeps the delegate from also being called at once by the hit path
                // below.
                return;
            }

            Dictionary<int, ISaveObject> userData = m_instances[user];
            if (!userData.ContainsKey(secondaryId))
            {
                instance = CreateSaveObject(user, secondaryId);
                userData.Add(secondaryId, instance);
                instance.FetchDataFromMainSaver(onDataFetchedDelegate, null);
                return;
            }
            instance = userData[secondaryId];

            // additionalData is always null in the delegate calls from this container.
            if (!forceFetchDataFromSaver)
                onDataFetchedDelegate(instance, null, true);
            else
                instance.FetchDataFromMainSaver(onDataFetchedDelegate, null);
        }

        private ISaveObject CreateSaveObject(UserData user, int secondaryId)
        {
            List<object> indexesData = IMetaSaveObject.IndexesDataCache;
            // The user goes first and the id second in the index list.
            indexesData.Add(user);
            indexesData.Add(secondaryId);
            ISaveObject instance = m_metaSaveObject.CreateSaveObject(indexesData);
            return instance;
        }
    }
}
