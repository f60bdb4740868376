/*
 * Base for pooled components. It holds the id of the owning pool, which is used to route releases,
 * and requires a ResetObject hook that TPoolableComponentPool calls on creation and on release.
 */
using UnityEngine;

public abstract class PoolableMonobehaviour : MonoBehaviour, IPoolableObject
{
    [System.NonSerialized]
    private int m_poolID;

    public int PoolId { get => m_poolID; set => m_poolID = value; }

    public abstract void ResetObject();
}
