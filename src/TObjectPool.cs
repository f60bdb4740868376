/// <summary>
/// Abstract class for a data pool of type T.
/// </summary>
public abstract class TObjectPool<T> : ObjectPool
{

    public TObjectPool()
    {
    }

    /// <summary>
    /// Initialize pool with the specified method.
    /// </summary>
    public TObjectPool(int size) : base(size)
    {
    }

    /// <summary>
    /// Allocates an object from the pool.
    /// <br>In case there is no pool or the pool is insufficient returns default value of the given type.
    /// </summary>
    /// <returns>Available object</returns>
    public new T Allocate()
    {
        T objectToReturn = (T)base.Allocate();
        return objectToReturn;
    }

    /// <summary>
    /// Deletes the pool.
    /// </summary>
    public void Destroy()
    {
        m_availableObjects.Clear();
        m_availableObjects = null;
    }
}
