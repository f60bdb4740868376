/*
 * Caches one leaderboard as a list of wrapped entries and recycles the wrappers through a stack
 * pool. A fetch calls Clear, adds entries with TryAddEntryToEnd, then calls OnDataUpdated, which
 * sorts the list and records the tracked character's rank. The request and update timestamps are
 * set by OnDataRequested, OnDataNotUpdated and OnDataUpdated. MustUpdateData reads them to decide
 * whether a new fetch is due.
 */
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace LanvaNix.BackendServices.PlayfabServices
{
	public class CharacterSocialLeaderboardDataContainer
	{
		private List<CharacterSocialLeaderboardData> m_charactersLeaderboardData;
		/// <summary>
		/// Holds the wrappers handed back by Clear, so that later adds reuse them instead of
		/// allocating new ones.
		/// </summary>
		private Stack<CharacterSocialLeaderboardData> m_leaderboardDataPool;
		/// <summary>
		/// MinValue means the data has never been updated, and MustUpdateData then skips the
		/// data-age check.
		/// </summary>
		private DateTime m_lastUpdateTime = DateTime.MinValue;
		/// <summary>
		/// MinValue means no request is on record, and MustUpdateData then skips the request-age
		/// check.
		/// </summary>
		private DateTime m_lastRequestTime = DateTime.MinValue;
		/// <summary>
		/// One-based rank of the character last passed to OnDataUpdated, or -1 when that character
		/// was not in the data.
		/// </summary>
		private int m_lastCharacterPosition = -1;
		
		public CharacterSocialLeaderboardDataContainer()
		{
			m_charactersLeaderboardData = new List<CharacterSocialLeaderboardData>();
			m_leaderboardDataPool = new Stack<CharacterSocialLeaderboardData>();
		}
		
		public CharacterSocialLeaderboardData GetCharacterSocialLeaderboardData()
		{
			if (m_leaderboardDataPool.Count > 0)
			{
				return m_leaderboardDataPool.Pop();
			}
			return new CharacterSocialLeaderboardData();
		}

		public void Clear()
		{
			// Every wrapper goes back to the pool before the list is emptied, so none of them is
			// lost. A caller still holding a wrapper will see it rebound by a later Init.
			for (int i = m_charactersLeaderboardData.Count - 1; i > -1; --i)
			{
				m_leaderboardDataPool.Push(m_charactersLeaderboardData[i]);
			}
			m_charactersLeaderboardData.Clear();
		}
		
		public void AddEntryToEnd(CharacterLeaderboardEntry newEntry)
		{
			CharacterSocialLeaderboardData characterSocialLeaderboardData = GetCharacterSocialLeaderboardData();
			characterSocialLeaderboardData.Init(newEntry);
			m_charactersLeaderboardData.Add(characterSocialLeaderboardData);
		}

		/// <summary>
		/// Scans by CharacterId and returns false for an id that is already present, so the first
		/// entry added for an id is the one kept.
		/// </summary>
		public bool TryAddEntryToEnd(CharacterLeaderboardEntry newEntry)
		{
			for (int i = m_charactersLeaderboardData.Count - 1; i > -1; --i)
			{
				if (m_charactersLeaderboardData[i].CharacterId == newEntry.CharacterId)
				{
					return false;
				}
			}
			AddEntryToEnd(newEntry);
			return true;
		}

		/// <summary>
		/// Linear scan that returns null when no entry has the id.
		/// </summary>
		public CharacterSocialLeaderboardData GetLeaderboardData(string characterId)
		{
			for (int i = m_charactersLeaderboardData.Count - 1; i > -1; --i)
			{
				if (m_charactersLeaderboardData[i].CharacterId == characterId)
				{
					return m_charactersLeaderboardData[i];
				}
			}
			return null;
		}
		
		public void OnDataUpdated(string characterId)
		{
			m_lastUpdateTime = DateTime.Now;
			// The sort orders by Position, so CharactersLeaderboardData reads from the top rank
			// down once this returns.
			m_charactersLeaderboardData.Sort(CharacterSocialLeaderboardData.CompareTeamsByFanPoints);
			CharacterSocialLeaderboardData targetCharacter = GetLeaderboardData(characterId);
			if (targetCharacter == null)
			{
				m_lastCharacterPosition = -1;
			}
			else
			{
				// Position is zero-based, so an entry with Position 4 is recorded as rank 5.
				m_lastCharacterPosition = targetCharacter.LeaderboardEntry.Position + 1;
			}
		}

		public void OnDataRequested()
		{
			m_lastRequestTime = DateTime.Now;
		}
		
		/// <summary>
		/// Returns the request time to MinValue, so a failed request does not block the next
		/// MustUpdateData call for requestValidityTime seconds.
		/// </summary>
		public void OnDataNotUpdated()
		{
			m_lastRequestTime = DateTime.MinValue;
		}
		
		/// <summary>
		/// Returns false if a request was made less than requestValidityTime seconds ago, or if the
		/// data is younger than validityTime seconds. For example, with validityTime 60, data
		/// updated 30 s ago and no recorded request gives false; at 61 s it gives true.
		/// </summary>
		public bool MustUpdateData(int validityTime, int requestValidityTime)
		{
			if (m_lastRequestTime != DateTime.MinValue)
			{
				double elapsedRequestSeconds = DateTime.Now.Subtract(m_lastRequestTime).TotalSeconds;
				if (elapsedRequestSeconds < requestValidityTime)
				{
					return false;
				}
			}
			if (m_lastUpdateTime != DateTime.MinValue)
			{
				double elapsedUpdateSeconds = DateTime.Now.Subtract(m_lastUpdateTime).TotalSeconds;
				if (elapsedUpdateSeconds < validityTime)
				{
					return false;
				}
			}
			return true;
		}
		
		#region properties

		public DateTime LastUpdateTime
		{
			get { return m_lastUpdateTime; }
		}
		
		public List<CharacterSocialLeaderboardData> CharactersLeaderboardData
		{
			get { return m_charactersLeaderboardData; }
		}

		public int LastCharacterPosition
		{
			get { return m_lastCharacterPosition; }
		}

		public DateTime LastRequestTime
		{
			get { return m_lastRequestTime; }
		}

		#endregion
	}
}
