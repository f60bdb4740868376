// Stand-in for Facebook.Unity.Utilities (the SDK's helpers): a typed read from a result
// dictionary, and a date in seconds since 1970.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public static class Utilities
	{
		public static bool TryGetValue<T>(IDictionary<string, object> dictionary, string key, out T value)
		{
			object found;
			if (dictionary != null && dictionary.TryGetValue(key, out found) && found is T)
			{
				value = (T)found;
				return true;
			}
			value = default(T);
			return false;
		}

		public static long TotalSeconds(DateTime dateTime)
		{
			return (long)(dateTime - new DateTime(1970, 1, 1, 0, 0, 0, dateTime.Kind == DateTimeKind.Utc ? DateTimeKind.Utc : DateTimeKind.Local)).TotalSeconds;
		}
	}
}
