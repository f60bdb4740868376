/*
 * Abstract singleton contract for an in-game shop. Implementations look items up by id or index,
 * check whether a purchase can be paid for and can proceed, and run purchases that report back
 * through OnPurchaseCompletedDelegate with a PurchaseResult. Error codes are plain ints, so
 * implementations can add their own beside BasePurchaseErrors.
 */
using UnityEngine;
using UnityCustom.Utils;

namespace UnityCustom.MetaGame.Shopping
{
    /// <summary>
    /// Manager du shop in game
    /// 
    /// (achat d'items etc ...)
    /// </summary>
    public abstract class IShopManager : Singleton<IShopManager>
    {
        public abstract void Init();
        public abstract bool CanPayForPuchase(ShopItem shopItem);
        public abstract bool CanProceedToPurchase(ShopItem shopItem , out int errorType);
        public abstract void TryPurchaseItem(ShopItem shopItem, OnPurchaseCompletedDelegate onPurchaseCompleted);
        public abstract int GetShopItemsCnt();
        public abstract ShopItem GetShopItem(int shopItemId);
        public abstract ShopItem GetShopItemByIdx(int shopItemIdx);


        /// <summary>
        /// By default every item counts as available; subclasses override this to filter items.
        /// </summary>
        public virtual bool IsShopItemAvailable(ShopItem shopItem)
        {
            return true;
        }



        public delegate void OnPurchaseCompletedDelegate(PurchaseResult result , ShopItem shopItem);

        public enum BasePurchaseErrors
        {
            NO_ERROR = 0,
            ALREADY_PURCHASING = -1,
            NO_INTERNET = -10
        }


        public struct PurchaseResult
        {
            private bool m_success;
            private int m_errorType;



            /// <summary>
            /// Omitting errorType records NO_ERROR (0), so new PurchaseResult(false) reports a
            /// failure with error 0.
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
    }
}
