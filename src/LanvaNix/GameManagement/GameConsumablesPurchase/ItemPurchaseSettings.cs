/*
 * An asset edited in the Inspector that describes one purchasable item: its id, the amount
 * granted, whether it is paid with money or a rewarded ad, its MoneyData price, and an optional
 * localized label for the amount.
 */
using UnityCustom.Localization;
using UnityEngine;

namespace LanvaNix.GameManagement.GameConsumablesPurchase
{
    [CreateAssetMenu(fileName = "itemPurchaseSettings", menuName = "LanvaNix/Game Management/Game Purchase/Item Purchase Settings")]
    public class ItemPurchaseSettings : ScriptableObject
    {
        [System.Serializable]
        public enum PurchasePriceType
        {
            MONEY,
            REWARDED_AD
        }

        #region INSPECTOR_VARIABLES
        [Header("General")]
        [SerializeField]
        private int m_purchaseId;

        [SerializeField]
        private float m_purchaseValue;

        [SerializeField]
        private PurchasePriceType m_purchaseType;

        [SerializeField]
        private MoneyData m_price;

        [Header("UI")]
        [StringID]
        [SerializeField]
        private int m_purchaseValueStringId;
        #endregion

        #region ACCESSORS
        public int PurchaseId => m_purchaseId;
        public float PurchaseValue => m_purchaseValue;
        public MoneyData Price => m_price;

        /// <summary>
        /// A negative string id means no localized label, so the text is built from the value; for
        /// example, 50 gives "+ 50". Otherwise localizationManager must be passed, despite its null
        /// default.
        /// </summary>
        public string GetValueString(LocalizationManager localizationManager = null)
        {
            if(m_purchaseValueStringId < 0)
            {
                return "+ " + m_purchaseValue;
            }
            else
            {
                return localizationManager.GetString(m_purchaseValueStringId);
            }
        }

        public ItemPurchaseSettings.PurchasePriceType PurchaseType => m_purchaseType;
        #endregion
    }
}
