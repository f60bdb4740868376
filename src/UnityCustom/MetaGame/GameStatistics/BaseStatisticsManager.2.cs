using UnityEngine;
using System;


namespace UnityCustom.MetaGame.GameStatistics
{
    /// <summary>
    /// Manager de statistiques basique 
    /// 
    /// Fonctionne sur un systeme de stats persistant avec un comportement de 
    /// sauvegarde "online" chaque update entraine un enregistrement de la valeur
    /// mise a jour sur le support global de save personnalisee
    /// 
    /// Un RAM cache de valeurs peut etre ajoute mais ce sera d'une gestion plus complexe
    /// concernant l'enregistrement des stats
    /// </summary>
    public class BaseStatisticsManager : IStatisticsManager 
    {
        [Header("Statistics")]
        /// <summary>
        /// Tableau de stats qu'on predefini a la creation
        /// </summary>
        [SerializeField]
        private StatsItem[] m_statsItems;




        /// <summary>
        /// An unknown id returns 0, which cannot be told apart from a stat whose start value really
        /// is 0.
        /// </summary>
        public override float GetStatStartValue(int statId)
        {
            StatsItem statsItem = GetStatsItem(statId);
            if(statsItem != null)
            {
                return statsItem.StartValue;
            }
            return 0f;
        }

        /// <summary>
        /// Acces au savesObject des stats
        /// </summary>
        /// <param name="statId"></param>
        /// <returns></returns>
        public UnityCustom.Saves.GameStatsSaveObject GetGameStatsSaveObject(int statId , Saves.IGameSavesManager savesManager)
        {
            // With no manager given, the singleton saves manager is used; if that is null too, the
            // next line throws.
            if(savesManager == null)
            {
                savesManager = Singleton<Saves.IGameSavesManager>.Instance;
            }

            return savesManager.GetGameStatsSaveObject(statId, this);
        }


        /// <summary>
        /// data is only used when it is a saves manager; any other object falls back to the
        /// singleton.
        /// </summary>
        public override float GetStatCurrentValue(int statId, object data = null)
        {
            return GetGameStatsSaveObject(statId, data as UnityCustom.Saves.IGameSavesManager).CurrentStatsValue;
        }

        /// <summary>
        /// On remplace juste toujours la valeur en cours par la nouvelle
        /// </summary>
        /// <param name="statId"></param>
        /// <param name="newValue"></param>
        protected override void SetStatsValue(int statId, float newValue, bool saveChanges = true, object data = null)
        {
            UnityCustom.Saves.GameStatsSaveObject gameStatsSaveObject = GetGameStatsSaveObject(statId, data as UnityCustom.Saves.IGameSavesManager);
            if (gameStatsSaveObject != null)
            {
                // statsItem is not null-checked; a save object for an id missing from m_statsItems
                // throws here.
                StatsItem statsItem = GetStatsItem(statId);

                float formerValue = gameStatsSaveObject.CurrentStatsValue;

                // Listeners run before the write, so they see the old stored value, and an
                // exception in a listener prevents the save.
                if (statsItem.OnTryUpdateDelegateEvent != null)
                {
                    statsItem.OnTryUpdateDelegateEvent(formerValue, newValue, statsItem);
                }

                gameStatsSaveObject.UpdateStatsValue(newValue, saveChanges);
            }
        }

        /// <summary>
        /// On applique la logique de calcul de la nouvelle valeur en cours en fonction du PersistentStatsItem 
        /// </summary>
        /// <param name="statId"></param>
        /// <param name="newValue"></param>
        protected override void UpdateStatsValue(int statId, float newValue, bool saveChanges = true, object data = null)
        {
            UnityCustom.Saves.GameStatsSaveObject gameStatsSaveObject = GetGameStatsSaveObject(statId, data as UnityCustom.Saves.IGameSavesManager);
            if (gameStatsSaveObject != null)
            {
                StatsItem statsItem = GetStatsItem(statId);

                //on recup d'abord la valeur en cours
                float formerValue = gameStatsSaveObject.CurrentStatsValue;

                if (statsItem.OnTryUpdateDelegateEvent != null)
                {
                    statsItem.OnTryUpdateDelegateEvent(formerValue, newValue, statsItem);
                }

                // Listeners got the raw newValue, but what is stored is the combined value, for
                // example CUMULATIVE 5 and 3 stores 8 while listeners see 3.
                gameStatsSaveObject.UpdateStatsValue(statsItem.GetNewValue(formerValue, newValue), saveChanges);
            }
        }

        /// <summary>
        /// Always throws; callers must use UpdateStatsValue with a CUMULATIVE stat to add amounts.
        /// </summary>
        protected override void IncrementStatsValue(int statId, float valueToAdd, bool saveChanges = true, object data = null)
        {
            throw new NotSupportedException();
        }
        protected override void SaveStat(int statId, object data = null)
        {
            UnityCustom.Saves.GameStatsSaveObject gameStatsSaveObject = GetGameStatsSaveObject(statId, data as UnityCustom.Saves.IGameSavesManager);
            if(gameStatsSaveObject != null)
            {
                gameStatsSaveObject.TrySaveDataToMainSaver();
            }
        }

        /// <summary>
        /// On ne va sauver les stats qu'apres l'executions des updates de stats
        /// pas possible de faire un save global via ce manager
        /// </summary>
        public override void SaveAllStats()
        {
            // Always throws, because each update saves immediately through its own save object.
            throw new NotSupportedException();
        }

        public override StatsItem GetStatsItem(int statId)
        {
            //reverse iteration pour prendre plus rapidement le dernier element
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
