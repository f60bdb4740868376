/*
 * Persists account-level data: the ids of saved games, a linked PlayFab id, a count of finished
 * games and the last time the rating popup was shown. Each value has its own field key rather than
 * a packed list. Fetching fills the fields in the saver callback, falling back to an empty list
 * and the meta defaults. Most mutators mark the object dirty and try to save through the main
 * saver right away.
 */
using System;
using System.Collections.Generic;
using LanvaNix.DatabaseManagement;
using LanvaNix.GameConfiguration;
using UnityCustom.Saves;

namespace LanvaNix.Saves
{
    public class UserDataSaveObject : ISaveObject
    {
        // Misc
        private List<string> m_savedGamesIds;
        private string m_playfabId;
        private int m_totalPlayedGamesCnt;
        private DateTime m_lastRatingPopupDisplayedTime;

        public UserDataSaveObject(IMetaSaveObject metaSaveObject, List<System.Object> indexesData)
            : base(metaSaveObject, indexesData)
        {}

        public override void FetchData(ISaver saver, OnDataFetchedDelegate onDataFetchedDelegate = null, System.Object additionalData = null)
        {
            base.FetchData(saver, onDataFetchedDelegate);
            saver.Fetch(this, null, OnDataUpToDate);
        }

        private void OnDataUpToDate(ISaver saver, bool success, System.Object additionalData = null)
        {
            if (success)
            {
                UserDataMetaSaveObject metaSaveObject = MetaSaveObject as UserDataMetaSaveObject;

                m_savedGamesIds = saver.GetStringList(this, metaSaveObject.SavedGamesIdsField.FieldKey, m_savedGamesIds);
                if (m_savedGamesIds == null)
                {
                    // A missing list becomes empty, so ContainsGameWithId and AddSavedGameId work
                    // after a first fetch.
                    m_savedGamesIds = new List<string>();
                }

                m_playfabId = saver.GetString(this, metaSaveObject.PlayfabIdField.FieldKey, (string)metaSaveObject.PlayfabIdField.DefaultValue);
                m_totalPlayedGamesCnt = saver.GetInt(this, metaSaveObject.TotalPlayedGamesCntField.FieldKey, (int)metaSaveObject.TotalPlayedGamesCntField.DefaultValue);
                // No default is passed here, so a missing value is whatever the saver returns for
                // an absent key.
                m_lastRatingPopupDisplayedTime = saver.GetDateTime(this, metaSaveObject.LastRatingPopupDisplayedTimeField.FieldKey);
            }

            OnDataFetched(saver, success);
        }

        protected override void SaveData(ISaver saver, OnDataUpdatedDelegate onDataUpdatedDelegate = null, bool changeUpdateTime = true)
        {
            base.SaveData(saver, onDataUpdatedDelegate);
            
            UserDataMetaSaveObject metaSaveObject = MetaSaveObject as UserDataMetaSaveObject;
            
            saver.SetStringList(this, m_savedGamesIds, metaSaveObject.SavedGamesIdsField.FieldKey);
            saver.SetString(this, m_playfabId, metaSaveObject.PlayfabIdField.FieldKey);
            saver.SetInt(this, m_totalPlayedGamesCnt, metaSaveObject.TotalPlayedGamesCntField.FieldKey);
            saver.SetDateTime(this, m_lastRatingPopupDisplayedTime, metaSaveObject.LastRatingPopupDisplayedTimeField.FieldKey);

            saver.Save(this, changeUpdateTime);
        }

        public List<string> SavedGamesIds => m_savedGamesIds;

        public bool ContainsGameWithId(string savedGameId)
        {
            return m_savedGamesIds.Contains(savedGameId);
        }

        /// <summary>
        /// Duplicates are not checked; the same id can be added more than once.
        /// </summary>
        public void AddSavedGameId(string savedGameId)
        {
            m_savedGamesIds.Add(savedGameId);
            m_isDirty = true;
            TrySaveDataToMainSaver();
        }

        public void DeleteSavedGame(string savedGameId)
        {
            // Scans from the end and removes only the last matching entry. It marks the object
            // dirty and saves even when no entry matched.
            for (int i = m_savedGamesIds.Count - 1; i > -1; --i)
            {
                if (m_savedGamesIds[i] == savedGameId)
                {
                    m_savedGamesIds.RemoveAt(i);
                    break;
                }
            }
            m_isDirty = true;
            TrySaveDataToMainSaver();
        }

        public bool WasLinkedToPlayfab()
        {
            // An empty or null id counts as not linked, which is also the state UnlinkToPlayfab
            // leaves behind.
            return string.IsNullOrEmpty(m_playfabId) == false;
        }

        public string PlayfabId => m_playfabId;

        public void UnlinkToPlayfab()
        {
            // This only marks the object dirty; unlike the other mutators it does not call
            // TrySaveDataToMainSaver.
            m_playfabId = string.Empty;
            m_isDirty = true;
        }

        public void OnUserLinkedToPlayfab(string playfabId)
        {
            // The first link sticks: a new id is ignored until UnlinkToPlayfab clears the old one.
            if (WasLinkedToPlayfab() == false)
            {
                m_playfabId = playfabId;
                m_isDirty = true;
                TrySaveDataToMainSaver();
            }
        }

        #region Rating

        public DateTime LastRatingPopupDisplayedTime => m_lastRatingPopupDisplayedTime;
        public int TotalPlayedGamesCnt => m_totalPlayedGamesCnt;

        public void OnGameFinished()
        {
            ++m_totalPlayedGamesCnt;
            m_isDirty = true;
            TrySaveDataToMainSaver();
        }

        public void OnRatingPopupDisplayed()
        {
            // DateTime.Now records local time.
            m_lastRatingPopupDisplayedTime = DateTime.Now;
            m_isDirty = true;
            TrySaveDataToMainSaver();
        }

        public bool WasGameRated()
        {
            // DateTime.MaxValue is used as the marker for a rated game, so a rated user never gets
            // a real popup timestamp again.
            return m_lastRatingPopupDisplayedTime == DateTime.MaxValue;
        }

        public void OnGameRated()
        {
            // Overwrites the last popup time with the rated marker that WasGameRated checks.
            m_lastRatingPopupDisplayedTime = DateTime.MaxValue;
            m_isDirty = true;
            TrySaveDataToMainSaver();
        }

        #endregion
        
    }
    
}
