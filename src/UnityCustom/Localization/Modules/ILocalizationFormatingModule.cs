/*
 * Base asset type for localization modules that keep one settings entry per language and choose
 * the entry for a requested language.
 */
using UnityEngine;
using System;


namespace UnityCustom.Localization.Modules
{
    public abstract class ILocalizationFormatingModule : ScriptableObject
    {
        public abstract class ILanguageSpecificSettings
        {
            [SerializeField]
            private SystemLanguage m_mainLanguage;

            public SystemLanguage MainLanguage { get { return m_mainLanguage; } }
        }

        [Serializable]
        public class LocalizedFormatSettings : ILanguageSpecificSettings
        {
            [SerializeField]
            private string m_formatString;

            public string FormatString { get { return m_formatString; } }
        }

        /// <summary>
        /// Scans from the end, so when two entries share a language the later one wins. An
        /// unmatched language falls back to element 0, so settings needs at least one entry.
        /// </summary>
        public ILanguageSpecificSettings GetLanguageSpecificSettingsIn(SystemLanguage language, ILanguageSpecificSettings[] settings)
        {
            for (int i = settings.Length - 1; i > -1; --i)
            {
                if (settings[i].MainLanguage == language)
                {
                    return settings[i];
                }
            }
            return settings[0];
        }


    }
}
