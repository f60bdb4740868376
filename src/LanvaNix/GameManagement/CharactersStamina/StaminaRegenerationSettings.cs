/*
 * Holds the designer-set list of paid stamina offers and the fixed amount of stamina regained
 * between matches. It also applies a paid offer to a character, capping the result at the
 * computer's maximum.
 */
using LanvaNix.DatabaseManagement;
using LanvaNix.Gameplay.Characters;
using LanvaNix.GameManagement.GameConsumablesPurchase;
using UnityEngine;

namespace LanvaNix.GameManagement.CharactersStamina
{
	[CreateAssetMenu(fileName ="characterStaminaRegenerationSettings", menuName = "LanvaNix/Game Management/Characters Stamina/Stamina Regeneration Setting")]
	public class StaminaRegenerationSettings : ScriptableObject
	{
		/// <summary>
		/// A PurchaseValue equal to this sentinel means "refill to maximum" instead of adding a
		/// fixed amount.
		/// </summary>
		public const float C_FULL_STAMINA_REGENERATION = -1f;

		[SerializeField]
		[Header("Paid regeneration")]
		private ItemPurchaseSettings[] m_staminaRestorationSettings = default;

		[Header("Automatic regeneration")]
		[SerializeField]
		private float m_intermatchRegeneration = 2f;


		/// <summary>
		/// Example: current stamina 3, restoration 4, maximum 5 gives min(7, 5) = 5. With the -1
		/// sentinel, stamina is set straight to 5.
		/// </summary>
		public void OnPaidRestoration(CharacterRuntimeData characterRuntimeData, ICharacterStaminaComputer staminaComputer, float restoratedStamina)
		{
			if (restoratedStamina == C_FULL_STAMINA_REGENERATION)
			{
				characterRuntimeData.UpdateStamina(staminaComputer.MaxStamina);
			}
			else
			{
				characterRuntimeData.UpdateStamina(Mathf.Min(characterRuntimeData.CurrentStamina + restoratedStamina, staminaComputer.MaxStamina));
			}
		}

		public ItemPurchaseSettings GetStaminaRestorationSettings(int purchaseId)
		{
			// The search runs from the end of the array, so when two offers share an id, the later
			// one wins. Returns null when no offer matches.
			for (int i = m_staminaRestorationSettings.Length - 1; i > -1; i--)
			{
				if (m_staminaRestorationSettings[i].PurchaseId == purchaseId)
				{
					return m_staminaRestorationSettings[i];
				}
			}

			return null;
		}


		#region Propeties
		public float IntermatchRegeneration => m_intermatchRegeneration;
		#endregion
	}
}
