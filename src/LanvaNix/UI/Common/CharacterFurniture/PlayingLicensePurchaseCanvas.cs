/*
 * Popup for buying playing licenses for one character. After the base setup, PrepareToDisplay
 * redraws the license display and status. For each purchase part it looks up the pack settings,
 * sets a money price when the pack is paid in money, and sets the description. A click hands the
 * purchase to the licenses manager with OnPurchaseComplete as the callback. On success the popup
 * redraws licenses and money, forwards success to the caller's callback and hides; hiding clears
 * that callback and notifies the licenses manager.
 */
namespace LanvaNix.UI.Common.CharacterFurniture
{
	#region Namespaces.

	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using UnityCustom;
	using UnityCustom.CustomUI;
	using UnityCustom.Localization;
	using UnityCustom.Sounds.UISounds;
	using ResourcesManagement;
	using System.Text;
	using DatabaseManagement;
	using LanvaNix.GameManagement.PlayingLicences;
	using LanvaNix.GameManagement.GameConsumablesPurchase;
	using Saves;
	using UI.Common.CharacterDataUI;

	#endregion

	public class PlayingLicensePurchaseCanvas : ICharacterFurniturePurchaseCanvas
	{
		#region Fields.
		[SerializeField]
		[Header ("Playing Licenses")]
		private PlayingLicensePart m_playingLicensePart;
		[SerializeField]
		[Header ("Playing Status")]
		private Image m_playingStatusBackground;
		[SerializeField]
		private CustomToggleImage m_playStatusIcon;
		[SerializeField]
		private Text m_playStatusText;
		[SerializeField]
		[StringID]
		private int m_ableToPlayStatusTextId;
		[SerializeField]
		[StringID]
		private int m_unableToPlayStatusTextId;
		/// <summary>
		/// Token in both status texts, replaced by the character's short full name.
		/// </summary>
		[SerializeField]
		private string m_nameSubstutionString = "$";
		/// <summary>
		/// Token replaced by the number of licenses still missing, used only in the unable-to-play
		/// text.
		/// </summary>
		[SerializeField]
		private string m_playingLicensesNumberSubstutionString = "£";
		#endregion

		#region ICharacterFurniturePurchaseCanvas.

		public override void PrepareToDisplay (CharacterRuntimeData characterRuntimeData, Action<bool> onPurchaseComplete)
		{
			base.PrepareToDisplay (characterRuntimeData, onPurchaseComplete);

			// Getting managers.
			PlayingLicensesManager licensesManager = Singleton<GlobalManager>.Instance.LicensesManager;
			LocalizationManager localizationManager = Singleton<LocalizationManager>.Instance;

			// Updating UI.
			UpdatePlayingLicenses (licensesManager, localizationManager);

			for (int i = m_purchaseParts.Length - 1 ; i > -1 ; i--)
			{
				// Parts whose id has no settings keep whatever price and description they already
				// show.
				ItemPurchaseSettings purchaseSettings = licensesManager.GetLicensePackPurchaseSettings (m_purchaseParts[i].PurchaseId);

				if (purchaseSettings != null)
				{
					switch (purchaseSettings.PurchaseType)
					{
						case ItemPurchaseSettings.PurchasePriceType.MONEY:
							// The price is the money cost for the character's team tiers times the
							// pack value rounded to an integer, then cast to int; for example, a
							// cost of 50 and a value of 2.6 give 50 * 3 = 150.
							m_purchaseParts[i].TrySetPrice ((int)(licensesManager.GetLicenseCost (characterRuntimeData.CharacterData.TeamTiers).WeakMoney * Mathf.RoundToInt (purchaseSettings.PurchaseValue)));
							break;
						default:

							break;
					}

					m_purchaseParts[i].SetPurchaseDescription (purchaseSettings.GetValueString (localizationManager));
				}
			}
		}

		/// <summary>
		/// Updates the playing licenses.
		/// </summary>
		/// <param name="licensesManager">Licenses manager.</param>
		/// <param name="localizationManager">Localization manager.</param>
		private void UpdatePlayingLicenses (PlayingLicensesManager licensesManager, LocalizationManager localizationManager)
		{
			// A character below the manager's minimum must buy licenses to play; this flag selects
			// the colour, icon state and text below.
			bool needMandatoryPurchase = m_characterRuntimeData.CurrentPlayingLicenses < licensesManager.MinLicensesToPlay;
			m_playingLicensePart.Display (m_characterRuntimeData.CurrentPlayingLicenses, m_characterRuntimeData.CurrentLicenseUse, false, needMandatoryPurchase);

			// set the states of color and icon.
			PlayingLicensePartUiSettings uiSetttings = m_playingLicensePart.UiSettings;

			StringBuilder descriptionBuilder = StringBuilderPool.GetStringBuilder ();
			StringBuilder characterNameBuilder = StringBuilderPool.GetStringBuilder ();

			if (needMandatoryPurchase == true)
			{
				m_playingStatusBackground.color = uiSetttings.MandatoryPurchaseBackgroundColor;
				m_playStatusIcon.ChangeState (uiSetttings.MandatoryPurchaseStateIdx);

				// Example: with a minimum of 3 and 1 current license, the licenses token becomes
				// 2.
				descriptionBuilder.Append (localizationManager.GetString (m_unableToPlayStatusTextId))
					.Replace (m_nameSubstutionString, m_characterRuntimeData.CharacterData.GetShortFullName ( characterNameBuilder))
					.Replace (m_playingLicensesNumberSubstutionString, (licensesManager.MinLicensesToPlay - m_characterRuntimeData.CurrentPlayingLicenses).ToString ());
			}
			else
			{
				m_playingStatusBackground.color = uiSetttings.OptionalPurchaseBackgroundColor;
				m_playStatusIcon.ChangeState (uiSetttings.OptionalPurchaseStateIdx);

				descriptionBuilder.Append (localizationManager.GetString (m_ableToPlayStatusTextId))
					.Replace (m_nameSubstutionString, m_characterRuntimeData.CharacterData.GetShortFullName (characterNameBuilder));
			}

			m_playStatusText.text = descriptionBuilder.ToString ();

			// Both pooled builders are released only after the text has been copied out with
			// ToString.
			StringBuilderPool.ReleaseStringBuilder (characterNameBuilder);
			StringBuilderPool.ReleaseStringBuilder (descriptionBuilder);
		}

		protected override void OnPurchasePartClicked (int purchaseId)
		{
			// getting managers.
			PlayingLicensesManager licensesManager = Singleton<GlobalManager>.Instance.LicensesManager;

			// When this returns false, only the OK click sound is played here.
			if (licensesManager.TryPurchaseLicense (m_characterRuntimeData, purchaseId, OnPurchaseComplete) == false)
			{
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
				// Licenses and money are redrawn from the updated data before the caller's
				// callback runs and the popup hides.
				UpdatePlayingLicenses (Singleton<GlobalManager>.Instance.LicensesManager, Singleton<LocalizationManager>.Instance);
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
				// A failed purchase leaves the popup open and only plays an error sound.
				UISoundPlayer.PlayClickSoundError ();
			}
		}

		protected override void OnHide (int hideType)
		{
			base.OnHide (hideType);

			// With the callback cleared, a purchase result that arrives after closing is not
			// forwarded; PrepareToDisplay sets it again on the next display.
			m_onPurchaseComplete = null;
			Singleton<GlobalManager>.Instance.LicensesManager.OnPopupClosed ();
		}

		public override void OnBackButtonClicked ()
		{
			Singleton<GlobalManager>.Instance.TryClosePlayingLicensesPurchasePopup ();
		}
		#endregion
	}
}
