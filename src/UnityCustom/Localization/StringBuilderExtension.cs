/*
 * Adds a Clear extension that empties a StringBuilder by setting its Length to zero.
 */
using System.CodeDom.Compiler;
using System.Text;

namespace UnityCustom.Localization
{
	public static class StringBuilderExtension
	{
		public static void Clear(this StringBuilder value)
		{
			value.Length = 0;
		}
	}
}
