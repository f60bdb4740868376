/*
 * Popup for restoring a character's stamina. After the base setup, PrepareToDisplay initialises
 * the stamina bar part and shows current stamina without the restore section. For each purchase
 * part that has restoration settings, it sets a money price when paid in money and sets the
 * description. A click hands the purchase to the stamina manager with OnPurchaseComplete as the
 * callback. Success redraws stamina and money, forwards success to the caller's callback and
 * hides; failure plays an error sound. Hiding clears the callback and notifies the stamina
 * manager.
 */
namespace LanvaNix.UI.Common.CharacterFurniture
{
	#region Namespaces.

	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using UnityCustom.CustomUI;
	using UnityCustom.Localization;
	using UnityCustom.Sounds.UISounds;
	using ResourcesManagement;
	using DatabaseManagement;
	using LanvaNix.GameManagement.PlayingLicences;
	using Saves;
	using UI.Common.CharacterDataUI;
	using UnityCustom.CustomUI.PanelLoading;
	using LanvaNix.GameManagement.CharactersStamina;
	using LanvaNix.GameManagement.GameConsumablesPurchase;

	#endregion

	public class StaminaRestorationCanvas : ICharacterFurniturePurchaseCanvas
	{
		#region Fields.
		[SerializeField]
		[Header ("Playing Licenses")]
		private StaminaBarPart m_staminaBarPart;
		
		#endregion

		#region ICharacterFurniturePurchaseCanvas.

		public override void PrepareToDisplay (CharacterRuntimeData characterRuntimeData, Action<bool> onPurchaseComplete)
		{
			// Must run first: it stores m_characterRuntimeData, which UpdateStamina reads, and
			// wires the part clicks.
			base.PrepareToDisplay (characterRuntimeData, onPurchaseComplete);

			// Getting stuff
			m_staminaBarPart.Init (characterRuntimeData);
			CharactersStaminaManager staminaManager = Singleton<GlobalManager>.Instance.StaminaManager;
			LocalizationManager localizationManager = Singleton<LocalizationManager>.Instance;

			UpdateStamina ();

			for (int i = m_purchaseParts.Length - 1 ; i > -1 ; i--)
			{
				ItemPurchaseSettings purchaseSettings = staminaManager.GetStaminaRestorationSettings (m_purchaseParts[i].PurchaseId);
				
				if (purchaseSettings != null)
				{
					switch (purchaseSettings.PurchaseType)
					{
						case ItemPurchaseSettings.PurchasePriceType.MONEY:
							// Unlike license packs, the price is the settings' own money value,
							// with no per-character scaling.
							m_purchaseParts[i].TrySetPrice (purchaseSettings.Price.WeakMoney);

							break;
						default:

							break;
					}

					m_purchaseParts[i].SetPurchaseDescription (purchaseSettings.GetValueString (localizationManager));
				}
			}
		}

		private void UpdateStamina ()
		{
			// Passing false hides the bar part's restore section and disables its button and
			// animator.
			m_staminaBarPart.Display (m_characterRuntimeData.CurrentStamina, false);
		}

		protected override void OnPurchasePartClicked (int purchaseId)
		{
			// getting managers.
			CharactersStaminaManager staminaManager = Singleton<GlobalManager>.Instance.StaminaManager;

			// When this returns false, only the OK click sound is played here.
			if (staminaManager.TryRestoreStamina (m_characterRuntimeData, purchaseId, OnPurchaseComplete) == false)
			{
				// Play sound
				UISoundPlayer.PlayClickSoundOk ();
			}

			// in any case, the popup waits for the actual end of the purchase proccess.
		}

		/// <summary>
		/// Raises the purchase complete event.
		/// </summary>
		/// <param name="success">If set to <c>true</c> success.</param>
		private void OnPurchaseComplete (bool success)
		{
			if (success == true)
			{
				UpdateStamina ();
				UpdateMoneyUi ();

				if (m_onPurchaseComplete != null)
				{
					m_onPurchaseComplete (success);
				}

				UISoundPlayer.PlayClickSoundOk ();
				Hide ();
			}
			else
			{
				UISoundPlayer.PlayClickSoundError ();
			}
		}

		protected override void OnHide (int hideType)
		{
			base.OnHide (hideType);

			// With the callback cleared, a result that arrives after closing is not forwarded;
			// PrepareToDisplay sets it again.
			m_onPurchaseComplete = null;
			Singleton<GlobalManager>.Instance.StaminaManager.OnPopupClosed ();
		}

		public override void OnBackButtonClicked ()
		{
			Singleton<GlobalManager>.Instance.TryCloseStaminaRestorationPopup ();
		}
		#endregion
	}
}
