/*
 * Persists one playing character's unlock flag, license count, license use and stamina. All four
 * values are packed into a single string list stored under one field key. Fetching asks the saver
 * for data and, in the callback, either applies the meta object's defaults when nothing is stored
 * or parses the list by fixed index. Saving rebuilds the list in the same index order. The update
 * methods change a value, mark the object dirty and try to save through the main saver.
 */
using System.Collections.Generic;
using LanvaNix.DatabaseManagement;
using UnityCustom.Saves;

namespace LanvaNix.Saves.TeamSaves
{
    public class PlayingCharacterSaveObject : ISaveObject
    {
        /// <summary>
        /// These indices must match the Add order in SaveData; reordering either side would parse
        /// values into the wrong fields.
        /// </summary>
        private const int C_IS_UNLOCKED_IDX = 0;
        private const int C_PLAYING_LICENSES_IDX = 1;
        private const int C_CURRENT_LICENSE_USE_IDX = 2;
        private const int C_STAMINA_IDX = 3;

        private bool     m_hasBeenUnlocked;
        private int      m_playingLicenceses;
        private float    m_currentPlayingLicenseUse;
        private float    m_stamina;
        private List<string> m_groupedData;

        public PlayingCharacterSaveObject(IMetaSaveObject metaSaveObject, List<System.Object> indexesData)
            : base(metaSaveObject, indexesData)
        { }

        public override void FetchData(ISaver saver, OnDataFetchedDelegate onDataFetchedDelegate = null, System.Object additionalData = null)
        {
            base.FetchData(saver, onDataFetchedDelegate);
            // The saver reports back asynchronously through OnDataUpToDate; the data fields stay
            // unset until that callback runs.
            saver.Fetch(this, null, OnDataUpToDate);
        }

        private void OnDataUpToDate(ISaver saver, bool success, System.Object additionalData = null)
        {
            if (success)
            {
                PlayingCharacterMetaSaveObject metaSaveObject = MetaSaveObject as PlayingCharacterMetaSaveObject;

                // The current list is passed as the fallback, so a null result here means neither
                // stored data nor an earlier list exists.
                m_groupedData = saver.GetStringList(this, metaSaveObject.GroupedDataField.FieldKey, m_groupedData);
                if (m_groupedData == null)
                {
                    // first time retrieving this data
                    m_groupedData = new List<string>(4);

                    m_hasBeenUnlocked = (bool)metaSaveObject.HasBeenUnlockedField.DefaultValue;
                    m_playingLicenceses = (int)metaSaveObject.PlayingLicencesesField.DefaultValue;
                    m_currentPlayingLicenseUse = (float)metaSaveObject.CurrentPlayingLicenceUseField.DefaultValue;
                    m_stamina = (float)metaSaveObject.StaminaField.DefaultValue;
                }
                else
                {
                    // Parsing assumes the stored list holds at least four entries written by
                    // SaveData.
                    m_hasBeenUnlocked = bool.Parse(m_groupedData[C_IS_UNLOCKED_IDX]);
                    m_playingLicenceses = int.Parse(m_groupedData[C_PLAYING_LICENSES_IDX]);
                    m_currentPlayingLicenseUse = float.Parse(m_groupedData[C_CURRENT_LICENSE_USE_IDX]);
                    m_stamina = float.Parse(m_groupedData[C_STAMINA_IDX]);
                }
            }

            // OnDataFetched is called on failure too, so listeners learn the fetch ended; the
            // fields are simply left as they were.
            OnDataFetched(saver, success);
            
        }

        protected override void SaveData(ISaver saver, OnDataUpdatedDelegate onDataUpdatedDelegate = null, bool changeUpdateTime = true)
        {
            base.SaveData(saver, onDataUpdatedDelegate);

            PlayingCharacterMetaSaveObject metaSaveObject = MetaSaveObject as PlayingCharacterMetaSaveObject;

            // Requires a prior successful fetch, since that is the only place m_groupedData is
            // created.
            m_groupedData.Clear();
            m_groupedData.Add(m_hasBeenUnlocked.ToString());
            m_groupedData.Add(m_playingLicenceses.ToString());
            m_groupedData.Add(m_currentPlayingLicenseUse.ToString());
            m_groupedData.Add(m_stamina.ToString());
            saver.SetStringList(this, m_groupedData, metaSaveObject.GroupedDataField.FieldKey);
            saver.Save(this, changeUpdateTime);
        }

        /// <summary>
        /// Copies each of the three runtime values only when it differs, so dirtiness reflects real
        /// changes. Passing save as false only marks the object dirty and leaves saving to a later
        /// call.
        /// </summary>
        public void UpdateMatchData(CharacterRuntimeData characterRuntimeData, bool save = true)
        {
            if (m_playingLicenceses != characterRuntimeData.CurrentPlayingLicenses)
            {
                m_playingLicenceses = characterRuntimeData.CurrentPlayingLicenses;
                m_isDirty = true;
            }

            if (m_stamina != characterRuntimeData.CurrentStamina)
            {
                m_stamina = characterRuntimeData.CurrentStamina;
                m_isDirty = true;
            }

            if (m_currentPlayingLicenseUse != characterRuntimeData.CurrentLicenseUse)
            {
                m_currentPlayingLicenseUse = characterRuntimeData.CurrentLicenseUse;
                m_isDirty = true;
            }

            if (save)
            {
                TrySaveDataToMainSaver();
            }
        }

        public void UpdateStamina(float currentStamina)
        {
            if (m_stamina != currentStamina)
            {
                m_stamina = currentStamina;
                m_isDirty = true;
            }

            // Unlike Unlock, this tries to save even when the stamina did not change.
            TrySaveDataToMainSaver();
        }

        public void UpdatePlayingLicenses(int currentPlayingLicenses)
        {
            if (m_playingLicenceses != currentPlayingLicenses)
            {
                m_playingLicenceses = currentPlayingLicenses;
                m_isDirty = true;
            }

            TrySaveDataToMainSaver();
        }

        public void Unlock()
        {
            // Unlocking is one-way here; repeat calls do nothing and trigger no save.
            if (!m_hasBeenUnlocked)
            {
                m_hasBeenUnlocked = true;
                m_isDirty = true;
                TrySaveDataToMainSaver();
            }
        }

        public int PlayingLicenceses
        {
            get { return m_playingLicenceses; }
        }

        public float Stamina
        {
            get { return m_stamina; }
        }

        public float CurrentPlayingLicenseUse
        {
            get { return m_currentPlayingLicenseUse; }
        }

        public bool HasBeenUnlocked
        {
            get { return m_hasBeenUnlocked; }
        }
    }
}
