/*
 * Tracks a series of matches grouped into phases. It saves one array of match ids per phase, plus
 * the game mode id, current phase, next match index, number of matches the player finished and the
 * series creation date, each under its own saver key. On fetch, a missing match list becomes empty
 * and the int fields fall back to the meta object's defaults. PrepareMatchCreation grows a phase's
 * array and returns the first new slot, which CreateMatchDataInSeries fills and uses to create the
 * match's MatchDataSaveObject. UpdateNextMatchIdx and OnPhaseFinished move the position forward
 * through the phases.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using LanvaNix.GameManagement;
using UnityCustom.Saves;

namespace LanvaNix.Saves.MatchSaves
{
	public class MatchSeriesSaveObject : ISaveObject
	{
		/// <summary>
		/// The list index is the phase index; each array holds that phase's match ids by match
		/// index.
		/// </summary>
		private List<int[]> m_matchIds;
		private int m_playerFinishedMatchesCnt;
		private int m_gameModeId;
		private int m_currentPhase;
		private int m_nextMatchIdx;

		private DateTime m_seriesCreationDate;

		//=================================================================
		public MatchSeriesSaveObject(IMetaSaveObject metaSaveObject, List<object> indexesData)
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
				MatchSeriesMetaSaveObject matchMetaSaveObject = MetaSaveObject as MatchSeriesMetaSaveObject;

				m_matchIds = saver.GetListOfIntArrays(this, matchMetaSaveObject.MatchesIdsField.FieldKey, m_matchIds);

				if (m_matchIds == null)
				{
					m_matchIds = new List<int[]>();
				}

				m_gameModeId = saver.GetInt(this, matchMetaSaveObject.GameModeIdField.FieldKey, (int)matchMetaSaveObject.GameModeIdField.DefaultValue);
				m_currentPhase = saver.GetInt(this, matchMetaSaveObject.CurrentPhaseField.FieldKey, (int)matchMetaSaveObject.CurrentPhaseField.DefaultValue);
				m_nextMatchIdx = saver.GetInt(this, matchMetaSaveObject.NextMatchIdxField.FieldKey, (int)matchMetaSaveObject.NextMatchIdxField.DefaultValue);
				m_playerFinishedMatchesCnt = saver.GetInt(this, matchMetaSaveObject.PlayerFinishedMatchesCntField.FieldKey, (int)matchMetaSaveObject.PlayerFinishedMatchesCntField.DefaultValue);

				// No default is passed for the creation date, unlike the int fields above.
				m_seriesCreationDate = saver.GetDateTime(this, matchMetaSaveObject.SeriesCreationDateField.FieldKey);
			}

			OnDataFetched(saver, success);
		}

		protected override void SaveData(ISaver saver, OnDataUpdatedDelegate onDataUpdatedDelegate = null, bool changeUpdateTime = true)
		{
			base.SaveData(saver, onDataUpdatedDelegate, true);

			MatchSeriesMetaSaveObject matchMetaSaveObject = MetaSaveObject as MatchSeriesMetaSaveObject;

			saver.SetListOfIntArrays(this, m_matchIds, matchMetaSaveObject.MatchesIdsField.FieldKey);

			saver.SetInt(this, m_gameModeId, matchMetaSaveObject.GameModeIdField.FieldKey);
			saver.SetInt(this, m_currentPhase, matchMetaSaveObject.CurrentPhaseField.FieldKey);
			saver.SetInt(this, m_nextMatchIdx, matchMetaSaveObject.NextMatchIdxField.FieldKey);
			saver.SetInt(this, m_playerFinishedMatchesCnt, matchMetaSaveObject.PlayerFinishedMatchesCntField.FieldKey);

			saver.SetDateTime(this, m_seriesCreationDate, matchMetaSaveObject.SeriesCreationDateField.FieldKey);

			saver.Save(this, changeUpdateTime);
		}

		//=================================================================
		public void InitData(int gameModeId)
		{
			m_gameModeId = gameModeId;
			// Stamped with local time when the series is initialised.
			m_seriesCreationDate = DateTime.Now;

			m_isDirty = true;
			TrySaveDataToMainSaver();
		}

		/// <summary>
		/// Returns the index of the first slot added. Example: a phase holding 4 ids with
		/// additionalMatches 2 grows to 6 and returns 4. When phaseIdx is at or beyond Count, only
		/// one array is appended at the end, so it lands at phaseIdx only when phaseIdx equals
		/// Count.
		/// </summary>
		public int PrepareMatchCreation(int phaseIdx, int additionalMatches)
		{
			if (m_matchIds.Count <= phaseIdx)
			{
				m_matchIds.Add(new int[additionalMatches]);
				return 0;
			}
			else
			{
				int[] matchIdsPhase = m_matchIds[phaseIdx];
				if(matchIdsPhase == null)
				{
					m_matchIds[phaseIdx] = new int[additionalMatches];
					return 0;
				}
				else
				{
					int length = matchIdsPhase.Length;

					// Array.Resize allocates a new array and copies the old entries, so the result
					// must be stored back into the list, which still points at the old array.
					Array.Resize(ref matchIdsPhase, length + additionalMatches);

					m_matchIds[phaseIdx] = matchIdsPhase;

					return length;
				}
			}
		}

		public MatchDataSaveObject CreateMatchDataInSeries(string gameId, int matchId, int teamIdA, int teamIdB, MatchDataMetaSaveObject matchDataMetaSaveObject, int phaseIdx, int matchIdx)
		{
			// The slot must already be reserved by PrepareMatchCreation or SetPhasesCnt, or
			// indexing throws.
			int[] matchIdsPhase = m_matchIds[phaseIdx];
			matchIdsPhase[matchIdx] = matchId;

			// The match data is keyed by game id, this series id and match id; the team setters
			// mark it dirty only when the ids change before the save request.
			MatchDataSaveObject matchData = matchDataMetaSaveObject.FetchSaveObjectInstance(gameId, SeriesId, matchId);

			matchData.TeamIdA = teamIdA;
			matchData.TeamIdB = teamIdB;

			matchData.TrySaveDataToMainSaver();

			return matchData;
		}

		/// <summary>
		/// Used after MatchIds has been changed directly, because the list gives no notice of its
		/// own changes.
		/// </summary>
		public void OnMatchIdsModified()
		{
			m_isDirty = true;

			TrySaveDataToMainSaver();
		}

		/// <summary>
		/// Pads the list with empty arrays up to phasesCnt and never removes phases.
		/// </summary>
		public void SetPhasesCnt(int phasesCnt)
		{
			while (m_matchIds.Count < phasesCnt)
			{
				m_matchIds.Add(new int[0]);
			}
		}

		public void OnMatchFinished()
		{
			m_playerFinishedMatchesCnt++;

			m_isDirty = true;
			TrySaveDataToMainSaver();
		}

		public void OnPhaseFinished(int finishedPhase)
		{
			// Advances only while a later phase exists; for example, with 3 phases and current
			// phase 2 nothing changes.
			if(m_currentPhase + 1 < m_matchIds.Count)
			{
				m_currentPhase++;
				m_nextMatchIdx = 0;

				m_isDirty = true;
				TrySaveDataToMainSaver();
			}
		}

		public bool IsEmpty() { return m_matchIds.Count == 0; }
		/// <summary>
		/// Returns true without storing when the index is past the last slot of the phase, for
		/// example 4 in a phase of length 4; otherwise it stores the index, saves and returns
		/// false.
		/// </summary>
		public bool UpdateNextMatchIdx(int nextMatchIdx, int phaseIdx)
		{
			if(nextMatchIdx > m_matchIds[phaseIdx].Length - 1)
			{
				return true;
			}

			m_nextMatchIdx = nextMatchIdx;

			m_isDirty = true;
			TrySaveDataToMainSaver();

			return false;
		}

		public void OnMatchReplay(bool wasOngoingMatch)
		{
			// The finished-match count is only reduced when the replayed match was the ongoing
			// one.
			if(wasOngoingMatch)
			{
				m_playerFinishedMatchesCnt--;
			}
			m_isDirty = true;
			TrySaveDataToMainSaver();
		}

		//=================================================================
		public int SeriesId { get { return (int)m_indexes[1].GetData(); } }

		public List<int[]> MatchIds { get { return m_matchIds; } }

		/// <summary>
		/// True when the id appears in that phase's array.
		/// </summary>
		public bool ContainsMatchId(int currentMatchId, int phaseIdx) { return Array.IndexOf(m_matchIds[phaseIdx], currentMatchId) > -1; }

		public int PlayerFinishedMatchesCnt { get { return m_playerFinishedMatchesCnt; } }
		public int NextMatchIdx { get { return m_nextMatchIdx; } }
		public int CurrentPhase { get { return m_currentPhase; } }
		public int GameModeId { get { return m_gameModeId; } }
		public DateTime SeriesCreationDate { get { return m_seriesCreationDate; } }
	}
}
