using System.Collections.Generic;

using LanvaNix.Gameplay.Stats;
using UnityCustom.Saves;

namespace LanvaNix.Saves.OngoingMatch
{
	/// <summary>
	/// Per-team state of the match in progress: the team selection (ordered character indexes),
	/// the player id of each playing position, and shots and goals per period.
	/// </summary>
	public class OngoingMatchTeamSaveObject : ISaveObject
	{
		private List<int> m_teamSelection;
		private List<int> m_playersIds;
		private List<int> m_shootsPerPeriod;
		private List<int> m_goalsPerPeriod;

		//=================================================================
		public OngoingMatchTeamSaveObject(IMetaSaveObject metaSaveObject, List<object> indexesData)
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
				OngoingMatchTeamMetaSaveObject metaSave = MetaSaveObject as OngoingMatchTeamMetaSaveObject;

				// A missing list becomes empty, so the loaders never see null.
				m_teamSelection = saver.GetIntList(this, metaSave.TeamSelectionField.FieldKey, m_teamSelection);
				if (m_teamSelection == null)
				{
					m_teamSelection = new List<int>();
				}

				m_playersIds = saver.GetIntList(this, metaSave.PlayersIdsField.FieldKey, m_playersIds);
				if (m_playersIds == null)
				{
					m_playersIds = new List<int>();
				}

				m_shootsPerPeriod = saver.GetIntList(this, metaSave.ShootsPerPeriodField.FieldKey, m_shootsPerPeriod);
				if (m_shootsPerPeriod == null)
				{
					m_shootsPerPeriod = new List<int>();
				}

				m_goalsPerPeriod = saver.GetIntList(this, metaSave.GoalsPerPeriodField.FieldKey, m_goalsPerPeriod);
				if (m_goalsPerPeriod == null)
				{
					m_goalsPerPeriod = new List<int>();
				}
			}

			OnDataFetched(saver, success);
		}

		protected override void SaveData(ISaver saver, OnDataUpdatedDelegate onDataUpdatedDelegate = null, bool changeUpdateTime = true)
		{
			base.SaveData(saver, onDataUpdatedDelegate, true);

			OngoingMatchTeamMetaSaveObject metaSave = MetaSaveObject as OngoingMatchTeamMetaSaveObject;

			saver.SetIntList(this, m_teamSelection, metaSave.TeamSelectionField.FieldKey);
			saver.SetIntList(this, m_playersIds, metaSave.PlayersIdsField.FieldKey);
			saver.SetIntList(this, m_shootsPerPeriod, metaSave.ShootsPerPeriodField.FieldKey);
			saver.SetIntList(this, m_goalsPerPeriod, metaSave.GoalsPerPeriodField.FieldKey);

			saver.Save(this, changeUpdateTime);
		}

		//=================================================================
		/// <summary>
		/// Copies the team's selection order and the player id of each playing position.
		/// </summary>
		public void CopyTeamSelectionData(List<int> orderedCharactersIdx, int[] playersIds)
		{
			m_teamSelection.Clear();
			m_teamSelection.AddRange(orderedCharactersIdx);

			m_playersIds.Clear();
			m_playersIds.AddRange(playersIds);

			m_isDirty = true;
		}

		/// <summary>
		/// Copies shots and goals per period; null stats (a match first started or replayed) leave
		/// both lists empty.
		/// </summary>
		public void UpdateTeamStats(SummaryGameStats summaryGameStats)
		{
			m_shootsPerPeriod.Clear();
			m_goalsPerPeriod.Clear();

			if (summaryGameStats != null)
			{
				m_shootsPerPeriod.AddRange(summaryGameStats.ShootsPerPeriod);
				m_goalsPerPeriod.AddRange(summaryGameStats.GoalsPerPeriod);
			}

			m_isDirty = true;
		}

		//=================================================================
		public List<int> TeamSelection 		{ get { return m_teamSelection; } }
		public List<int> PlayersIds 		{ get { return m_playersIds; } }
		public List<int> ShootsPerPeriod 	{ get { return m_shootsPerPeriod; } }
		public List<int> GoalsPerPeriod 	{ get { return m_goalsPerPeriod; } }

		/// <summary>
		/// The score of the team: the sum of its goals per period.
		/// </summary>
		public int TotalGoals
		{
			get
			{
				int totalGoals = 0;
				for (int i = m_goalsPerPeriod.Count - 1; i > -1; --i)
				{
					totalGoals += m_goalsPerPeriod[i];
				}
				return totalGoals;
			}
		}
	}
}
