using System.Collections.Generic;
using UnityEngine;

namespace UnityCustom.Saves
{
	/// <summary>
	/// Game stats meta save object.
	/// </summary>
	[CreateAssetMenu(fileName = "metaSaveObject-gameStats", menuName = "UnityCustom/Saves/Meta Save Objects/Game stats")]
	public class GameStatsMetaSaveObject : IMetaSaveObject
	{
		#region Game Stats
		/// <summary>
		/// The current stats value field.
		/// </summary>
		[Header("Game stats")]
		[SerializeField] private MetaSaveObjectsField m_currentStatsValueField;
		
		/// <summary>
		/// The is stat init value field.
		/// </summary>
		[SerializeField] private MetaSaveObjectsField m_isStatInitValueField;
		
		/// <summary>
		/// The save object container.
		/// </summary>
		private TTSaveObjectsContainer<GameStatsSaveObject, string, int> m_saveObjectContainer;
		#endregion

		/// <summary>
		/// Creates the save object.
		/// </summary>
		/// <returns>The save object.</returns>
		/// <param name="indexesData">Indexes data.</param>
		public override ISaveObject CreateSaveObject (List<object> indexesData)
		{
			return new GameStatsSaveObject (this, indexesData);
		}

		/// <summary>
		/// Fetchs the game stats save object.
		/// </summary>
		/// <returns>The game stats save object.</returns>
		/// <param name="gameId">Game identifier.</param>
		/// <param name="statsId">Stats identifier.</param>
		/// <param name="statisticsManager">Statistics manager.</param>
		public GameStatsSaveObject GetGameStats(string gameId, int statsId, 
			UnityCustom.MetaGame.GameStatistics.IStatisticsManager statisticsManager)
		{
			// If the container is null
			if(m_saveObjectContainer == null)
			{
				// The container is not serialized and is rebuilt lazily after each load.
				CreateSaveObjectContainer();
			}

			// Get game stats save object
			GameStatsSaveObject save = m_saveObjectContainer.FetchSaveObjectInstance(gameId, statsId);

			// Init game stats
			if(!save.IsInitialized)
			{
				// The first fetch seeds the stat with its start value from the statistics manager.
				// After that, saved values are left alone.
				save.UpdateStatsValue(statisticsManager.GetStatStartValue(statsId), true);
			}
			return save;
		}

		/// <summary>
		/// Creates the save object container.
		/// </summary>
		private void CreateSaveObjectContainer()
		{
			m_saveObjectContainer = new TTSaveObjectsContainer<GameStatsSaveObject, string, int>();
			m_saveObjectContainer.Init(this, m_initMaxInstances);
		}
		
		/// <summary>
		/// Gets the current stats value field.
		/// </summary>
		/// <value>The current stats value field.</value>
		public MetaSaveObjectsField CurrentStatsValueField { get { return m_currentStatsValueField; } }

		/// <summary>
		/// Gets the is stat init field.
		/// </summary>
		/// <value>The is stat init value field.</value>
		public MetaSaveObjectsField IsStatInitValueField { get { return m_isStatInitValueField; } }
	}
}
