using UnityEngine;

using System;
using System.Text;

namespace UnityCustom.Saves
{
    /// <summary>
    /// Stores the index value typed as T; subclasses only change how it is read back or printed.
    /// </summary>
    public class TSaveObjectIndex<T> : ISaveObjectIndex
    {

        protected T m_data;

        public TSaveObjectIndex(object data) : base(data)
        {
			// Explicit cast: throws InvalidCastException on a wrong type, and on null when T is a
			// value type.
			m_data = (T)data;
        }

        /// <summary>
        /// Gets the index data.
        /// Used for the ISaveObject creation and retrieving.
        /// </summary>
        /// <returns>The data.</returns>
        public override object GetData()
        {
            return m_data;
        }

        /// <summary>
        /// Appents the key part, computed from K relative to the curent saver, to the save object key part.
        /// </summary>
        /// <param name="stringBuilder">String builder.</param>
        public override void AppendData(StringBuilder stringBuilder)
        {
            // Append(object) uses the value's ToString, so for a UserData the key part is that
            // class's ToString, not its id.
            stringBuilder.Append(m_data);
        }

        public override string ToString()
        {
            // Throws if m_data is null.
            return m_data.ToString();
        }
    }
}
