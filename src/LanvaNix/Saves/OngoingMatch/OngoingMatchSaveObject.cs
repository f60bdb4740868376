using System.Collections.Generic;

using LanvaNix.Saves.MatchSaves;
using UnityCustom.Saves;

namespace LanvaNix.Saves.OngoingMatch
{
	/// <summary>
	/// General state of the match in progress of a saved game: game mode, both team ids, the
	/// series and match it belongs to, the current period, and the weak money spent, playing
	/// licenses bought and stamina restored during it. A match is saved from Init until it is
	/// finished; MatchSeries and MatchId report its ids only while it is saved, but the ids are kept
	/// afterwards, so IsLinkedToMatchData still names the last match that was saved.
	/// </summary>
	public class OngoingMatchSaveObject : ISaveObject
	{
		/// <summary>
		/// Game mode id of a game with no match saved, and series and match id of a match that
		/// belongs to no series.
		/// </summary>
		private const int C_NO_ID = -1;

		private int m_gameModeId;
		private int m_teamIdA;
		private int m_teamIdB;
		private int m_matchSeries;
		private int m_matchId;
		private int m_currentPeriod;

		private int m_spentMoney;
		private int m_playingLicensesPurchased;
		private int m_staminaRestored;

		//=================================================================
		public OngoingMatchSaveObject(IMetaSaveObject metaSaveObject, List<object> indexesData)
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
				OngoingMatchMetaSaveObject metaSave = MetaSaveObject as OngoingMatchMetaSaveObject;

				m_gameModeId = saver.GetInt(this, metaSave.GameModeIdField.FieldKey, (int)metaSave.GameModeIdField.DefaultValue);
				m_teamIdA = saver.GetInt(this, metaSave.TeamIdAField.FieldKey, (int)metaSave.TeamIdAField.DefaultValue);
				m_teamIdB = saver.GetInt(this, metaSave.TeamIdBField.FieldKey, (int)metaSave.TeamIdBField.DefaultValue);
				m_matchSeries = saver.GetInt(this, metaSave.MatchSeriesField.FieldKey, (int)metaSave.MatchSeriesField.DefaultValue);
				m_matchId = saver.GetInt(this, metaSave.MatchIdField.FieldKey, (int)metaSave.MatchIdField.DefaultValue);
				m_currentPeriod = saver.GetInt(this, metaSave.CurrentPeriodField.FieldKey, (int)metaSave.CurrentPeriodField.DefaultValue);

				m_spentMoney = saver.GetInt(this, metaSave.SpentMoneyField.FieldKey, (int)metaSave.SpentMoneyField.DefaultValue);
				m_playingLicensesPurchased = saver.GetInt(this, metaSave.PlayingLicensesPurchasedField.FieldKey, (int)metaSave.PlayingLicensesPurchasedField.DefaultValue);
				m_staminaRestored = saver.GetInt(this, metaSave.StaminaRestoredField.FieldKey, (int)metaSave.StaminaRestoredField.DefaultValue);
			}

			OnDataFetched(saver, success);
		}

		protected override void SaveData(ISaver saver, OnDataUpdatedDelegate onDataUpdatedDelegate = null, bool changeUpdateTime = true)
		{
			base.SaveData(saver, onDataUpdatedDelegate, true);

			OngoingMatchMetaSaveObject metaSave = MetaSaveObject as OngoingMatchMetaSaveObject;

			saver.SetInt(this, m_gameModeId, metaSave.GameModeIdField.FieldKey);
			saver.SetInt(this, m_teamIdA, metaSave.TeamIdAField.FieldKey);
			saver.SetInt(this, m_teamIdB, metaSave.TeamIdBField.FieldKey);
			saver.SetInt(this, m_matchSeries, metaSave.MatchSeriesField.FieldKey);
			saver.SetInt(this, m_matchId, metaSave.MatchIdField.FieldKey);
			saver.SetInt(this, m_currentPeriod, metaSave.CurrentPeriodField.FieldKey);

			saver.SetInt(this, m_spentMoney, metaSave.SpentMoneyField.FieldKey);
			saver.SetInt(this, m_playingLicensesPurchased, metaSave.PlayingLicensesPurchasedField.FieldKey);
			saver.SetInt(this, m_staminaRestored, metaSave.StaminaRestoredField.FieldKey);

			saver.Save(this, changeUpdateTime);
		}

		//=================================================================
		/// <summary>
		/// A match is about to be saved: what was spent, bought and restored is counted from zero.
		/// </summary>
		public void OngoingMatchPrepared()
		{
			m_spentMoney = 0;
			m_playingLicensesPurchased = 0;
			m_staminaRestored = 0;

			m_isDirty = true;
			TrySaveDataToMainSaver();
		}

		/// <summary>
		/// Saves the match's general data; from now on the match counts as saved. A match that
		/// belongs to no series (null match data) gets no series and match id.
		/// </summary>
		public void Init(int gameModeId, int teamIdA, int teamIdB, MatchDataSaveObject matchData)
		{
			m_gameModeId = gameModeId;
			m_teamIdA = teamIdA;
			m_teamIdB = teamIdB;

			if (matchData != null)
			{
				m_matchSeries = matchData.MatchSeriesId;
				m_matchId = matchData.MatchId;
			}
			else
			{
				m_matchSeries = C_NO_ID;
				m_matchId = C_NO_ID;
			}

			m_isDirty = true;
			TrySaveDataToMainSaver();
		}

		/// <summary>
		/// The match is no longer saved and its counters are cleared. The series and match ids are
		/// kept, so IsLinkedToMatchData still knows the last saved match, though MatchSeries and
		/// MatchId no longer report them.
		/// </summary>
		public void OnOngoingMatchFinished()
		{
			m_gameModeId = C_NO_ID;
			m_spentMoney = 0;
			m_playingLicensesPurchased = 0;
			m_staminaRestored = 0;

			m_isDirty = true;
			TrySaveDataToMainSaver();
		}

		public bool IsOngoingMatchSaved()
		{
			return m_gameModeId != C_NO_ID;
		}

		/// <summary>
		/// True when the match data is the last match saved as ongoing and that match was finished
		/// since (it is no longer saved), so it is the latest match the player finished.
		/// </summary>
		public bool IsLinkedToMatchData(MatchDataSaveObject matchData)
		{
			return !IsOngoingMatchSaved() && matchData != null && m_matchId == matchData.MatchId && m_matchSeries == matchData.MatchSeriesId;
		}

		public void OnPlayingLicensesPurchased(int purchasedPlayingLicenses)
		{
			m_playingLicensesPurchased += purchasedPlayingLicenses;
			m_isDirty = true;
			TrySaveDataToMainSaver();
		}

		public void OnStaminaRestored()
		{
			++m_staminaRestored;
			m_isDirty = true;
			TrySaveDataToMainSaver();
		}

		//=================================================================
		public int GameModeId 					{ get { return m_gameModeId; } }
		public int TeamIdA 						{ get { return m_teamIdA; } }
		public int TeamIdB 						{ get { return m_teamIdB; } }
		public int MatchSeries 					{ get { return IsOngoingMatchSaved() ? m_matchSeries : C_NO_ID; } }
		public int MatchId 						{ get { return IsOngoingMatchSaved() ? m_matchId : C_NO_ID; } }
		public int PlayingLicensesPurchased 	{ get { return m_playingLicensesPurchased; } }
		public int StaminaRestored 				{ get { return m_staminaRestored; } }

		/// <summary>
		/// Setting only marks dirty; the callers save.
		/// </summary>
		public int CurrentPeriod
		{
			get { return m_currentPeriod; }
			set
			{
				if (m_currentPeriod != value)
				{
					m_currentPeriod = value;
					m_isDirty = true;
				}
			}
		}

		/// <summary>
		/// Weak money spent during the match. Setting only marks dirty; the callers save.
		/// </summary>
		public int SpentMoney
		{
			get { return m_spentMoney; }
			set
			{
				if (m_spentMoney != value)
				{
					m_spentMoney = value;
					m_isDirty = true;
				}
			}
		}
	}
}
