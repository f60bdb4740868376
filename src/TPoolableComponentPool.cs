/*
 * Pools components of type T that live on prefab clones. The constructor stores the prefab and
 * pool id before SetSize builds the array and calls Fill. Fill's clones go through CreateObject,
 * which resets each one, stamps it with the pool id and counts it. AllocateOrCreate pops the last
 * released component, or creates a new one while the created total stays within size, and
 * otherwise returns null. ReleasePoolable resets a component before storing it again.
 */
using UnityEngine;
using System;

/// <summary>
/// Specialized class for object pooling.
/// </summary>
public class TPoolableComponentPool<T> : TObjectPool<T> where T : PoolableMonobehaviour
{
    protected GameObject m_prefab;
    protected int m_poolId;

    /// <summary>
    /// Initialize pool with the specified method.
    /// </summary>
    public TPoolableComponentPool(int size, GameObject prefab, int fillCount = -1, int poolID = -1) : base(size)
    {
        if(fillCount < 0)
        {
            m_fillCount = size;
        }
        else
        {
            m_fillCount = fillCount;
        }
        m_prefab = prefab;
        m_poolId = poolID;
        SetSize(size);
    }

    /// <summary>
    /// Fill the pool with the allocated size.
    /// </summary>
    protected override void Fill()
    {
        for (int i = 0; i < m_fillCount; i++)
        {
            T newObject = CreateObject();
            m_availableObjects.Add(newObject);
        }
    }

    public T AllocateOrCreate()
    {
        T objectToReturn;
        if (m_availableObjects.Count == 0)
        {
            if (m_createdObjectsCnt + 1 <= m_availableObjects.GetCapacity())
            {
                objectToReturn = CreateObject();
                return objectToReturn;
            }
            return null;
        }
        objectToReturn = (T)m_availableObjects.RemoveLast();

        return objectToReturn;
    }

    private T CreateObject()
    {
        T newObject = UnityEngine.Object.Instantiate(m_prefab).GetComponent<T>();
        newObject.ResetObject();
        newObject.PoolId = m_poolId;
        // This is the only place the created total grows, so both Fill and AllocateOrCreate rely
        // on it to enforce the size limit.
        m_createdObjectsCnt++;

        return newObject;
    }

    public void ReleasePoolable(T entry)
    {
        entry.ResetObject();
        base.Release(entry);
    }

    public T WatchFirstPoolable()
    {
        return m_availableObjects[0] as T;
    }

    public void DestroyPool()
    {
        DestoryPooledComponents();
        m_availableObjects = null;
        m_prefab = null;
    }

    /// <summary>
    /// Destroys only the GameObjects still held in the pool; components already handed out stay
    /// alive. Unity defers Destroy to the end of the frame.
    /// </summary>
    public void DestoryPooledComponents()
    {
        for (int i = m_availableObjects.Count - 1; i > -1; i--)
        {
            if ((m_availableObjects[i] as T) != null)
            {
                UnityEngine.Object.Destroy((m_availableObjects[i] as T).gameObject);
            }
        }
        m_availableObjects.Clear();
    }
}
