/*
 * Asset holding the list of sellable ShopItem assets, looked up by id or by position.
 */
using UnityEngine;

namespace UnityCustom.MetaGame.Shopping
{
    [CreateAssetMenu(fileName = "shopItemsContainer", menuName = "UnityCustom/Meta Game/Shop/Shop Items Container")]
    public class BaseShopItemsContainer : ScriptableObject
    {
        [SerializeField]
        private ShopItem[] m_shopItems;

        public int GetShopItemsCnt()
        {
            return m_shopItems.Length;
        }

        public ShopItem GetShopItem(int shopItemId)
        {
            // Scans from the end: duplicate ids resolve to the last entry, and unknown ids give
            // null.
            for(int i = m_shopItems.Length - 1; i > -1; --i)
            {
                if(m_shopItems[i].ShopItemId == shopItemId)
                {
                    return m_shopItems[i];
                }
            }

            return null;
        }

        public ShopItem GetShopItemByIdx(int shopItemIdx)
        {
            // No range check: an index outside 0 to count-1 throws IndexOutOfRangeException.
            return m_shopItems[shopItemIdx];
        }
    }
}
