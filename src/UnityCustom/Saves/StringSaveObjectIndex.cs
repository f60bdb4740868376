/*
 * Index that holds a string. GetData and ToString return it unchanged, and the base constructor's
 * cast requires string data.
 */
namespace UnityCustom.Saves
{
    public class StringSaveObjectIndex : TSaveObjectIndex<string>
    {
        public StringSaveObjectIndex(object data) : base(data)
        {
        }

        public override object GetData()
        {
            return m_data;
        }
        public override string ToString()
        {
            return m_data;
        }
    }
}
