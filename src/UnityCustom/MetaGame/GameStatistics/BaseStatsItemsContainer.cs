/*
 * Asset pairing each StatsItem definition with a save object fetched on demand, so stat values can
 * be read and saved straight from the container. GetStatsItemData returns the entry as it is,
 * while GetStatsItemDataWithSavedData also fetches the entry's save object on the first request.
 * SaveAllStats then saves only the entries whose save object has already been fetched.
 */
using System;
using UnityCustom.Saves;
using UnityEngine;

namespace UnityCustom.MetaGame.GameStatistics
{
    [CreateAssetMenu(fileName = "statsItemsContainer", menuName = "UnityCustom/Meta Game/Stats/Stats Items Container")]
    public class BaseStatsItemsContainer : ScriptableObject
    {
        //Class types
        [Serializable]
        public class StatsItemData
        {
            [SerializeField]
            private StatsItem m_statsItem;

            /// <summary>
            /// NonSerialized keeps the runtime save object out of the asset. It stays null until
            /// TryGetStatsSavedObject runs.
            /// </summary>
            [NonSerialized]
            private GameStatsSaveObject m_gameStatsSaveObject;

            public StatsItemData(StatsItem statsItem)
            {
                m_statsItem = statsItem;
            }

            public void TryGetStatsSavedObject(IGameSavesManager gameSavesManager, IStatisticsManager statisticsManager)
            {
                // Fetches only once. Later calls keep the first save object even when different
                // managers are passed.
                if(m_gameStatsSaveObject == null)
                {
                    m_gameStatsSaveObject = gameSavesManager.GetGameStatsSaveObject(m_statsItem.Id, statisticsManager);
                }
            }

            //Gets/Sets
            public StatsItem StatsItem
            {
                get { return m_statsItem; }
            }

            public GameStatsSaveObject GameStatsSaveObject
            {
                get { return m_gameStatsSaveObject; }
            }
        }

        [SerializeField]
        private StatsItemData[] m_statsItemsData;

        public StatsItemData GetStatsItemData(int statsId)
        {
            // Scans from the end: duplicate ids resolve to the last entry, no match gives null,
            // and the returned entry's save object may still be null.
            for (int i = m_statsItemsData.Length - 1; i > -1; --i)
            {
                if (m_statsItemsData[i].StatsItem.Id == statsId)
                {
                    return m_statsItemsData[i];
                }
            }

            return null;
        }

        public StatsItemData GetStatsItemDataWithSavedData(int statsId, IGameSavesManager gameSavesManager, IStatisticsManager statisticsManager)
        {
            for (int i = m_statsItemsData.Length - 1; i > -1; --i)
            {
                if (m_statsItemsData[i].StatsItem.Id == statsId)
                {
                    m_statsItemsData[i].TryGetStatsSavedObject(gameSavesManager, statisticsManager);
                    return m_statsItemsData[i];
                }
            }

            return null;
        }

        public void SaveAllStats()
        {
            for (int i = m_statsItemsData.Length - 1; i > -1; --i)
            {
                // Entries never fetched through GetStatsItemDataWithSavedData are skipped, so
                // their values are not saved here.
                if (m_statsItemsData[i].GameStatsSaveObject != null)
                {
                    m_statsItemsData[i].GameStatsSaveObject.TrySaveDataToMainSaver(null);
                }
            }
        }
    }
}
