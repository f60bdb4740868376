/*
 * Asset holding the localized text ids, the icon id and the progress-value format used to show one
 * achievement. WriteAchievementProgression appends the progress as "current/max" into a
 * StringBuilder supplied by the caller, so the caller owns and can reuse that buffer.
 */
using UnityCustom.Localization;
using UnityEngine;

namespace UnityCustom.MetaGame.Achievements
{
    [CreateAssetMenu(fileName = "achievementUiSettings", menuName = "UnityCustom/Meta Game/Achievements/Achievement Ui Settings")]
    public class AchievementUiSettings : ScriptableObject
    {
        //Class variables
		[Header("Title")]
		[SerializeField]
		[StringID]
		private int m_titleId = -1;
		
		[Header("Icon")]
		[SerializeField]
		private int m_iconId = -1;
		
		[Header("Validation value Replacement")]
		[SerializeField]
		private LocalizationReplacedStringPart m_validationValueReplacedString;

		[Header("Subtitle")]
		[StringID]
		[SerializeField]
		private int m_subtitleId = -1;

		//Gets/Sets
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

		//Class methods
		public void WriteAchievementProgression(float currentValue, float maxValue, System.Text.StringBuilder stringBuilder)
        {
			// Only the INT format writes anything, and any other format leaves the builder
			// unchanged. Values are truncated toward zero, not rounded: 2.9 out of 5.0 appends
			// "2/5".
			switch(m_validationValueReplacedString.ReplacementFormat)
            {
				case LocalizationReplacedStringPart.ReplacementFormatType.INT:
					{
						stringBuilder.Append((int)currentValue).Append('/').Append((int)maxValue);
					}
					break;
			}
        }
	}
}
