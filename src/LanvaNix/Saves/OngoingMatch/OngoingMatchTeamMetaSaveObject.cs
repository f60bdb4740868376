/*
 * Describes the per-team part of a resumable match: the team selection, the ids of the players
 * used in the match, and shots and goals per period. Records are keyed by a game id and a team
 * match id, the same first two keys the ongoing match player record uses. They are served by a
 * container made on the first fetch.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityCustom.Saves;

namespace LanvaNix.Saves.OngoingMatch {
	/// <summary>
	/// This is the save data used to store the data of an ongoing match team.
	/// Note that this only store the data required to resume the match.
	/// </summary>
	[CreateAssetMenu(fileName = "metaSaveObject-ongoing match team", menuName = "LanvaNix/Saves/Meta Save Objects/Ongoing Match Team")]
	public class OngoingMatchTeamMetaSaveObject : IMetaSaveObject {
		[Header("Ongoing match team")]
		[SerializeField]
		MetaSaveObjectsField m_teamSelectionField = null;
		[SerializeField]
		MetaSaveObjectsField m_playersIdsField = null;
		[SerializeField]
		MetaSaveObjectsField m_shootsPerPeriodField = null;
		[SerializeField]
		MetaSaveObjectsField m_goalsPerPeriodField = null;
	    
		/// <summary>
		/// This save object should be fetched using the 'FetchInstance' method, but since it is
		/// created using a reflection process cannot have parameters. So, when 'CreateSaveObject' is 
		/// called by reflection, we save the data on a container, rather than returning the object.
		/// </summary>
		TTSaveObjectsContainer<OngoingMatchTeamSaveObject, string, int> m_saveObjectContainer = null;

		// Methods.
		public override ISaveObject CreateSaveObject(List<object> indexesData) {
			// Each call makes a new record from this asset and the supplied index data.
			return new OngoingMatchTeamSaveObject(this, indexesData);
		}

		/// <summary>
		/// Fetch save object instance.
		/// </summary>
		/// <param name="teamMatchId">Match identifier.</param>
		public OngoingMatchTeamSaveObject FetchSaveObjectInstance(string gameId, int teamMatchId) {
			// Null means no fetch has happened since the load, as the field is private and
			// unserialized.
			if (m_saveObjectContainer == null) {
				CreateSaveObjectContainer();
			}

			return m_saveObjectContainer.FetchSaveObjectInstance(gameId, teamMatchId);
		}

		/// <summary>
		/// Only the fetch's null check calls this, so the container is set up once per loaded
		/// asset.
		/// </summary>
		void CreateSaveObjectContainer() {
			m_saveObjectContainer = new TTSaveObjectsContainer<OngoingMatchTeamSaveObject, string, int>();
			// The new container receives this asset and the inherited m_initMaxInstances value.
			m_saveObjectContainer.Init(this, m_initMaxInstances);
		}

		// Properties.
		/// <summary>
		/// Team selection field.
		/// </summary>
		public MetaSaveObjectsField TeamSelectionField {
			get {
				return m_teamSelectionField;
			}
		}

		/// <summary>
		/// Shoots per period field.
		/// </summary>
		public MetaSaveObjectsField ShootsPerPeriodField {
			get {
				return m_shootsPerPeriodField;
			}
		}

		/// <summary>
		/// Goals per period field.
		/// </summary>
		public MetaSaveObjectsField GoalsPerPeriodField {
			get {
				return m_goalsPerPeriodField;
			}
		}

		/// <summary>
		/// Players ids field. This only stores the ids used on the matches, not the one in the team's bench.
		/// </summary>
		public MetaSaveObjectsField PlayersIdsField {
			get {
				return m_playersIdsField;
			}
		}
	}
}
