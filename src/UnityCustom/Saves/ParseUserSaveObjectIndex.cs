using System;

namespace UnityCustom.Saves
{
    public class ParseUserSaveObjectIndex : TSaveObjectIndex<UserData>
    {
        /// <summary>
        /// The cast to UserData in the base constructor throws if data is another type.
        /// </summary>
        public ParseUserSaveObjectIndex(object data) : base(data)
        {
        }

        /// <summary>
        /// Not used - Index can't be recreated
        /// </summary>
        /// <returns>The data.</returns>
        public override object GetData()
        {
            // Always null, so a save object cannot be rebuilt from this index.
            return null;
        }
        public override string ToString()
        {
            // Key part is still the whole UserData appended, not UserId, because AppendData is
            // inherited.
            return m_data.UserId;
        }

    }
}
