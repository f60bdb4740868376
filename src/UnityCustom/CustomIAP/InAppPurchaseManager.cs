using System;
using UnityCustom.BackendServices.PlayfabServices;
using UnityEngine;
using UnityEngine.Purchasing;

namespace UnityCustom.CustomIAP
{
    /// <summary>
    /// Sells the configured in-app items through the store. Init registers every item available on
    /// the store and starts the store; TryPurchaseItem asks the store for one item at a time. A
    /// purchase the store reports as paid is only granted once its receipt has been validated by
    /// the backend: the request's callback then gets true, and false on any refusal or failure.
    /// </summary>
    public class InAppPurchaseManager : MonoBehaviour, IStoreListener
    {
        [SerializeField, Header("Items")]
        private InAppPurchaseItem[] m_inAppPurchaseItems = null;

        [NonSerialized]
        private IStoreController m_storeController = null;

        [NonSerialized]
        private bool m_isInitializing = false;

        /// <summary>
        /// The purchase in progress, or null; only one purchase runs at a time.
        /// </summary>
        [NonSerialized]
        private InAppPurchaseRequest m_currentRequest = null;

        [NonSerialized]
        private Product m_currentProduct = null;

        #region Init
        /// <summary>
        /// Starts the store once; the answer arrives through OnInitialized or OnInitializeFailed.
        /// </summary>
        public void Init()
        {
            if (m_storeController != null || m_isInitializing)
            {
                return;
            }

            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            int itemsCnt = m_inAppPurchaseItems != null ? m_inAppPurchaseItems.Length : 0;
            for (int i = 0; i < itemsCnt; i++)
            {
                InAppPurchaseItem item = m_inAppPurchaseItems[i];
                InAppPurchaseItem.MarketSpecificSettings marketSettings = item.GetMarketSpecificSettings();
                if (marketSettings == null || !marketSettings.IsAvaiblable)
                {
                    continue;
                }

                IDs storeIds = new IDs();
                storeIds.Add(marketSettings.MarketItemId, GooglePlay.Name);
                builder.AddProduct(item.ItemId, GetStoreProductType(item.ProductType), storeIds);
            }

            m_isInitializing = true;
            UnityPurchasing.Initialize(this, builder);
        }

        private static ProductType GetStoreProductType(InAppPurchaseItem.InAppProductType productType)
        {
            if (productType == InAppPurchaseItem.InAppProductType.NON_CONSUMABLE)
            {
                return ProductType.NonConsumable;
            }
            return ProductType.Consumable;
        }

        public bool IsInitialized()
        {
            return m_storeController != null;
        }
        #endregion

        #region Purchase
        /// <summary>
        /// False when the store is not ready, a purchase is already running, or the item is
        /// unknown or not for sale; the callback is then not called. True means the store was asked
        /// and the callback will tell the result.
        /// </summary>
        public bool TryPurchaseItem(string itemId, Action<bool, object> onPurchaseCompleted)
        {
            if (!IsInitialized() || m_currentRequest != null)
            {
                return false;
            }

            InAppPurchaseItem item = GetInAppPurchaseItem(itemId);
            if (item == null)
            {
                return false;
            }

            Product product = m_storeController.products.WithID(itemId);
            if (product == null || !product.availableToPurchase)
            {
                return false;
            }

            m_currentRequest = new InAppPurchaseRequest();
            m_currentRequest.Init(item, onPurchaseCompleted);
            m_currentProduct = product;

            m_storeController.InitiatePurchase(product);
            return true;
        }

        public InAppPurchaseItem GetInAppPurchaseItem(string itemId)
        {
            if (m_inAppPurchaseItems == null)
            {
                return null;
            }

            for (int i = m_inAppPurchaseItems.Length - 1; i > -1; i--)
            {
                if (m_inAppPurchaseItems[i] != null && m_inAppPurchaseItems[i].ItemId == itemId)
                {
                    return m_inAppPurchaseItems[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Ends the running purchase: the request is cleared before its callback runs, so the
        /// callback may start another purchase.
        /// </summary>
        private void FinishCurrentPurchase(bool success, object data)
        {
            InAppPurchaseRequest request = m_currentRequest;
            m_currentRequest = null;
            m_currentProduct = null;

            if (request != null)
            {
                request.OnPurchaseComplete(success, data);
                request.Reset();
            }
        }

        private bool IsCurrentPurchase(Product product)
        {
            return m_currentRequest != null && product != null && product.definition.id == m_currentRequest.InAppItem.ItemId;
        }
        #endregion

        #region Receipt validation
        /// <summary>
        /// Sends the Google Play part of the store receipt to the backend. The purchase is confirmed
        /// to the store and granted only when the backend accepts it.
        /// </summary>
        private void ValidateReceipt(Product product)
        {
            PlayfabManager playfabManager = PlayfabManager.Instance;
            if (playfabManager == null)
            {
                FinishCurrentPurchase(false, null);
                return;
            }

            string receiptJson;
            string signature;
            ReadGooglePlayReceipt(product.receipt, out receiptJson, out signature);

            uint? price = null;
            string currencyCode = null;
            if (product.metadata != null)
            {
                currencyCode = product.metadata.isoCurrencyCode;
                if (product.metadata.localizedPrice > 0)
                {
                    // The price is sent in hundredths of the currency unit.
                    price = (uint)decimal.Round(product.metadata.localizedPrice * 100);
                }
            }

            playfabManager.ValidateGoogleIAP(receiptJson, signature, currencyCode, price, OnReceiptValidated);
        }

        private void OnReceiptValidated(bool success, object data)
        {
            if (m_currentRequest == null)
            {
                return;
            }

            if (success)
            {
                m_storeController.ConfirmPendingPurchase(m_currentProduct);
                FinishCurrentPurchase(true, m_currentRequest.InAppItem);
            }
            else
            {
                FinishCurrentPurchase(false, null);
            }
        }

        /// <summary>
        /// The store receipt is a JSON object whose "Payload" holds, for Google Play, a JSON object
        /// with the purchase data ("json") and its "signature". A receipt of another shape is sent
        /// whole, with no signature, and the backend refuses it.
        /// </summary>
        private static void ReadGooglePlayReceipt(string receipt, out string receiptJson, out string signature)
        {
            receiptJson = receipt;
            signature = null;

            try
            {
                Newtonsoft.Json.Linq.JObject wrapper = Newtonsoft.Json.Linq.JObject.Parse(receipt);
                string payload = (string)wrapper["Payload"];
                if (string.IsNullOrEmpty(payload))
                {
                    return;
                }

                Newtonsoft.Json.Linq.JObject googlePayload = Newtonsoft.Json.Linq.JObject.Parse(payload);
                receiptJson = (string)googlePayload["json"];
                signature = (string)googlePayload["signature"];
            }
            catch (Exception)
            {
                receiptJson = receipt;
                signature = null;
            }
        }
        #endregion

        #region IStoreListener
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            m_isInitializing = false;
            m_storeController = controller;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            m_isInitializing = false;
            Debug.LogWarning("In-app purchases unavailable: " + error);
        }

        /// <summary>
        /// The store reports a paid purchase. It stays pending until the backend has checked its
        /// receipt; a purchase nobody asked for in this session is left pending too.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            if (!IsCurrentPurchase(e.purchasedProduct))
            {
                return PurchaseProcessingResult.Pending;
            }

            m_currentProduct = e.purchasedProduct;
            ValidateReceipt(e.purchasedProduct);
            return PurchaseProcessingResult.Pending;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            if (!IsCurrentPurchase(product))
            {
                return;
            }

            FinishCurrentPurchase(false, failureReason);
        }
        #endregion
    }
}
