/*
 * Two generic caches of save objects built from nested dictionaries, one keyed by two ids and one
 * by three. On a miss, a lookup builds the object through the meta save object, with the ids as
 * its index list, stores it under its keys and starts its fetch from the main saver. On a hit it
 * returns the stored object. The async variants then either call the given delegate at once or
 * start another fetch that carries it, depending on forceFetchDataFromSaver.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityCustom.Saves
{
    /// <summary>
    /// T1 must derive from ISaveObject, which is a class, so the null assignments and the as-cast
    /// compile.
    /// </summary>
    public class TTSaveObjectsContainer<T1, T2, T3> : ISaveObjectsContainer where T1 : ISaveObject
    {
        [System.NonSerialized]
        private Dictionary<T2, Dictionary<T3, T1>> m_instances = null;

        public TTSaveObjectsContainer()
        {
        }

        public T1 FetchSaveObjectInstance(T2 primaryId, T3 secondaryId)
        {
            // The map is made on first lookup, with m_initMaxInstances as its starting capacity.
            if (m_instances == null)
                m_instances = new Dictionary<T2, Dictionary<T3, T1>>(m_initMaxInstances);

            T1 instance = null;

            if (!m_instances.ContainsKey(primaryId))
            {
                instance = CreateSaveObject(primaryId, secondaryId);
                // The object is stored before its fetch starts and stays stored whatever the fetch
                // result, so a later lookup for the same pair returns it instead of building
                // another.
                Dictionary<T3, T1> data = new Dictionary<T3, T1>();
                data.Add(secondaryId, instance);
                m_instances.Add(primaryId, data);
                // Started without a callback; the caller gets the instance back with no notice of
                // when its data arrives.
                instance.FetchDataFromMainSaver(null, null);
            }
            else
            {
                Dictionary<T3, T1> data = m_instances[primaryId];
                if (!data.ContainsKey(secondaryId))
                {
                    instance = CreateSaveObject(primaryId, secondaryId);
                    data.Add(secondaryId, instance);
                    instance.FetchDataFromMainSaver(null, null);
                }
                else
                    instance = data[secondaryId];
            }

            return instance;
        }

        public void FetchSaveObjectInstanceAsync(T2 primaryId, T3 secondaryId, ISaveObject.OnDataFetchedDelegate onDataFetchedDelegate, bool forceFetchDataFromSaver = false)
        {
            if (m_instances == null)
                m_instances = new Dictionary<T2, Dictionary<T3, T1>>(m_initMaxInstances);

            T1 instance = null;

            if (!m_instances.ContainsKey(primaryId))
            {
                instance = CreateSaveObject(primaryId, secondaryId);
                Dictionary<T3, T1> data = new Dictionary<T3, T1>();
                data.Add(secondaryId, instance);
                m_instances.Add(primaryId, data);
                instance.FetchDataFromMainSaver(null, null);
            }

            // For a new primary id the object was already built above, so this check finds it and
            // skips building. For a known primary id with a new secondary id, it is built here.
            Dictionary<T3, T1> data2 = m_instances[primaryId];
            if (!data2.ContainsKey(secondaryId))
            {
                instance = CreateSaveObject(primaryId, secondaryId);
                data2.Add(secondaryId, instance);
                instance.FetchDataFromMainSaver(null, null);
            }
            instance = data2[secondaryId];

            // Without force, the delegate runs at once with success true and null additional data,
            // even right after a fresh object's fetch was started. With force, the delegate is
            // handed to a new fetch of the instance.
            if (!forceFetchDataFromSaver)
                onDataFetchedDelegate(instance, null, true);
            else
                instance.FetchDataFromMainSaver(onDataFetchedDelegate, null);
        }

        private T1 CreateSaveObject(T2 primaryId, T3 secondaryId)
        {
            // The ids are appended to the IndexesDataCache list in key order, primary id before
            // secondary id.
            List<object> indexesData = IMetaSaveObject.IndexesDataCache;
            indexesData.Add(primaryId);
            indexesData.Add(secondaryId);
            // The as-cast yields null if the meta object builds a type other than T1.
            T1 instance = m_metaSaveObject.CreateSaveObject(indexesData) as T1;
            return instance;
        }
    }

    public class TTTSaveObjectsContainer<T1, T2, T3, T4> : ISaveObjectsContainer where T1 : ISaveObject
    {
        [System.NonSerialized]
        private Dictionary<T2, Dictionary<T3, Dictionary<T4, T1>>> m_instances = null;

        public TTTSaveObjectsContainer()
        {
        }

        public T1 FetchSaveObjectInstance(T2 primaryId, T3 secondaryId, T4 thirdId)
        {
            if (m_instances == null)
                m_instances = new Dictionary<T2, Dictionary<T3, Dictionary<T4, T1>>>(m_initMaxInstances);

            T1 instance = null;

            if (!m_instances.ContainsKey(primaryId))
            {
                // Missing levels are added as empty dictionaries, so only the leaf lookup decides
                // whether a new object is built.
                CreatePrimaryIdLevel(primaryId);
            }

            Dictionary<T3, Dictionary<T4, T1>> primaryIdData = m_instances[primaryId];
            if (!primaryIdData.ContainsKey(secondaryId))
            {
                CreateSecondaryIdLevel(primaryIdData, secondaryId);
            }

            Dictionary<T4, T1> secondaryIdData = primaryIdData[secondaryId];
            if (!secondaryIdData.ContainsKey(thirdId))
            {
                instance = CreateSaveObject(primaryId, secondaryId, thirdId);
                secondaryIdData.Add(thirdId, instance);
                instance.FetchDataFromMainSaver(null, null);
            }
            else
                instance = secondaryIdData[thirdId];

            return instance;
        }

        private void CreatePrimaryIdLevel(T2 primaryId)
        {
            Dictionary<T3, Dictionary<T4, T1>> primaryIdData = new Dictionary<T3, Dictionary<T4, T1>>();
            m_instances.Add(primaryId, primaryIdData);
        }

        private void CreateSecondaryIdLevel(Dictionary<T3, Dictionary<T4, T1>> primaryIdData, T3 secondaryId)
        {
            Dictionary<T4, T1> secondaryIdData = new Dictionary<T4, T1>();
            primaryIdData.Add(secondaryId, secondaryIdData);
        }

        public void FetchSaveObjectInstanceAsync(T2 primaryId, T3 secondaryId, T4 thirdId, ISaveObject.OnDataFetchedDelegate onDataFetchedDelegate, bool forceFetchDataFromSaver = false)
        {
            if (m_instances == null)
                m_instances = new Dictionary<T2, Dictionary<T3, Dictionary<T4, T1>>>(m_initMaxInstances);

            T1 instance = null;

            if (!m_instances.ContainsKey(primaryId))
            {
                CreatePrimaryIdLevel(primaryId);
            }

            Dictionary<T3, Dictionary<T4, T1>> primaryIdData = m_instances[primaryId];
            if (!primaryIdData.ContainsKey(secondaryId))
            {
                CreateSecondaryIdLevel(primaryIdData, secondaryId);
            }

            Dictionary<T4, T1> secondaryIdData = primaryIdData[secondaryId];
            if (!secondaryIdData.ContainsKey(thirdId))
            {
                instance = CreateSaveObject(primaryId, secondaryId, thirdId);
                secondaryIdData.Add(thirdId, instance);
                instance.FetchDataFromMainSaver(null, null);
            }
            else
                instance = secondaryIdData[thirdId];

            // Same choice as the two-id variant: call the delegate at once with success true, or
            // start a new fetch that carries it.
            if (!forceFetchDataFromSaver)
                onDataFetchedDelegate(instance, null, true);
            else
                instance.FetchDataFromMainSaver(onDataFetchedDelegate, null);
        }

        private T1 CreateSaveObject(T2 primaryId, T3 secondaryId, T4 thirdId)
        {
            // Ids are appended in the order primary, secondary, third.
            List<object> indexesData = IMetaSaveObject.IndexesDataCache;
            indexesData.Add(primaryId);
            indexesData.Add(secondaryId);
            indexesData.Add(thirdId);
            T1 instance = m_metaSaveObject.CreateSaveObject(indexesData) as T1;
            return instance;
        }
    }
}
