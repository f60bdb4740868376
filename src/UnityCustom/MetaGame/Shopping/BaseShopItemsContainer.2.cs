using UnityEngine;
using System;


namespace UnityCustom.MetaGame.Shopping
{
    /// <summary>
    /// Simple container de ShopItem pour eviter que le ShopManager n'est a savoir lui-meme ou sont les items a acheter
    /// </summary>
    [CreateAssetMenu(fileName = "shopItemsContainer", menuName = "UnityCustom/Meta Game/Shop/Shop Items Container")]
    public class BaseShopItemsContainer : ScriptableObject
    {
        /// <summary>
        /// Array de donnees pour les item du shop
        /// </summary>
        [SerializeField]
        private ShopItem[] m_shopItems;



        public int GetShopItemsCnt()
        {
            // A null array, when nothing is assigned, throws here.
            return m_shopItems.Length;
        }

        public ShopItem GetShopItem(int shopItemId)
        {
            //reverse iteration pour prendre plus rapidement le dernier element
            for (int i = m_shopItems.Length - 1; i > -1; --i)
            {
                // If ids are duplicated, the highest index wins; returns null when none matches.
                if (m_shopItems[i].ShopItemId == shopItemId)
                {
                    return m_shopItems[i];
                }
            }
            return null;
        }

        public ShopItem GetShopItemByIdx(int shopItemIdx)
        {
            // No bounds check; an index outside 0 to count-1 throws.
            return m_shopItems[shopItemIdx];
        }
    }
}
