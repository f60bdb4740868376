/*
 * Displays one shop entry: Init stores the item and a purchase callback from the canvas, then
 * RefreshUi fills the name, subtitle, value and price texts from the item. Each UI field is
 * optional and is skipped when null. The buy handler passes the linked item back through the
 * callback, so clicks have no effect before Init.
 */
namespace UnityCustom.CustomUI.ShopUI
{
    using UnityCustom.Localization;
    using UnityCustom.MetaGame.Shopping;

    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class BaseShopItemPart : MonoBehaviour
    {
        #region shop item parameters
        [Header("Base UI", order = 0)]
        [Header("General")]
        [SerializeField]
        protected LocalizedUIText m_shopItemName = null;
        [SerializeField]
        protected Image m_shopItemIcon = null;
        [SerializeField]
        protected LocalizedUIText m_shopItemSubtitle = null;
        [SerializeField]
        protected LocalizedUIText m_shopItemValueText = null;

        [Header("Purchase")]
        [SerializeField]
        protected LocalizedUIText m_purchasePriceText = null;

        [NonSerialized]
        protected ShopItem m_linkedShopItem = null;

        [NonSerialized]
        protected Action<ShopItem> m_onPurchaseClicked = null;

        /// <summary>
        /// Can be called again to link a different item; RefreshUi runs again each time.
        /// </summary>
        public virtual void Init(ShopItem shopItem, Action<ShopItem> onPurchaseClicked)
        {
            m_linkedShopItem = shopItem;
            m_onPurchaseClicked = onPurchaseClicked;

            RefreshUi();
        }
        #endregion

        /// <summary>
        /// Refreshes titles, icon, value and price in that order; each step except the titles is
        /// virtual, so subclasses can replace it.
        /// </summary>
        protected virtual void RefreshUi()
        {
            ShopItemUiSetttings uiSetttings = m_linkedShopItem.ShopItemUiSettings;

            InitItemTitles(uiSetttings);
            SetItemIcon(uiSetttings);
            SetItemValueText(uiSetttings);
            SetItemPriceText(uiSetttings);
        }

        /// <summary>
        /// Both texts are looked up by id through LocalizedUIText.
        /// </summary>
        private void InitItemTitles(ShopItemUiSetttings uiSetttings)
        {
            if(m_shopItemName != null)
            {
                m_shopItemName.RefreshText(uiSetttings.TitleId);
            }
            if(m_shopItemSubtitle != null)
            {
                m_shopItemSubtitle.RefreshText(uiSetttings.SubtitleId);
            }
        }

        protected virtual void SetItemIcon(ShopItemUiSetttings uiSetttings)
        {
            if(m_shopItemIcon != null)
            {
            }
        }

        protected virtual void SetItemValueText(ShopItemUiSetttings uiSetttings)
        {
            if(m_shopItemValueText != null)
            {
                // Shows only the first entry of ItemValues, as text, and expects at least one
                // entry to be present.
                m_shopItemValueText.RefreshText(m_linkedShopItem.ItemValues[0].ToString(), true);
            }
        }

        protected virtual void SetItemPriceText(ShopItemUiSetttings uiSetttings)
        {
            // When the price list is empty the text is not touched and keeps whatever it showed
            // before.
            if(m_purchasePriceText != null && m_linkedShopItem.PurchasePrice.Length > 0)
            {
                m_purchasePriceText.RefreshText(m_linkedShopItem.PurchasePrice[0].ToString(), true);
            }
        }

        /// <summary>
        /// Does nothing until Init has supplied a callback.
        /// </summary>
        public virtual void OnBuyButtonClicked()
        {
            if(m_onPurchaseClicked != null)
            {
                m_onPurchaseClicked.Invoke(m_linkedShopItem);
            }
        }
    }
}
