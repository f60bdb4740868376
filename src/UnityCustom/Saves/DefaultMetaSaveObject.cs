using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityCustom.Saves
{
	/// <summary>
	/// Default meta save object asset.
	/// </summary>
	[CreateAssetMenu(fileName = "metaSaveObject", menuName = "UnityCustom/Saves/Default Meta Save Object")]
	public class DefaultMetaSaveObject : IMetaSaveObject
	{
		/// <summary>
		/// The fields.
		/// </summary>
		[SerializeField]
		[Header("Fields")]
		private MetaSaveObjectsField[] m_fields;
		
		/// <summary>
		/// Creates a save object, given a list of indexes values to fetch the object.
		/// </summary>
		/// <returns>The save object.</returns>
		/// <param name="indexesData">Indexes data.</param>
		public override ISaveObject CreateSaveObject (List<object> indexesData)
		{
			// Each call builds a new object. Caching is left to callers, since this class holds no
			// container.
			return new DefaultSaveObject (this, indexesData);
		}

		/// <summary>
		/// Gets the meta save objects fields.
		/// </summary>
		/// <value>The fields.</value>
		public MetaSaveObjectsField[] Fields { get { return m_fields; } }
	}
}
