/*
 * Replaces a configured token in a StringBuilder with a value formatted by the selected type:
 * plain ToString, conversion to int, or conversion to double shown with one decimal. Nothing
 * happens when the token is empty, and the same builder is returned.
 */
using System;
using System.CodeDom.Compiler;
using System.Text;
using UnityEngine;

namespace UnityCustom.Localization
{
	[Serializable]
	public class LocalizationReplacedStringPart
	{
		public enum ReplacementFormatType
		{
			NONE                = 00,
			INT                 = 10,
			FLOAT_FIXED_POINT_1 = 20
		}

		[SerializeField]
		private string                  m_stringToReplace;
		[SerializeField]
		private ReplacementFormatType   m_replacementFormat;

		public StringBuilder ReplaceString(StringBuilder stringBuilder, object replacingObject)
		{
			if(!string.IsNullOrEmpty(m_stringToReplace))
			{
				// A format value outside the three cases leaves the builder unchanged.
				switch(m_replacementFormat)
				{
					case ReplacementFormatType.NONE:
					{
						stringBuilder.Replace(m_stringToReplace, replacingObject.ToString());
						break;
					}
					
					case ReplacementFormatType.INT:
					{
						// Convert.ToInt32 rounds fractional values to the nearest integer, with
						// halves going to even, so 2.5 gives 2 and 3.7 gives 4.
						stringBuilder.Replace(m_stringToReplace, Convert.ToInt32(replacingObject).ToString());
						break;
					}
					
					case ReplacementFormatType.FLOAT_FIXED_POINT_1:
					{
						// F1 rounds to one decimal under the current culture, so 2.46 gives 2.5.
						stringBuilder.Replace(m_stringToReplace, Convert.ToDouble(replacingObject).ToString("F1"));
						break;
					}
				}
			}

			return stringBuilder;
		}

		public string StringToReplace
		{
			get { return m_stringToReplace; }
		}

		public ReplacementFormatType ReplacementFormat
		{
			get { return m_replacementFormat; }
		}

		public bool MustReplaceString()
		{
			return !string.IsNullOrEmpty(m_stringToReplace);
		}
	}
}
