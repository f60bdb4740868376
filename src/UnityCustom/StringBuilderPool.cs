/*
 * Static LIFO pool of StringBuilder instances. GetStringBuilder pops a builder or creates a new
 * one, and always sets Length to 0, so callers get an empty builder that keeps its earlier
 * capacity. ReleaseStringBuilder pushes a builder back. Release each builder once and stop using
 * it afterwards, because a builder pushed twice is handed to two callers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityCustom
{
    public static class StringBuilderPool
    {
        static private Stack<StringBuilder> s_stringBuilders;

        static StringBuilderPool()
        {
            s_stringBuilders = new Stack<StringBuilder>();
        }

        static public StringBuilder GetStringBuilder()
        {
            StringBuilder stringBuilder = null;
            if (s_stringBuilders.Count > 0)
            {
                stringBuilder = s_stringBuilders.Pop();
            }
            else
            {
                stringBuilder = CreateStringBuilder();
            }

            stringBuilder.Length = 0;
            return stringBuilder;
        }

        static private StringBuilder CreateStringBuilder()
        {
            StringBuilder stringBuilder = new StringBuilder();

            return stringBuilder;
        }

        static public void ReleaseStringBuilder(StringBuilder stringBuilder)
        {
            s_stringBuilders.Push(stringBuilder);
        }
    }

}
