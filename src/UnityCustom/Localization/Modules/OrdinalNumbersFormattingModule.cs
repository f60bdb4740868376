/*
 * Builds ordinal-number text. The settings entry for the language gives a string id for the
 * number: a specific entry when one matches exactly, else the default, each with a plain and a
 * rich-text variant. That string is fetched through LocalizationManager, and the language's token
 * inside it is replaced with the number's digits. A pooled StringBuilder is taken and released on
 * each call.
 */
using System;
using System.Text;
using UnityEngine;

namespace UnityCustom.Localization.Modules
{
	[CreateAssetMenu(fileName = "OrdinalNumbersFormattingModule", menuName = "Localization/Modules/Ordinal Numbers Formatting Module")]
	public class OrdinalNumbersFormattingModule : ILocalizationFormatingModule
	{
		#region Attributes & Properties

		[SerializeField]
		private LanguageOrdinalNumbersSettings[] m_ordinalNumbersSettings;

		#endregion

		#region Public Methods

		public string GetOrdinal(int number, SystemLanguage language, LocalizationManager localizationManager, bool useRicheText = false)
		{
			LanguageOrdinalNumbersSettings currentSettings = GetLanguageSpecificSettingsIn(language, m_ordinalNumbersSettings) as LanguageOrdinalNumbersSettings;

			StringBuilder builder = StringBuilderPool.GetStringBuilder();

			int ordinalTextId = currentSettings.GetOrdinalStringId(number, useRicheText);
			builder.Append(localizationManager.GetString(ordinalTextId));
			// Every occurrence of the token becomes the digits; for example, a string "{n}th" with
			// token "{n}" gives "11th" for 11.
			builder.Replace(currentSettings.m_replacedString, number.ToString());

			// The string is copied out before the builder goes back to the pool.
			string formatedText = builder.ToString();

			StringBuilderPool.ReleaseStringBuilder(builder);

			return formatedText;
		}

		#endregion

		#region Inner Classes

		[Serializable]
		public class LanguageOrdinalNumbersSettings: ILanguageSpecificSettings
		{
			[Header("Default")]
			public string m_replacedString;
			[SerializeField]
			private OrdinalNumberSettings m_defaultSettings;
			[Header("Specific")]
			[SerializeField]
			private OrdinalNumberSettings[] m_specificSettings;

			public int GetOrdinalStringId(int number, bool useRichText = false)
			{
				// Matching is exact equality, scanning from the last entry, so a later duplicate
				// wins and 21 does not match an entry for 1.
				for(int i = m_specificSettings.Length - 1; i > -1; --i)
				{
					if(m_specificSettings[i].m_number == number)
					{
						if(useRichText)
							return m_specificSettings[i].m_richStringId;
						else
							return m_specificSettings[i].m_stringId;
					}
				}

				// Numbers without a specific entry use the default ids.
				if(useRichText)
					return m_defaultSettings.m_richStringId;
				else
					return m_defaultSettings.m_stringId;
			}
		}

		[Serializable]
		private class OrdinalNumberSettings
		{
			public int m_number;
			[StringID]
			public int m_stringId;
			[StringID]
			public int m_richStringId;
		}

		#endregion
	}
}
