/*
 * A Unity asset, made through the CreateAssetMenu entry, that names the save fields for team data
 * and creates TeamSaveObject instances. Its four field descriptors are set in the inspector and
 * exposed through getters. Instances come from a container keyed by a game id string and a team id
 * int. The container is built on first use with m_initMaxInstances and serves both the synchronous
 * and the asynchronous fetch.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityCustom.Saves;

namespace LanvaNix.Saves.TeamSaves
{
	[CreateAssetMenu(fileName = "metaSaveObject-team", menuName = "LanvaNix/Saves/Meta Save Objects/Team")]
	public class TeamMetaSaveObject : IMetaSaveObject
	{
		[SerializeField]
		private MetaSaveObjectsField m_selectedCharactersField;
		[SerializeField]
		private MetaSaveObjectsField m_playedCharacterIdxField;
		[SerializeField]
		private MetaSaveObjectsField m_championshipCharacteristicsModifierIdField;
		[SerializeField]
		private MetaSaveObjectsField m_groupedDataField;

		/// <summary>
		/// Null until the first fetch call of either kind creates it.
		/// </summary>
		private TTSaveObjectsContainer<TeamSaveObject, string, int> m_saveObjectContainer;

		//=================================================================
		public override ISaveObject CreateSaveObject(List<object> indexesData)
		{
			return new TeamSaveObject (this, indexesData);
		}

		public TeamSaveObject FetchSaveObjectInstance(string gameId, int teamId)
		{
			if (m_saveObjectContainer == null)
			{
				CreateSaveObjectContainer();
			}
			// Returns the container's instance for this game and team pair.
			return m_saveObjectContainer.FetchSaveObjectInstance(gameId, teamId);
		}

		public void FetchSaveObjectInstanceAsync(string gameId, int teamId, ISaveObject.OnDataFetchedDelegate onDataFetchedDelegate, bool forceFetchDataFromSaver = false)
		{
			if (m_saveObjectContainer == null)
			{
				CreateSaveObjectContainer();
			}
			// The delegate is called once the container has the instance's data;
			// forceFetchDataFromSaver is passed on unchanged.
			m_saveObjectContainer.FetchSaveObjectInstanceAsync(gameId, teamId, onDataFetchedDelegate, forceFetchDataFromSaver);
		}

		private void CreateSaveObjectContainer()
		{
			m_saveObjectContainer = new TTSaveObjectsContainer<TeamSaveObject, string, int>();
			m_saveObjectContainer.Init(this, m_initMaxInstances);
		}

		//=================================================================
		public MetaSaveObjectsField SelectedCharactersField 					{ get { return m_selectedCharactersField; } }
		public MetaSaveObjectsField PlayedCharacterIdxField 					{ get { return m_playedCharacterIdxField; } }
		public MetaSaveObjectsField ChampionshipCharacteristicsModifierIdField 	{ get { return m_championshipCharacteristicsModifierIdField; } }
		public MetaSaveObjectsField GroupedDataField 							{ get { return m_groupedDataField; } }
	}
}
