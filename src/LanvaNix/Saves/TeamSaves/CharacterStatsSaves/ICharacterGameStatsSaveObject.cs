using System.Collections.Generic;

using UnityCustom.Saves;

namespace LanvaNix.Saves.TeamSaves.CharacterStatsSaves
{
	/// <summary>
	/// Game stats of one character of a saved game, kept as one int list under the meta save object's
	/// game stats field. Keyed by game id and character id.
	/// </summary>
	public abstract class ICharacterGameStatsSaveObject : ISaveObject
	{
		private List<int> m_gameStats;

		//=================================================================
		protected ICharacterGameStatsSaveObject(IMetaSaveObject metaSaveObject, List<object> indexesData)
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
				ICharacterGameStatsMetaSaveObject metaSave = MetaSaveObject as ICharacterGameStatsMetaSaveObject;

				// Nothing stored yet gives an empty list.
				m_gameStats = saver.GetIntList(this, metaSave.GameStatsField.FieldKey, m_gameStats);
				if (m_gameStats == null)
				{
					m_gameStats = new List<int>();
				}
			}

			OnDataFetched(saver, success);
		}

		protected override void SaveData(ISaver saver, OnDataUpdatedDelegate onDataUpdatedDelegate = null, bool changeUpdateTime = true)
		{
			base.SaveData(saver, onDataUpdatedDelegate, true);

			ICharacterGameStatsMetaSaveObject metaSave = MetaSaveObject as ICharacterGameStatsMetaSaveObject;

			saver.SetIntList(this, m_gameStats, metaSave.GameStatsField.FieldKey);

			saver.Save(this, changeUpdateTime);
		}

		//=================================================================
		/// <summary>
		/// The list is handed out as is; callers that edit it in place call OnGameStatsModified.
		/// </summary>
		public List<int> GameStats 	{ get { return m_gameStats; } }

		public void OnGameStatsModified()
		{
			m_isDirty = true;
		}
	}
}
