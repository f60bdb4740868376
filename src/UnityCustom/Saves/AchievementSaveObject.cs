/*
 * Keeps one saved integer, the highest achievement step reached. FetchData starts a fetch whose
 * callback reads the value, SaveData writes it back, and OnAchievementStepValidated only lets it
 * grow before marking the object dirty.
 */
using UnityEngine;

namespace UnityCustom.Saves
{
	public class AchievementSaveObject : ISaveObject
	{
		private int m_lastStepValidated;
		
		public AchievementSaveObject(IMetaSaveObject metaSaveObject, System.Collections.Generic.List<object> indexesData)
			: base(metaSaveObject, indexesData)
		{
		}

		public override void FetchData(ISaver saver, OnDataFetchedDelegate onDataFetchedDelegate = null, object additionalData = null)
		{
			base.FetchData(saver, onDataFetchedDelegate, additionalData);
			// The base call runs first; OnDataUpToDate is the callback the saver gets for this
			// fetch.
			saver.Fetch(this, additionalData, OnDataUpToDate);
		}
		
		void OnDataUpToDate(ISaver saver, bool success, object additionalData = null)
		{
			if (success)
			{
				AchievementMetaSaveObject metaSaveObject = MetaSaveObject as AchievementMetaSaveObject;

                m_lastStepValidated = saver.GetInt(this, metaSaveObject.LastStepValidatedField.FieldKey, (int)metaSaveObject.LastStepValidatedField.DefaultValue);
			}
			
			// Runs on success and failure alike, so callers are always told the fetch ended; on
			// failure the field keeps its previous value.
			OnDataFetched(saver, success, additionalData);
		}

        protected override void SaveData(ISaver saver, OnDataUpdatedDelegate onDataUpdatedDelegate = null, bool changeUpdateTime = true)
        {
            base.SaveData(saver, onDataUpdatedDelegate, changeUpdateTime);
			AchievementMetaSaveObject metaSaveObject = MetaSaveObject as AchievementMetaSaveObject;
			saver.SetInt(this, m_lastStepValidated, metaSaveObject.LastStepValidatedField.FieldKey);

			saver.Save(this, true);
        }

		public bool OnAchievementStepValidated(int validatedStep, bool saveData)
		{
			// Steps only move forward: with 3 stored, step 2 returns false and changes nothing,
			// while step 5 stores 5 and returns true.
			if (m_lastStepValidated < validatedStep)
			{
				m_lastStepValidated = validatedStep;
				m_isDirty = true;
				if (saveData)
					TrySaveDataToMainSaver();
				return true;
			}
			return false;
		}
		
		public int LastStepValidated { get { return m_lastStepValidated; } }
	}
}
