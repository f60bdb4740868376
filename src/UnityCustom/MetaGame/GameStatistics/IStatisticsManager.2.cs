using UnityEngine;

using UnityCustom.Utils;

namespace UnityCustom.MetaGame.GameStatistics
{
    /// <summary>
    /// Base pour manager de gestion des stats pour le jeu
    /// </summary>
    public abstract class IStatisticsManager : Singleton<IStatisticsManager>
    {
        public abstract StatsItem GetStatsItem(int statsId);
        public abstract float GetStatStartValue(int statId);

        public abstract float GetStatCurrentValue(int statId, object data = null);

        /// <summary>
        /// data is optional context passed through to the implementation; the base class gives it
        /// no meaning.
        /// </summary>
        protected abstract void SetStatsValue(int statId, float newValue, bool saveChanges = true, object data = null);
        protected abstract void UpdateStatsValue(int statId, float newValue, bool saveChanges = true, object data = null);
        protected abstract void IncrementStatsValue(int statId, float valueToAdd, bool saveChanges = true, object data = null);

        protected abstract void SaveStat(int statId, object data = null);

        /// <summary>
        /// Soit on save a chaud chaque update soit a froid a la maniere d'un RAM cache
        /// </summary>
        public abstract void SaveAllStats();



        /// <summary>
        /// Empty by default; subclasses override it when they need setup.
        /// </summary>
        public virtual void Init()
        {

        }
    }
}
