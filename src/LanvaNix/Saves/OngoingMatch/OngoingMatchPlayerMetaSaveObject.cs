/*
 * Describes the per-player part of a resumable match: whether the player has played, stamina,
 * playing licenses, the license in use and match stats. Records are keyed by game id, team match
 * id and teammate index, so each player slot in each team of a game has its own record. The
 * container that serves them is built on the first fetch. The team record shares this record's
 * first two keys, the game id and the team match id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityCustom.Saves;

namespace LanvaNix.Saves.OngoingMatch {
	/// <summary>
	/// This is the save data used to store the data of an ongoing match player.
	/// Note that this only store the data required to resume the match.
	/// </summary>
	[CreateAssetMenu(fileName = "metaSaveObject-ongoing match player", menuName = "LanvaNix/Saves/Meta Save Objects/Ongoing Match Player")]
	public class OngoingMatchPlayerMetaSaveObject : IMetaSaveObject {
		[Header("General Player info")]
		[SerializeField]
		MetaSaveObjectsField m_hasPlayedField = null;

		[SerializeField]
		MetaSaveObjectsField m_staminaField = null;

		[SerializeField]
		MetaSaveObjectsField m_playingLicensesField = null;

		[SerializeField]
		MetaSaveObjectsField m_playingLicenseUseField = null;
		    
		/// <summary>
		/// FormerlySerializedAs maps references saved under m_matchStats onto this field; dropping
		/// the attribute would empty the field on such assets. The Header that follows only groups
		/// the field in the Inspector.
		/// </summary>
		[SerializeField, UnityEngine.Serialization.FormerlySerializedAs("m_matchStats")]
		[Header("Game stats")]
		MetaSaveObjectsField m_matchStatsField = null;

		/// <summary>
		/// This save object should be fetched using the 'FetchInstance' method, but since it is
		/// created using a reflection process cannot have parameters. So, when 'CreateSaveObject' is 
		/// called by reflection, we save the data on a container, rather than returning the object.
		/// </summary>
		TTTSaveObjectsContainer<OngoingMatchPlayerSaveObject, string, int, int> m_saveObjectContainer = null;

		// Methods.
		public override ISaveObject CreateSaveObject(List<object> indexesData) {
			return new OngoingMatchPlayerSaveObject(this, indexesData);
		}

		/// <summary>
		/// Fetch save object instance.
		/// </summary>
		/// <param name="gameId">Game identifier.</param>
		/// <param name="teamMatchId">Team match identifier.</param>
		/// <param name="teammateIdx">Teammate index.</param>
		public OngoingMatchPlayerSaveObject FetchSaveObjectInstance(string gameId, int teamMatchId, int teammateIdx) {
			// The unserialized container is null until the first call after a load.
			if (m_saveObjectContainer == null) {
				CreateSaveObjectContainer();
			}

			return m_saveObjectContainer.FetchSaveObjectInstance(gameId, teamMatchId, teammateIdx);
		}

		/// <summary>
		/// This is called only from the null check above, so it never overwrites an existing
		/// container.
		/// </summary>
		void CreateSaveObjectContainer() {
			m_saveObjectContainer = new TTTSaveObjectsContainer<OngoingMatchPlayerSaveObject, string, int, int>();
			// The container receives this asset and the inherited m_initMaxInstances value.
			m_saveObjectContainer.Init(this, m_initMaxInstances);
		}

		// Properties.
		/// <summary>
		/// Does the player played ?
		/// </summary>
		public MetaSaveObjectsField HasPlayedField {
			get {
				return m_hasPlayedField;
			}
		}

		/// <summary>
		/// Is the player out of stamina ?.
		/// </summary>
		public MetaSaveObjectsField StaminaField {
			get {
				return m_staminaField;
			}
		}

		/// <summary>
		/// PlayingLicense count.
		/// </summary>
		public MetaSaveObjectsField PlayingLicensesField {
			get {
				return m_playingLicensesField;
			}
		}

		/// <summary>
		/// The match stats.
		/// </summary>
		public MetaSaveObjectsField MatchStatsField {
			get {
				return m_matchStatsField;
			}
		}

		/// <summary>
		/// Playing license use field.
		/// </summary>
		public MetaSaveObjectsField PlayingLicenseUseField {
			get {
				return m_playingLicenseUseField;
			}
		}
	}
}
