/*
 * Loads one localized text container per language from Resources and routes string lookups,
 * duration and distance formatting, and language-dependent module calls to it. Init builds, once,
 * a map from string id to array position, taken from the ids order asset or else the legacy array,
 * and then loads the container chosen for the language. That container receives the same map, so
 * its string array must follow the same order. ChangeLanguage reloads and raises OnLanguageChanged
 * with the new container and font. The AndReplace formatters build a value alone, then substitute
 * it for a token inside the builder's earlier text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityCustom.Localization.Modules;
using UnityEngine;
using UnityEngine.Serialization;

namespace UnityCustom.Localization
{
	public class LocalizationManager : Singleton<LocalizationManager>
	{
		#region Attributes & Properties

		[SerializeField]
		private string				m_textsContainersResourcePath;
		[SerializeField]
		private TextContainersInfo[] m_textContainers;
		[SerializeField]
		[FormerlySerializedAs("m_idsValues")]
		private int[]				m_legacyIdsValues;
		[SerializeField]
		private LocalizationStringIdsOrder m_stringIdsOrder;
		
		/// <summary>
		/// Shared with the loaded container for id lookups; it stays null until Init, and once it
		/// is built, later Init calls return early.
		/// </summary>
		private Dictionary<int, int>	m_stringIDsToIdx;
		/// <summary>
		/// Stays -1 until a container is loaded; GetCurrentFont indexes m_textContainers with it,
		/// so that getter must only run after Init or ChangeLanguage.
		/// </summary>
		private int						m_loadedTextsContainerIdx	= -1;
		private LocalizedTextsContainer	m_loadedTextsContainer;

		[NonSerialized]
		private SystemLanguage			m_currentLangage			= SystemLanguage.Unknown;

		/// <summary>
		/// Raised only by ChangeLanguage; Init loads the first container without raising it.
		/// </summary>
		public static event OnLanguageChangedDelegate OnLanguageChanged;

		#region Inspector

		[Header("Text Formating", order = 0)]
		[Header("Time", order = 1)]
		[SerializeField]
		private DateFormatingStringIds m_dateFormatingIds;

		[Header("Distance")]
		[SerializeField]
		private DistanceFormatingStringIds	m_distanceFormatingIds;

		[Header("Modules")]
		[SerializeField]
		private LocalizedTimeFormatingModule m_localizedTimeModule;
		[SerializeField]
		private OrdinalNumbersFormattingModule m_ordinalNumbersModule;
		[SerializeField]
		private NameValidationModule m_nameValidationModule;

		#endregion

		#endregion

		#region Unity Methods

		private void OnDestroy()
		{
			m_stringIDsToIdx = null;

			m_loadedTextsContainer = null;
		}

		#endregion

		#region Init

		public void Init(SystemLanguage currentLanguage)
		{
			// Claims the shared instance only when none is set, so an existing instance is kept.
			if(s_instance == null)
				s_instance = this;

			// A second Init loads nothing, even with another language; languages are switched
			// through ChangeLanguage.
			if(m_stringIDsToIdx != null)
				return;

			if(m_stringIDsToIdx == null)
			{
				m_stringIDsToIdx = new Dictionary<int, int>();

				int[] idsOrder;
				// The ids order asset wins; the legacy serialized array is read only when no asset
				// is assigned.
				if (m_stringIdsOrder != null)
				{
					idsOrder = m_stringIdsOrder.IdsOrder;
				} else
				{
					idsOrder = m_legacyIdsValues;
				}
				
				int		idsCnt		= idsOrder.Length;
				for(int i = 0; i < idsCnt; i++)
				{
					// Each id maps to its position in the order, and a duplicate id keeps its last
					// position. Example: order {40, 7, 12} maps 7 to index 1, so every container
					// stores the string for id 7 at slot 1.
					m_stringIDsToIdx[idsOrder[i]] = i;
				}
			}

			// Runs after the map is built because the loaded container's Init receives this map.
			LoadTextContainer(currentLanguage);
		}

		public void LoadTextContainer(SystemLanguage currentLanguage)
		{
			m_loadedTextsContainerIdx	= GetUsedTextContainer(currentLanguage);

			// The prefix and the entry's relative path are joined with no separator, so any slash
			// between them must be part of one of the two strings.
			m_loadedTextsContainer		= Resources.Load<LocalizedTextsContainer>(m_textsContainersResourcePath + m_textContainers[m_loadedTextsContainerIdx].textContainerPath);
			m_loadedTextsContainer.Init(m_stringIDsToIdx);

			// Holds the requested language even when it is only a supported language of the chosen
			// container.
			m_currentLangage			= currentLanguage;
		}

		public void ChangeLanguage(SystemLanguage newLanguage)
		{
			LoadTextContainer(newLanguage);

			// Raised after the load, so handlers read the new container and its font.
			if(OnLanguageChanged != null)
				OnLanguageChanged(m_loadedTextsContainer, GetCurrentFont());
		}
		
		#endregion

		#region Text Parsing

		public string GetString(int stringID)
		{
			// Ids missing from the map come back from the container as an empty string.
			return m_loadedTextsContainer.GetString(stringID);
		}

		public string TryGetString(int stringID)
		{
			// Negative ids, which LocalizedUIText uses as "no string", return empty without a
			// lookup.
			if (stringID < 0)
			{
				return string.Empty;
			}
			return m_loadedTextsContainer.GetString(stringID);
		}

		#endregion

		#region Localization Data Getters & Setters

		public SystemLanguage GetUsedLanguage(SystemLanguage currentLanguage)
		{
			// A language served only as a supported language resolves to the chosen container's
			// main language; with no match at all, this is container 0's main language.
			return m_textContainers[GetUsedTextContainer(currentLanguage)].mainLanguage;
		}

		// Parse through supported languages of each text container. If it contains the current language
		// we take that. Will only break the loop if current language is main found
		public int GetUsedTextContainer(SystemLanguage currentLanguage)
		{
			int		textContainerIndex		= 0;
			int		containersCount			= m_textContainers.Length;
			// Scans from the last container down. A main-language match stops the scan, but a
			// supported-language match only leaves the inner loop, so lower indexes can still
			// overwrite it. The result is the highest-index container whose main language matches,
			// else the lowest-index one listing the language as supported, else 0. Example: with
			// main languages {English, German} and both supporting French, French gives 0; with
			// main languages {English, French}, French gives 1.
			for(int i = containersCount - 1; i > -1; --i)
			{
				if(m_textContainers[i].mainLanguage == currentLanguage)
				{
					textContainerIndex		= i;
					break;
				}

				if(m_textContainers[i].supportedLanguages.Length != 0)
				{
					for(int j = m_textContainers[i].supportedLanguages.Length - 1; j > -1; --j)
					{
						if(m_textContainers[i].supportedLanguages[j] == currentLanguage)
						{
							textContainerIndex = i;
							break;
						}
					}
				}
			}

			// Zero when nothing matches, so container 0 acts as the default.
			return textContainerIndex;
		}

		public Font GetCurrentFont()
		{
			// The font of the container picked by the last load, which may be serving a language
			// other than its main one.
			return m_textContainers[m_loadedTextsContainerIdx].mainFont;
		}

		#endregion

		#region Strings Formating

		#region Time

		public void FormatSeconds(int seconds, StringBuilder stringBuilder)
		{
			// Appends to whatever the builder holds without clearing it.
			stringBuilder.Append(seconds).Append(" ").Append(GetString(m_dateFormatingIds.m_secondsText));
		}

		public string FormatSecondsToTime(int seconds, StringBuilder stringBuilder)
		{
			// Seconds and minutes wrap at 60, while hours do not. Example: 3725 splits into 1
			// hour, 2 minutes and 5 seconds and prints as 1 h 02 min 05 s with the localized
			// labels.
			int secondsPart = seconds % 60;
			int minutesPart = seconds / 60;
			minutesPart = minutesPart % 60;
			int hoursPart = seconds / 3600;
			if(hoursPart > 0)
				stringBuilder.Append(hoursPart).Append(" ").Append(GetString(m_dateFormatingIds.m_hoursText));

			// && binds tighter than ||, so minutes print when nonzero, or as 00 when hours and
			// seconds surround them. Example: 3605 gives 1 h 00 min 05 s, while 3600 gives only
			// the hours part.
			if(secondsPart > 0 && hoursPart > 0 || minutesPart > 0)
			{
				stringBuilder.Append(" ");
				if(minutesPart < 10 && hoursPart > 0)
					stringBuilder.Append("0");
				stringBuilder.Append(minutesPart).Append(" ").Append(GetString(m_dateFormatingIds.m_minutesText));
			}

			if(secondsPart > 0)
			{
				stringBuilder.Append(" ");
				// Seconds get a leading zero only after a larger unit, so 65 ends in 05 seconds
				// but 5 prints as plain 5 seconds.
				if(secondsPart < 10)
				{
					if(minutesPart > 0 || hoursPart > 0)
						stringBuilder.Append("0");
				}
				stringBuilder.Append(secondsPart).Append(" ").Append(GetString(m_dateFormatingIds.m_secondsText));
			} else if(hoursPart == 0 && minutesPart == 0)
			{
				stringBuilder.Append(0).Append(" ").Append(GetString(m_dateFormatingIds.m_secondsText));
			}

			// The returned string includes any text the builder held before the call.
			return stringBuilder.ToString();
		}

		public string FormatAndReplaceSecondsToTime(int seconds, StringBuilder stringBuilder, string stringToReplace, bool alwaysDisplaySeconds = false)
		{
			int secondsPart = seconds % 60;
			int minutesPart = seconds / 60;
			minutesPart = minutesPart % 60;
			int hoursPart = seconds / 3600;

			// The caller's text is saved and the builder cleared, so the duration is built alone
			// before the text is restored and the token replaced.
			string initialBuilderString = stringBuilder.ToString();
			stringBuilder.Length = 0;
			if(hoursPart > 0)
				stringBuilder.Append(hoursPart).Append(" ").Append(GetString(m_dateFormatingIds.m_hoursText));

			if(secondsPart > 0 && hoursPart > 0 || minutesPart > 0)
			{
				stringBuilder.Append(" ");
				if(minutesPart < 10 && hoursPart > 0)
					stringBuilder.Append("0");
				stringBuilder.Append(minutesPart).Append(" ").Append(GetString(m_dateFormatingIds.m_minutesText));
			}

			// With alwaysDisplaySeconds set, "0 s" is written even when the duration is exact.
			// Example: 120 gives "2 min 00 s".
			if(alwaysDisplaySeconds && (hoursPart > 0 || minutesPart > 0) || secondsPart > 0)
			{
				stringBuilder.Append(" ");
				if(secondsPart < 10 && (minutesPart > 0 || hoursPart > 0))
					stringBuilder.Append("0");
				stringBuilder.Append(secondsPart).Append(" ").Append(GetString(m_dateFormatingIds.m_secondsText));
			} else if(alwaysDisplaySeconds)
				stringBuilder.Append(0).Append(" ").Append(GetString(m_dateFormatingIds.m_secondsText));

			// With the flag off, zero seconds appends nothing, so the token is replaced by an
			// empty string, whereas FormatSecondsToTime writes 0 s in that case.
			string formatedResult = stringBuilder.ToString();

			stringBuilder.Length = 0;
			stringBuilder.Append(initialBuilderString);
			// Replaces every occurrence of the token; StringBuilder.Replace rejects a null or
			// empty token.
			stringBuilder.Replace(stringToReplace, formatedResult);

			return stringBuilder.ToString();
		}
		
		#endregion

		#region Distance

		public string FormatMetersToDistance(int meters, StringBuilder stringBuilder)
		{
			// The test is strictly greater, so exactly 1000 prints in meters, while 1500 prints as
			// 1.50 with the kilometres label, formatted under the current culture.
			if(meters > 1000)
			{
				float kilometersCnt = meters * 0.001f;
				stringBuilder.AppendFormat(kilometersCnt.ToString("0.00")).Append(" ").Append(GetString(m_distanceFormatingIds.m_kilometersTextId));
			} else
			{
				stringBuilder.Append(meters).Append(" ").Append(GetString(m_distanceFormatingIds.m_metersTextId));
			}

			return stringBuilder.ToString();
		}

		public string FormatAndReplaceMetersToDistance(int meters, StringBuilder stringBuilder, string stringToReplace)
		{
			string initialText = stringBuilder.ToString();
			// Clearing first matters because FormatMetersToDistance returns the builder's whole
			// content, which must be the distance alone.
			stringBuilder.Length = 0;

			string formatedDistance = FormatMetersToDistance(meters, stringBuilder);

			stringBuilder.Length = 0;
			stringBuilder.Append(initialText);
			stringBuilder.Replace(stringToReplace, formatedDistance);

			return stringBuilder.ToString();
		}

		public string FormatAndReplaceMetersToKm(int meters, StringBuilder stringBuilder, string stringToReplace)
		{
			string initialText = stringBuilder.ToString();
			stringBuilder.Length = 0;

			float kilometersCnt = meters * 0.001f;
			// Uses the float's default string form rather than two fixed decimals, and it shows
			// kilometres even for 1000 meters or less.
			stringBuilder.AppendFormat(kilometersCnt.ToString()).Append(" ").Append(GetString(m_distanceFormatingIds.m_kilometersTextId));
			string formatedDistance = stringBuilder.ToString();

			stringBuilder.Length = 0;
			stringBuilder.Append(initialText);
			stringBuilder.Replace(stringToReplace, formatedDistance);

			return stringBuilder.ToString();
		}

		#endregion

		#region Inner Classes

		[Serializable]
		public struct DateFormatingStringIds
		{
			[StringID]
			public int m_secondsText;
			[StringID]
			public int m_minutesText;
			[StringID]
			public int m_hoursText;
		}

		[Serializable]
		public struct DistanceFormatingStringIds
		{
			[StringID]
			public int m_metersTextId;
			[StringID]
			public int m_kilometersTextId;
		}

		#endregion
		

		#endregion

		public LocalizedTextsContainer CurrentTextsContainer
		{
			// Null until the first container is loaded.
			get { return m_loadedTextsContainer; }
		}

		#region Modules

		public string GetHoursAndMinutes(int hours, int minutes)
		{
			return m_localizedTimeModule.GetHoursAndMinutes(hours, minutes, m_currentLangage);
		}

		public string GetOrdinalNumber(int number, bool useRichText = false)
		{
			// Passes this manager so the module can resolve its string ids through GetString.
			return m_ordinalNumbersModule.GetOrdinal(number, m_currentLangage, this, useRichText);
		}

		public bool IsNameValid(string name)
		{
			return m_nameValidationModule.IsNameValid(name, m_currentLangage);
		}

		public int GetLanguageIdx(SystemLanguage localizationLanguage)
		{
			// Matches main languages only, scanning from the last container down, and falls back
			// to 0; unlike GetUsedTextContainer, it ignores supported languages.
			for(int i = m_textContainers.Length - 1; i > -1; --i)
			{
				if(m_textContainers[i].mainLanguage == localizationLanguage)
					return i;
			}
			
			return 0;
		}

		public SystemLanguage GetLanguageFromIdx(int languageIdx)
		{
			// Out-of-range indexes fall back to container 0's main language.
			if (languageIdx >= 0 && languageIdx < m_textContainers.Length)
			{
				return m_textContainers[languageIdx].mainLanguage;
			}
			return m_textContainers[0].mainLanguage;
		}

		#endregion

		public delegate void OnLanguageChangedDelegate(LocalizedTextsContainer newStrings, Font newFont);

		#region Inner classes

		[Serializable]
		public struct TextContainersInfo
		{
			public string textContainerPath;
			public SystemLanguage mainLanguage;
			/// <summary>
			/// Extra languages this container serves; GetUsedTextContainer prefers any
			/// main-language match over these.
			/// </summary>
			public SystemLanguage[] supportedLanguages;
			public Font mainFont;

			[NonSerialized]
			public LocalizedTextsContainer loadedTextContainer;
		}

		#endregion
	}
}
