/*
 * Asset describing one shop offer: its ids, whether it is consumable, the values it grants, how it
 * is paid for and how it is shown. It stores a purchase type alongside both a price array and a
 * linked in-app item. Which of these applies is left to the code that reads the asset, because the
 * asset holds data only.
 */
using UnityCustom.CustomIAP;
using UnityEngine;
using UnityEngine.Serialization;

namespace UnityCustom.MetaGame.Shopping
{
    [CreateAssetMenu(fileName = "ShopItem", menuName = "UnityCustom/Meta Game/Shop/Shop item")]
    public class ShopItem : ScriptableObject
    {
        //Class enums
        public enum PurchaseType
        {
            /// <summary>
            /// Explicit numbers keep serialized values stable, since Unity stores these enums as
            /// ints.
            /// </summary>
            VIRTUAL_CURRENCY = 0,
            IN_APP_PURCHASE = 1,
            REWARDED_AD = 2
        }

        public enum ShopItemType
        {
            CONSUMABLE = 0,
            NON_CONSUMABLE = 1
        }

        //Class variables
        [SerializeField]
        [Header("General")]
        private int m_shopItemId;

        [SerializeField]
        private int m_shopItemFamilyId;

        [SerializeField]
        private ShopItemType m_itemType;

        [Header("Item desc")]
        [SerializeField]
        private float[] m_itemValues;

        [Header("Purchase")]
        [SerializeField]
        private PurchaseType m_purchaseType;

        [SerializeField]
        private InAppPurchaseItem m_linkedInAppItem;

        /// <summary>
        /// The array getters return the arrays themselves, not copies, so a caller who changes an
        /// element changes the asset's data.
        /// </summary>
        [SerializeField]
        private float[] m_purchasePrice;

        /// <summary>
        /// FormerlySerializedAs keeps references that were saved under the old field name
        /// m_shopItemSettings.
        /// </summary>
        [Header("UI")]
        [SerializeField]
        [FormerlySerializedAs("m_shopItemSettings")]
        private ShopItemUiSetttings m_shopItemUiSettings;

        //Gets/Sets
        public int ShopItemId
        {
            get
            {
                return m_shopItemId;
            }
        }

        public int ShopItemFamilyId
        {
            get
            {
                return m_shopItemFamilyId;
            }
        }

        public ShopItemType ItemType
        {
            get
            {
                return m_itemType;
            }
        }

        public float[] ItemValues
        {
            get
            {
                return m_itemValues;
            }
        }

        public PurchaseType ItemPurchaseType
        {
            get
            {
                return m_purchaseType;
            }
        }

        public float[] PurchasePrice
        {
            get
            {
                return m_purchasePrice;
            }
        }

        public ShopItemUiSetttings ShopItemUiSettings
        {
            get
            {
                return m_shopItemUiSettings;
            }
        }

        public InAppPurchaseItem LinkedInAppItem
        {
            get { return m_linkedInAppItem; }
        }
    }
}
