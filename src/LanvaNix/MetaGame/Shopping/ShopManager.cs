/*
 * Handles one shop purchase at a time, for items paid by in-app purchase, rewarded ad or virtual
 * currency. TryPurchaseItem checks that the item can be paid for and that the purchase can go
 * ahead. It then stores the item and its completion callback as the current purchase and hands off
 * to a payment path. The in-app and ad paths finish later in their callbacks, while the currency
 * path finishes at once. On success, ValidatePurchase notifies the caller and credits currency
 * items. When a payment path ends, it clears the stored purchase so the next one can start.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityCustom.Ads;
using UnityCustom.Sounds.UISounds;
using UnityCustom.Saves;
using UnityCustom.MetaGame.GameStatistics;
using UnityCustom.MetaGame.Shopping;
using LanvaNix.Saves;
using LanvaNix.MetaGame.GameStatistics;

namespace LanvaNix.MetaGame.Shopping
{
	public class ShopManager : IShopManager 
	{
		// tells the differents shop items family
		public enum ShopItemsFamily
		{
			/// <summary>
			/// Compared with ShopItem.ShopItemFamilyId as an int, so VIRTUAL_CURRENCY matches
			/// family id 0.
			/// </summary>
			VIRTUAL_CURRENCY
		}

		[SerializeField]
		private BaseShopItemsContainer m_shopItemsContainer = null;
		
		[NonSerialized] // force non serializarion to prevent serialization issue with delegates during scene reload
		private ShopItem m_currentPurchaseItem;
		[NonSerialized] // force non serializarion to prevent serialization issue with delegates during scene reload
		private IShopManager.OnPurchaseCompletedDelegate m_onCurrentPurchaseCompleted;

		public override void Init()
		{
		}
		
		/// <summary>
		/// Only virtual currency is checked against the player's money; in-app, ad and any other
		/// purchase type count as affordable.
		/// </summary>
		public override bool CanPayForPuchase(ShopItem shopItem)
		{
			switch ( shopItem.ItemPurchaseType )
			{
				case ShopItem.PurchaseType.IN_APP_PURCHASE:
				{
					return true;
				}
				case ShopItem.PurchaseType.REWARDED_AD:
				{
					return true;
				}
				case ShopItem.PurchaseType.VIRTUAL_CURRENCY:
				{
					return Singleton<IGameSavesManager>.Instance.HasEnoughMoney(shopItem.PurchasePrice);
				}
				default:
				{
					return true;
				}
			}
		}

		/// <summary>
		/// errorType is -1 when another purchase is in progress and 0 otherwise; for rewarded ads,
		/// the result also depends on whether a video ad is available.
		/// </summary>
		public override bool CanProceedToPurchase(ShopItem shopItem, out int errorType)
		{
			if ( IsAlreadyPurchasingItem() )
			{
				errorType = -1;
				return false;
			}

			switch ( shopItem.ItemPurchaseType )
			{
				case ShopItem.PurchaseType.IN_APP_PURCHASE:
				{
					errorType = 0;
					return true;
				}
				case ShopItem.PurchaseType.REWARDED_AD:
				{
					errorType = 0;
					return Singleton<GlobalManager>.Instance.IsVideoAdAvailable(true);
				}
				case ShopItem.PurchaseType.VIRTUAL_CURRENCY:
				{
					errorType = 0;
					return true;
				}
				default:
				{
					errorType = 0;
					return true;
				}
			}
		}

		public override void TryPurchaseItem(ShopItem shopItem, IShopManager.OnPurchaseCompletedDelegate onPurchaseCompleted)
		{
			// Affordability is checked before the busy state, so a second request that cannot be
			// paid fails with error 0 rather than -1; in both failure cases the callback runs at
			// once and nothing is stored.
			if ( !CanPayForPuchase(shopItem) )
			{
				// send complet event
				onPurchaseCompleted(new IShopManager.PurchaseResult(false, 0), shopItem);
				return;
			}

			int errorType;
			if ( !CanProceedToPurchase(shopItem, out errorType) )
			{
				// send complet event
				onPurchaseCompleted(new IShopManager.PurchaseResult(false, errorType), shopItem);
				return;
			}

			// Stored before dispatch because the payment paths and their callbacks read these
			// fields instead of taking parameters.
			m_currentPurchaseItem = shopItem;
			m_onCurrentPurchaseCompleted = onPurchaseCompleted;
			
			switch ( shopItem.ItemPurchaseType )
			{
				case ShopItem.PurchaseType.IN_APP_PURCHASE:
				{
					ProceedToInAppPurchase();
					break;
				}
				case ShopItem.PurchaseType.REWARDED_AD:
				{
					PayPurchaseWithRewardedAd();
					break;
				}
				case ShopItem.PurchaseType.VIRTUAL_CURRENCY:
				{
					PayPurchaseWithVirtualCurrency();
					break;
				}
			}
		}
		
		// method terminated through the OnInAppPurchaseCompleted callback
		private void ProceedToInAppPurchase()
		{
			GlobalManager globalManager = Singleton<GlobalManager>.Instance;
			UnityCustom.CustomIAP.InAppPurchaseManager inAppManager = globalManager.InAppPurchaseManager;
			CustomAnalytics.SportsAnalyticsManager.OnInAppPurchaseRequest(m_currentPurchaseItem.ShopItemId);

			// The loading popup is shown only when the in-app request is accepted; a refused
			// request clears the current purchase at once.
			if ( inAppManager.TryPurchaseItem(m_currentPurchaseItem.LinkedInAppItem.ItemId, OnInAppPurchaseCompleted) )
			{
				globalManager.TryDisplayLoadingPopup();
			}
			else
			{
				// something went wrong, terminate purchase
				OnPurchaseFinished();
				UISoundPlayer.PlayClickSoundError();
			}
		}

		private void OnInAppPurchaseCompleted(bool success, object data)
		{
			if ( success )
			{
				ValidatePurchase();
			}
			else
			{
				OnPurchaseFinished();
				UISoundPlayer.PlayClickSoundError();
			}

			// Hides the loading popup two frames later, after either outcome.
			StartCoroutine(HideLoadingPanelDelayed());
		}

		private IEnumerator HideLoadingPanelDelayed()
		{
			yield return null;
			yield return null;
			// Hide loading popup
			Singleton<GlobalManager>.Instance.TryHideLoadingPopup();
		}
		
		// method terminated through the OnRewardedAdCompleted callback
		private void PayPurchaseWithRewardedAd()
		{
			UISoundPlayer.PlayClickSoundOk();
			CustomAnalytics.SportsAnalyticsManager.OnMoneyAdRequest();
			if ( !Singleton<GlobalManager>.Instance.DisplayRewardedAd(OnRewardedAdCompleted) )
			{
				// something went wrong, terminate purchase
				OnPurchaseFinished();
				UISoundPlayer.PlayClickSoundError();
			}
		}
		
		private void OnRewardedAdCompleted(AdShowResult result)
		{
			if ( result == AdShowResult.FINISHED )
			{
				ValidatePurchase();
				( Singleton<IStatisticsManager>.Instance as StatisticsManager ).OnRewardedVideoAdWatched();
			}
			else
			{
				OnPurchaseFinished();
				UISoundPlayer.PlayClickSoundError();
			}

			// Called whatever the ad result, after the purchase has been validated or cleared.
			Singleton<GlobalManager>.Instance.OnVideoAdEnd();
		}
		
		// method terminated after the method call
		private void PayPurchaseWithVirtualCurrency()
		{
			GameSavesManager gameSaves = Singleton<IGameSavesManager>.Instance as GameSavesManager;
			// PurchasePrice needs at least two entries; each is truncated to int and negated, so a
			// price of 150.7 removes 150.
			float[] prices = m_currentPurchaseItem.PurchasePrice;
			gameSaves.AddAllMoneys(-(int)prices[0], -(int)prices[1]);
			ValidatePurchase();
		}
		
		private void ValidatePurchase()
		{
			// The caller is notified before any currency is credited and while the purchase is
			// still marked as in progress, so a purchase started from inside this callback gets
			// errorType -1.
			m_onCurrentPurchaseCompleted(new IShopManager.PurchaseResult(true, 0), m_currentPurchaseItem);
			
			switch ( m_currentPurchaseItem.ShopItemFamilyId )
			{
				case (int)ShopItemsFamily.VIRTUAL_CURRENCY:
				{
					GameSavesManager gameSaves = Singleton<IGameSavesManager>.Instance as GameSavesManager;
					float[] values = m_currentPurchaseItem.ItemValues;
					// ItemValues needs at least two entries, truncated to int like the prices;
					// values of 500 and 2 add 500 and 2 to the two money amounts.
					gameSaves.AddAllMoneys((int)values[0], (int)values[1]);
					break;
				}
			}
			
			OnPurchaseFinished();
		}

		private void OnPurchaseFinished()
		{
			m_currentPurchaseItem = null;
			m_onCurrentPurchaseCompleted = null;
		}
		
		private bool IsAlreadyPurchasingItem()
		{
			return m_currentPurchaseItem != null;
		}

		#region Getters Setters
		public override int GetShopItemsCnt()
		{
			return m_shopItemsContainer.GetShopItemsCnt();
		}
	
		public override ShopItem GetShopItem(int shopItemId)
		{
			return m_shopItemsContainer.GetShopItem(shopItemId);
		}
		
		public override ShopItem GetShopItemByIdx(int shopItemIdx)
		{
			return m_shopItemsContainer.GetShopItemByIdx(shopItemIdx);
		}
		#endregion
	}
}
