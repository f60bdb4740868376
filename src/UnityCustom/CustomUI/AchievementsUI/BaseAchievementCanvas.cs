/*
 * Shows the achievements list and its overall progress. The first PrepareToDisplay builds one item
 * part per achievement from the prefab and indexes them by id. Later calls only refresh the parts
 * in the visible pool and the total progression text. Filter toggles move parts between a visible
 * pool, parented under m_visiblePartsParent, and a hidden pool under m_hiddenPartsParent. Both
 * pools are sized to the achievement count, so every part fits in either one.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityCustom.CustomUtils;
using UnityCustom.Saves;
using UnityCustom.Sounds.UISounds;
using UnityCustom.CustomAnalytics;
using UnityCustom.MetaGame.Achievements;

namespace UnityCustom.CustomUI.AchievementsUI
{
	public class BaseAchievementCanvas : BaseCanvas
	{
		[Header("Achievements")]
		[SerializeField] private GameObject m_achievementItemPartPrefab = null;
		[SerializeField] private Transform m_visiblePartsParent = null;
		[SerializeField] private Transform m_hiddenPartsParent = null;
		[SerializeField] private Text m_achievementsProgression = null;
		[SerializeField] private Scrollbar m_achievementsScrollbar = null;

		[SerializeField][Header("Filters")] private CustomToggleGroup m_filtersGroup = null;
		[SerializeField] private int[] m_filtersIds = null;

		/// <summary>
		/// Built together with both pools on first display; while it is null the list has not been
		/// built yet. Dictionary.Add throws if two achievements share an id.
		/// </summary>
		[NonSerialized] private Dictionary<int, BaseAchievementItemPart> m_partsByAchievementId = null;
		[NonSerialized] private FixedSizeArray<BaseAchievementItemPart> m_visibleAchievementParts = null;
		[NonSerialized] private FixedSizeArray<BaseAchievementItemPart> m_hiddenAchievementParts = null;
		[NonSerialized] private int m_lastValidatedAchievementsStepsCnt = 0;
		[NonSerialized] private int m_currentFilterId = 0;

		public void PrepareToDisplay()
		{
			IAchievementsManager achievementsManager = Singleton<IAchievementsManager>.Instance;

			// Only the first call builds parts and sets up filters. Later calls reuse them, so
			// achievements added to the manager afterwards get no part.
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

			for(int i = 0; i < achievementsCnt; i++)
			{
				BaseAchievementItemPart item = CreateAchievementPart(achievementsManager.GetAchievementItemByIdx(i));
				// Every part starts in the visible pool, whatever filter is set up next.
				m_visibleAchievementParts.Add(item);
			}

			ScrollToFirstAchievement();
		}

		private BaseAchievementItemPart CreateAchievementPart(AchievementItem achievementItem)
		{
			GameObject gameObject = Instantiate(m_achievementItemPartPrefab);
			BaseAchievementItemPart achievementItemPart = gameObject.GetComponent<BaseAchievementItemPart>();
			Transform itemTransform = achievementItemPart.transform;

			itemTransform.SetParent(m_visiblePartsParent, false);
			itemTransform.localScale = Vector3Utils.VECTOR3_ONE;

			achievementItemPart.Init(achievementItem);

			m_partsByAchievementId.Add(achievementItem.AchievementId, achievementItemPart);

			return achievementItemPart;
		}

		private void RefreshVisibleAchievementParts(IAchievementsManager achievementsManager)
		{
			IGameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance;

			// Each part compares the step it is given with its own cached one and skips redrawing
			// when nothing changed. Parts in the hidden pool are not refreshed here.
			for(int i = m_visibleAchievementParts.Count - 1; i >= 0; i--)
			{
				m_visibleAchievementParts[i].Refresh(achievementsManager.GetLastValidatedStep(m_visibleAchievementParts[i].AchievementItem.AchievementId, gameSavesManager), achievementsManager);
			}

			TryRefreshAchievementsProgression(achievementsManager);
		}

		private void TryRefreshAchievementsProgression(IAchievementsManager achievementsManager)
		{
			int totalValidatedStepsCnt = achievementsManager.GetTotalValidatedStepsCnt();

			int totalAchievementsStepsCnt = achievementsManager.GetTotalAchievementsStepsCnt();

			StringBuilder strBuilder = StringBuilderPool.GetStringBuilder();

			// For example, 12 validated steps out of 40 give "12/40 (30%)", with the percentage
			// rounded to the nearest integer.
			strBuilder.Append(totalValidatedStepsCnt).Append('/').Append(totalAchievementsStepsCnt).Append(" (").Append(Mathf.RoundToInt((totalValidatedStepsCnt * 100f) / totalAchievementsStepsCnt)).Append("%)");

			m_achievementsProgression.text = strBuilder.ToString();

			StringBuilderPool.ReleaseStringBuilder(strBuilder);
		}

		/// <summary>
		/// Records the filter id of toggle 0 and selects that toggle. No filtering runs here, so
		/// all parts built by CreateAchievementParts stay visible until another filter is chosen.
		/// </summary>
		private void InitFilters()
		{
			m_currentFilterId = GetFilterId(0);

			if(m_filtersGroup != null)
			{
				m_filtersGroup.Init(0);
			}
		}

		/// <summary>
		/// Maps a toggle index to a filter id. An index past the end returns -1, which
		/// FilterAchievements treats as "show everything". With m_filtersIds = {3, 5}, index 1
		/// gives 5 and index 2 gives -1.
		/// </summary>
		private int GetFilterId(int filterIdx)
		{
			if(filterIdx > m_filtersIds.Length  - 1)
			{
				return -1;
			}

			return m_filtersIds[filterIdx];
		}

		public void OnFilterStateChanged(int newFilterIdx)
		{
			int newFilterId = GetFilterId(newFilterIdx);

			// Choosing a toggle whose id equals the current one, including two toggles mapped to
			// the same id, only plays the error sound.
			if(newFilterId != m_currentFilterId)
			{
				m_currentFilterId = newFilterId;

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

			// Walks achievements in the manager's order. Because each displayed part is moved to
			// the last sibling, visible parts end up under the parent in that same order.
			for(int i = 0; i < achievementsCnt; i++)
			{
				AchievementItem achievementItem = achievementsManager.GetAchievementItemByIdx(i);

				if((m_currentFilterId < 0) || (achievementItem.AchievementType == m_currentFilterId))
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
			// Looks in the hidden pool first and falls back to the visible pool, so displaying an
			// already visible part just reorders it.
			int partIdx = GetHiddenPartIdx(achievementId);

			BaseAchievementItemPart achievementItemPart = null;

			if(partIdx < 0)
			{
				partIdx = GetVisiblePartIdx(achievementId);
				achievementItemPart = m_visibleAchievementParts[partIdx];
			}
			else
			{
				achievementItemPart = m_hiddenAchievementParts[partIdx];

				IAchievementsManager achievementsManager = Singleton<IAchievementsManager>.Instance;
				achievementItemPart.Refresh(achievementsManager.GetLastValidatedStep(achievementId, Singleton<IGameSavesManager>.Instance), achievementsManager);

				m_visibleAchievementParts.Add(achievementItemPart);
				// Pool order does not decide display order; the sibling index set below does.
				m_hiddenAchievementParts.RemoveAndSwapWithLast(partIdx);
			}

			Transform partTransform = achievementItemPart.transform;

			// Re-parenting without keeping the world position, then resetting the scale, undoes
			// any scale change made when the part was moved under the hidden parent.
			partTransform.SetParent(m_visiblePartsParent, false);
			partTransform.SetAsLastSibling();
			partTransform.localScale = Vector3Utils.VECTOR3_ONE;

			achievementItemPart.Display();
		}

		private void HideAchievementPart(int achievementId)
		{
			int partIdx = GetVisiblePartIdx(achievementId);

			BaseAchievementItemPart achievementItemPart = null;

			if(partIdx < 0)
			{
				partIdx = GetHiddenPartIdx(achievementId);
				achievementItemPart = m_hiddenAchievementParts[partIdx];
			}
			else
			{
				achievementItemPart = m_visibleAchievementParts[partIdx];

				m_hiddenAchievementParts.Add(achievementItemPart);
				m_visibleAchievementParts.RemoveAndSwapWithLast(partIdx);
			}

			Transform partTransform = achievementItemPart.transform;

			// Keeps the world position, unlike the display path, which is why
			// DisplayAchievementPart resets the local scale.
			partTransform.SetParent(m_hiddenPartsParent);

			achievementItemPart.Hide();
		}

		/// <summary>
		/// Linear search by achievement id; returns -1 when the part is not in this pool.
		/// GetHiddenPartIdx works the same way on the hidden pool.
		/// </summary>
		private int GetVisiblePartIdx(int achievementId)
		{
			for(int i = m_visibleAchievementParts.Count - 1; i >= 0; i--)
			{
				if(m_visibleAchievementParts[i].AchievementItem.AchievementId == achievementId)
				{
					return i;
				}
			}

			return -1;
		}

		private int GetHiddenPartIdx(int achievementId)
		{
			for(int i = m_hiddenAchievementParts.Count - 1; i >= 0; i--)
			{
				if(m_hiddenAchievementParts[i].AchievementItem.AchievementId == achievementId)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Runs after the list is built and after each filter change. Does nothing when no
		/// scrollbar is assigned.
		/// </summary>
		private void ScrollToFirstAchievement()
		{
			if(m_achievementsScrollbar != null)
			{
				m_achievementsScrollbar.value = 1f;
			}
		}
	}
}
