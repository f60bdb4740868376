/*
 * Index that holds an Int32. GetData returns the boxed number and ToString its decimal text, e.g.
 * 42 gives "42".
 */
using UnityEngine;

using System;

namespace UnityCustom.Saves
{
    public class IntSaveObjectIndex : TSaveObjectIndex<Int32>
    {
        public IntSaveObjectIndex(object data) : base(data)
        {
        }

        public override object GetData()
        {
            return m_data;
        }
        public override string ToString()
        {
            return m_data.ToString();
        }
    }
}
