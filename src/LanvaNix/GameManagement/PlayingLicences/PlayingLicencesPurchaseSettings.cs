using UnityEngine;
using System;

namespace LanvaNix.GameManagement.PlayingLicences {
	[CreateAssetMenu(fileName = "playingLicencesPurchaseSettings", menuName = "LanvaNix/Game Management/Playing Licenses/Playing Licences Purchase Settings")]
    public class PlayingLicencesPurchaseSettings : ScriptableObject {

		[Serializable]
		public class CostPerTiers {
			/// <summary>
			/// Character tiers value, one to one link with character.
			/// </summary>
			[SerializeField]
			private int m_characterTiers;
			public int CharacterTiers { get { return m_characterTiers; } }
			/// <summary>
			/// Cost of a playing licence for a player according to its stars.
			/// </summary>
			[SerializeField]
			private MoneyData m_cost;
			public MoneyData Cost { get { return m_cost; } }
		}
		#region Public
		#endregion

		#region Protected NonSerialized
		#endregion
		
		#region Serialized Normal
		[Header("License cost")]
		/// <summary>
		/// Contains the cost of a playing license per character tiers. Index found with <see cref="CostPerTiers.CharacterTiers"/>.
		/// </summary>
		[SerializeField]
		private CostPerTiers[] m_licenseCost;
		#endregion

		/// <summary>
		/// Returns the cost whose tier matches; an unknown tier falls back to the first entry, so
		/// the array must hold at least one entry.
		/// </summary>
		public MoneyData GetLicenseCost(int characterTiers = 0) {
			// Searching from the end means the last entry wins when tiers are duplicated.
			for(int i = m_licenseCost.Length - 1; i > -1; i--) {
				if (m_licenseCost[i].CharacterTiers == characterTiers) {
					return m_licenseCost[i].Cost;
				}
			}
			return m_licenseCost[0].Cost;
		}
	}
}
