/// <summary>
/// Abstract class for a data pool.
/// </summary>
public abstract class ObjectPool
{
    /// <summary>
    /// Shared storage for pools: the available objects and the number ever created.
    /// </summary>
    protected const int C_DEFAULT_SIZE = 32;
    protected FixedSizeArray<object> m_availableObjects;
    protected int m_iSize;
    protected int m_fillCount; // Defines how much the pool will be filled on creation
    /// <summary>
    /// Counts created objects so AllocateOrCreate stops at capacity.
    /// </summary>
    protected int m_createdObjectsCnt;

    public ObjectPool()
    {
    }

    /// <summary>
    /// Initialize pool with the specified method.
    /// </summary>
    public ObjectPool(int size)
    {
    }

    /// <summary>
    /// Allocates an object from the pool.
    /// <br>In case there is no pool or the pool is insufficient returns null.
    /// </summary>
    /// <returns>Available object</returns>
    protected object Allocate()
    {
            object result = m_availableObjects.RemoveLast();
            return result;
    }
    

    /// <summary>
    /// Releases an object to the pool.
    /// </summary>
    /// <param name="entry">Available object</param>
    public virtual void Release(object entry)
    {
        m_availableObjects.Add(entry);
    }

    /// <summary>
    /// Number of allocated elements.
    /// </summary>
    /// <returns></returns>
    public int GetAllocatedCount()
    {
        return m_createdObjectsCnt - m_availableObjects.Count;
    }

    /// <summary>
    /// Set and allocate the specified size for the pool.
    /// </summary>
    protected void SetSize(int size)
    {
        m_iSize = size;
        m_availableObjects = new FixedSizeArray<object>(m_iSize, false);
        Fill();
    }

    /// <summary>
    /// Pool container. Method should not be called outside of the initialization.
    /// </summary>
    /// <returns></returns>
    protected FixedSizeArray<object> GetAvailables()
    {
        return m_availableObjects;
    }

    /// <summary>
    /// Returns the size of the pool.
    /// </summary>
    /// <returns></returns>
    public int GetSize()
    {
        return m_iSize;
    }

    /// <summary>
    /// Returns the number of available objects.
    /// </summary>
    /// <returns></returns>
    public int GetAvailableItemsCnt()
    {
        return m_availableObjects.Count;
    }

    /// <summary>
    /// Fill the pool with the allocated size.
    /// </summary>
    protected abstract void Fill();
}
