/*
 * Keeps one match's teams, scores and extra-time flag as a single five-int list that is stored
 * under one saver key. FetchData asks the saver to fetch, and the saver calls back OnDataUpToDate.
 * That callback reads the list, or builds it from the meta object's field defaults when nothing
 * comes back, and then reports through OnDataFetched. The properties read and write fixed
 * positions in that list and set the dirty flag. OnMatchFinished and OnMatchReplay write scores
 * and then request a save. A score of -1 marks a side as not played, and the result helpers
 * compare scores by match slot, 0 for team A and 1 for team B.
 */
using System.Collections.Generic;

using LanvaNix.GameConfiguration;
using LanvaNix.GameManagement;
using UnityCustom.Saves;

namespace LanvaNix.Saves.MatchSaves
{
	public class MatchDataSaveObject : ISaveObject
	{
        /// <summary>
        /// Positions inside m_groupedData; the order must match the order OnDataUpToDate uses to
        /// build defaults and the order of lists already stored.
        /// </summary>
        private const int C_TEAM_A_IDX = 0;
        private const int C_TEAM_B_IDX = 1;
        private const int C_TEAM_A_SCORE_IDX = 2;
        private const int C_TEAM_B_SCORE_IDX = 3;
        private const int C_PLAYED_EXTRA_TIME_IDX = 4;

		private int m_teamIdA;
		private int m_teamIdB;
		private int m_teamAScore;
		private int m_teamBScore;
		private bool m_playedExtraTime;

		/// <summary>
		/// Holds all five values and stays null until a successful fetch, so every property below
		/// throws a NullReferenceException before that.
		/// </summary>
		private List<int> m_groupedData;

		//=================================================================
		public MatchDataSaveObject(IMetaSaveObject metaSaveObject, List<object> indexesData)
		:base(metaSaveObject, indexesData)
		{}

		//=================================================================
		public override void FetchData(ISaver saver, OnDataFetchedDelegate onDataFetchedDelegate = null, object additionalData = null)
		{
			base.FetchData(saver, onDataFetchedDelegate);

			// The list is only filled in OnDataUpToDate, which the saver calls with the fetch
			// outcome.
			saver.Fetch(this, null, OnDataUpToDate);
		}

		private void OnDataUpToDate(ISaver saver, bool success, object additionalData = null)
		{
			if (success)
			{
				MatchDataMetaSaveObject matchDataMetaSaveObject = MetaSaveObject as MatchDataMetaSaveObject;

				// The current list is passed as the fallback value for this key.
				m_groupedData = saver.GetIntList(this, matchDataMetaSaveObject.GroupedDataListField.FieldKey, m_groupedData);

				// Builds the list in index order; for example, defaults of 0, 0, -1, -1 and false
				// would give [0, 0, -1, -1, 0].
				if (m_groupedData == null)
				{
					m_groupedData = new List<int>(5);
					m_groupedData.Add((int)matchDataMetaSaveObject.TeamIdAField.DefaultValue);
					m_groupedData.Add((int)matchDataMetaSaveObject.TeamIdBField.DefaultValue);
					m_groupedData.Add((int)matchDataMetaSaveObject.TeamAScoreField.DefaultValue);
					m_groupedData.Add((int)matchDataMetaSaveObject.TeamBScoreField.DefaultValue);
					m_groupedData.Add((bool)matchDataMetaSaveObject.PlayedExtraTimeField.DefaultValue ? 1 : 0);
				}
			}

			// Reached on failure too, in which case m_groupedData keeps whatever it held before.
			OnDataFetched(saver, success);
		}

		protected override void SaveData(ISaver saver, OnDataUpdatedDelegate onDataUpdatedDelegate = null, bool changeUpdateTime = true)
		{
			base.SaveData(saver, onDataUpdatedDelegate, true);

			MatchDataMetaSaveObject matchDataMetaSaveObject = MetaSaveObject as MatchDataMetaSaveObject;

			// All five values go out as one list under the grouped key, and Save then uses the
			// caller's changeUpdateTime.
			saver.SetIntList(this, m_groupedData, matchDataMetaSaveObject.GroupedDataListField.FieldKey);

			saver.Save(this, changeUpdateTime);

		}

		//=================================================================
		public void OnMatchFinished(GameMatchConfiguration gameMatchConfig, bool playedExtraTime)
		{
			// Score[0] belongs to team A and Score[1] to team B; the extra-time slot is written
			// directly, and m_isDirty is set so the save happens even if the score setters saw no
			// change.
			TeamAScore = gameMatchConfig.Score[0];
			TeamBScore = gameMatchConfig.Score[1];
			m_groupedData[C_PLAYED_EXTRA_TIME_IDX] = playedExtraTime ? 1 : 0;

			m_isDirty = true;
			TrySaveDataToMainSaver();
		}

		public void OnMatchReplay()
		{
			// Setting both scores to -1 returns the match to the not-played state, so
			// WasMatchPlayed becomes false.
			TeamAScore = -1;
			TeamBScore = -1;
			m_isDirty = true;
			TrySaveDataToMainSaver();
		}

		//=================================================================
		public int TeamIdA 
		{ 
			get { return m_groupedData[C_TEAM_A_IDX]; }
			set
			{
				// Only a real change sets the dirty flag, so assigning the same id again causes no
				// write.
				if (m_groupedData[C_TEAM_A_IDX] != value)
				{
					m_groupedData[C_TEAM_A_IDX] = value;
					m_isDirty = true;
				}
			}
		}

		public int TeamIdB 
		{ 
			get { return m_groupedData[C_TEAM_B_IDX]; }
			set
			{
				if (m_groupedData[C_TEAM_B_IDX] != value)
				{
					m_groupedData[C_TEAM_B_IDX] = value;
					m_isDirty = true;
				}
			}
		}

		public int TeamAScore 
		{ 
			get { return m_groupedData[C_TEAM_A_SCORE_IDX]; }
			set
			{
				if (m_groupedData[C_TEAM_A_SCORE_IDX] != value)
				{
					m_groupedData[C_TEAM_A_SCORE_IDX] = value;
					m_isDirty = true;
				}
			}
		}

		public int TeamBScore 
		{ 
			get { return m_groupedData[C_TEAM_B_SCORE_IDX]; }
			set
			{
				if (m_groupedData[C_TEAM_B_SCORE_IDX] != value)
				{
					m_groupedData[C_TEAM_B_SCORE_IDX] = value;
					m_isDirty = true;
				}
			}
		}

		/// <summary>
		/// True as soon as either score is 0 or more.
		/// </summary>
		public bool WasMatchPlayed()			{ return TeamAScore > -1 || TeamBScore > -1; }
		public bool HasTeamAWon()				{ return TeamAScore > TeamBScore; }
		public bool HasTeamBWon()				{ return TeamBScore > TeamAScore; }
        /// <summary>
        /// Slot 0 means team A, and any other value is treated as team B.
        /// </summary>
        public bool HasTeamWon(int teamMatchId) { if(teamMatchId == 0) { return HasTeamAWon(); } return HasTeamBWon(); }
        public bool HasTeamWonFromTeamId(int teamId) { if (teamId == TeamIdA) return HasTeamAWon(); return HasTeamBWon(); }
        /// <summary>
        /// Example: teamId equals TeamIdB, A scored 1 and B scored 3, so the slot is 1, scored is
        /// 3, conceded is 1, and the result is VICTORY; an unplayed match with -1 and -1 gives
        /// DRAW.
        /// </summary>
        public GameResultType GetMatchResult(int teamId) { int matchTeamId = GetTeamMatchId(teamId);  int scoredGoals = (matchTeamId == 1 ? TeamBScore : TeamAScore); int concededGoals = (matchTeamId == 1 ? TeamAScore : TeamBScore); if (scoredGoals == concededGoals) return GameResultType.DRAW; if (scoredGoals > concededGoals) return GameResultType.VICTORY; return GameResultType.DEFEAT; }
        public int GetScoredGoals(int teamMatchId) { if (teamMatchId == 0) return TeamAScore; return TeamBScore; }
        public int GetConcededGoals(int teamMatchId) { if (teamMatchId == 0) return TeamBScore; return TeamAScore; }

		/// <summary>
		/// Index 1 of the save object's indexes holds the series id and index 2 holds the match id.
		/// </summary>
		public int MatchSeriesId 				{ get { return (int)m_indexes[1].GetData(); } }
		public int MatchId 						{ get { return (int)m_indexes[2].GetData(); } }

		/// <summary>
		/// Unlike the team setters, this setter marks the object dirty even when the value does not
		/// change.
		/// </summary>
		public bool PlayedExtraTime 			{ get { return m_groupedData[C_PLAYED_EXTRA_TIME_IDX] == 1; } set { m_groupedData[C_PLAYED_EXTRA_TIME_IDX] = value ? 1 : 0; m_isDirty = true; } }

        public bool IsTeamPlaying(int teamId) { return (TeamIdA == teamId || TeamIdB == teamId); }
        /// <summary>
        /// Any id other than TeamIdA maps to slot 1, including ids of teams not playing.
        /// </summary>
        public int GetTeamMatchId(int teamId) { if (TeamIdA == teamId) return 0; return 1; }
        public int GetTeamId(int teamMatchId) { if (teamMatchId == 0) return TeamIdA; return TeamIdB; }
        public int GetOtherTeamId(int teamId) { if (TeamIdA == teamId) return TeamIdB; return TeamIdA; }

    }
}
