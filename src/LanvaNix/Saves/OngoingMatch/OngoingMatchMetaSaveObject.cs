/*
 * Describes what must be saved to resume an interrupted match. The general data are the game mode,
 * both team ids, the match series, the match id and the current period. Money spent, playing
 * licenses bought and stamina restored during the match are saved too. The fetch takes only a game
 * id, so each game has one such record, served by a container created on the first
 * FetchSaveObjectInstance call. The team and player records for the same match are kept by
 * separate assets with their own keys.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityCustom.Saves;

namespace LanvaNix.Saves.OngoingMatch {
	/// <summary>
	/// This is the save data used to store the data of an ongoing match. Note
	/// that this only store the data required to resume the match.
	/// </summary>
	[CreateAssetMenu(fileName = "metaSaveObject-ongoing match", menuName = "LanvaNix/Saves/Meta Save Objects/Ongoing Match")]
	public class OngoingMatchMetaSaveObject : IMetaSaveObject {
		[SerializeField]
		[Header("General data")]
		MetaSaveObjectsField m_gameModeIdField = null;

		[SerializeField]
		MetaSaveObjectsField m_teamIdAField = null;

		[SerializeField]
		MetaSaveObjectsField m_teamIdBField = null;

		[SerializeField]
		MetaSaveObjectsField m_matchSeriesField = null;

		[SerializeField]
		MetaSaveObjectsField m_matchIdField = null;

		[SerializeField]
		MetaSaveObjectsField m_currentPeriodField = null;

		/// <summary>
		/// The Money header only groups the next three fields in the Inspector; it has no effect on
		/// what is saved.
		/// </summary>
		[SerializeField]
		[Header("Money")]
		MetaSaveObjectsField m_spentMoneyField = null;

		[SerializeField]
		MetaSaveObjectsField m_playingLicensesPurchasedField = null;

		[SerializeField]
		MetaSaveObjectsField m_staminaRestoredField = null;
	    
		/// <summary>
		/// This save object should be fetched using the 'FetchInstance' method, but since it is
		/// created using a reflection process, when 'CreateSaveObject' is called by reflection,
		/// we save the data on a container, rather than returning the object.
		/// </summary>
		TSaveObjectsContainer<OngoingMatchSaveObject, string> m_saveObjectContainer = null;

		// Methods.
		public override ISaveObject CreateSaveObject(List<object> indexesData) {
			// Each call makes a new record from this asset and the given index data.
			return new OngoingMatchSaveObject(this, indexesData);
		}

		/// <summary>
		/// Only a synchronous fetch is offered for this record.
		/// </summary>
		public OngoingMatchSaveObject FetchSaveObjectInstance(string gameId) {
			if (m_saveObjectContainer == null) {
				CreateSaveObjectContainer();
			}

			return m_saveObjectContainer.FetchSaveObjectInstance(gameId);
		}

		/// <summary>
		/// This is reached only through the null check in FetchSaveObjectInstance, so the container
		/// is built once per loaded asset and then reused.
		/// </summary>
		void CreateSaveObjectContainer() {
			m_saveObjectContainer = new TSaveObjectsContainer<OngoingMatchSaveObject, string>();
			// Init receives this asset and the inherited m_initMaxInstances value.
			m_saveObjectContainer.Init(this, m_initMaxInstances);
		}

		//Properties.
		/// <summary>
		/// Match series.
		/// </summary>
		public MetaSaveObjectsField MatchSeriesField {
			get {
				return m_matchSeriesField;
			}
		}

		/// <summary>
		/// Match id.
		/// </summary>
		public MetaSaveObjectsField MatchIdField {
			get {
				return m_matchIdField;
			}
		}

		/// <summary>
		/// Current period.
		/// </summary>
		public MetaSaveObjectsField CurrentPeriodField {
			get {
				return m_currentPeriodField;
			}
		}

		/// <summary>
		/// Money spent on the ongoing match.
		/// </summary>
		public MetaSaveObjectsField SpentMoneyField {
			get {
				return m_spentMoneyField;
			}
		}

		/// <summary>
		/// Game mode id.
		/// </summary>
		public MetaSaveObjectsField GameModeIdField {
			get {
				return m_gameModeIdField;
			}
		}

		/// <summary>
		/// TeamIdA.
		/// </summary>
		public MetaSaveObjectsField TeamIdAField {
			get {
				return m_teamIdAField;
			}
		}

		/// <summary>
		/// TeamIdB.
		/// </summary>
		public MetaSaveObjectsField TeamIdBField {
			get {
				return m_teamIdBField;
			}
		}

		/// <summary>
		/// License used purchased count.
		/// </summary>
		public MetaSaveObjectsField PlayingLicensesPurchasedField {
			get {
				return m_playingLicensesPurchasedField;
			}
		}

		/// <summary>
		/// Stamina restored by the user.
		/// </summary>
		public MetaSaveObjectsField StaminaRestoredField {
			// This returns the Inspector reference unchanged, or null when it was left empty.
			get {
				return m_staminaRestoredField;
			}
		}
	}
}
