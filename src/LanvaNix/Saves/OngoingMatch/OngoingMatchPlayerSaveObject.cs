/*
 * Saves one player's state for a match in progress: whether they played, their stamina, their
 * playing licenses and license use, and a list of int stats, each under a key from the meta
 * object. FetchData asks the saver for data, and OnDataUpToDate reads each value with the meta
 * defaults as fallback before calling OnDataFetched. UpdateGameData and ResetStatsData mark the
 * object dirty but do not request a save themselves.
 */
using System.Collections.Generic;

using UnityCustom.Saves;

namespace LanvaNix.Saves.OngoingMatch
{
	public class OngoingMatchPlayerSaveObject : ISaveObject
	{
		private bool m_hasPlayed;
		private float m_stamina;

		private int m_playingLicenses;
		private float m_playingLicenseUse;

		private List<int> m_matchStats;

		//=================================================================
		public OngoingMatchPlayerSaveObject(IMetaSaveObject metaSaveObject, List<object> indexesData)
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
				OngoingMatchPlayerMetaSaveObject metaSave = MetaSaveObject as OngoingMatchPlayerMetaSaveObject;

				m_hasPlayed = saver.GetBool(this, metaSave.HasPlayedField.FieldKey, (bool)metaSave.HasPlayedField.DefaultValue);
				m_stamina = saver.GetFloat(this, metaSave.StaminaField.FieldKey, (float)metaSave.StaminaField.DefaultValue);

				m_playingLicenses = saver.GetInt(this, metaSave.PlayingLicensesField.FieldKey, (int)metaSave.PlayingLicensesField.DefaultValue);
				m_playingLicenseUse = saver.GetFloat(this, metaSave.PlayingLicenseUseField.FieldKey, (float)metaSave.PlayingLicenseUseField.DefaultValue);

				// The current list is the fallback, and a missing list becomes empty so
				// AddGameStat can append.
				m_matchStats = saver.GetIntList(this, metaSave.MatchStatsField.FieldKey, m_matchStats);

				if (m_matchStats == null)
				{
					m_matchStats = new List<int>();
				}
			}

			OnDataFetched(saver, success);
		}

		protected override void SaveData(ISaver saver, OnDataUpdatedDelegate onDataUpdatedDelegate = null, bool changeUpdateTime = true)
		{
			base.SaveData(saver, onDataUpdatedDelegate, true);

			OngoingMatchPlayerMetaSaveObject metaSave = MetaSaveObject as OngoingMatchPlayerMetaSaveObject;

			// Each value is written under its own key before one Save call, which uses the
			// caller's changeUpdateTime.
			saver.SetBool(this, m_hasPlayed, metaSave.HasPlayedField.FieldKey);
			saver.SetFloat(this, m_stamina, metaSave.StaminaField.FieldKey);

			saver.SetInt(this, m_playingLicenses, metaSave.PlayingLicensesField.FieldKey);
			saver.SetFloat(this, m_playingLicenseUse, metaSave.PlayingLicenseUseField.FieldKey);

			saver.SetIntList(this, m_matchStats, metaSave.MatchStatsField.FieldKey);

			saver.Save(this, changeUpdateTime);
		}

		//=================================================================
		public void UpdateGameData(bool hasPlayed, float stamina, int playingLicenses, float playingLicenseUse)
		{
			m_hasPlayed = hasPlayed;
			m_stamina = stamina;

			m_playingLicenses = playingLicenses;
			m_playingLicenseUse = playingLicenseUse;

			m_isDirty = true;
		}

		public void ResetStatsData()
		{
			m_matchStats.Clear();
			m_isDirty = true;
		}

		/// <summary>
		/// Unlike the other mutators, this does not set m_isDirty.
		/// </summary>
		public void AddGameStat(int newStat)
		{
			m_matchStats.Add(newStat);
		}

		//=================================================================
		public bool 		HasPlayed 			{ get { return m_hasPlayed; } }
		public float 		Stamina 			{ get { return m_stamina; } }
		public int 			PlayingLicenses 	{ get { return m_playingLicenses; } }
		public float 		PlayingLicenseUse 	{ get { return m_playingLicenseUse; } }
		/// <summary>
		/// Returns the live list, so changes made by callers affect what is saved next.
		/// </summary>
		public List<int> 	MatchStats 			{ get { return m_matchStats; } }
	}

}
