/*
 * Shop item row that formats the value and price texts, skipping any text component that isn't
 * assigned.
 */
using UnityCustom.MetaGame.Shopping;
using UnityCustom.CustomUI.ShopUI;
using UnityCustom.CustomUI;
using UnityEngine.UI;
using UnityEngine;

namespace LanvaNix.UI.Menu.MenuPanels.ShopUi
{
    public class ShopItemPart : BaseShopItemPart
    {
        /// <summary>
        /// Shows the first item value with a plus prefix, so a value of 100 reads "+ 100".
        /// </summary>
        protected override void SetItemValueText(ShopItemUiSetttings uiSetttings)
        {
            if (m_shopItemValueText != null) 
            {
                m_shopItemValueText.RefreshText("+ " + m_linkedShopItem.ItemValues[0].ToString(), true);
            }
        }

        /// <summary>
        /// The price is written only for in-app purchases with at least one price, as the first
        /// price followed by a euro sign, so 0.99 reads "0.99€"; otherwise the text is left as it
        /// was.
        /// </summary>
        protected override void SetItemPriceText(ShopItemUiSetttings uiSetttings)
        {
            if (m_purchasePriceText != null && m_linkedShopItem.PurchasePrice.Length > 0 && m_linkedShopItem.ItemPurchaseType == ShopItem.PurchaseType.IN_APP_PURCHASE)
            {
                m_purchasePriceText.RefreshText(m_linkedShopItem.PurchasePrice[0].ToString() + "€", true);
            }
        }
    }
}
