/*
 * Maps a Unity language to a CultureInfo: French gives the fr-FR culture, and every other language
 * falls to the default case, which gives fr-CA.
 */
using System.Globalization;
using UnityEngine;

namespace UnityCustom.Localization
{
	public static class LocalizationUtils
	{
		public static CultureInfo GetCultureInfoFromLanguage(SystemLanguage language)
		{
			switch(language)
			{
				case SystemLanguage.French:
				{
					return CultureInfo.GetCultureInfo("fr-FR");
				}

				default:
				{
					return CultureInfo.GetCultureInfo("fr-CA");
				}
			}
		}
	}
}
