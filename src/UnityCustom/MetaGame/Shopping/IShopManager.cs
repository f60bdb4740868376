/*
 * Abstract singleton contract for a shop: check an item's availability and affordability, then
 * start a purchase that reports back through a callback with a PurchaseResult. Error codes travel
 * as plain ints, so values outside BasePurchaseErrors can also be carried.
 */

namespace UnityCustom.MetaGame.Shopping
{
    public abstract class IShopManager : Singleton<IShopManager>
    {
        //Class types
        public enum BasePurchaseErrors
        {
            /// <summary>
            /// Zero means no error, and the listed errors are negative.
            /// </summary>
            NO_ERROR = 0,
            ALREADY_PURCHASING = -1,
            NO_INTERNET = -10
        }

        public struct PurchaseResult
        {
            //Class variables
            private bool m_success;
            private int m_errorType;

            /// <summary>
            /// errorType defaults to NO_ERROR, so new PurchaseResult(true) is a plain success.
            /// </summary>
            public PurchaseResult(bool success, int errorType = (int)BasePurchaseErrors.NO_ERROR)
            {
                m_success = success;
                m_errorType = errorType;
            }

            public bool Success
            {
                get { return m_success; }
            }

            public int ErrorType
            {
                get { return m_errorType; }
            }
        }

        public delegate void OnPurchaseCompletedDelegate(PurchaseResult result, ShopItem shopItem);

        /// <summary>
        /// Every item counts as available unless a subclass overrides this.
        /// </summary>
        public virtual bool IsShopItemAvailable(ShopItem shopItem)
        {
            return true;
        }

        public abstract void Init();

        public abstract bool CanPayForPuchase(ShopItem shopItem);

        public abstract bool CanProceedToPurchase(ShopItem shopItem, out int errorType);

        /// <summary>
        /// The result comes through the callback rather than a return value, so it can arrive after
        /// this call returns.
        /// </summary>
        public abstract void TryPurchaseItem(ShopItem shopItem, OnPurchaseCompletedDelegate onPurchaseCompleted);

        public abstract int GetShopItemsCnt();

        public abstract ShopItem GetShopItem(int shopItemId);

        public abstract ShopItem GetShopItemByIdx(int shopItemIdx);
    }
}
