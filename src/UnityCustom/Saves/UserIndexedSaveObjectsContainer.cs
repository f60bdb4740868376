/*
 * Caches one save object per user. Each object is built through the meta save object with the user
 * as its only index, and its fetch from the main saver is started. The async lookup differs on a
 * miss and a hit: a new object's fetch carries the caller's delegate, while a cached one either
 * calls the delegate at once or refetches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityCustom.Saves
{
    public class UserIndexedSaveObjectsContainer : ISaveObjectsContainer
    {
        [System.NonSerialized]
        private Dictionary<UserData, ISaveObject> m_instances = null;

        public UserIndexedSaveObjectsContainer()
        {
        }

        public ISaveObject FetchSaveObjectInstance(UserData user)
        {
            if (m_instances == null)
                m_instances = new Dictionary<UserData, ISaveObject>(m_initMaxInstances);

            ISaveObject instance = null;

            // The UserData key is matched through its own equality and hash code.
            if (!m_instances.ContainsKey(user))
            {
                List<object> indexesData = IMetaSaveObject.IndexesDataCache;
                indexesData.Add(user);
                instance = m_metaSaveObject.CreateSaveObject(indexesData);
                m_instances.Add(user, instance);
                instance.FetchDataFromMainSaver(null, null);
            }
            else
                instance = m_instances[user];

            return instance;
        }

        public void FetchSaveObjectInstanceAsync(UserData user, ISaveObject.OnDataFetchedDelegate onDataFetchedDelegate, bool forceFetchDataFromSaver = false, System.Object additionalData = null)
        {
            if (m_instances == null)
                m_instances = new Dictionary<UserData, ISaveObject>(m_initMaxInstances);

            ISaveObject instance = null;

            if (!m_instances.ContainsKey(user))
            {
                List<object> indexesData = IMetaSaveObject.IndexesDataCache;
                indexesData.Add(user);
                instance = m_metaSaveObject.CreateSaveObject(indexesData);
                m_instances.Add(user, instance);
                // On a miss, the delegate and additionalData go only to the fetch; this method
                // does not call the delegate itself.
                instance.FetchDataFromMainSaver(onDataFetchedDelegate, additionalData);
            }
            else
            {
                instance = m_instances[user];
                if (!forceFetchDataFromSaver)
                    onDataFetchedDelegate(instance, additionalData, true);
                else
                    instance.FetchDataFromMainSaver(onDataFetchedDelegate, additionalData);
            }
        }
    }
}
