/*
 * Adds to the base achievement item widget, but only after the base refresh succeeds. It looks up
 * per-step UI settings from the settings asset and sets the icon background sprite and the
 * progression fill colour. It sums the money reward of every validated step into a shared two-slot
 * buffer and shows that total, faded unless the final step is reached. Step indicators are tinted
 * up to the last validated step, and the remaining ones get the default colour.
 */
using UnityCustom.CustomUI.AchievementsUI;
using UnityCustom.MetaGame.Achievements;
using UnityCustom.Saves;
using UnityEngine;
using UnityEngine.UI;
using UnityCustom.CustomUI;
using LanvaNix.ResourcesManagement;

namespace LanvaNix.UI.Common.AchievementsUI
{
    public class AchievementItemPart : BaseAchievementItemPart
    {
        [SerializeField, Header("Icon background")]
        private Image m_iconBackground;

        [Header("Total Reward"), SerializeField]
        private IMoneyUiPart m_totalRewardPart;

        [SerializeField]
        private CanvasGroup m_totalRewardCanvasGroup;

        [Header("UI settings"), SerializeField]
        private AchievementItemPartsUiSettings m_itemUiSetings;

        static float[] s_moneyData;
        /// <summary>
        /// Returns one static two-element buffer that is allocated on first use and zeroed on every
        /// later get, so a reference held from an earlier get is cleared by the next one.
        /// </summary>
        private static float[] MoneyData
        {
            get
            {
                if (s_moneyData == null)
                {
                    s_moneyData = new float[2];
                }
                else
                {
                    s_moneyData[0] = 0;
                    s_moneyData[1] = 0;
                }

                return s_moneyData;
            }
        }


        public override bool Refresh(int lastValidatedStep, IAchievementsManager achievementsManager, bool forceRefresh = false)
        {
            // When the base refresh reports failure, none of the extra visuals are touched and
            // false is passed on.
            if(!base.Refresh(lastValidatedStep, achievementsManager, forceRefresh))
            {
                return false;
            }

            // GetStepSettings indexes by lastValidatedStep + 1, clamped to the last entry, so
            // these are the settings for the step after the validated one.
            AchievementItemPartsUiSettings.AchievementStepUiSettings achievementUiSettings = m_itemUiSetings.GetStepSettings(lastValidatedStep);

            m_iconBackground.sprite = GetAchievementSprite(achievementUiSettings.IconBackgroundSpriteId);

            if (m_totalRewardPart != null)
            {
                // A negative step means nothing is validated yet, so there is no total to show.
                if (lastValidatedStep < 0)
                {
                    m_totalRewardPart.Hide();
                }
                else
                {
                    float[] gain = MoneyData;
                    float[] itemGain;

                    // The loop includes lastValidatedStep. For example, step 1 with rewards {10,0}
                    // and {5,2} gives {15,2}.
                    for (int i = 0; i <= lastValidatedStep; i++)
                    {
                        itemGain = AchievementItem.AchievementSteps[i].ValidationReward;

                        gain[0] += itemGain[0];
                        gain[1] += itemGain[1];
                    }

                    m_totalRewardPart.UpdateMoney(gain);

                    // Full opacity only once the final step is validated; otherwise the asset's
                    // uncompleted alpha is used.
                    if (AchievementItem.IsLastStep(lastValidatedStep))
                    {
                        m_totalRewardCanvasGroup.alpha = 1;
                    }
                    else
                    {
                        m_totalRewardCanvasGroup.alpha = m_itemUiSetings.UncompletedGainAlpha;
                    }
                }
            }

            if (m_progressionSlider != null)
            {
                m_progressionSlider.fillRect.GetComponent<Image>().color = achievementUiSettings.StepColor;
            }

            return true;
        }

        protected override void RefreshAchievementIndicators(int lastValidatedStep, AchievementStep displayedStep, AchievementUiSettings uiSettings, IAchievementsManager achievementsManager)
        {
            AchievementItemPartsUiSettings.AchievementStepUiSettings achievementUiSettings = m_itemUiSetings.GetStepSettings(lastValidatedStep);

            // Indicators 0 through lastValidatedStep take the step colour, and the rest, up to the
            // step count, take the default colour, so the indicator array is indexed up to
            // AchievementSteps.Length - 1.
            for (int i = 0; i <= (lastValidatedStep); i++)
            {
                m_progressionStepsIndicators[i].color = achievementUiSettings.StepColor;
            }

            int stepsCount = AchievementItem.AchievementSteps.Length;
            for (int i = lastValidatedStep + 1; i < stepsCount; i++)
            {
                m_progressionStepsIndicators[i].color = m_itemUiSetings.DefaultStepIndicatorColor;
            }
        }

        public override Sprite GetAchievementSprite(int spriteId)
        {
            return Singleton<ResourcesManager>.Instance.UiFactoryCenter.GetUiSprite(spriteId);
        }
    }
}
