using UnityEngine;
using UnityEngine.Serialization;
using System;
using UnityCustom.Localization;
using UnityCustom.CustomIAP;


namespace UnityCustom.MetaGame.Shopping
{
    /// <summary>
    /// Item de shop
    /// 
    /// Encapsule la logique pour l'achat in/out game
    /// </summary>
    [CreateAssetMenu(fileName = "ShopItem", menuName = "UnityCustom/Meta Game/Shop/Shop item")]
    public class ShopItem : ScriptableObject 
    {
        /// <summary>
        /// Config des valeurs 
        /// </summary>
        [Header("General")]
        [SerializeField]
        private int m_shopItemId;

        //autorise la definition de famille de shop item
        [SerializeField]
        private int m_shopItemFamilyId;

        /// <summary>
        /// type d'item, definit en partie la logique de validation et d'utilisation de l'item
        /// </summary>
        [SerializeField]
        private ShopItemType m_itemType;

        /// <summary>
        /// Prix de l'item
        /// 
        /// Cette valeur est utilisee pour les achats in/out game
        /// </summary>
        [Header("Item desc")]
        [SerializeField]
        private float[] m_itemValues;


        /// <summary>
        /// Actuellement deux possibilites pour l'achat de l'item
        /// 
        /// - in game -> Monnaie du jeu (or, pieces, coin etc ...)
        /// - in app -> Iap
        /// </summary>
        [Header("Purchase")]
        [SerializeField]
        private PurchaseType m_purchaseType;
        public PurchaseType ItemPurchaseType
        {
            get { return m_purchaseType; }
        }

        /// <summary>
        /// Lien vers le produit iap, si la type de purchase de l'item est In app purchase
        /// 
        /// Nous devons set les ids du produits manuellement dans le store pour chaque platform cibles
        /// </summary>
        [SerializeField]
        private InAppPurchaseItem m_linkedInAppItem;
        /// <summary>
        /// Only meaningful when the purchase type is IN_APP_PURCHASE.
        /// </summary>
        public InAppPurchaseItem LinkedInAppItem
        {
            get { return m_linkedInAppItem; }
        }

        /// <summary>
        /// Prix pour l'achat de l'item si le type d'achat est de type ingame
        /// </summary>
        [SerializeField]
        private float[] m_purchasePrice;
        /// <summary>
        /// Per-currency prices, used only when the purchase type is VIRTUAL_CURRENCY.
        /// </summary>
        public float[] PurchasePrice
        {
            get { return m_purchasePrice; }
        }



        /// <summary>
        /// UI
        /// </summary>
        [Header("UI")]
        [FormerlySerializedAs("m_shopItemSettings")]
        [SerializeField]
        private ShopItemUiSetttings m_shopItemUiSettings;
        public ShopItemUiSetttings ShopItemUiSettings
        {
            get { return m_shopItemUiSettings; }
        }




        
        public int ShopItemId
        {
            get { return m_shopItemId; }
        }

        public int ShopItemFamilyId
        {
            get { return m_shopItemFamilyId; }
        }

        public ShopItemType ItemType
        {
            get { return m_itemType; }
        }

        public float[] ItemValues
        {
            get { return m_itemValues; }
        }

        /// <summary>
        /// Type de purchase autorise pour l'item
        /// </summary>
        public enum PurchaseType
        {
            VIRTUAL_CURRENCY,
            IN_APP_PURCHASE,
            /// <summary>
            /// Neither a price nor a linked product applies to this purchase type.
            /// </summary>
            REWARDED_AD
        }

        /// <summary>
        /// Type d'item, en partie la logique 
        /// </summary>
        public enum ShopItemType
        {
            CONSUMABLE, //consommable, la validation entraine la dispabition de l'item du "inventaire"
            NON_CONSUMABLE // on peut reutiliser un meme consumable, il faut le "reval"
        }
    }
}
