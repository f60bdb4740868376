/*
 * One achievement tier: a threshold compared by AchievementItem, optional UI override settings,
 * optional platform achievement ids and reward amounts.
 */
using System;
using UnityEngine;

namespace UnityCustom.MetaGame.Achievements
{
	[Serializable]
	public class AchievementStep
	{
		[HeaderAttribute("Validation")]
		[SerializeField]
		private float m_validationValue;

		[SerializeField]
		[HeaderAttribute("UI")]
		private AchievementUiSettings m_overridingUiSettings;

		[SerializeField]
		[HeaderAttribute("Social")]
		private string m_googleAchievementId;
		[SerializeField]
		private string m_gamecenterAchievementId;

		[SerializeField]
		private float[] m_validationReward = new float[2];

		public float ValidationValue
		{
			get { return m_validationValue; }
		}

		public float[] ValidationReward
		{
			get { return m_validationReward; }
		}

		public AchievementUiSettings OverridingUiSettings
		{
			get { return m_overridingUiSettings; }
		}

		public string GoogleAchievementId
		{
			get { return m_googleAchievementId; }
		}

		public bool IsLinkedToGoogleAchievement()
		{
			// A null or empty id means the step has no linked platform achievement.
			return !string.IsNullOrEmpty(m_googleAchievementId);
		}

		public string GamecenterAchievementId
		{
			get { return m_gamecenterAchievementId; }
		}

		public bool IsLinkedToGameCenterAchievement()
		{
			return !string.IsNullOrEmpty(m_gamecenterAchievementId);
		}

		public bool HasValidationRewards()
		{
			int rewardCnt = m_validationReward.Length;
			for (int i = 0; i < rewardCnt; ++i)
			{
				if (m_validationReward[i] != 0f)
				{
					return true;
				}
			}

			return false;
		}
	}
}
