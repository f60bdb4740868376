/*
 * Abstract singleton base for an achievements manager: subclasses supply the achievement list,
 * step counts and saved progress, while the base links achievements to game statistics and raises
 * the validation event. Init finds the statistics singleton and, for each achievement with a
 * linked stat, subscribes OnLinkedStatsUpdated to that StatsItem's try-update delegate. After
 * that, each later set or update of the stat reaches the subclass with the old and new values
 * before the stat is written. Subclasses call OnAchievementStepValidated to notify listeners when
 * a step is newly reached.
 */
using UnityCustom.Saves;
using UnityCustom.MetaGame.GameStatistics;
using UnityEngine;

namespace UnityCustom.MetaGame.Achievements
{
    public abstract class IAchievementsManager : Singleton<IAchievementsManager>
    {
        //Class variables
		[SerializeField]
		private bool m_autoSaveAchievements;

		//Events Delegates
		public event OnAchievementValidatedDelegate m_onAchievementValidated;
		public delegate void OnAchievementValidatedDelegate(int achievementId, int validatedStep);

		//Gets/Sets
		public IAchievementsManager.OnAchievementValidatedDelegate OnAchievementValidatedEvent
		{ 
			get { return m_onAchievementValidated; } 
			// Setting this property replaces every subscriber at once, unlike += on the event,
			// which adds one.
			set { m_onAchievementValidated = value; } 
		}

		//Class methods
		public virtual void Init()
		{
            IStatisticsManager statsManager = Singleton<IStatisticsManager>.Instance;
			// With no statistics manager instance no links are made, and stat changes never reach
			// OnLinkedStatsUpdated.
			if(statsManager != null)
            {
				TryLinkAchievementToStats(statsManager);
            }
		}

		private void TryLinkAchievementToStats(IStatisticsManager statisticsManager)
		{
			for(int i = GetAchievementsCnt() - 1; i > -1; --i)
            {
				AchievementItem achievementItem = GetAchievementItemByIdx(i);
				if(achievementItem.HasStatsLinked())
                {
					StatsItem statsItem = statisticsManager.GetStatsItem(achievementItem.LinkedStatsId);
					// Achievements whose stat id matches no StatsItem are skipped silently. Each
					// Init call adds another subscription, so calling Init twice makes
					// OnLinkedStatsUpdated run twice for every stat change.
					if(statsItem != null)
                    {
						//Attach delegate on events
						statsItem.OnTryUpdateDelegateEvent += OnLinkedStatsUpdated;
                    }
                }
            }
		}

		public abstract void OnLinkedStatsUpdated(float currentValue, float newValue, StatsItem statsItem);

		public abstract AchievementItem GetAchievementItem(int achievementId);

		public abstract AchievementItem GetAchievementItemByIdx(int achievementIdx);

		public abstract int GetAchievementsCnt();

		public abstract int GetTotalAchievementsStepsCnt();

		public abstract int GetTotalValidatedStepsCnt();

		public abstract int GetLastValidatedStep(int achievementId, IGameSavesManager savesManager = null);

		protected void OnAchievementStepValidated(int achievementId, int validatedStep)
        {
			// The null check is needed because invoking a delegate with no subscribers throws a
			// NullReferenceException.
			if(m_onAchievementValidated != null)
            {
				m_onAchievementValidated(achievementId, validatedStep);
			}
		}

		public abstract void SaveAllAchievements();

		public abstract bool TryGetLinkedStatsValue(int achievementId, out float statsValue, out StatsItem statsItem, IGameSavesManager savesManager = null);

		//Gets/Sets
		public bool AutoSaveAchievements
        {
			// The base class never reads this flag, so subclasses decide whether to save after a
			// step is validated.
			get { return m_autoSaveAchievements; }
        }
    }
}
