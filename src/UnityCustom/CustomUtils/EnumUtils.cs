/*
 * Converts ints and strings to values of enum T, accepting only values that Enum.IsDefined
 * recognises.
 */
using System;


namespace UnityCustom.CustomUtils
{
	public static class EnumUtils
	{
		public static T GetEnum<T>(int enumAsInt)
		{
			Type type  = typeof(T);
			var val = Enum.ToObject(type, enumAsInt);
			
			// Undeclared values fail and throw, including flag combinations: 3 is rejected when
			// only 1 and 2 are declared.
			if(!Enum.IsDefined(type, val))
			{
				throw new NotSupportedException("Unable to convert value from database to the type: " + type.ToString());
			}
			
			return (T) val;
		}

		public static bool TryParseEnum<T>(string valueToParse, out T returnValue)
		{
			returnValue = default(T);
			// Matches member names case-sensitively; numeric strings such as "1" never pass.
			if(Enum.IsDefined(typeof(T), valueToParse))
			{
				System.ComponentModel.TypeConverter typeConverter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(T));
				returnValue = (T) typeConverter.ConvertFromString(valueToParse);
				return true;
			}
			return false;
		}
	}
}
