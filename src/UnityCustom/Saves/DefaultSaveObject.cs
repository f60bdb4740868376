/*
 * A save object with no fields of its own; construction only passes the meta object and index data
 * to the base.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityCustom.Saves
{
    public class DefaultSaveObject : ISaveObject
    {
        [System.NonSerialized]
		private object[] m_data;
	
		public DefaultSaveObject(IMetaSaveObject metaSaveObject, List<object> indexesData)
			: base(metaSaveObject, indexesData)
		{
		}
	}
}
