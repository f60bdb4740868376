/*
 * Stores one float statistic plus a flag recording whether it has ever been set. Fetching reads
 * both values with the meta object's defaults, and SaveData writes both and then saves.
 */
using UnityEngine;

namespace UnityCustom.Saves
{
	public class GameStatsSaveObject : ISaveObject
	{
		private float m_currentStatsValue;
        private bool m_isInitialized;
		
		public GameStatsSaveObject(IMetaSaveObject metaSaveObject, System.Collections.Generic.List<object> indexesData)
			: base(metaSaveObject, indexesData)
		{
		}

		public override void FetchData(ISaver saver, OnDataFetchedDelegate onDataFetchedDelegate = null, object additionalData = null)
		{   
			base.FetchData(saver, onDataFetchedDelegate, additionalData);
			// additionalData is not passed to the fetch, so the callback and OnDataFetched get
			// none back.
			saver.Fetch(this, null, OnDataUpToDate);
		}
		
		private void OnDataUpToDate(ISaver saver, bool success, object additionalData = null)
		{
			if (success)
			{
				GameStatsMetaSaveObject metaSaveObject = MetaSaveObject as GameStatsMetaSaveObject;
                m_currentStatsValue = saver.GetFloat(this, metaSaveObject.CurrentStatsValueField.FieldKey, (float)metaSaveObject.CurrentStatsValueField.DefaultValue);
                m_isInitialized = saver.GetBool(this, metaSaveObject.IsStatInitValueField.FieldKey, (bool)metaSaveObject.IsStatInitValueField.DefaultValue);
			}
			
			OnDataFetched(saver, success);		
		}

        protected override void SaveData(ISaver saver, OnDataUpdatedDelegate onDataUpdatedDelegate = null, bool changeUpdateTime = true)
        {
            base.SaveData(saver, onDataUpdatedDelegate, changeUpdateTime);
			GameStatsMetaSaveObject metaSaveObject = MetaSaveObject as GameStatsMetaSaveObject;
            saver.SetFloat(this, m_currentStatsValue, metaSaveObject.CurrentStatsValueField.FieldKey);
            saver.SetBool(this, m_isInitialized, metaSaveObject.IsStatInitValueField.FieldKey);
			
            // Save is always given true, whatever changeUpdateTime holds.
            saver.Save(this, true);
        }

		public float CurrentStatsValue { get { return m_currentStatsValue; } }

		/// <summary>
		/// Reads the second index as the stat id. The cast assumes that index holds a boxed int.
		/// </summary>
		public int StatId { get { return (int)m_indexes[1].GetData(); } }

        public bool IsInitialized { get { return m_isInitialized; } }

        public void UpdateStatsValue(float newValue, bool saveData)
        {
            // The initialized flag forces the first write. With a stored 0 and the flag unset,
            // UpdateStatsValue(0) still stores 0, sets the flag and marks dirty; later calls with
            // an equal value do nothing.
            if (m_currentStatsValue != newValue || !m_isInitialized)
            {
                m_isInitialized = true;
                m_currentStatsValue = newValue;
                m_isDirty = true;
                if (saveData)
                    TrySaveDataToMainSaver();
            }
        }
	}
}
