/*
 * Pools particle systems taken from clones of a prefab. Fill and AllocateOrCreate instantiate the
 * prefab and call Stop(true) and Clear(true), which halt emission on the system and its children
 * and remove live particles, so pooled systems show nothing. Release does the same before storing
 * a system. AllocateOrCreate creates a new system only while the created total stays within size,
 * and otherwise returns null once the pool is empty.
 */
using UnityEngine;
using System;

/// <summary>
/// Specialized class for object pooling.
/// </summary>
public class ParticleSystemPool : TObjectPool<ParticleSystem>
{
    private GameObject m_fxPrefab;

    /// <summary>
    /// Initialize pool with the specified method.
    /// </summary>
    public ParticleSystemPool(int size, GameObject prefab, int fillCount = -1) : base(size)
    {
        if (fillCount < 0)
        {
            m_fillCount = size;
        }
        else
        {
            m_fillCount = fillCount;
        }
        m_fxPrefab = prefab;
        SetSize(size);
    }

    /// <summary>
    /// Fill the pool with the allocated size.
    /// </summary>
    protected override void Fill()
    {
        for (int i = 0; i < m_fillCount; i++)
        {

            // GetComponent looks only on the clone's root GameObject, so the prefab must carry the
            // ParticleSystem there, or the result is null and Stop throws.
            ParticleSystem newObject = UnityEngine.Object.Instantiate(m_fxPrefab).GetComponent<ParticleSystem>();
            m_availableObjects.Add(newObject);
            newObject.Stop(true);
            newObject.Clear(true);
            m_createdObjectsCnt++;
        }
    }

    public override void Release(object entry)
    {
        (entry as ParticleSystem).Stop(true);
        (entry as ParticleSystem).Clear(true);

        base.Release(entry);
    }

    public ParticleSystem AllocateOrCreate()
    {
        if (m_availableObjects.Count == 0)
        {
            if (m_createdObjectsCnt + 1 <= m_availableObjects.GetCapacity())
            {
                ParticleSystem newObject = UnityEngine.Object.Instantiate(m_fxPrefab).GetComponent<ParticleSystem>();
                newObject.Stop(true);
                newObject.Clear(true);
                m_createdObjectsCnt++;
                return newObject;
            }
            return null;
        }

        return (ParticleSystem)m_availableObjects.RemoveLast();
    }
}
