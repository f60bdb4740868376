/*
 * Records a match's goals as a flat int list with two ints per goal: the scorer id, then the goal
 * time and match team packed into one value. AddGoalData appends and marks the object dirty
 * without saving; SaveGoalsData or ResetGoalData request the save. Fetching works like the other
 * save objects, with a missing list replaced by an empty one.
 */
using System.Collections.Generic;

using UnityEngine;

using UnityCustom.Saves;

namespace LanvaNix.Saves.MatchSaves
{
	public class MatchSummarySaveObject : ISaveObject
	{
		private const int C_SCORER_ID_IDX = 0;
		private const int C_SCORER_TIME_AND_TEAM_IDX = 1;

		/// <summary>
		/// The team id sits in the last decimal digit, so it must be between 0 and 9 to decode
		/// correctly.
		/// </summary>
		private const int C_TIME_MULTIPLIER = 10;
		private const int C_INTS_PER_GOAL = 2;
		private List<int> m_goalsData;

		//=================================================================
		public MatchSummarySaveObject(IMetaSaveObject metaSaveObject, List<object> indexesData)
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
				MatchSummaryMetaSaveObject matchHistoryMetaSaveObject = MetaSaveObject as MatchSummaryMetaSaveObject;

				m_goalsData = saver.GetIntList(this, matchHistoryMetaSaveObject.GoalsDataField.FieldKey, m_goalsData);

				if (m_goalsData == null)
				{
					m_goalsData = new List<int>();
				}
			}

			OnDataFetched(saver, success);
		}

		protected override void SaveData(ISaver saver, OnDataUpdatedDelegate onDataUpdatedDelegate = null, bool changeUpdateTime = true)
		{
			base.SaveData(saver, onDataUpdatedDelegate, true);

			MatchSummaryMetaSaveObject matchHistoryMetaSaveObject = MetaSaveObject as MatchSummaryMetaSaveObject;

			saver.SetIntList(this, m_goalsData, matchHistoryMetaSaveObject.GoalsDataField.FieldKey);

			saver.Save(this, changeUpdateTime);
		}

		//=================================================================
		public int GetGoalsCnt()
		{
			if (m_goalsData != null)
			{
				// Integer division by two ints per goal; a stray odd int is ignored.
				return m_goalsData.Count / C_INTS_PER_GOAL;
			}
			return 0;
		}

		public void GetGoalData(int goaldIdx, out int matchTeamId, out int scorerId, out int goalTime)
		{
			// Goal n occupies positions 2n and 2n+1.
			scorerId = m_goalsData[goaldIdx * C_INTS_PER_GOAL + C_SCORER_ID_IDX];
			int bdTime = m_goalsData[goaldIdx * C_INTS_PER_GOAL + C_SCORER_TIME_AND_TEAM_IDX];

			// A negative packed value comes from a negative goal time, and only the team survives
			// decoding; for example, -11 gives team 1 and time -1.
			if(bdTime < 0)
			{
				matchTeamId = (-1 * bdTime) % C_TIME_MULTIPLIER;
				goalTime = -1;
			}
			else
			{
				matchTeamId = bdTime % C_TIME_MULTIPLIER;
				goalTime = (bdTime / C_TIME_MULTIPLIER);
			}
		}

		public void AddGoalData(int matchTeamId, int scorerId, int goalTime)
		{
			m_goalsData.Add(scorerId);
			// Example: team 1 scoring at time 57 packs to 571. Mathf.Sign returns 1 for 0, so a
			// goal at time 0 for team 1 packs to 1 and decodes as team 1 at time 0.
			m_goalsData.Add(goalTime * C_TIME_MULTIPLIER + (int)Mathf.Sign(goalTime) * matchTeamId);
			m_isDirty = true;
		}

		public void ResetGoalData()
		{
			m_goalsData.Clear();
			m_isDirty = true;
			TrySaveDataToMainSaver();
		}

		public void SaveGoalsData()
		{
			TrySaveDataToMainSaver();
		}
	}
}
