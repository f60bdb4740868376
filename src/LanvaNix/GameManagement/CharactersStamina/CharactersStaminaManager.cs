/*
 * Sells a stamina restoration for one character at a time, paid with in-game money or by watching
 * a rewarded ad. TryRestoreStamina rejects a request while another is pending, when stamina is
 * already full, or when the purchase id is unknown. Otherwise it stores the callback, character
 * and settings in three fields that together form a single pending-purchase slot. Both payment
 * paths end in OnRestorationComplete, which applies the stamina, records statistics, invokes the
 * stored callback and empties the slot. The ad path finishes later through OnVideoAdCompleted, and
 * OnPopupClosed empties the slot without calling back.
 */
using UnityEngine;
using System;

using LanvaNix.Saves;
using LanvaNix.Saves.TeamSaves;

using UnityCustom.Ads;

using LanvaNix.Gameplay.Characters;

using LanvaNix.GameConfiguration;
using LanvaNix.DatabaseManagement;

using LanvaNix.CustomAnalytics;

using LanvaNix.GameManagement.GameConsumablesPurchase;

using LanvaNix.MetaGame.GameStatistics;

namespace LanvaNix.GameManagement.CharactersStamina
{
	public class CharactersStaminaManager : MonoBehaviour
	{
		[Header("Regeneration")]
		[SerializeField] private StaminaRegenerationSettings m_staminaRegenerationSettings = default;

		[Header("Stamina computer")]
		[SerializeField] private ICharacterStaminaComputer m_staminaComputer = default;

		/// <summary>
		/// A non-null callback marks a purchase in progress. The character and settings fields
		/// below belong to the same pending purchase and are set and cleared together with it.
		/// </summary>
		[NonSerialized] private Action<bool> m_lastPurchaseCallback = null;
		[NonSerialized] private CharacterRuntimeData m_lastPurchaseCharacter;
		[NonSerialized] private ItemPurchaseSettings m_lastPurchaseSettings;

		public bool TryRestoreStamina(CharacterRuntimeData characterRuntimeData, int purchaseId, Action<bool> onLicensePurchaseComplete)
		{
			// Only one purchase can be pending, so a second request gets an immediate false while
			// the first is still waiting, for example on an ad.
			if (m_lastPurchaseCallback != null)
			{
				onLicensePurchaseComplete(false);
				return true;
			}

			// Rejection paths call back with false and still return true; the method returns false
			// only when the rewarded ad could not be shown.
			if (m_staminaComputer.IsFull(characterRuntimeData.CurrentStamina))
			{
				onLicensePurchaseComplete(false);
				return true;
			}

			ItemPurchaseSettings purchaseSettings = m_staminaRegenerationSettings.GetStaminaRestorationSettings(purchaseId);
			if (purchaseSettings == null)
			{
				onLicensePurchaseComplete(false);
				return true;
			}

			// The slot must be filled before payment, because OnRestorationComplete and
			// UpdateSavedCharacterStamina read these fields rather than parameters, and the ad
			// result arrives only after this method has returned.
			m_lastPurchaseCallback = onLicensePurchaseComplete;
			m_lastPurchaseCharacter = characterRuntimeData;
			m_lastPurchaseSettings = purchaseSettings;

			GameSavesManager gameSavesManager = UnityCustom.Saves.IGameSavesManager.Instance as GameSavesManager;

			switch (purchaseSettings.PurchaseType)
			{
				case ItemPurchaseSettings.PurchasePriceType.MONEY:
					if (gameSavesManager.HasEnoughMoney(purchaseSettings.Price))
					{
						gameSavesManager.SubstractAllMoneys(purchaseSettings.Price, forcePersistent:false);
						// WeakMoney is passed only so the analytics event can report the amount
						// paid.
						OnRestorationComplete(true, gameSavesManager, purchaseSettings.Price.WeakMoney);
						return true;
					}
					else
					{
						// Not enough money: the callback receives false and the slot is emptied,
						// so a new request can start.
						OnRestorationComplete(false, gameSavesManager);
						return true;
					}
				case ItemPurchaseSettings.PurchasePriceType.REWARDED_AD:
					// When the ad is shown, the slot stays filled until OnVideoAdCompleted runs.
					// When it cannot be shown, the request fails at once and the method returns
					// false.
					if (!GlobalManager.Instance.DisplayRewardedAd(OnVideoAdCompleted))
					{
						UnityCustom.CustomAnalytics.AnalyticsManager.SendEvent("Ad requested stamina");
						OnRestorationComplete(false, UnityCustom.Saves.IGameSavesManager.Instance as GameSavesManager);
						return false;
					}

					return true;
			}

			// For any other price type, nothing is paid and no callback is made, and the slot
			// stays filled until OnPopupClosed empties it.
			return true;
		}

		private void OnRestorationComplete(bool success, GameSavesManager gameSavesManager, int paidMoney = 0)
		{
			// Decides where a successful restoration is counted: in the global statistics when no
			// match is ongoing, or in the ongoing match's own record otherwise.
			bool isMatchPlayed = gameSavesManager.IsOngoingMatchPlayed();

			if (success)
			{
				// Passing null makes the method fetch the saves instance itself. It must run
				// before the slot is emptied below, because it reads the pending character and
				// settings.
				UpdateSavedCharacterStamina(null);

				SportsAnalyticsManager.OnStaminaRestored(gameSavesManager.GetSelectedTeamId(), paidMoney);
				if (!isMatchPlayed)
				{
					(UnityCustom.MetaGame.GameStatistics.IStatisticsManager.Instance as LanvaNix.MetaGame.GameStatistics.StatisticsManager).OnStaminaRestored(1);
				}
				else
				{
					gameSavesManager.OngoingSaveMatchManager.CurrentOngoingMatch.OnStaminaRestored();
				}
			}

			// The slot is emptied only after the callback has run, so a new TryRestoreStamina
			// started from inside the callback is rejected as still pending.
			if (m_lastPurchaseCallback != null)
			{
				m_lastPurchaseCallback(success);
			}

			m_lastPurchaseCallback = null;
			m_lastPurchaseSettings = null;
			m_lastPurchaseCharacter = null;
		}

		/// <summary>
		/// Only a FINISHED ad grants the stamina; every other result fails the purchase. In both
		/// cases the global manager is told the ad has ended.
		/// </summary>
		private void OnVideoAdCompleted(AdShowResult result)
		{
			if (result == AdShowResult.FINISHED)
			{
				OnRestorationComplete(true, UnityCustom.Saves.IGameSavesManager.Instance as GameSavesManager);

				(UnityCustom.MetaGame.GameStatistics.IStatisticsManager.Instance as LanvaNix.MetaGame.GameStatistics.StatisticsManager).OnRewardedVideoAdWatched();

				UnityCustom.CustomAnalytics.AnalyticsManager.SendEvent("Ad completed stamina licenses");
			}
			else
			{
				OnRestorationComplete(false, UnityCustom.Saves.IGameSavesManager.Instance as GameSavesManager);
			}
			GlobalManager.Instance.OnVideoAdEnd();
		}

		/// <summary>
		/// Applies the pending offer's PurchaseValue to the runtime character. It copies the new
		/// stamina to the character's save object only when no match is ongoing, so during a match
		/// only the runtime data changes.
		/// </summary>
		private void UpdateSavedCharacterStamina(GameSavesManager savesManager)
		{
			if (savesManager == null) { savesManager = UnityCustom.Saves.IGameSavesManager.Instance as GameSavesManager; }

			m_staminaRegenerationSettings.OnPaidRestoration(m_lastPurchaseCharacter, m_staminaComputer, m_lastPurchaseSettings.PurchaseValue);

			if (!savesManager.IsOngoingMatchPlayed())
			{
				PlayingCharacterSaveObject playingCharacterSaveObject = savesManager.GetPlayingCharacterSaveObject(m_lastPurchaseCharacter.CharacterId);
				if (playingCharacterSaveObject != null)
				{
					playingCharacterSaveObject.UpdateStamina(m_lastPurchaseCharacter.CurrentStamina);
				}
			}
		}

		/// <summary>
		/// Drops the pending purchase without invoking its callback, which lets a new request
		/// through.
		/// </summary>
		public void OnPopupClosed()
		{
			m_lastPurchaseCallback = null;
			m_lastPurchaseSettings = null;
			m_lastPurchaseCharacter = null;
		}

		public ItemPurchaseSettings GetStaminaRestorationSettings(int purchaseId)
		{
			return m_staminaRegenerationSettings.GetStaminaRestorationSettings(purchaseId);
		}


		#region Properties
		public ICharacterStaminaComputer StaminaComputer => m_staminaComputer;
		public StaminaRegenerationSettings StaminaRegenerationSettings => m_staminaRegenerationSettings;
		#endregion
	}
}
