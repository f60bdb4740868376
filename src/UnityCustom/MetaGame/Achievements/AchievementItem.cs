/*
 * Asset describing one achievement: an id, a type number, ordered steps with thresholds, an
 * optional linked stats id and a comparison direction. GetValidatedStep tests steps from last to
 * first and returns the highest index whose threshold the value meets in that direction, or -1
 * when none does.
 */
using UnityEngine;

namespace UnityCustom.MetaGame.Achievements
{
	[CreateAssetMenu(fileName = "achievementItem", menuName = "UnityCustom/Meta Game/Achievements/Achievement Item")]
	public class AchievementItem : ScriptableObject
	{
		#region Attributes & Properties

		// Used to reference this specific achievement data
		[HeaderAttribute("General")]
		[SerializeField]
		private int m_achievementId;

		[SerializeField]
		private int m_achievementType;
		
		[SerializeField]
		private AchievementStep[]	m_achievementSteps;

		#region Stats

		[SerializeField]
		[HeaderAttribute("Stats")]
		private int m_linkedStatsId;

		public enum AchievementValidationType
		{
			SUPERIOR_OR_EQUAL	= 00,
			INFERIOR_OR_EQUAL	= 01
		}

		[SerializeField]
		private AchievementValidationType m_statsValidationType;

		#endregion

		#region UI

		[HeaderAttribute("UI")]
		[SerializeField]
		private AchievementUiSettings m_achievementUiSettings;

		#endregion
		

		

		public int AchievementId
		{
			get { return m_achievementId; }
		}

		public AchievementStep[] AchievementSteps
		{
			get { return m_achievementSteps; }
		}

		public int LinkedStatsId
		{
			get { return m_linkedStatsId; }
		}

		public AchievementValidationType StatsValidationType
		{
			get { return m_statsValidationType; }
		}

		public AchievementUiSettings AchievementUiSettings
		{
			get { return m_achievementUiSettings; }
		}

		public int AchievementType
		{
			get { return m_achievementType; }
		}

		#endregion

		#region Public Methods

		public int GetValidatedStep(float newValue)
		{
			// Example: thresholds {10, 50, 100} with SUPERIOR_OR_EQUAL and value 60 fail at index
			// 2 and pass at index 1, so 1 is returned; with INFERIOR_OR_EQUAL and thresholds {100,
			// 50, 10}, value 40 also returns 1.
			for (int i = m_achievementSteps.Length - 1; i > -1; i--)
			{
				if (IsStepValidated(m_achievementSteps[i], newValue))
				{
					return i;
				}
			}

			return -1;
		}

		#endregion

		#region Utils

		private bool IsStepValidated(AchievementStep step, float currentValue)
		{
			// A validation type outside the two cases never validates a step.
			switch(m_statsValidationType)
			{
				case AchievementValidationType.SUPERIOR_OR_EQUAL:
				{
					if (currentValue >= step.ValidationValue)
						return true;
					break;
				}
				case AchievementValidationType.INFERIOR_OR_EQUAL:
				{
					if (currentValue <= step.ValidationValue)
						return true;
					break;
				}
			}
			
			

			return false;
		}

		public bool IsLastStep(int stepIdx)
		{
			// True only for the final index, so -1 is never the last step while any steps exist.
			return stepIdx == m_achievementSteps.Length - 1;
		}

		public bool HasStatsLinked()
		{
			return m_linkedStatsId > -1;
		}

		public int GetStepsCnt()
		{
			return m_achievementSteps.Length;
		}
		
		#endregion
	}
}
