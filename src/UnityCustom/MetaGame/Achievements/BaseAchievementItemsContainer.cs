/*
 * Asset listing achievement entries, each pairing an AchievementItem with a save object fetched
 * lazily from an IGameSavesManager. Lookups by achievement id, stats id or index load that object
 * on first access and return the entry, which then keeps it for later calls. SaveAllAchievements
 * writes back only entries whose save object was loaded. The totals sum step counts and, for
 * validated steps, each saved LastStepValidated plus one.
 */
using System;
using UnityCustom.Saves;
using UnityEngine;

namespace UnityCustom.MetaGame.Achievements
{
	[CreateAssetMenu(fileName = "achievementItemsContainer", menuName = "UnityCustom/Meta Game/Achievements/Achievements Items Container")]
	public class BaseAchievementItemsContainer : ScriptableObject
	{
		#region Attributes & Properties

		[SerializeField]
		private AchievementItemData[] m_achievementItemsData;

		#endregion

		#region Get Achievements From Container

		public AchievementItemData GetAchievementItemData(int achievementId)
		{
			// Scans from the end, so a duplicate id resolves to the later entry; null means no
			// entry has the id.
			for (int i = m_achievementItemsData.Length - 1; i > -1; i--)
			{
				if (m_achievementItemsData[i].AchievementItem.AchievementId == achievementId)
					return m_achievementItemsData[i];
			}

			return null;
		}

		public AchievementItemData GetAchievementItemDataWithSavedData(int achievementId, IGameSavesManager gameSavesManager)
		{
			for (int i = m_achievementItemsData.Length - 1; i > -1; i--)
			{
				if (m_achievementItemsData[i].AchievementItem.AchievementId == achievementId)
				{
					m_achievementItemsData[i].TryGetAchievementSavedObject(gameSavesManager);
					return m_achievementItemsData[i];
				}
			}

			return null;
		}

		public AchievementItemData GetAchievementItemDataWithSavedDataByIdx(int achievementIdx, IGameSavesManager gameSavesManager)
		{
			// The index must lie below GetAchievementsCnt().
			m_achievementItemsData[achievementIdx].TryGetAchievementSavedObject(gameSavesManager);
			return m_achievementItemsData[achievementIdx];
		}

		public AchievementItemData GetStatsItemDataWithSavedDataFromStatsId(int statsId, IGameSavesManager gameSavesManager)
		{
			for (int i = m_achievementItemsData.Length - 1; i > -1; i--)
			{
				// When several achievements share a stats id, the last entry in the array is
				// returned.
				if (m_achievementItemsData[i].AchievementItem.LinkedStatsId == statsId)
				{
					m_achievementItemsData[i].TryGetAchievementSavedObject(gameSavesManager);
					return m_achievementItemsData[i];
				}
			}

			return null;
		}

		#endregion

		#region Public Methods

		public int GetAchievementsCnt()
		{
			return m_achievementItemsData.Length;
		}

		public AchievementItem GetAchievementItemByIdx(int achievementIdx)
		{
			return m_achievementItemsData[achievementIdx].AchievementItem;
		}

		public void SaveAllAchievements()
		{
			for (int i = m_achievementItemsData.Length - 1; i > -1; i--)
			{
				// Entries never looked up have no save object and are skipped.
				if (m_achievementItemsData[i].AchievementSaveObject != null)
				{
					m_achievementItemsData[i].AchievementSaveObject.TrySaveDataToMainSaver();
				}
			}
		}

		#endregion

		public int GetTotalAchievementsStepsCnt()
		{
			int totalStepsCnt = 0;
			for (int i = m_achievementItemsData.Length - 1; i > -1; i--)
			{
				totalStepsCnt += m_achievementItemsData[i].AchievementItem.GetStepsCnt();
			}

			return totalStepsCnt;
		}

		public int GetTotalValidatedStepsCnt()
		{
			int validatedStepsCnt = 0;
			IGameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance;
			for (int i = m_achievementItemsData.Length - 1; i > -1; i--)
			{
				// Loads every entry's save object and adds one to each LastStepValidated, so an
				// index of 2 counts three steps and -1 counts none.
				validatedStepsCnt += GetAchievementItemDataWithSavedDataByIdx(i, gameSavesManager).AchievementSaveObject
					                     .LastStepValidated + 1;
			}

			return validatedStepsCnt;
		}

		#region Inner Classes

		[Serializable]
		public class AchievementItemData
		{
			[SerializeField]
			private AchievementItem m_achievementItem;

			[NonSerialized]
			private AchievementSaveObject m_achievementSaveObject;

			public AchievementItemData(AchievementItem achievementItem)
			{
				m_achievementItem = achievementItem;
			}

			#region Attributes

			public AchievementItem AchievementItem
			{
				get { return m_achievementItem; }
			}

			#region Save

			//Utils to get save object from stats items container
			public void TryGetAchievementSavedObject(IGameSavesManager gameSavesManager)
			{
				// Fetched once and then kept, so later calls with another manager still see the
				// first object.
				if (m_achievementSaveObject == null)
				{
					m_achievementSaveObject =
						gameSavesManager.GetAchievementSaveObject(m_achievementItem.AchievementId);
				}
			}

			public AchievementSaveObject AchievementSaveObject
			{
				get { return m_achievementSaveObject; }
			}

			#endregion
			
			#endregion
		}

		#endregion
	}
}
