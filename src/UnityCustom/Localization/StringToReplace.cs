/*
 * Serializable pair that replaces every occurrence of one substring with another inside a given
 * StringBuilder. The search string must be non-empty, since StringBuilder.Replace rejects null or
 * empty values.
 */
using System;
using System.Text;
using UnityEngine;

namespace UnityCustom.Localization
{
	[Serializable]
	public struct StringToReplace
	{
		#region Attributes & Properties

		public string m_stringToReplace;
		public string m_replacedString;

		#endregion

		#region Public Methods

		public void ReplaceCharacters(StringBuilder stringBuilder)
		{
			stringBuilder.Replace(m_stringToReplace, m_replacedString);
		}

		#endregion
	}
}
