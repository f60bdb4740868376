using UnityEngine;
using System.Collections.Generic;

namespace UnityCustom.Saves
{
	/// <summary>
	/// Achievement meta save object.
	/// </summary>
	[CreateAssetMenu(fileName = "metaSaveObject-achievement", menuName = "UnityCustom/Saves/Meta Save Objects/Achievement")]
	public class AchievementMetaSaveObject : IMetaSaveObject
	{
		#region Game Stats
		/// <summary>
		/// The last step validated field.
		/// </summary>
		[Header("Game stats")]
		[SerializeField] private MetaSaveObjectsField m_lastStepValidatedField;
		
		/// <summary>
		/// The save object container.
		/// </summary>
		private TTSaveObjectsContainer<AchievementSaveObject, string, int> m_saveObjectContainer;
		#endregion

		/// <summary>
		/// Creates the save object.
		/// </summary>
		/// <returns>The save object.</returns>
		/// <param name="indexesData">Indexes data.</param>
		public override ISaveObject CreateSaveObject (List<object> indexesData)
		{
			// The instances are cached in m_saveObjectContainer, keyed by game id and achievement
			// id.
			return new AchievementSaveObject (this, indexesData);
		}

		/// <summary>
		/// Fetchs the achievement save object.
		/// </summary>
		/// <returns>The achievement save object.</returns>
		/// <param name="gameId">Game identifier.</param>
		/// <param name="achievementId">Achievement identifier.</param>
		public AchievementSaveObject GetAchievement(string gameId, int achievementId)
		{
			// The container is created lazily on first use, after deserialization, because it is
			// not serialized.
			if(m_saveObjectContainer == null)
			{
				CreateSaveObjectContainer();
			}
			AchievementSaveObject save = m_saveObjectContainer.FetchSaveObjectInstance(gameId, achievementId);
			return save;
		}

		/// <summary>
		/// Creates the save object container.
		/// </summary>
		private void CreateSaveObjectContainer()
		{
			m_saveObjectContainer = new TTSaveObjectsContainer<AchievementSaveObject, string, int>();
			m_saveObjectContainer.Init(this, m_initMaxInstances);
		}
		
		/// <summary>
		/// Gets the last step validated field.
		/// </summary>
		/// <value>The last step validated field.</value>
		public MetaSaveObjectsField LastStepValidatedField { get { return m_lastStepValidatedField; } }
	}
}
