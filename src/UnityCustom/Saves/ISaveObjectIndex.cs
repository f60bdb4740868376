/*
 * Base for one key component of a save object: it holds a value it can return and append as key
 * text.
 */
using System.Text;

namespace UnityCustom.Saves
{
    public abstract class ISaveObjectIndex
    {
        public ISaveObjectIndex(object data)
        {
        }

        public abstract object GetData();

        public abstract void AppendData(StringBuilder stringBuilder);
    }
}
