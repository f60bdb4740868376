/*
 * Pools inactive clones of a prefab GameObject. The constructor sets the fill count before SetSize
 * builds the fixed array and calls Fill, which instantiates that many clones and deactivates each
 * one. AllocateOrCreate pops a clone, or instantiates a new one while the created total stays
 * within size, and otherwise returns null. Either way the object comes back inactive, so the
 * caller has to activate it. Release deactivates an object before storing it again.
 */
using UnityEngine;
using System;

/// <summary>
/// Specialized class for object pooling.
/// </summary>
public class GameObjectPool : TObjectPool<GameObject>
{
    private GameObject m_gameObjectPrefab;

    /// <summary>
    /// Initialize pool with the specified method.
    /// </summary>
    public GameObjectPool(int size, GameObject prefab, int fillCount = -1) : base(size)
    {
        if(fillCount < 0)
        {
            m_fillCount = size;
        }
        else
        {
            m_fillCount = fillCount;
        }
        m_gameObjectPrefab = prefab;
        SetSize(size);
    }

    /// <summary>
    /// Fill the pool with the allocated size.
    /// </summary>
    protected override void Fill()
    {
        for (int i = 0; i < m_fillCount; i++)
        {

            GameObject newObject = UnityEngine.Object.Instantiate(m_gameObjectPrefab) as GameObject;
            m_availableObjects.Add(newObject);
            newObject.SetActive(false);
            m_createdObjectsCnt++;
        }
    }

    public GameObject AllocateOrCreate()
    {
        GameObject objectToReturn;
        if(m_availableObjects.Count == 0)
        {
            if(m_createdObjectsCnt + 1 <= m_availableObjects.GetCapacity())
            {
                objectToReturn = UnityEngine.Object.Instantiate(m_gameObjectPrefab) as GameObject;
                objectToReturn.SetActive(false);
                m_createdObjectsCnt++;
                return objectToReturn;
            }
            return null;
        }
        objectToReturn = m_availableObjects.RemoveLast() as GameObject;

        return objectToReturn;
    }

    /// <summary>
    /// The cast assumes a GameObject; any other entry makes SetActive throw NullReferenceException.
    /// </summary>
    public override void Release(object entry)
    {
        (entry as GameObject).SetActive(false);
        base.Release(entry);
    }
}
