using System;
using System.Collections.Generic;
using UnityCustom.Saves;

namespace LanvaNix.Saves
{
    /// <summary>
    /// One saved game: user name, creation and last update dates, selected team, running
    /// championship season, daily cup series and the backend character linked to it. Keyed by the
    /// game id alone.
    /// </summary>
    public class SavedGameSaveObject : ISaveObject
    {
        private string   m_userName;
        private DateTime m_creationDate;
        private DateTime m_lastUpdateDate;
        private int      m_selectedTeamId;
        private int      m_championshipSeasonId;
        private int      m_dailycupSeriesId;
        private string   m_playfabCharacterId;

        public SavedGameSaveObject(IMetaSaveObject metaSaveObject, List<System.Object> indexesData)
            : base(metaSaveObject, indexesData)
        { }

        public override void FetchData(ISaver saver, OnDataFetchedDelegate onDataFetchedDelegate = null, System.Object additionalData = null)
        {
            base.FetchData(saver, onDataFetchedDelegate);
            saver.Fetch(this, null, OnDataUpToDate);
        }

        private void OnDataUpToDate(ISaver saver, bool success, System.Object additionalData = null)
        {
            if (success)
            {
                SavedGameMetaSaveObject metaSaveObject = MetaSaveObject as SavedGameMetaSaveObject;

                m_userName = saver.GetString(this, metaSaveObject.UsernameField.FieldKey, (string)metaSaveObject.UsernameField.DefaultValue);
                m_creationDate = saver.GetDateTime(this, metaSaveObject.CreationDateField.FieldKey);
                m_lastUpdateDate = saver.GetDateTime(this, metaSaveObject.LastUpdateDateField.FieldKey);
                m_selectedTeamId = saver.GetInt(this, metaSaveObject.SelectedTeamIdField.FieldKey, (int)metaSaveObject.SelectedTeamIdField.DefaultValue);
                m_championshipSeasonId = saver.GetInt(this, metaSaveObject.ChampionshipSeasonIdField.FieldKey, (int)metaSaveObject.ChampionshipSeasonIdField.DefaultValue);
                m_dailycupSeriesId = saver.GetInt(this, metaSaveObject.DailycupSeriesIdField.FieldKey, (int)metaSaveObject.DailycupSeriesIdField.DefaultValue);
                m_playfabCharacterId = saver.GetString(this, metaSaveObject.PlayfabCharacterIdField.FieldKey, (string)metaSaveObject.PlayfabCharacterIdField.DefaultValue);
            }

            OnDataFetched(saver, success);
        }

        /// <summary>
        /// Every save of the game counts as an update of it, so the last update date is set to now
        /// unless the caller asks to keep the time.
        /// </summary>
        protected override void SaveData(ISaver saver, OnDataUpdatedDelegate onDataUpdatedDelegate = null, bool changeUpdateTime = true)
        {
            base.SaveData(saver, onDataUpdatedDelegate);

            SavedGameMetaSaveObject metaSaveObject = MetaSaveObject as SavedGameMetaSaveObject;

            if (changeUpdateTime)
            {
                m_lastUpdateDate = DateTime.Now;
            }

            saver.SetString(this, m_userName, metaSaveObject.UsernameField.FieldKey);
            saver.SetDateTime(this, m_creationDate, metaSaveObject.CreationDateField.FieldKey);
            saver.SetDateTime(this, m_lastUpdateDate, metaSaveObject.LastUpdateDateField.FieldKey);
            saver.SetInt(this, m_selectedTeamId, metaSaveObject.SelectedTeamIdField.FieldKey);
            saver.SetInt(this, m_championshipSeasonId, metaSaveObject.ChampionshipSeasonIdField.FieldKey);
            saver.SetInt(this, m_dailycupSeriesId, metaSaveObject.DailycupSeriesIdField.FieldKey);
            saver.SetString(this, m_playfabCharacterId, metaSaveObject.PlayfabCharacterIdField.FieldKey);

            saver.Save(this, changeUpdateTime);
        }

        /// <summary>
        /// Sets the user name and the team of a new game, dates it and saves it at once.
        /// </summary>
        public void InitSavedGame(string userName, int selectedTeamId)
        {
            m_userName = userName;
            m_selectedTeamId = selectedTeamId;
            m_creationDate = DateTime.Now;
            m_lastUpdateDate = m_creationDate;

            m_isDirty = true;
            TrySaveDataToMainSaver();
        }

        #region Backend character

        /// <summary>
        /// Any non-empty character id counts as linked.
        /// </summary>
        public bool IsLinkedToPlayfabCharacter()
        {
            return string.IsNullOrEmpty(m_playfabCharacterId) == false;
        }

        public void OnPlayfabCharacterLinked(string playfabCharacterId)
        {
            m_playfabCharacterId = playfabCharacterId;
            m_isDirty = true;
            TrySaveDataToMainSaver();
        }

        public void UnlinkPlayfabCharacter()
        {
            m_playfabCharacterId = string.Empty;
            m_isDirty = true;
            TrySaveDataToMainSaver();
        }

        #endregion

        /// <summary>
        /// The game id is the only index of the record.
        /// </summary>
        public string SavedGameId => (string)m_indexes[0].GetData();

        public string UserName => m_userName;
        public DateTime CreationDate => m_creationDate;
        public DateTime LastUpdateDate => m_lastUpdateDate;
        public int SelectedTeamId => m_selectedTeamId;
        public string PlayfabCharacterId => m_playfabCharacterId;

        /// <summary>
        /// Setting only marks dirty; the callers save.
        /// </summary>
        public int ChampionshipSeasonId
        {
            get { return m_championshipSeasonId; }
            set
            {
                if (m_championshipSeasonId != value)
                {
                    m_championshipSeasonId = value;
                    m_isDirty = true;
                }
            }
        }

        /// <summary>
        /// Setting only marks dirty; the callers save.
        /// </summary>
        public int DailycupSeriesId
        {
            get { return m_dailycupSeriesId; }
            set
            {
                if (m_dailycupSeriesId != value)
                {
                    m_dailycupSeriesId = value;
                    m_isDirty = true;
                }
            }
        }
    }
}
