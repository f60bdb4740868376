/*
 * Wraps IndexOf with an explicit comparison; an empty toCheck is found at index 0, and a null
 * source throws.
 */
using System;

namespace UnityCustom.CustomUtils
{
	public static class StringUtils
	{
		public static bool StringContains(string source, string toCheck, StringComparison comp)
		{
			return source.IndexOf(toCheck, comp) >= 0;
		}

		public static int SubStringIdx(string source, string toCheck, StringComparison comp)
		{
			return source.IndexOf(toCheck, comp);
		}
	}
}
