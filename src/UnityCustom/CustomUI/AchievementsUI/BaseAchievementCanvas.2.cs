/*
 * Builds and shows a scrollable list of achievement entries, one per achievement from the
 * achievements manager, and filters them by achievement type. PrepareToDisplay builds the entries
 * once, on the first call, then on every call refreshes the shown entries and sends an analytics
 * event. Filter toggles call OnFilterStateChanged, which moves entries between a visible parent
 * and list and a hidden parent and list. Each entry sits in one of the two lists, and lookups scan
 * them by achievement id, so list order carries no meaning.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using UnityEngine.UI;

using UnityCustom.Sounds.UISounds;
using UnityCustom.MetaGame.Achievements;
using UnityCustom.Saves;
using UnityCustom.CustomAnalytics;
using UnityCustom.CustomUtils;

namespace UnityCustom.CustomUI.AchievementsUI
{
	public class BaseAchievementCanvas : BaseCanvas
	{
		[Header("Achievements")]
		[SerializeField] private GameObject		m_achievementItemPartPrefab = null;
		[SerializeField] private Transform		m_visiblePartsParent		= null;
		[SerializeField] private Transform		m_hiddenPartsParent			= null;
		[SerializeField] private Text			m_achievementsProgression	= null;
		[SerializeField] private Scrollbar		m_achievementsScrollbar		= null;
		[Header("Filters")]
		[SerializeField] private CustomToggleGroup	m_filtersGroup	= null;
		/// <summary>
		/// Filter ids indexed by toggle index; a negative id shows every achievement, any other id
		/// shows only achievements whose AchievementType equals it.
		/// </summary>
		[SerializeField] private int[]				m_filtersIds	= null;

		/// <summary>
		/// Stays null until the first PrepareToDisplay, which uses that null as the signal to build
		/// the entries and filters.
		/// </summary>
		[NonSerialized] private Dictionary<int, BaseAchievementItemPart>	m_partsByAchievementId;
		/// <summary>
		/// Both lists get a capacity equal to the achievement count, which is enough because the
		/// entries are split between them.
		/// </summary>
		[NonSerialized] private FixedSizeArray<BaseAchievementItemPart>		m_visibleAchievementParts;
		[NonSerialized] private FixedSizeArray<BaseAchievementItemPart>		m_hiddenAchievementParts;
		[NonSerialized] private int m_lastValidatedAchievementsStepsCnt;
		/// <summary>
		/// Filter id currently applied; -1 when the selected toggle index has no matching id.
		/// </summary>
		[NonSerialized] private int m_currentFilterId;
		
		public void PrepareToDisplay()
		{
			IAchievementsManager achievementsManager = Singleton<IAchievementsManager>.Instance;

			if(m_partsByAchievementId == null)
			{
				CreateAchievementParts(achievementsManager);
				InitFilters();				
			}

			RefreshVisibleAchievementParts(achievementsManager);
			
			AnalyticsManager.SendEvent("AchievementsScreen");
		}

		private void CreateAchievementParts(IAchievementsManager achievementsManager)
		{
			int achievementsCnt = achievementsManager.GetAchievementsCnt();

			m_visibleAchievementParts = new FixedSizeArray<BaseAchievementItemPart>(achievementsCnt);
			m_hiddenAchievementParts = new FixedSizeArray<BaseAchievementItemPart>(achievementsCnt);
			m_partsByAchievementId = new Dictionary<int, BaseAchievementItemPart>(achievementsCnt);

			for(int achievementItemIdx = 0; achievementItemIdx < achievementsCnt; achievementItemIdx++)
			{
				BaseAchievementItemPart newAchievementItemPart = CreateAchievementPart(achievementsManager.GetAchievementItemByIdx(achievementItemIdx));
				// Every entry starts visible, whatever the current filter.
				m_visibleAchievementParts.Add(newAchievementItemPart);
			}

			ScrollToFirstAchievement();
		}

		private BaseAchievementItemPart CreateAchievementPart(AchievementItem achievementItem)
		{
			GameObject newAchievementItemPartGo = Instantiate(m_achievementItemPartPrefab);
			BaseAchievementItemPart newAchievementItemPart = newAchievementItemPartGo.GetComponent<BaseAchievementItemPart>();
			Transform newAchievementItemPartTransform = newAchievementItemPart.transform;
			// Passing false keeps the prefab's local values, so the entry fits the layout parent
			// instead of keeping its world position.
			newAchievementItemPartTransform.SetParent(m_visiblePartsParent, false);
			newAchievementItemPartTransform.localScale = Vector3Utils.VECTOR3_ONE;
			newAchievementItemPart.Init(achievementItem);

			// Dictionary.Add throws on a repeated key, so achievement ids must be unique.
			m_partsByAchievementId.Add(achievementItem.AchievementId, newAchievementItemPart);

			return newAchievementItemPart;
		}

		private void RefreshVisibleAchievementParts(IAchievementsManager achievementsManager)
		{
			IGameSavesManager gameSaveManager = Singleton<IGameSavesManager>.Instance;

			// Only visible entries are refreshed here; hidden ones are refreshed by
			// DisplayAchievementPart when a filter brings them back.
			for(int achievementPartIdx = m_visibleAchievementParts.Count - 1; achievementPartIdx > -1; achievementPartIdx--)
			{
				m_visibleAchievementParts[achievementPartIdx].Refresh(achievementsManager.GetLastValidatedStep(m_visibleAchievementParts[achievementPartIdx].AchievementItem.AchievementId, gameSaveManager), achievementsManager, false);
			}

			TryRefreshAchievementsProgression(achievementsManager);
		}

		private void TryRefreshAchievementsProgression(IAchievementsManager achievementsManager)
		{
			int totalValidatedStepsCnt = achievementsManager.GetTotalValidatedStepsCnt();
			int totalStepsCnt = achievementsManager.GetTotalAchievementsStepsCnt();

			StringBuilder strBuilder = StringBuilderPool.GetStringBuilder();
			// For 7 validated steps out of 20 the label reads 7/20 (35%).
			strBuilder.Append(totalValidatedStepsCnt).Append('/').Append(totalStepsCnt).Append(" (")
					  .Append(Mathf.RoundToInt(totalValidatedStepsCnt * 100f / totalStepsCnt)).Append("%)");

			m_achievementsProgression.text = strBuilder.ToString();

			// The pooled builder is released only after ToString has copied its text.
			StringBuilderPool.ReleaseStringBuilder(strBuilder);
		}
		
		private void InitFilters()
		{
			// Records the first filter id, or -1 when none are configured, but does not run
			// FilterAchievements, so every entry stays visible until a toggle selects a different
			// id.
			m_currentFilterId = GetFilterId(0);

			if(m_filtersGroup != null)
			{
				m_filtersGroup.Init();
			}
		}

		private int GetFilterId(int filterIdx)
		{
			if(filterIdx > m_filtersIds.Length - 1)
			{
				return -1;
			}

			return m_filtersIds[filterIdx];
		}

		/// <summary>
		/// Example: with ids {-1, 3, 5}, index 1 shows only type 3 achievements and index 0 shows
		/// all. An index past the array end maps to -1, which also shows all. Selecting the id
		/// already in use changes nothing and plays the error sound.
		/// </summary>
		public void OnFilterStateChanged(int newFilterIdx)
		{
			int newId = GetFilterId(newFilterIdx);

			if(newId != m_currentFilterId)
			{
				m_currentFilterId = newId;

				FilterAchievements();

				ScrollToFirstAchievement();

				UISoundPlayer.PlayClickSoundOk();
			}
			else
			{
				UISoundPlayer.PlayClickSoundError();
			}
		}
		
		private void FilterAchievements()
		{
			IAchievementsManager achievementsManager = Singleton<IAchievementsManager>.Instance;
			int achievementsCnt = achievementsManager.GetAchievementsCnt();
			
			// Shown entries are each moved to the last sibling in manager order, so the visible
			// list ends up in manager order.
			for(int achievementIdx = 0; achievementIdx < achievementsCnt; achievementIdx++)
			{
				AchievementItem	achievementItem = achievementsManager.GetAchievementItemByIdx(achievementIdx);

				if(m_currentFilterId < 0 || achievementItem.AchievementType == m_currentFilterId)
				{
					DisplayAchievementPart(achievementItem.AchievementId);
				}
				else
				{
					HideAchievementPart(achievementItem.AchievementId);
				}
			}
		}
		
		private void DisplayAchievementPart(int achievementId)
		{
			int hiddenPartIdx = GetHiddenPartIdx(achievementId);
			BaseAchievementItemPart achievementPart = null;
			if(hiddenPartIdx < 0) // dirty, I know
			{
				// Already visible: the entry keeps its list slot and is only reordered and
				// redisplayed.
				hiddenPartIdx = GetVisiblePartIdx(achievementId);
				achievementPart = m_visibleAchievementParts[hiddenPartIdx];
			}
			else
			{
				// An entry returning from the hidden list is refreshed first, since
				// RefreshVisibleAchievementParts skipped it while it was hidden.
				achievementPart = m_hiddenAchievementParts[hiddenPartIdx];

				IAchievementsManager achievementsManager = Singleton<IAchievementsManager>.Instance;
				achievementPart.Refresh(achievementsManager.GetLastValidatedStep(achievementId, Singleton<IGameSavesManager>.Instance), achievementsManager);

				m_visibleAchievementParts.Add(achievementPart);
				m_hiddenAchievementParts.RemoveAndSwapWithLast(hiddenPartIdx);
			}
			
			Transform achievementPartTransform = achievementPart.transform;
			achievementPartTransform.SetParent(m_visiblePartsParent, false);
			achievementPartTransform.SetAsLastSibling();
			achievementPartTransform.localScale = Vector3Utils.VECTOR3_ONE;

			achievementPart.Display();
		}
		
		private void HideAchievementPart(int achievementId)
		{
			int visiblePartIdx = GetVisiblePartIdx(achievementId);
			BaseAchievementItemPart achievementPart = null;
			if(visiblePartIdx < 0) // dirty, I know
			{
				visiblePartIdx = GetHiddenPartIdx(achievementId);
				achievementPart = m_hiddenAchievementParts[visiblePartIdx];
			}
			else
			{
				achievementPart = m_visibleAchievementParts[visiblePartIdx];
				m_hiddenAchievementParts.Add(achievementPart);
				m_visibleAchievementParts.RemoveAndSwapWithLast(visiblePartIdx);
			}
			
			Transform achievementPartTransform = achievementPart.transform;
			// Without the worldPositionStays argument Unity keeps the entry's world position while
			// moving it under the hidden parent.
			achievementPartTransform.SetParent(m_hiddenPartsParent);

			achievementPart.Hide();
		}
		
		private int GetVisiblePartIdx(int achievementId)
		{
			// Scans from the end and returns -1 when the id is not in the visible list.
			for(int partIdx = m_visibleAchievementParts.Count - 1; partIdx > -1; partIdx--)
			{
				if(m_visibleAchievementParts[partIdx].AchievementItem.AchievementId == achievementId)
				{
					return partIdx;
				}
			}

			return -1;
		}
		
		private int GetHiddenPartIdx(int achievementId)
		{
			for(int partIdx = m_hiddenAchievementParts.Count - 1; partIdx > -1; partIdx--)
			{
				if(m_hiddenAchievementParts[partIdx].AchievementItem.AchievementId == achievementId)
				{
					return partIdx;
				}
			}

			return -1;
		}

		/// <summary>
		/// Called after the list is built and after each filter change, so each new list starts at
		/// its first entry.
		/// </summary>
		private void ScrollToFirstAchievement()
		{
			if(m_achievementsScrollbar != null)
			{
				m_achievementsScrollbar.value = 1f; // to top
			}
		}
	}
}
