/*
 * Groups component pools by integer id. Each pool is created with its own id, which CreateObject
 * stamps on every component, so ReleasePoolable can find an entry's pool from its PoolId alone. A
 * lookup by an unknown id throws KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityCustom.Pools
{
    public class TPoolableCptPoolList<T> where T : PoolableMonobehaviour
    {
        private Dictionary<int, TPoolableComponentPool<T>> m_poolsById = null;

        public TPoolableCptPoolList(int capacity)
        {
            m_poolsById = new Dictionary<int, TPoolableComponentPool<T>>(capacity);
        }

        public void TryCreatePool(int poolId, int size, GameObject prefab, int fillCount = -1)
        {
            // Recreates the dictionary after DestroyPools has set it to null; the other members
            // throw until this happens.
            if (m_poolsById == null)
            {
                m_poolsById = new Dictionary<int, TPoolableComponentPool<T>>();
            }

            // A duplicate id is ignored, keeping the first pool and its prefab.
            if (!HasPoolWithId(poolId))
            {
                TPoolableComponentPool<T> poolToCreate = new TPoolableComponentPool<T>(size, prefab, fillCount, poolId);

                m_poolsById.Add(poolId, poolToCreate);
            }
        }

        public bool HasPoolWithId(int poolId)
        {
            return m_poolsById.ContainsKey(poolId);
        }

        public T AllocateOrCreate(int poolId)
        {
            return m_poolsById[poolId].AllocateOrCreate();
        }

        public void ReleasePoolable(T entry)
        {
            m_poolsById[entry.PoolId].ReleasePoolable(entry);
        }

        public T WatchFirstPoolable(int poolId)
        {
            return m_poolsById[poolId].WatchFirstPoolable();
        }

        public bool IsEmpty()
        {
            return m_poolsById.Count == 0;
        }

        /// <summary>
        /// Destroys the pooled GameObjects of every pool; components currently handed out are left
        /// alive.
        /// </summary>
        public void DestroyPools()
        {
            if (m_poolsById == null)
            {
                return;
            }

            foreach (var pool in m_poolsById)
            {
                pool.Value.DestroyPool();
            }
            m_poolsById.Clear();
            m_poolsById = null;
        }
    }
}
