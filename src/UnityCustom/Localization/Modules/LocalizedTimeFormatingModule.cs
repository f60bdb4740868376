/*
 * Formats a time of day with a format string chosen per language from an inspector-filled list.
 */
using UnityEngine;


namespace UnityCustom.Localization.Modules
{
    [CreateAssetMenu(fileName = "LocalizedTimeFormatingModule", menuName = "Localization/Modules/Localized Time Formating Module")]
    public class LocalizedTimeFormatingModule : ILocalizationFormatingModule
    {
        [SerializeField]
        private LocalizedFormatSettings[] m_hoursAndMinutesFormats;


        public string GetHoursAndMinutes(int hours, int minutes, SystemLanguage language)
        {
            LocalizedFormatSettings format = base.GetLanguageSpecificSettingsIn(language, m_hoursAndMinutesFormats) as LocalizedFormatSettings;
            // Hours become {0} and minutes become {1}. For example, "{0}:{1:00}" with 9 and 5
            // gives "9:05".
            return string.Format(format.FormatString, hours, minutes);
        }


    }
}
