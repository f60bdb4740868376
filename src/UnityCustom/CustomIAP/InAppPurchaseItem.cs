/*
 * Defines a product that can be bought in the app as an asset made from the Create menu: its ID,
 * whether it is consumable, and its settings for one market. The market settings are a
 * serializable nested class, so Unity edits and saves them inside the item asset. All fields are
 * set in the inspector and are read-only from code through getters.
 */
using UnityEngine;
using System;


namespace UnityCustom.CustomIAP
{
    [CreateAssetMenu(fileName = "InAppPurchaseItem", menuName = "UnityCustom/IAP/In App Purchase Item")]
    public class InAppPurchaseItem : ScriptableObject
    {
        public enum InAppProductType
        {
            CONSUMABLE,
            NON_CONSUMABLE
        }

        /// <summary>
        /// Holds whether the product is offered in that market and the product ID the market uses
        /// for it, which can differ from m_itemId.
        /// </summary>
        [System.Serializable]
        public class MarketSpecificSettings
        {
            [SerializeField]
            private bool m_isAvaiblable;
            [SerializeField]
            private string m_marketItemId;


            public bool IsAvaiblable { get { return m_isAvaiblable; } }
            public string MarketItemId { get { return m_marketItemId; } }
        }


        [SerializeField, Header("General")]
        private string m_itemId;

        [SerializeField]
        private InAppProductType m_productType;


        [SerializeField, Header("Market specific")]
        private MarketSpecificSettings m_googlePlaySettings;

        #region interface
        /// <summary>
        /// Always returns the Google Play settings, because no market is chosen at run time and
        /// that is the only market field.
        /// </summary>
        public MarketSpecificSettings GetMarketSpecificSettings()
        {
            return m_googlePlaySettings;
        }
        #endregion


        #region properties
        public string ItemId { get { return m_itemId; } }
        public InAppProductType ProductType { get { return m_productType; } }
        #endregion
    }
}
