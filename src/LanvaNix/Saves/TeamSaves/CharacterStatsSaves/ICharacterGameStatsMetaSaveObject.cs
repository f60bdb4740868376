/*
 * Abstract base that gives each character stats asset one Inspector-assigned GameStatsField,
 * protected so that subclasses can read it directly.
 */
using UnityEngine;
using UnityCustom.Saves;

namespace LanvaNix.Saves.TeamSaves.CharacterStatsSaves {
	/// <summary>
	/// I character game stats meta save object.
	/// </summary>
	public abstract class ICharacterGameStatsMetaSaveObject : IMetaSaveObject {
		[SerializeField]
		protected MetaSaveObjectsField m_gameStatsField = null;

		// Properties.
		public MetaSaveObjectsField GameStatsField {
			get {
				return m_gameStatsField;
			}
		}
	}
}
