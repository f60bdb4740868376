namespace UnityCustom.Saves
{
    /// <summary>
    /// Save objects container.
    /// </summary>
	public abstract class ISaveObjectsContainer
	{
		/// <summary>
		/// The associated meta save object.
		/// </summary>
		protected IMetaSaveObject m_metaSaveObject;
		/// <summary>
		/// The maximum instance number.
		/// </summary>
		protected int m_initMaxInstances = 1;

		/// <summary>
		/// Init the specified save objects container.
		/// </summary>
		/// <param name="metaSaveObject">Meta save object.</param>
		/// <param name="initMaxInstances">Init max instances.</param>
		public void Init(IMetaSaveObject metaSaveObject, int initMaxInstances)
		{
			// This must run before any fetch, since the containers call m_metaSaveObject when they
			// create objects.
			m_metaSaveObject = metaSaveObject;
			m_initMaxInstances = initMaxInstances;
		}
	}
}
