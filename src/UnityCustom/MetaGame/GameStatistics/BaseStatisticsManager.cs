/*
 * Statistics manager whose definitions come from a serialized StatsItem array and whose values
 * live in save objects fetched from a saves manager. Every read or write resolves the
 * GameStatsSaveObject for the stat id. It uses the saves manager passed in the untyped data
 * argument, or the IGameSavesManager singleton when that argument is null or not a saves manager.
 * Writes first invoke the StatsItem's try-update delegate with the stored and incoming values,
 * which is how linked achievements see changes, and then store the result.
 */
using UnityCustom.AppData;
using UnityCustom.Saves;
using UnityEngine;

namespace UnityCustom.MetaGame.GameStatistics
{
    public partial class BaseStatisticsManager : IStatisticsManager
    {
        [SerializeField]
        [Header("Statistics")]
        private StatsItem[] m_statsItems;

        /// <summary>
        /// Returns the configured start value, not the saved one. An unknown id gives 0.
        /// </summary>
        public override float GetStatStartValue(int statId)
        {
            StatsItem statItem = GetStatsItem(statId);
            if(statItem != null)
            {
                return statItem.StartValue;
            }

            return 0;
        }

        public GameStatsSaveObject GetGameStatsSaveObject(int statId, IGameSavesManager savesManager)
        {
            if (savesManager == null)
            {
                savesManager = Singleton<IGameSavesManager>.Instance;
            }
            return savesManager.GetGameStatsSaveObject(statId, this);
        }

        public override float GetStatCurrentValue(int statId, object data = null)
        {
            // data is cast with "as", so any object that is not an IGameSavesManager falls back to
            // the singleton.
            return GetGameStatsSaveObject(statId, data as IGameSavesManager).CurrentStatsValue;
        }

        protected override void SaveStat(int statId, object data = null)
        {
            GameStatsSaveObject gameStatsSaveObject = GetGameStatsSaveObject(statId, data as IGameSavesManager);
            if(gameStatsSaveObject != null)
            {
                gameStatsSaveObject.TrySaveDataToMainSaver(null);
            }
        }

        protected override void SetStatsValue(int statId, float newValue, bool saveChanges = true, object data = null)
        {
            GameStatsSaveObject gameStatsSaveObject = GetGameStatsSaveObject(statId, data as IGameSavesManager);
            if(gameStatsSaveObject != null)
            {
                StatsItem statItem = GetStatsItem(statId);
                float currentValue = gameStatsSaveObject.CurrentStatsValue;
                //Try notify delegate
                if (statItem.OnTryUpdateDelegateEvent != null)
                {
                    // Listeners run before the value changes, so during the callback the save
                    // object still holds currentValue.
                    statItem.OnTryUpdateDelegateEvent(currentValue, newValue, statItem);
                }

                // Stores newValue as given, ignoring the stat's update type.
                gameStatsSaveObject.UpdateStatsValue(newValue, saveChanges);
            }
        }

        protected override void UpdateStatsValue(int statId, float newValue, bool saveChanges = true, object data = null)
        {
            GameStatsSaveObject gameStatsSaveObject = GetGameStatsSaveObject(statId, data as IGameSavesManager);
            if(gameStatsSaveObject != null)
            {
                StatsItem statItem = GetStatsItem(statId);
                float currentValue = gameStatsSaveObject.CurrentStatsValue;
                //Try notify delegate
                if(statItem.OnTryUpdateDelegateEvent != null)
                {
                    statItem.OnTryUpdateDelegateEvent(currentValue, newValue, statItem);
                }
                // Listeners receive the raw incoming value, but the stored value is merged
                // according to the stat's type. For a MAX stat at 12 given 8, listeners see (12,
                // 8) and 12 is kept.
                gameStatsSaveObject.UpdateStatsValue(statItem.GetNewValue(currentValue, newValue), saveChanges);
            }
        }

        public override StatsItem GetStatsItem(int statId)
        {
            // Linear scan from the end: with duplicate ids the last entry wins, and an unknown id
            // returns null.
            for (int i = m_statsItems.Length - 1; i > -1; --i)
            {
                if (statId == m_statsItems[i].Id)
                {
                    return m_statsItems[i];
                }
            }

            return null;
        }
    }
}
