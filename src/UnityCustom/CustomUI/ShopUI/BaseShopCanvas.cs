/*
 * Builds the shop screen from the shop manager's items and turns item purchase clicks into
 * purchase requests. The first PrepareToDisplay call creates one part per item from a prefab,
 * parents it under m_shopPartsParent and gives it the purchase callback; later calls reuse those
 * parts and only send the analytics event. The purchase result selects an OK or an error click
 * sound.
 */
namespace UnityCustom.CustomUI.ShopUI
{
    using UnityCustom.CustomAnalytics;
    using UnityCustom.MetaGame.Shopping;
    using UnityCustom.Sounds.UISounds;
    using UnityCustom.CustomUtils;

    using System.Collections.Generic;
    using UnityEngine;

    public class BaseShopCanvas : BaseCanvas
    {
        [Header("Shop")]
        [SerializeField]
        protected GameObject[] m_shopItemPartPrefabs = null;
        [SerializeField]
        private Transform m_shopPartsParent = null;

        [System.NonSerialized]
        private List<BaseShopItemPart> m_shopItemsParts = null;
        #region public methods

        public virtual void PrepareToDisplay()
        {
            if(m_shopItemsParts == null)
            {
                CreateShopItems();
            }
            AnalyticsManager.SendEvent("ShopScreen");
        }
        #endregion

        private void CreateShopItems()
        {
            IShopManager shopManager = Singleton<IShopManager>.Instance;
            // The item count is read once, and parts are created in the manager's index order.
            int shopItemsCnt = shopManager.GetShopItemsCnt();
            m_shopItemsParts = new List<BaseShopItemPart>(shopItemsCnt);
            for(int i = 0; i < shopItemsCnt; i++)
            {
                BaseShopItemPart shopItemPart = CreateShopItemPart(shopManager.GetShopItemByIdx(i));
                m_shopItemsParts.Add(shopItemPart);
            }
        }

        private BaseShopItemPart CreateShopItemPart(ShopItem shopItem)
        {
            GameObject shopItemPartPrefab = GetPartPrefab(shopItem);
            GameObject shopItemPartGO = Instantiate(shopItemPartPrefab);
            BaseShopItemPart shopItemPart = shopItemPartGO.GetComponent<BaseShopItemPart>();
            Transform shopItemPartTransform = shopItemPart.transform;
            // worldPositionStays false keeps the prefab's local layout relative to the new parent,
            // and the scale is then forced to one.
            shopItemPartTransform.SetParent(m_shopPartsParent, false);
            shopItemPartTransform.localScale = Vector3Utils.VECTOR3_ONE;
            shopItemPart.Init(shopItem, OnShopItemPurchaseClicked);
            return shopItemPart;
        }
    
        /// <summary>
        /// Override point for choosing a prefab per item; the base version needs at least one
        /// prefab assigned.
        /// </summary>
        protected virtual GameObject GetPartPrefab(ShopItem shopItem)
        {
            return m_shopItemPartPrefabs[0];
        }

        private void OnShopItemPurchaseClicked(ShopItem shopItem)
        {
            IShopManager shopManager = Singleton<IShopManager>.Instance;
            // The outcome is reported through OnPurchaseItemCompleted, which plays a second sound
            // for success or failure.
            shopManager.TryPurchaseItem(shopItem, OnPurchaseItemCompleted);

            UISoundPlayer.PlayClickSoundOk(0);
        }

        private void OnPurchaseItemCompleted(IShopManager.PurchaseResult result, ShopItem shopItem)
        {
            if(result.Success)
            {
                UISoundPlayer.PlayClickSoundOk(0);
            }
            else
            {
                UISoundPlayer.PlayClickSoundError(0);
            }
        }
    }
}
