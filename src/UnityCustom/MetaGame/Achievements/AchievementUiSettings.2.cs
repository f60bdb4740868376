/*
 * Asset holding the localized string ids and the icon id shown for one achievement, plus how its
 * progress value is formatted. WriteAchievementProgression appends the progress to a
 * caller-supplied StringBuilder according to the replacement format of the validation string part.
 */
using UnityEngine;
using System.Text;

using UnityCustom.Addons.LifetimeFeature;
using UnityCustom.Localization;


namespace UnityCustom.MetaGame.Achievements
{
    /// <summary>
    /// Regroupe tout les parametres UI pour un achievement donne
    /// </summary>
    [CreateAssetMenu(fileName = "achievementUiSettings", menuName = "UnityCustom/Meta Game/Achievements/Achievement Ui Settings")]
    public class AchievementUiSettings : ScriptableObject 
    {
        /// <summary>
        /// Ids default to -1 until assigned in the inspector.
        /// </summary>
        [Header("Title")]
        [StringID()]
        [SerializeField]
        private int m_titleId = -1;

        [Header("Icon")]
        [SerializeField]
        private int m_iconId = -1;

        [Header("Subtitle")]
        [StringID()]
        [SerializeField]
        private int m_subtitleId = -1;

        [Header("Validation value Replacement")]
        [SerializeField]
        private LocalizationReplacedStringPart m_validationValueReplacedString;




        /// <summary>
        /// Only the INT format writes anything; with any other format the builder is left
        /// unchanged.
        /// </summary>
        public void WriteAchievementProgression(float currentValue, float maxValue, StringBuilder stringBuilder)
        {
            switch (m_validationValueReplacedString.ReplacementFormat)
            {
                case LocalizationReplacedStringPart.ReplacementFormatType.INT:
                    {
                        // Casting truncates toward zero, so a current value of 2.7 and a max of
                        // 10.0 are written as 2/10.
                        stringBuilder.Append((int)currentValue).Append('/').Append((int)maxValue);
                        break;
                    }
            }
        }


        public int TitleId
        {
            get { return m_titleId; }
        }

        public int IconId
        {
            get { return m_iconId; }
        }

        public int SubtitleId
        {
            get { return m_subtitleId; }
        }

        public LocalizationReplacedStringPart ValidationValueReplacedString
        {
            get { return m_validationValueReplacedString; }
        }
    }
}
