/*
 * Keeps the list of match series ids under one saver list key. FetchData asks the saver for data,
 * and OnDataUpToDate then reads the list or starts an empty one before calling OnDataFetched.
 * TryAddMatchSeries adds an id only once. Callers that change the list through MatchSeriesIds call
 * OnMatchSeriesIdsModified to mark it dirty and request a save.
 */
using System.Collections.Generic;

using UnityCustom.Saves;

namespace LanvaNix.Saves.MatchSaves
{
	public class MatchHistorySaveObject : ISaveObject
	{
		private List<int> m_matchSeriesIds;

		//=================================================================
		public MatchHistorySaveObject(IMetaSaveObject metaSaveObject, List<object> indexesData)
		:base(metaSaveObject, indexesData)
		{}

		//=================================================================
		public override void FetchData(ISaver saver, OnDataFetchedDelegate onDataFetchedDelegate = null, object additionalData = null)
		{
			base.FetchData(saver, onDataFetchedDelegate);

			saver.Fetch(this, null, OnDataUpToDate);
		}

		private void OnDataUpToDate(ISaver saver, bool success, object additionalData = null)
		{
			if (success)
			{
				MatchHistoryMetaSaveObject matchHistoryMetaSaveObject = MetaSaveObject as MatchHistoryMetaSaveObject;

				m_matchSeriesIds = saver.GetIntList(this, matchHistoryMetaSaveObject.MatchSeriesIdsField.FieldKey, m_matchSeriesIds);

				// A missing list becomes an empty list, so Contains and Add work after a
				// successful fetch.
				if (m_matchSeriesIds == null)
				{
					m_matchSeriesIds = new List<int>();
				}
			}

			OnDataFetched(saver, success);
		}

		protected override void SaveData(ISaver saver, OnDataUpdatedDelegate onDataUpdatedDelegate = null, bool changeUpdateTime = true)
		{
			base.SaveData(saver, onDataUpdatedDelegate, true);

			MatchHistoryMetaSaveObject matchHistoryMetaSaveObject = MetaSaveObject as MatchHistoryMetaSaveObject;

			// The whole list is written under its key, and then Save runs with the caller's
			// changeUpdateTime.
			saver.SetIntList(this, m_matchSeriesIds, matchHistoryMetaSaveObject.MatchSeriesIdsField.FieldKey);

			saver.Save(this, changeUpdateTime);
		}

		//=================================================================
		public List<int> MatchSeriesIds { get { return m_matchSeriesIds; } }

		public void OnMatchSeriesIdsModified()
		{
			m_isDirty = true;

			TrySaveDataToMainSaver();
		}

		/// <summary>
		/// Returns true only when the id was new; when save is false the addition is only marked
		/// dirty and is written on a later save.
		/// </summary>
		public bool TryAddMatchSeries(int newSeriesId, bool save = false)
		{
			if(!m_matchSeriesIds.Contains(newSeriesId))
			{
				m_matchSeriesIds.Add(newSeriesId);
				m_isDirty = true;

				if(save)
				{
					TrySaveDataToMainSaver();
				}
				return true;
			}
			return false;
		}
	}
}
