/*
 * Draws one achievement row. Init stores the item and applies its name and icon once. Refresh
 * takes the last validated step index and redraws the subtitle, progress bar and text, and reward,
 * unless that step matches the cached one and no refresh is forced. The step shown is either the
 * last validated one or the next one, clamped to the final step. That step's own UI settings take
 * precedence over the item's. How progress is drawn depends on the update type of the stat linked
 * to the achievement.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityCustom.Localization;
using UnityCustom.CustomString;
using UnityCustom.Saves;
using UnityCustom.MetaGame.Achievements;
using UnityCustom.MetaGame.GameStatistics;

namespace UnityCustom.CustomUI.AchievementsUI
{
	public class BaseAchievementItemPart : MonoBehaviour
	{
		[Header("Base UI", order = 0)]
		[SerializeField][Header("General")] private LocalizedUIText m_achievementName = null;
		[SerializeField] private Image m_achievementIcon = null;
		[SerializeField] private LocalizedUIText m_achievementDesc = null;

		[SerializeField][Header("Reward")] private LocalizedUIText m_nextRewardText = null;
		[SerializeField] private IMoneyUiPart m_achievementStepRewardPart = null;

		[SerializeField][Header("Progression")] protected Slider m_progressionSlider = null;
		[SerializeField] private Text m_progressionText = null;
		[SerializeField] protected Image[] m_progressionStepsIndicators = null;
		/// <summary>
		/// When true the row describes the step already reached; when false it describes the next
		/// one.
		/// </summary>
		[SerializeField] private bool m_displayLastValidatedStep = false;

		[System.NonSerialized] private AchievementItem m_achievementItem = null;
		[System.NonSerialized] private float m_lastValidatedStep = float.MinValue;  // To force first refresh

		public void Init(AchievementItem achievementItem)
		{
			m_achievementItem = achievementItem;

			AchievementUiSettings achievementUiSettings = achievementItem.AchievementUiSettings;

			// An item without UI settings keeps the prefab's name and icon.
			if(achievementUiSettings != null)
			{
				InitGeneralInfoUi(achievementUiSettings);
			}
		}

		/// <summary>
		/// Returns whether anything was redrawn. forceRefresh bypasses the cached-step check.
		/// </summary>
		public virtual bool Refresh(int lastValidatedStep, IAchievementsManager achievementsManager, bool forceRefresh = false)
		{
			if((!forceRefresh) && (m_lastValidatedStep == lastValidatedStep))
			{
				return false;
			}

			m_lastValidatedStep = lastValidatedStep;

			AchievementStep displayedStep = GetDisplayedStep(lastValidatedStep);
			AchievementUiSettings achievementUiSettings = GetAchievementStepUiSettings(displayedStep);

			RefreshSubtitle(displayedStep, achievementUiSettings);
			RefreshAchievementProgress(lastValidatedStep, displayedStep, achievementUiSettings, achievementsManager);

			return true;
		}

		private void InitGeneralInfoUi(AchievementUiSettings generalUiSettings)
		{
			// Negative icon ids keep the prefab sprite. The base GetAchievementSprite returns
			// null, so a subclass must override it to supply sprites.
			if(generalUiSettings.IconId > -1)
			{
				m_achievementIcon.sprite = GetAchievementSprite(generalUiSettings.IconId);
			}

			m_achievementName.ForceRefreshText(generalUiSettings.TitleId);
		}

		private void RefreshSubtitle(AchievementStep displayedStep, AchievementUiSettings uiSettings)
		{
			if(m_achievementDesc == null)
			{
				return;
			}

			// A negative subtitle id leaves the description text untouched.
			if((uiSettings == null) || (uiSettings.SubtitleId < 0))
			{
				return;
			}

			StringBuilder stringBuilder = StringBuilderPool.GetStringBuilder();
			LocalizationManager localizationManager = Singleton<LocalizationManager>.Instance;

			stringBuilder.Append(localizationManager.GetString(uiSettings.SubtitleId));

			// Inserts the displayed step's validation value into the localized subtitle when the
			// settings ask for it.
			if(uiSettings.ValidationValueReplacedString.MustReplaceString())
			{
				uiSettings.ValidationValueReplacedString.ReplaceString(stringBuilder, displayedStep.ValidationValue);
			}

			m_achievementDesc.RefreshText(stringBuilder.ToString(), true);

			StringBuilderPool.ReleaseStringBuilder(stringBuilder);
		}

		private void RefreshAchievementProgress(int lastValidatedStep, AchievementStep displayedStep, AchievementUiSettings uiSettings, IAchievementsManager achievementsManager)
		{
			float statsValue;
			StatsItem statsItem;

			// With no linked stat, or a stat type other than CUMULATIVE or MIN, the bar and
			// progress text keep their previous contents.
			if(achievementsManager.TryGetLinkedStatsValue(m_achievementItem.AchievementId, out statsValue, out statsItem, Singleton<IGameSavesManager>.Instance))
			{
				switch(statsItem.StatsType)
				{
					case StatsItem.UpdateStatsType.CUMULATIVE:
					{
						RefreshCumulativeAchievementProgress(statsItem, lastValidatedStep, displayedStep, statsValue, uiSettings);
						break;
					}

					case StatsItem.UpdateStatsType.MIN:
					{
						RefreshMinAchievementProgress(statsItem, lastValidatedStep, displayedStep, statsValue, uiSettings);
						break;
					}
				}
			}

			if(m_achievementStepRewardPart != null)
			{ 
				// Until the last step the reward shown is the displayed step's. At the last step
				// both the reward part and the "next reward" text are hidden. The hide happens
				// only when a reward part is assigned.
				if(!m_achievementItem.IsLastStep(lastValidatedStep))
				{
					m_achievementStepRewardPart.UpdateMoney(displayedStep.ValidationReward);
				}
				else
				{
					m_achievementStepRewardPart.Hide();
					m_nextRewardText.Hide();
				}
			}

			RefreshAchievementIndicators(lastValidatedStep, displayedStep, uiSettings, achievementsManager);
		}

		/// <summary>
		/// Cumulative stats grow toward the target, so the shown value is capped at it. With
		/// validation values {10, 50, 100}, a stat of 70 and lastValidatedStep 1, the displayed
		/// step is index 2: the bar spans 10 to 100 and shows 70. A stat of 150 would show 100.
		/// </summary>
		protected virtual void RefreshCumulativeAchievementProgress(StatsItem statsItem, int lastValidatedStep, AchievementStep displayedStep, float statsValue, AchievementUiSettings uiSettings)
		{
			float minStepValue = (lastValidatedStep <= 0) ? statsItem.StartValue : m_achievementItem.AchievementSteps[lastValidatedStep - 1].ValidationValue;
			float maxStepValue = displayedStep.ValidationValue;

			float displayedValue = Mathf.Min(statsValue, maxStepValue);

			if(m_progressionSlider != null)
			{
				m_progressionSlider.minValue = minStepValue;
				m_progressionSlider.maxValue = maxStepValue;
				m_progressionSlider.value = displayedValue;
			}
			
			if((m_progressionText != null) && (uiSettings != null))
			{
				StringBuilder stringBuilder = StringBuilderPool.GetStringBuilder();
				uiSettings.WriteAchievementProgression(displayedValue, maxStepValue, stringBuilder);

				m_progressionText.text = stringBuilder.ToString();

				StringBuilderPool.ReleaseStringBuilder(stringBuilder);
			}
		}

		/// <summary>
		/// Min stats head downward toward the target, so the shown value never drops below it. At
		/// the final step index the bar is simply drawn full. Otherwise it gets the fraction
		/// covered between the previous threshold and the target: start 60, target 30 and stat 45
		/// give (45 - 60) / (30 - 60) = 0.5.
		/// </summary>
		protected virtual void RefreshMinAchievementProgress(StatsItem statsItem, int lastValidatedStep, AchievementStep displayedStep, float statsValue, AchievementUiSettings uiSettings)
		{
			float statsStartValue = (lastValidatedStep <= 0) ? statsItem.StartValue : m_achievementItem.AchievementSteps[lastValidatedStep - 1].ValidationValue;
			float stepValue = displayedStep.ValidationValue;
			float displayedValue = Mathf.Max(statsValue, stepValue);

			if(m_progressionSlider != null)
			{
				if(lastValidatedStep == m_achievementItem.AchievementSteps.Length - 1)
				{
					// It is the end of the achievement
					m_progressionSlider.minValue = 0f;
					m_progressionSlider.maxValue = 1f;
					m_progressionSlider.value = 1f;
				}
				else
				{
					m_progressionSlider.minValue = 0f;
					m_progressionSlider.maxValue = 1f;
					m_progressionSlider.value = (displayedValue - statsStartValue) / (stepValue - statsStartValue);
				}
			}

			if((m_progressionText != null) && (uiSettings != null))
			{
				StringBuilder stringBuilder = StringBuilderPool.GetStringBuilder();
				uiSettings.WriteAchievementProgression(displayedValue, stepValue, stringBuilder);

				m_progressionText.text = stringBuilder.ToString();

				StringBuilderPool.ReleaseStringBuilder(stringBuilder);
			}
		}

		/// <summary>
		/// Empty here. Called last on every refresh, so overrides see the progress and reward
		/// already updated.
		/// </summary>
		protected virtual void RefreshAchievementIndicators(int lastValidatedStep, AchievementStep displayedStep, AchievementUiSettings uiSettings, IAchievementsManager achievementsManager)
		{

		}

		private AchievementStep GetDisplayedStep(int lastValidatedStep)
		{
			if(m_displayLastValidatedStep)
			{
				return m_achievementItem.AchievementSteps[lastValidatedStep];
			}
			else
			{
				int stepsCnt = m_achievementItem.AchievementSteps.Length;
				// Clamped so a fully completed achievement keeps showing its final step. With 3
				// steps and lastValidatedStep 2, min(3, 2) = 2.
				int nextStepIdx = Mathf.Min(lastValidatedStep + 1, stepsCnt - 1);

				return m_achievementItem.AchievementSteps[nextStepIdx];
			}
		}

		private AchievementUiSettings GetAchievementStepUiSettings(AchievementStep displayedStep)
		{
			AchievementUiSettings uiSettings = displayedStep.OverridingUiSettings;

			if(uiSettings == null)
			{
				uiSettings = m_achievementItem.AchievementUiSettings;
			}

			return uiSettings;
		}

		public AchievementItem AchievementItem
		{
			get
			{
				return m_achievementItem;
			}
		}

		public virtual Sprite GetAchievementSprite(int spriteId)
		{
			return null;
		}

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
