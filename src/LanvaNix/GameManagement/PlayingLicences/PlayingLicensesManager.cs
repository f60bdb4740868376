using UnityEngine;
using LanvaNix.ResourcesManagement.Teams;
using System;
using LanvaNix.GameManagement.GameConsumablesPurchase;
using LanvaNix.DatabaseManagement;
using LanvaNix.Saves;
using LanvaNix.Saves.TeamSaves;

namespace LanvaNix.GameManagement.PlayingLicences {
	/// <summary>
	/// Handle how to use and buy playing license.
	/// </summary>
	public class PlayingLicensesManager : MonoBehaviour {

		#region Protected Serialized Normal
		[Header("Playing license Purchase")]
		[SerializeField]
		private PlayingLicencesPurchaseSettings m_purchaseSettings;
		/// <summary>
		/// Contains the purchase settings for consumable that allow to buy one or more licenses for a character immediately.
		/// </summary>
		[SerializeField]
		private ItemPurchaseSettings[] m_licensePackPurchaseSettings;
		#endregion
		#region Protected NonSerialized
		[System.NonSerialized]
		private Action<bool> m_lastPurchaseCallback;
		[System.NonSerialized]
		private CharacterRuntimeData m_lastPurchaseCharacter;
		[System.NonSerialized]
		private ItemPurchaseSettings m_lastPurchaseSettings;
		#endregion

		[Header("Licenses stock")]
		[SerializeField]
		private int m_minLicensesToPlay = 3;
		public int MinLicensesToPlay { get { return m_minLicensesToPlay; } }
		/// <summary>
		/// Default licenses saved on each player when entering save the first time.
		/// </summary>
		[SerializeField]
		private int m_defaultStockedLicenses = 3;
		public int DefaultStockedLicenses { get { return m_defaultStockedLicenses; } }
		/// <summary>
		/// Max nb of licenses a character can stack up.
		/// </summary>
		[SerializeField]
		private int m_maxStockedLicenses = 10;
		public int MaxStockedLicenses { get { return m_maxStockedLicenses; } }
		/// <summary>
		/// How many licenses are lost per match for a new player? (if set to 1 : lost one license per match).
		/// </summary>
		[SerializeField]
		private float m_newPlayingLicenseUse = 1.0f;
		public float NewPlayingLicenseUse { get { return m_newPlayingLicenseUse; } }

		public PlayingLicencesPurchaseSettings PurchaseSettings { get { return m_purchaseSettings; } }

		/// <summary>
		/// Try to buy a license with the specified purchase id.
		/// </summary>
		/// <param name="onLicensePurchaseComplete">
		/// Called every time a license is purchased successfully,
		/// or when the player turned down a license purchase.
		/// </param>
		/// <returns>Return true if the player can try to buy a license.</returns>
		public bool TryPurchaseLicense(CharacterRuntimeData characterRuntimeData, int purchaseId, Action<bool> onLicensePurchaseComplete) {
			// A purchase is still pending, so a new one is refused; the callback is cleared by
			// OnPurchaseComplete or OnPopupClosed.
			if (m_lastPurchaseCallback != null) {
				onLicensePurchaseComplete(false);
				return true;
			}
			if (characterRuntimeData.CurrentPlayingLicenses >= m_maxStockedLicenses) {
				onLicensePurchaseComplete(false);
				return true;
			}

			var purchaseSettings = GetLicensePackPurchaseSettings(purchaseId);
			if (purchaseSettings == null) {
				onLicensePurchaseComplete(false);
				return true;
			}

			// The pending callback, character and settings must be set before paying, because
			// OnPurchaseComplete and UpdateSavedCharacterLicenses read them.
			m_lastPurchaseCallback = onLicensePurchaseComplete;
			// Disable the use of the last purchase thanks to the callback set to null.
			m_lastPurchaseCharacter = characterRuntimeData;
			m_lastPurchaseSettings = purchaseSettings;

			GameSavesManager aGameSavesManager = Singleton<UnityCustom.Saves.IGameSavesManager>.Instance as GameSavesManager; 
			switch(purchaseSettings.PurchaseType) {
				case ItemPurchaseSettings.PurchasePriceType.MONEY:
					if (CanPayWithMoney(characterRuntimeData, purchaseSettings, aGameSavesManager)) {
						int cost;
						PayWithMoney(characterRuntimeData, purchaseSettings, aGameSavesManager, out cost);
						OnPurchaseComplete(true, aGameSavesManager, cost);
					} else {
						OnPurchaseComplete(false, aGameSavesManager);
					}
					return true;
				case ItemPurchaseSettings.PurchasePriceType.REWARDED_AD:
					// The ad result arrives later in OnVideoAdCompleted, which completes the
					// purchase; if the ad cannot be shown, the purchase is closed right away as
					// failed.
					if (!Singleton<GlobalManager>.Instance.DisplayRewardedAd(OnVideoAdCompleted, true)) {
						UnityCustom.CustomAnalytics.AnalyticsManager.SendEvent("Ad requested licenses");
						OnPurchaseComplete(false, Singleton<UnityCustom.Saves.IGameSavesManager>.Instance as GameSavesManager);
						return false;
					}
					return true;
				// An unknown price type leaves the purchase pending until the popup closes.
				default:
					return true;
			}

		}

		private bool CanPayWithMoney(CharacterRuntimeData characterRuntimeData, ItemPurchaseSettings lastPurchaseSettings,
			GameSavesManager gameSavesManager) {
			MoneyData purchaseCost = GetLicenseCost(characterRuntimeData.CharacterData.TeamTiers);
			// The purchase value is the number of licences in the pack, e.g. 2 licences at a weak
			// cost of 50 and a strong cost of 1 need 100 and 2.
			int castToInt = Mathf.RoundToInt(lastPurchaseSettings.PurchaseValue);
			return gameSavesManager.HasEnoughMoney(purchaseCost.WeakMoney * castToInt, purchaseCost.StrongMoney * castToInt);
		}

		private void PayWithMoney(CharacterRuntimeData characterRuntimeData, ItemPurchaseSettings lastPurchaseSettings,
			GameSavesManager gameSavesManager, out int cost) {
			MoneyData purchaseCost = GetLicenseCost(characterRuntimeData.CharacterData.TeamTiers);
			int castToInt = Mathf.RoundToInt(lastPurchaseSettings.PurchaseValue);
			cost = purchaseCost.WeakMoney * castToInt;
			// Both currencies are taken off, though only the weak money part is reported as the
			// paid cost.
			gameSavesManager.AddAllMoneys(-purchaseCost.WeakMoney * castToInt, -purchaseCost.StrongMoney * castToInt, false, true);
		}

		private void OnPurchaseComplete(bool success, GameSavesManager gameSavesManager, int paidMoney = 0) {
			// Statistics go to the ongoing match while one is played, otherwise to the global
			// statistics manager.
			bool onGoingMatchPlayed = gameSavesManager.IsOngoingMatchPlayed();
			if (success) {
				UpdateSavedCharacterLicenses(null);
				LanvaNix.CustomAnalytics.SportsAnalyticsManager.OnPlayingLicensePurchased(
					gameSavesManager.GetSelectedTeamId(), paidMoney);
				if (!onGoingMatchPlayed) {
					(Singleton<UnityCustom.MetaGame.GameStatistics.IStatisticsManager>.Instance as LanvaNix.MetaGame.GameStatistics.StatisticsManager)
						 .OnPlayingLicensesPurchased(Mathf.RoundToInt(m_lastPurchaseSettings.PurchaseValue));
				} else {
					gameSavesManager.OngoingSaveMatchManager.CurrentOngoingMatch.OnPlayingLicensesPurchased(
						Mathf.RoundToInt(m_lastPurchaseSettings.PurchaseValue));
				}
			}

			// The callback is run before the pending state is cleared, and the state is cleared
			// whatever the result.
			if (m_lastPurchaseCallback != null) {
				m_lastPurchaseCallback(success);
			}
			m_lastPurchaseCallback = null;
			m_lastPurchaseSettings = null;
			m_lastPurchaseCharacter = null;
		}

		/// <summary>
		/// Add saved character instance licenses to the one provided when opening the popup,
		/// depending on consumable licenses purchase value.
		/// </summary>
		private void UpdateSavedCharacterLicenses(GameSavesManager savesManager) {
			if (savesManager == null) {
				savesManager = Singleton<UnityCustom.Saves.IGameSavesManager>.Instance as GameSavesManager;
			}

			// Licences are capped at the max stock, so any excess in a pack is lost, e.g. 9 owned
			// plus a pack of 3 gives 10.
			m_lastPurchaseCharacter.CurrentPlayingLicenses = Mathf.Min(m_lastPurchaseCharacter.CurrentPlayingLicenses +
				Mathf.RoundToInt(m_lastPurchaseSettings.PurchaseValue), m_maxStockedLicenses);
			// The character save is updated only outside an ongoing match; during a match only the
			// runtime data changes.
			if (!savesManager.IsOngoingMatchPlayed()) {
				PlayingCharacterSaveObject playingCharacter = savesManager.GetPlayingCharacterSaveObject(m_lastPurchaseCharacter.CharacterId);
				if (playingCharacter != null) {
					playingCharacter.UpdatePlayingLicenses(m_lastPurchaseCharacter.CurrentPlayingLicenses);
				}
			}
		}

		private void OnVideoAdCompleted(UnityCustom.Ads.AdShowResult result) {
			if (result == UnityCustom.Ads.AdShowResult.FINISHED) {
				(Singleton<UnityCustom.MetaGame.GameStatistics.IStatisticsManager>.Instance as LanvaNix.MetaGame.GameStatistics.StatisticsManager).OnRewardedVideoAdWatched();
				OnPurchaseComplete(true, Singleton<UnityCustom.Saves.IGameSavesManager>.Instance as GameSavesManager);
				UnityCustom.CustomAnalytics.AnalyticsManager.SendEvent("Ad completed licenses");
			} else {
				OnPurchaseComplete(false, Singleton<UnityCustom.Saves.IGameSavesManager>.Instance as GameSavesManager);
			}
			// The global manager is told the ad ended on both outcomes.
			Singleton<GlobalManager>.Instance.OnVideoAdEnd();
		}

		/// <summary>
		/// Get purchase settings for a purchase id.
		/// </summary>
		/// <returns>Return null if no purchase settings where found.</returns>
		public ItemPurchaseSettings GetLicensePackPurchaseSettings(int purchaseId) {
			for (int i = m_licensePackPurchaseSettings.Length - 1; i > -1; i--) {
				if (m_licensePackPurchaseSettings[i].PurchaseId == purchaseId) {
					return m_licensePackPurchaseSettings[i];
				}
            }
			return null;
		}

		/// <summary>
		/// Dropping the callback makes any ad result arriving later complete without calling back
		/// the closed popup.
		/// </summary>
		public void OnPopupClosed() {
			m_lastPurchaseCallback = null;
			m_lastPurchaseSettings = null;
			m_lastPurchaseCharacter = null;
		}

        public MoneyData GetLicenseCost(int characterTiers) {
			return m_purchaseSettings.GetLicenseCost(characterTiers);
        }
    }
}
