using UnityEngine;
using System;


namespace UnityCustom.MetaGame.GameStatistics
{
    /// <summary>
    /// Container de stats item, prevu pour eviter que le BaseStatisticsManager ait a maintenir 
    /// d'autres donnees que celle pour des stats independament de la maniere dont elle vont
    /// etre update
    /// </summary>
    [CreateAssetMenu(fileName = "statsItemsContainer", menuName = "UnityCustom/Meta Game/Stats/Stats Items Container")]
    public class BaseStatsItemsContainer : ScriptableObject 
    {
        /// <summary>
        /// Array de donnees de stats items
        /// </summary>
        [SerializeField]
        private StatsItemData[] m_statsItemsData;


        /// <summary>
        /// Returns the last entry with a matching id, or null; an entry with a null StatsItem
        /// throws.
        /// </summary>
        public StatsItemData GetStatsItemData(int statsId)
        {
            for(int i = m_statsItemsData.Length - 1; i > -1; --i)
            {
                if (m_statsItemsData[i].StatsItem.Id == statsId)
                {
                    return m_statsItemsData[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Retourne le StatsItemData avec la reference du savesObject si elle
        /// a ete recup au prealable avant
        /// </summary>
        /// <param name="statsId"></param>
        /// <param name="gameSavesManager"></param>
        /// <returns></returns>
        public StatsItemData GetStatsItemDataWithSavedData(int statsId , UnityCustom.Saves.IGameSavesManager gameSavesManager, IStatisticsManager statisticsManager)
        {
            // Fetches the save object on first access only, then returns the same cached entry on
            // later calls.
            for (int i = m_statsItemsData.Length - 1; i > -1; --i)
            {
                if (m_statsItemsData[i].StatsItem.Id == statsId)
                {
                    m_statsItemsData[i].TryGetStatsSavedObject(gameSavesManager,statisticsManager);
                    return m_statsItemsData[i];
                }
            }
            return null;
        }

        public void SaveAllStats()
        {
            // Entries whose save object was never fetched are skipped, so only stats accessed
            // through GetStatsItemDataWithSavedData are saved.
            for(int i = m_statsItemsData.Length - 1; i > -1; --i)
            {
                if(m_statsItemsData[i].GameStatsSaveObject != null)
                {
                    m_statsItemsData[i].GameStatsSaveObject.TrySaveDataToMainSaver();
                }
            }
        }



        /// <summary>
        /// Wrapper pour faire la binding entre le StatsItem et le savesObject 
        /// </summary>
        [Serializable]
        public class StatsItemData 
        {
            [SerializeField]
            private StatsItem m_statsItem;

            //savesObject est recup au premier acces memoire en faisant
            //la liaison avec le game saves manager
            [NonSerialized]
            private UnityCustom.Saves.GameStatsSaveObject m_gameStatsSaveObject;




            public StatsItemData(StatsItem statsItem)
            {
                m_statsItem = statsItem;
            }

            public void TryGetStatsSavedObject(UnityCustom.Saves.IGameSavesManager gameSavesManager, IStatisticsManager statisticsManager)
            {
                // Caches the first result; a null result is retried on the next call.
                if (m_gameStatsSaveObject == null)
                {
                    m_gameStatsSaveObject = gameSavesManager.GetGameStatsSaveObject(m_statsItem.Id, statisticsManager);
                }
            }
            

            public StatsItem StatsItem
            {
                get { return m_statsItem; }
            }

            public UnityCustom.Saves.GameStatsSaveObject GameStatsSaveObject
            {
                get { return m_gameStatsSaveObject; }
            }
        }
    }
}
