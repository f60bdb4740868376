/*
 * Turns statistic changes into achievement step notifications and answers queries about
 * achievement definitions and saved progress by delegating lookups to a serialized achievement
 * items container. When a linked statistic changes, OnLinkedStatsUpdated compares the step already
 * stored in the save object with the step the new value reaches. It raises one notification for
 * each newly reached step, then writes the new step back. Lookups that need saved progress take an
 * optional saves manager and fall back to the global IGameSavesManager singleton. The save flag
 * passed with each new step is false while GameSavesManager reports an ongoing match being played.
 */
using UnityEngine;
using UnityCustom.MetaGame.Achievements;
using UnityCustom.MetaGame.GameStatistics;
using UnityCustom.Saves;
using LanvaNix.Saves;
using LanvaNix.GameConfiguration;

namespace LanvaNix.MetaGame.Achievements
{
	public class AchievementsManager : IAchievementsManager 
	{
		[SerializeField]
		private BaseAchievementItemsContainer m_achievementItemsContainer = null;
		
		#region Stats Achievements
		/// <summary>
		/// The matching achievement is found from the statistic's id, not from an achievement id,
		/// and progress is read with the global saves manager.
		/// </summary>
		public override void OnLinkedStatsUpdated(float currentValue, float newValue, StatsItem statsItem)
		{
			BaseAchievementItemsContainer.AchievementItemData achievementItemData = m_achievementItemsContainer.GetStatsItemDataWithSavedDataFromStatsId(statsItem.Id, Singleton<IGameSavesManager>.Instance);
			
			int previousLastValidatedStep = achievementItemData.AchievementSaveObject.LastStepValidated;
			int newValidatedStep = achievementItemData.AchievementItem.GetValidatedStep(newValue);
			// The save object is updated after this block even when no new step was reached, using
			// the step computed from the new value.
			if ( previousLastValidatedStep < newValidatedStep )
			{
				int achievementId = achievementItemData.AchievementItem.AchievementId;
				
				// Steps are reported one at a time in rising order, so skipped steps are not lost:
				// with step 1 stored and a new value reaching step 3, steps 2 and 3 are each
				// notified.
				for ( int i = previousLastValidatedStep + 1; i <= newValidatedStep; i++ )
				{
					// new step has been completed.. notify
					OnAchievementStepValidated(achievementId, i);
				}
			}
			
			// update achievement save object
			achievementItemData.AchievementSaveObject.OnAchievementStepValidated(newValidatedStep, MustSaveAchievement());
		}
		#endregion
		
		
		#region Getters Setters
		/// <summary>
		/// A null savesManager means the global singleton; the step is read from the save object
		/// paired with the definition.
		/// </summary>
		public override int GetLastValidatedStep(int achievementId, IGameSavesManager savesManager = null)
		{
			if ( savesManager == null )
			{
				savesManager = Singleton<IGameSavesManager>.Instance;
			}
			
			return GetAchievementItemDataWithSavedData(achievementId, savesManager).AchievementSaveObject.LastStepValidated;
		}

		/// <summary>
		/// Same as GetLastValidatedStep, but the achievement is addressed by its position in the
		/// container rather than by its id.
		/// </summary>
		public int GetLastValidatedStepByIdx(int achievementIdx, IGameSavesManager savesManager = null)
		{
			if ( savesManager == null )
			{
				savesManager = Singleton<IGameSavesManager>.Instance;
			}
			
			return GetAchievementItemDataWithSavedDataByIdx(achievementIdx, savesManager).AchievementSaveObject.LastStepValidated;
		}

		public override void SaveAllAchievements()
		{
			m_achievementItemsContainer.SaveAllAchievements();
		}

		/// <summary>
		/// Returns false with statsValue 0 and statsItem null when the achievement has no linked
		/// statistic; otherwise statsItem comes from the statistics manager and statsValue from the
		/// saved game statistics for the same linked id.
		/// </summary>
		public override bool TryGetLinkedStatsValue(int achievementId, out float statsValue, out StatsItem statsItem, IGameSavesManager savesManager = null)
		{
			AchievementItem achievementItem = GetAchievementItem(achievementId);
			if ( !achievementItem.HasStatsLinked() )
			{
				// achievement has no linked stats
				statsValue = 0;
				statsItem = null;
				return false;
			}

			if ( savesManager == null )
			{
				savesManager = Singleton<IGameSavesManager>.Instance;
			}
			
			IStatisticsManager statsManager = Singleton<IStatisticsManager>.Instance;
			statsItem = statsManager.GetStatsItem(achievementItem.LinkedStatsId);
			
			GameStatsSaveObject gameStatsSaveObject = savesManager.GetGameStatsSaveObject(achievementItem.LinkedStatsId, statsManager);
			statsValue = gameStatsSaveObject.CurrentStatsValue;
			
			return true;
		}
		
		private BaseAchievementItemsContainer.AchievementItemData GetAchievementItemData(int achievementId)
		{
			return m_achievementItemsContainer.GetAchievementItemData(achievementId);
		}

		private BaseAchievementItemsContainer.AchievementItemData GetAchievementItemDataWithSavedData(int achievementId, IGameSavesManager savesManager)
		{
			return m_achievementItemsContainer.GetAchievementItemDataWithSavedData(achievementId, savesManager);
		}

		public BaseAchievementItemsContainer.AchievementItemData GetAchievementItemDataWithSavedDataByIdx(int achievementIdx, IGameSavesManager savesManager)
		{
			return m_achievementItemsContainer.GetAchievementItemDataWithSavedDataByIdx(achievementIdx, savesManager);
		}

		/// <summary>
		/// Returns null when the container has no data for the id; GetAchievementItem passes this
		/// result through unchanged.
		/// </summary>
		private AchievementItem TryGetAchievementItem(int achievementId)
		{
			BaseAchievementItemsContainer.AchievementItemData achievementItemData = GetAchievementItemData(achievementId);
			if ( achievementItemData!= null )
			{
				return achievementItemData.AchievementItem;
			}

			return null;
		}

		/// <summary>
		/// Despite the Try prefix, this always does the saved-data lookup with the global saves
		/// manager and returns whatever the container gives back.
		/// </summary>
		public BaseAchievementItemsContainer.AchievementItemData TryGetAchievementItemData(int achievementId)
		{
			BaseAchievementItemsContainer.AchievementItemData achievementItemData = GetAchievementItemDataWithSavedData(achievementId, Singleton<IGameSavesManager>.Instance);
			return achievementItemData;
		}

		public override AchievementItem GetAchievementItem(int achievementId)
		{
			return TryGetAchievementItem(achievementId);
		}

		public override AchievementItem GetAchievementItemByIdx(int achievementIdx)
		{
			return m_achievementItemsContainer.GetAchievementItemByIdx(achievementIdx);
		}

		public override int GetAchievementsCnt()
		{
			return m_achievementItemsContainer.GetAchievementsCnt();
		}

		public override int GetTotalAchievementsStepsCnt()
		{
			return m_achievementItemsContainer.GetTotalAchievementsStepsCnt();
		}

		public override int GetTotalValidatedStepsCnt()
		{
			return m_achievementItemsContainer.GetTotalValidatedStepsCnt();
		}
		#endregion
		
		#region Helpers
		/// <summary>
		/// Its result is the save flag given to the achievement save object in
		/// OnLinkedStatsUpdated: false while an ongoing match is being played, true otherwise.
		/// </summary>
		protected bool MustSaveAchievement()
		{
			return !( Singleton<IGameSavesManager>.Instance as GameSavesManager ).IsOngoingMatchPlayed();
		}

		#endregion
	}
}
