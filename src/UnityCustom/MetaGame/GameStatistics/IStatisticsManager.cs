/*
 * Abstract singleton contract for game statistics: it reads start and current values and changes a
 * stat by setting it, merging it by update type or incrementing it, with optional saving.
 */
using UnityEngine;

namespace UnityCustom.MetaGame.GameStatistics
{
    public abstract class IStatisticsManager : Singleton<IStatisticsManager>
    {
        /// <summary>
        /// Empty by default; subclasses override it when they need setup.
        /// </summary>
        public virtual void Init()
        {

        }

        public abstract StatsItem GetStatsItem(int statsId);

        public abstract float GetStatStartValue(int statId);

        /// <summary>
        /// data is an untyped extra argument, and BaseStatisticsManager reads it as an
        /// IGameSavesManager.
        /// </summary>
        public abstract float GetStatCurrentValue(int statId, object data = null);

        protected abstract void SetStatsValue(int statId, float newValue, bool saveChanges = true, object data = null);

        protected abstract void UpdateStatsValue(int statId, float newValue, bool saveChanges = true, object data = null);

        protected abstract void IncrementStatsValue(int statId, float valueToAdd, bool saveChanges = true, object data = null);

        protected abstract void SaveStat(int statId, object data = null);

        public abstract void SaveAllStats();
    }
}
