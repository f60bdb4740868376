/*
 * Base popup for buying items for one character. PrepareToDisplay stores the character and
 * completion callback, refreshes the money display and sets the portrait, team-coloured name
 * background and short name. It then routes every purchase part's click to the abstract
 * OnPurchasePartClicked. Subclasses call the base PrepareToDisplay first, then fill prices and
 * descriptions, and use the stored character and callback when a purchase ends. The BaseCanvas
 * overrides mark it as a navigable popup that closes on back and stays visible when another panel
 * opens.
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
	using System.Text;
	using DatabaseManagement;
	using LanvaNix.GameManagement.PlayingLicences;
	using Saves;
	using UI.Common.MoneyUI;
	using ResourcesManagement.Factories.GenericFactories;
	using UnityCustom;
	using UnityCustom.Saves;

	#endregion

	public abstract class ICharacterFurniturePurchaseCanvas : BaseCanvas
	{
		#region Fields.
		[SerializeField]
		[Header ("UI", order = 0)]
		[Header ("Money", order = 1)]
		protected MoneyUIPart m_moneyPart;

		[SerializeField]
		[Header ("Help")]
		private LocalizedUIText m_helpText;

		[SerializeField]
		[Header ("Player")]
		private Image m_characterImage;
		[SerializeField]
		private Image m_characterNameBackground;
		[SerializeField]
		private Text m_characterNameText;

		[SerializeField]
		[Header ("Purchase options")]
		protected CharacterFurniturePurchasePart[] m_purchaseParts;

		/// <summary>
		/// Set by PrepareToDisplay; subclasses invoke it on a successful purchase.
		/// </summary>
		[NonSerialized]
		protected Action<bool> m_onPurchaseComplete;
		[NonSerialized]
		protected CharacterRuntimeData m_characterRuntimeData;
		#endregion

		#region API.

		public virtual void PrepareToDisplay (CharacterRuntimeData characterRuntimeData, Action<bool> onPurchaseComplete)
		{
			m_onPurchaseComplete = onPurchaseComplete;

			// Getting settings.
			m_characterRuntimeData = characterRuntimeData;
			GameSavesManager gameSavesManager = Singleton <IGameSavesManager>.Instance as GameSavesManager;

			// Updating UI.
			UpdateMoneyUi (gameSavesManager);

			SportsUIFactoryCenter uiFactoryCenter = Singleton<ResourcesManager>.Instance.UiFactoryCenter;
			m_characterImage.sprite = uiFactoryCenter.GetPlayerPortrait (characterRuntimeData.CharacterData.SpriteId);

			TeamsDatabaseManager teamsDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			m_characterNameBackground.color = teamsDatabaseManager.GetTeamConfig (characterRuntimeData.CharacterData.TeamId).MainTeamColor;
			
			// The pooled builder is used only to build the name and is released once the resulting
			// string has been assigned.
			StringBuilder characterNameBuilder = StringBuilderPool.GetStringBuilder ();
			m_characterNameText.text = characterRuntimeData.CharacterData.GetShortFullName (characterNameBuilder);
			StringBuilderPool.ReleaseStringBuilder (characterNameBuilder);

			for (int i = m_purchaseParts.Length - 1; i > -1 ; i--)
			{
				// The setter assigns rather than adds, so repeated PrepareToDisplay calls replace
				// the handler instead of stacking callbacks.
				m_purchaseParts[i].OnPurchaseButtonCliked = OnPurchasePartClicked;
			}
		}

		protected abstract void OnPurchasePartClicked (int purchaseId);

		/// <summary>
		/// Updates the UI for money ( we cache it just in case)
		/// </summary>
		/// <param name="gameSavesManager">Game saves manager.</param>
		protected void UpdateMoneyUi (GameSavesManager gameSavesManager = null)
		{
			// Callers with no manager at hand, such as the purchase-complete handlers, pass
			// nothing and the singleton is fetched here.
			if (gameSavesManager == null)
			{
				gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
			}

			m_moneyPart.UpdateMoney (gameSavesManager);
		}
		#endregion

		#region BaseCanvas
		public override bool CanHideOnBack ()
		{
			return true;
		}

		public override bool HideOnNewPanelDisplayed ()
		{
			return false;
		}
			
		public override bool MustAddToNavigationList ()
		{
			return true;
		}

		public override bool IsPopup ()
		{
			return true;
		}
		#endregion

		#region Utils.

		public abstract void OnBackButtonClicked ();
		#endregion
	}
}
