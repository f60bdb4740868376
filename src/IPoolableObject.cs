/// <summary>
/// Contract for pooled objects: one parameterless void hook, so a reset cannot report failure to
/// the pool.
/// </summary>
public interface IPoolableObject {
    /// <summary>
    /// Resets the object so that it can be added to the pool
    /// </summary>
	void ResetObject();
}
