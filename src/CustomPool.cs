/// <summary>
/// Initialize pool with the specified method.
/// </summary>
public class CustomPool<T> : TObjectPool<T> where T : class, new()
{
    /// <summary>
    /// Id passed to the constructor; -1 when none is given.
    /// </summary>
    protected int m_poolId;

    /// <summary>
    /// m_fillCount must be set before SetSize, which builds the array with capacity size and
    /// immediately calls Fill. A negative fillCount fills the whole pool.
    /// </summary>
    public CustomPool(int size, int fillCount = -1, int poolID = -1) : base(size)
    {
        if (fillCount < 0)
        {
            m_fillCount = size;
        }
        else
        {
            m_fillCount = fillCount;
        }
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

            T newObject = new T();
            m_availableObjects.Add(newObject);
            m_createdObjectsCnt++;
        }
    }

    /// <summary>
    /// Pops the last released object. When none is left, it creates one only while the created
    /// total stays within capacity. With size 4 and fillCount 2, calls three and four create
    /// objects, and a fifth returns null while all four are out.
    /// </summary>
    public T AllocateOrCreate()
    {
        T objectToReturn;
        if (m_availableObjects.Count == 0)
        {
            if (m_createdObjectsCnt + 1 <= m_availableObjects.GetCapacity())
            {
                objectToReturn = new T();
                m_createdObjectsCnt++;
                return objectToReturn;
            }
            return null;
        }
        objectToReturn = (T)m_availableObjects.RemoveLast();

        return objectToReturn;
    }

    /// <summary>
    /// Reads slot 0 without removing it; removals clear their slots, so an empty pool gives null.
    /// </summary>
    public T WatchFirstPoolable()
    {
        return m_availableObjects[0] as T;
    }
    
    /// <summary>
    /// Leaves m_availableObjects null, so this must be the last call made on the pool.
    /// </summary>
    public void DestroyPool()
    {
        DestoryPooledComponents();
        m_availableObjects = null;
    }

    public void DestoryPooledComponents()
    {
        for (int i = m_availableObjects.Count - 1; i > -1; i--)
        {
            if (m_availableObjects[i] != null)
            {
                m_availableObjects[i] = null;
            }
        }
        m_availableObjects.Clear();
    }
}
