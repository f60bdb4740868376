/*
 * Checks player names. An asset holds per-language lists of forbidden substrings, and a module
 * first checks a name's characters and length, then searches for forbidden words. The word search
 * runs in a fixed order: the list for the language (or element 0 when none matches), then the
 * common list, and then every other language list when m_checkAllLanguages is set. Suspicious and
 * real hit counts carry over from one list to the next, so the limits apply to the running totals
 * and not to each list alone.
 */
using UnityEngine;
using System;


using UnityCustom.CustomUtils;

namespace UnityCustom.Localization.Modules
{
    [CreateAssetMenu(fileName = "InvalidNamesContainer", menuName = "Localization/Modules/Name Validation/Invalid names container")]
    public class InvalidNamesContainer : ScriptableObject
    {
        [SerializeField]
        private SystemLanguage m_language;
        [SerializeField]
        private string[] m_invalidStrings;

        /// <summary>
        /// The search is case-sensitive and returns true at the first listed string found in the
        /// name.
        /// </summary>
        public bool IsContainingInvalidString(string name)
        {
            for (int i = m_invalidStrings.Length - 1; i > -1; --i)
            {
                if (name.Contains(m_invalidStrings[i]))
                {
                    return true;
                }
            }
            return false;
        }

        public SystemLanguage Language { get { return m_language; } }
        public string[] InvalidStrings { get { return m_invalidStrings; } }
    }


    [CreateAssetMenu(fileName = "NameValidationModule", menuName = "Localization/Modules/Name Validation/Name Validation Module")]
    public class NameValidationModule : ILocalizationFormatingModule
    {

        /// <summary>
        /// Symbols allowed besides letters, and besides digits when m_allowDigits is on.
        /// </summary>
        [SerializeField]
        private char[] m_allowedNonAlphabeticCharacters;


        /// <summary>
        /// A value of -1 or lower removes the length limit.
        /// </summary>
        [SerializeField, Header("Allowed characters")]
        private int m_maxLength = 20;
        [SerializeField]
        private bool m_allowDigits = true;


        [SerializeField, Header("Forbidden words")]
        private bool m_checkAllLanguages = true;
        [SerializeField]
        private InvalidNamesContainer[] m_invalidNamesContainer;
        [SerializeField]
        private InvalidNamesContainer m_commonInvalidNamesContainer;
        /// <summary>
        /// A name becomes invalid once either running count reaches its limit. With the defaults, a
        /// single real hit is enough.
        /// </summary>
        [SerializeField]
        private int m_maxSuspiciousOccurences = 2;
        [SerializeField]
        private int m_maxRealOccurences = 1;
        /// <summary>
        /// These switches are tried in order for each case-insensitive hit, and the first one that
        /// applies makes the hit real. When m_invalidIfContainsCaseInsensitive is on, every hit is
        /// real.
        /// </summary>
        [SerializeField]
        private bool m_invalidIfContainsCaseInsensitive = true;
        [SerializeField]
        private bool m_invalidIfSameCase = true;
        [SerializeField]
        private bool m_forbiddenWordsBeginWithUpperCase = true;
        [SerializeField]
        private bool m_forbiddenWordsPrecededByNonAlphabeticCharacter = true;



        /// <summary>
        /// The word search runs only after the character check passes.
        /// </summary>
        public bool IsNameValid(string name, SystemLanguage langage)
        {
            bool valid = CheckAllowedCharacters(name);
            if (!valid) { return valid; }

            valid = CheckForbiddenWords(name, langage);
            return valid;
        }


        private bool CheckAllowedCharacters(string name)
        {
            int length = name.Length;
            if (m_maxLength > -1 && length > m_maxLength)
            {
                return false;
            }

            // Every character must be a letter, a digit when digits are allowed, or a listed
            // symbol. With '_' listed and digits allowed, "Bob_1" passes and "Bob!" fails. An
            // empty name passes this check.
            for (int i = name.Length - 1; i > -1; --i)
            {
                char c = name[i];
                bool isAlphaNumeric;
                if (m_allowDigits)
                {
                    isAlphaNumeric = char.IsLetterOrDigit(c);
                }
                else
                {
                    isAlphaNumeric = char.IsLetter(c);
                }

                if (!isAlphaNumeric)
                {
                    bool isIn = false;
                    for (int j = m_allowedNonAlphabeticCharacters.Length - 1; j > -1; --j)
                    {
                        if (m_allowedNonAlphabeticCharacters[j] == c)
                        {
                            isIn = true;
                            break;
                        }
                    }
                    if (!isIn)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private bool CheckForbiddenWords(string name, SystemLanguage langage)
        {
            // The counters are passed by reference to every list search so that hits add up across
            // lists.
            int suspiciousOccurences = 0, realOccurences = 0;

            InvalidNamesContainer langageContainer = GetNamesContainer(langage);
            // Uses element 0 when no list matches the language, and the loop below then skips that
            // same list.
            if (!FindForbiddenNammesOccurences(langageContainer, name, ref suspiciousOccurences, ref realOccurences))
            {
                return false;
            }
            if (!FindForbiddenNammesOccurences(m_commonInvalidNamesContainer, name, ref suspiciousOccurences, ref realOccurences))
            {
                return false;
            }

            if (m_checkAllLanguages)
            {
                for (int i = m_invalidNamesContainer.Length - 1; i > -1; --i)
                {
                    // The list used above (the language's own or the fallback) is skipped here
                    // because it was already checked.
                    if (m_invalidNamesContainer[i] != langageContainer)
                    {
                        if (!FindForbiddenNammesOccurences(m_invalidNamesContainer[i], name, ref suspiciousOccurences, ref realOccurences))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Each forbidden string counts at most once per list, at its first case-insensitive match,
        /// because a second occurrence adds nothing. It returns false when the running totals,
        /// including hits from earlier lists, reach either limit.
        /// </summary>
        private bool FindForbiddenNammesOccurences(InvalidNamesContainer invalidNamesContainer, string name, ref int suspiciousOccurences, ref int realOccurences)
        {
            string[] invalidStrings = invalidNamesContainer.InvalidStrings;
            for (int i = invalidStrings.Length - 1; i > -1; --i)
            {
                int idx = StringUtils.SubStringIdx(name, invalidStrings[i], StringComparison.OrdinalIgnoreCase);
                if (idx >= 0)
                {
                    suspiciousOccurences += 1;
                    if (m_invalidIfContainsCaseInsensitive)
                    {
                        realOccurences += 1;
                    }
                    else
                    {
                        if (m_invalidIfSameCase && name.Contains(invalidStrings[i]))
                        {
                            realOccurences += 1;
                        }
                        else
                        {
                            // Looks at the first matched character in the name to see if the match
                            // starts with a capital.
                            if (m_forbiddenWordsBeginWithUpperCase && char.IsUpper(name[idx]))
                            {
                                realOccurences += 1;
                            }
                            else
                            {
                                // A match at index 0 has no preceding character, so it never
                                // counts under this rule.
                                if (m_forbiddenWordsPrecededByNonAlphabeticCharacter && idx > 0 && !char.IsLetter(name[idx - 1]))
                                {
                                    realOccurences += 1;
                                }
                            }
                        }
                    }
                }
            }

            // With the real-hit rules off, "xbadx" checked against "BAD" gives 1 suspicious hit
            // and 0 real hits. That stays under the default limits of 2 and 1, so the name is
            // kept.
            if (suspiciousOccurences >= m_maxSuspiciousOccurences || realOccurences >= m_maxRealOccurences)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Scans from the end, so the last list for a language wins. Element 0 is the fallback, so
        /// the array must not be empty.
        /// </summary>
        private InvalidNamesContainer GetNamesContainer(SystemLanguage langage)
        {
            for (int i = m_invalidNamesContainer.Length - 1; i > -1; --i)
            {
                if (m_invalidNamesContainer[i].Language == langage)
                {
                    return m_invalidNamesContainer[i];
                }
            }
            return GetDefaultNamesContainer();
        }
        private InvalidNamesContainer GetDefaultNamesContainer()
        {
            return m_invalidNamesContainer[0];
        }
    }
}
