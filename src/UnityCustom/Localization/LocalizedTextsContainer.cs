/*
 * Holds one language's strings and resolves a string id by looking up its position in a map
 * supplied by LocalizationManager. The map follows the shared id order, so m_strings must be
 * stored in that same order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityCustom.Localization
{
	public class LocalizedTextsContainer : ScriptableObject
	{
		#region Attributes & Properties

		[SerializeField]
		private StringInfo[] m_strings;
		private Dictionary<int, int> m_stringIDToIdx;

		#endregion

		#region Unity Methods

		private void OnDestroy()
		{
			m_stringIDToIdx = null;

			m_strings = null;
		}

		#endregion

		#region Init

		public void Init(Dictionary<int, int> stringIDToIdx)
		{
			m_stringIDToIdx = stringIDToIdx;
		}

		#endregion

		#region Getters

		public string GetString(int stringID)
		{
			// Init must have run first, since the map is null until then; ids absent from the map
			// return an empty string.
			if(!m_stringIDToIdx.ContainsKey(stringID))
				return string.Empty;

			return m_strings[m_stringIDToIdx[stringID]].m_string;
		}

		#endregion
	}
}
