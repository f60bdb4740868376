/*
 * Holds the designer-set look of achievement items: a default indicator colour, an alpha for
 * incomplete reward totals, and an array of per-step sprite ids and colours. Steps are picked
 * through GetStepSettings, which is offset by one and clamped.
 */
using UnityEngine;

namespace LanvaNix.UI.Common.AchievementsUI
{
    [CreateAssetMenu(fileName = "achievementItemPartsUiSettings", menuName = "LanvaNix/UI/Achievements/Achievement Item Parts Ui Settings")]
    public class AchievementItemPartsUiSettings : ScriptableObject
    {
        [System.Serializable]
        public class AchievementStepUiSettings
        {
            [SerializeField]
            int m_iconBackgroundSpriteId;

            [SerializeField]
            Color m_stepColor;

            public int IconBackgroundSpriteId
            {
                get { return m_iconBackgroundSpriteId; }
            }

            public Color StepColor
            {
                get { return m_stepColor; }
            }
        }

        [Header("Achievement steps"), SerializeField]
        Color m_defaultStepIndicatorColor;

        [SerializeField]
        AchievementStepUiSettings[] m_stepsSettings;

        [Header("Total gain"), SerializeField]
        float m_uncompletedGainAlpha = 0.5f;


        public Color DefaultStepIndicatorColor
        { 
            get { return m_defaultStepIndicatorColor; }
        }

        public AchievementStepUiSettings[] StepsSettings
        {
            get { return m_stepsSettings; }
        }

        public float UncompletedGainAlpha
        {
            get { return m_uncompletedGainAlpha; }
        }


        /// <summary>
        /// With three entries, -1 maps to index 0, 0 maps to 1, and 5 maps to Min(6, 2) = 2. The
        /// array needs at least one entry, because an empty one makes the index -1.
        /// </summary>
        public AchievementStepUiSettings GetStepSettings(int lastValidatedStep)
        {
            int stepIdx = m_stepsSettings.Length;
            return m_stepsSettings[Mathf.Min(lastValidatedStep + 1, stepIdx - 1)];
        }
    }

}
