/*
 * Displays one achievement and keeps its progress display in step with a linked statistic. Init
 * stores the achievement and sets the title and icon once, and it must run before Refresh, which
 * reads the stored achievement. Refresh picks the step to show and that step's UI settings, then
 * redraws the subtitle, the progress bar and text, the next-step reward and the indicators. It
 * skips the redraw when the validated step has not changed. Counting-up statistics and
 * lower-is-better statistics each have their own progress method, and subclasses can override
 * both, as well as the indicator and sprite hooks.
 */
using UnityCustom.MetaGame.Achievements;
using UnityCustom.MetaGame.GameStatistics;
using UnityCustom.Localization;
using UnityCustom.Saves;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

namespace UnityCustom.CustomUI.AchievementsUI
{
    public class BaseAchievementItemPart : MonoBehaviour
    {
        [Header("General")]
        [Header("Base UI", order = 0)]
        [SerializeField] private LocalizedUIText m_achievementName = null;
        [SerializeField] private Image m_achievementIcon = null;
        [SerializeField] private LocalizedUIText m_achievementDesc = null;

        [SerializeField] [Header("Reward")] private LocalizedUIText m_nextRewardText = null;
        [SerializeField] private IMoneyUiPart m_achievementStepRewardPart = null;

        [Header("Progression")]
        [SerializeField] protected Slider m_progressionSlider = null;
        [SerializeField] private Text m_progressionText = null;
        [SerializeField] protected Image[] m_progressionStepsIndicators = null;

        /// <summary>
        /// When true, the step just validated is shown; otherwise the next step to reach is shown.
        /// </summary>
        [SerializeField] private bool m_displayLastValidatedStep = false;

        [System.NonSerialized] private AchievementItem m_achievementItem = null;
        /// <summary>
        /// float.MinValue never equals an int converted to float, so the first Refresh after
        /// creation always redraws.
        /// </summary>
        [System.NonSerialized] private float m_lastValidatedStep = float.MinValue; //NOT INT to force refresh after Resume

        public AchievementItem AchievementItem
        {
            get { return m_achievementItem; }
        }

        /// <summary>
        /// The title and icon are set only when the achievement has UI settings; the item is stored
        /// either way for later refreshes.
        /// </summary>
        public void Init(AchievementItem achievementItem)
        {
            m_achievementItem = achievementItem;

            AchievementUiSettings achievementUiSettings = achievementItem.AchievementUiSettings;
            if (achievementUiSettings != null)
            {
                InitGeneralInfoUi(achievementUiSettings);
            }
        }

        /// <summary>
        /// Returns false and leaves the display untouched when the step matches the one last drawn,
        /// unless forceRefresh is set; it returns true after a full redraw.
        /// </summary>
        public virtual bool Refresh(int lastValidatedStep, IAchievementsManager achievementsManager, bool forceRefresh = false)
        {
            if (!forceRefresh && m_lastValidatedStep == lastValidatedStep)
            {
                return false;
            }
            m_lastValidatedStep = lastValidatedStep;

            AchievementStep displayedStep = GetDisplayedStep(lastValidatedStep);
            AchievementUiSettings uiSettings = GetAchievementStepUiSettings(displayedStep);

            RefreshSubtitle(displayedStep, uiSettings);

            RefreshAchievementProgress(lastValidatedStep, displayedStep, uiSettings, achievementsManager);
            return true;
        }

        private void InitGeneralInfoUi(AchievementUiSettings generalUiSettings)
        {
            // A negative IconId keeps whatever sprite the Image already has.
            if (generalUiSettings.IconId > -1)
            {
                // The base GetAchievementSprite returns null, so unless a subclass overrides it
                // the icon sprite is cleared here.
                m_achievementIcon.sprite = GetAchievementSprite(generalUiSettings.IconId);
            }

            m_achievementName.ForceRefreshText(generalUiSettings.TitleId);
        }

        private void RefreshSubtitle(AchievementStep displayedStep, AchievementUiSettings uiSettings)
        {
            if (m_achievementDesc == null)
            {
                return;
            }

            // A negative SubtitleId means there is no subtitle, so the previous text stays in
            // place.
            if (uiSettings == null || uiSettings.SubtitleId < 0)
            {
                return;
            }

            StringBuilder stringBuilder = StringBuilderPool.GetStringBuilder();
            LocalizationManager locManager = LocalizationManager.Instance;

            stringBuilder.Append(locManager.GetString(uiSettings.SubtitleId));

            // Puts the displayed step's goal value into the localized subtitle, for example a goal
            // of 50 placed into a sentence that contains the placeholder.
            if (uiSettings.ValidationValueReplacedString.MustReplaceString())
            {
                uiSettings.ValidationValueReplacedString.ReplaceString(stringBuilder, displayedStep.ValidationValue);
            }

            m_achievementDesc.RefreshText(stringBuilder.ToString(), true);

            // The builder goes back to the pool only after ToString, so it must not be used past
            // this line.
            StringBuilderPool.ReleaseStringBuilder(stringBuilder);
        }

        private void RefreshAchievementProgress(int lastValidatedStep, AchievementStep displayedStep, AchievementUiSettings uiSettings, IAchievementsManager achievementsManager)
        {
            float statsValue;
            StatsItem statsItem;
            // If no linked statistic is found, the bar and text are not touched; a StatsType other
            // than CUMULATIVE or MIN is ignored as well.
            if (achievementsManager.TryGetLinkedStatsValue(m_achievementItem.AchievementId, out statsValue, out statsItem, Singleton<IGameSavesManager>.Instance))
            {
                switch (statsItem.StatsType)
                {
                    case StatsItem.UpdateStatsType.CUMULATIVE:
                        RefreshCumulativeAchievementProgress(statsItem, lastValidatedStep, displayedStep, statsValue, uiSettings);
                        break;
                    case StatsItem.UpdateStatsType.MIN:
                        RefreshMinAchievementProgress(statsItem, lastValidatedStep, displayedStep, statsValue, uiSettings);
                        break;
                }
            }

            if (m_achievementStepRewardPart != null)
            {
                // Before the final step, the reward for the displayed step is shown; once the
                // final step is reached, both the reward and its label are hidden.
                if (!m_achievementItem.IsLastStep(lastValidatedStep))
                {
                    m_achievementStepRewardPart.UpdateMoney(displayedStep.ValidationReward);
                }
                else
                {
                    m_achievementStepRewardPart.Hide();
                    m_nextRewardText.Hide();
                }
            }

            // Called whether or not a linked statistic was found.
            RefreshAchievementIndicators(lastValidatedStep, displayedStep, uiSettings, achievementsManager);
        }

        protected virtual void RefreshCumulativeAchievementProgress(StatsItem statsItem, int lastValidatedStep, AchievementStep displayedStep, float statsValue, AchievementUiSettings uiSettings)
        {
            // At step 0 or below, the bar starts from the statistic's start value; otherwise it
            // starts from the goal of the step before lastValidatedStep.
            float previousValidatedValue = lastValidatedStep <= 0 ? statsItem.StartValue : m_achievementItem.AchievementSteps[lastValidatedStep - 1].ValidationValue;
            float validationValue = displayedStep.ValidationValue;
            // Caps progress at the goal, for example a value of 130 with a goal of 100 shows
            // 100/100.
            float currentProgressionValue = Mathf.Min(statsValue, validationValue);

            //Refresh slider
            if (m_progressionSlider != null)
            {
                m_progressionSlider.minValue = previousValidatedValue;
                m_progressionSlider.maxValue = validationValue;
                m_progressionSlider.value = currentProgressionValue;
            }

            //Refresh text
            if (m_progressionText != null && uiSettings != null)
            {
                StringBuilder stringBuilder = StringBuilderPool.GetStringBuilder();
                uiSettings.WriteAchievementProgression(currentProgressionValue, validationValue, stringBuilder);
                m_progressionText.text = stringBuilder.ToString();
                StringBuilderPool.ReleaseStringBuilder(stringBuilder);
            }
        }

        protected virtual void RefreshMinAchievementProgress(StatsItem statsItem, int lastValidatedStep, AchievementStep displayedStep, float statsValue, AchievementUiSettings uiSettings)
        {
            // Chooses the bar's start value the same way as the cumulative case.
            float previousValidatedValue = lastValidatedStep <= 0 ? statsItem.StartValue : m_achievementItem.AchievementSteps[lastValidatedStep - 1].ValidationValue;
            float validationValue = displayedStep.ValidationValue;
            // Lower is better, so the value is held at the goal from below: a value of 35 with a
            // goal of 40 shows 40.
            float currentProgressionValue = Mathf.Max(statsValue, validationValue);

            //Refresh slider
            if (m_progressionSlider != null)
            {
                // Before the final index the bar uses a fraction of the way from the previous
                // value to the goal; for example, previous 60, goal 40 and current 50 give
                // (50-60)/(40-60) = 0.5.
                if (lastValidatedStep != m_achievementItem.AchievementSteps.Length - 1)
                {
                    m_progressionSlider.minValue = 0f;
                    m_progressionSlider.maxValue = 1f;
                    m_progressionSlider.value = (currentProgressionValue - previousValidatedValue) / (validationValue - previousValidatedValue);
                }
                else
                {
                    // At the final index the bar is simply drawn full on a range of 0 to 1.
                    m_progressionSlider.minValue = 0f;
                    m_progressionSlider.maxValue = 1f;
                    m_progressionSlider.value = 1f;
                }
            }

            //Refresh text
            if (m_progressionText != null && uiSettings != null)
            {
                StringBuilder stringBuilder = StringBuilderPool.GetStringBuilder();
                uiSettings.WriteAchievementProgression(currentProgressionValue, validationValue, stringBuilder);
                m_progressionText.text = stringBuilder.ToString();
                StringBuilderPool.ReleaseStringBuilder(stringBuilder);
            }

        }

        /// <summary>
        /// Does nothing in this class; subclasses use it for per-step indicators after the reward
        /// has been updated.
        /// </summary>
        protected virtual void RefreshAchievementIndicators(int lastValidatedStep, AchievementStep displayedStep, AchievementUiSettings uiSettings, IAchievementsManager achievementsManager)
        {
        }

        private AchievementStep GetDisplayedStep(int lastValidatedStep)
        {
            if (m_displayLastValidatedStep)
            {
                // Indexes with lastValidatedStep directly, so that value must be a valid index
                // into the steps.
                return m_achievementItem.AchievementSteps[lastValidatedStep];
            }
            else
            {
                int achievementStepsNb = m_achievementItem.AchievementSteps.Length;
                // Clamps to the final step, so with 3 steps a validated step of 0 shows step 1, of
                // 2 shows step 2, and of -1 shows step 0.
                int displayedStep = Mathf.Min(lastValidatedStep + 1, achievementStepsNb - 1);
                return m_achievementItem.AchievementSteps[displayedStep];
            }
        }

        private AchievementUiSettings GetAchievementStepUiSettings(AchievementStep displayedStep)
        {
            // A step's own settings take priority, and the achievement-wide settings are used when
            // the step has none.
            AchievementUiSettings uiSettings = displayedStep.OverridingUiSettings;
            if (uiSettings == null)
            {
                uiSettings = m_achievementItem.AchievementUiSettings;
            }
            return uiSettings;
        }

        public virtual Sprite GetAchievementSprite(int spriteId)
        {
            return null;
        }

        /// <summary>
        /// Shows or hides the whole game object, including all of its child UI.
        /// </summary>
        public void Display()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
