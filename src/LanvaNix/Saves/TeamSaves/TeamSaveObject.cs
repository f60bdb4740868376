/*
 * Persists a team's played character index, championship modifier id and ordered list of selected
 * characters. All of them are packed into one int list: the played index first, then the modifier
 * id, then every selected character id in order. Loading reads the first two slots and copies the
 * rest into the selection list; saving rewrites the list in the same layout. CopySelectedPlayers
 * refreshes the selection from a runtime team configuration and saves.
 */
using System.Collections.Generic;
using LanvaNix.GameConfiguration;
using UnityCustom.Saves;

namespace LanvaNix.Saves.TeamSaves
{
    public class TeamSaveObject : ISaveObject
    {
        private List<int> m_selectedCharacters;
        private int       m_playedCharacterIdx;
        private int m_championshipCharacteristicsModifierId;

        private List<int> m_groupedData;

        private const int C_PLAYED_CHARACTER_IDX                   = 0;
        private const int C_CHAMPIONSHIP_MODIFIER_IDX              = 1;
        /// <summary>
        /// Selected character ids start here and run to the end of the list; with ids 7 and 9 the
        /// list is [played, modifier, 7, 9].
        /// </summary>
        private const int C_START_SELECTED_CHARACTERS_IDX          = 2;


        public TeamSaveObject(IMetaSaveObject metaSaveObject, List<System.Object> indexesData)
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
                TeamMetaSaveObject metaSaveObject = MetaSaveObject as TeamMetaSaveObject;

                m_groupedData = saver.GetIntList(this, metaSaveObject.GroupedDataField.FieldKey, m_groupedData);
                if (m_groupedData == null)
                {
                    // first time retrieving this data
                    m_groupedData = new List<int>();
                    m_selectedCharacters = new List<int>();
                    m_playedCharacterIdx = (int)metaSaveObject.PlayedCharacterIdxField.DefaultValue;
                    m_championshipCharacteristicsModifierId = (int)metaSaveObject.ChampionshipCharacteristicsModifierIdField.DefaultValue;
                }
                else
                {
                    m_groupedData                       = saver.GetIntList(this, metaSaveObject.GroupedDataField.FieldKey, m_groupedData);
                    m_playedCharacterIdx                = m_groupedData[C_PLAYED_CHARACTER_IDX];
                    m_championshipCharacteristicsModifierId = m_groupedData[C_CHAMPIONSHIP_MODIFIER_IDX];

                    if (m_selectedCharacters == null)
                    {
                        m_selectedCharacters = new List<int>();
                    }
                    else
                    {
                        m_selectedCharacters.Clear();
                    }

                    // Copies every entry from index 2 to the end, so the selection length is
                    // derived from the stored list length.
                    for (int i = m_groupedData.Count, j = C_START_SELECTED_CHARACTERS_IDX; j < i; j++)
                    {
                        m_selectedCharacters.Add(m_groupedData[j]);
                    }
                }
            }
            
            // Called on failure too, leaving the fields untouched in that case.
            OnDataFetched(saver, success);
        }

        protected override void SaveData(ISaver saver, OnDataUpdatedDelegate onDataUpdatedDelegate = null, bool changeUpdateTime = true)
        {
            base.SaveData(saver, onDataUpdatedDelegate);

            TeamMetaSaveObject metaSaveObject = MetaSaveObject as TeamMetaSaveObject;

            // Requires a successful fetch beforehand, because m_groupedData and
            // m_selectedCharacters are created only there.
            m_groupedData.Clear();
            m_groupedData.Add(m_playedCharacterIdx);
          
            m_groupedData.Add(m_championshipCharacteristicsModifierId);
           

            for (int i = m_selectedCharacters.Count, j = 0; j < i; j++)
            {
                m_groupedData.Add(m_selectedCharacters[j]);
            }
            saver.SetIntList(this, m_groupedData, metaSaveObject.GroupedDataField.FieldKey);
            saver.Save(this, changeUpdateTime);
        }

        /// <summary>
        /// The list itself is returned, so callers can edit it in place; OnSelectionModified then
        /// marks the object dirty.
        /// </summary>
        public List<int> SelectedCharacters
        {
            get { return m_selectedCharacters; }
        }

        public int ChampionshipCharacteristicsModifierId
        {
            get { return m_championshipCharacteristicsModifierId; }
            set
            {
                // Marks dirty only on a real change and does not save by itself.
                if (m_championshipCharacteristicsModifierId != value)
                {
                    m_championshipCharacteristicsModifierId = value;
                    m_isDirty = true;
                }
            }
        }
        #region Update characters

        public void CopySelectedPlayers(RuntimeTeamConfig selectedTeamConfiguration)
        {
            int charactersCnt = selectedTeamConfiguration.PlayingCharactersCnt;

            m_selectedCharacters.Clear();
            for (int i = 0; i < charactersCnt; ++i)
            {
                // Stores the first PlayingCharactersCnt ids in configuration order.
                m_selectedCharacters.Add(selectedTeamConfiguration.OrderedCharactersIdx[i]);

                // The played index ends up as the last slot with a player id above -1. Example:
                // ids {-1, 4, -1} give index 1. If no slot qualifies, the previous value is kept.
                if (selectedTeamConfiguration.PlayersIds[i] > -1)
                {
                    m_playedCharacterIdx = i;
                }
            }

            m_isDirty = true;
            TrySaveDataToMainSaver();
        }
        #endregion

        public void OnSelectionModified()
        {
            m_isDirty = true;
        }

        public int TeamId
        {
            // Returns the second entry of the base class's index data, cast to int.
            get { return (int)m_indexes[1].GetData(); }
        }

    }
}
