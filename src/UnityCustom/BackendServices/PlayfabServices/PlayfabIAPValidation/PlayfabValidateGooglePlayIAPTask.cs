/*
 * A chainable task that asks PlayFab to check a Google Play purchase receipt. Run reads the
 * receipt, signature, currency and optional price from the task parameters and sends them to
 * ValidateGooglePlayPurchase. Both callbacks end the task through OnFinished, passing success or
 * failure and the task data unchanged.
 */
using UnityCustom.Framework.ChainableTasks;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;

namespace UnityCustom.BackendServices.PlayfabServices.PlayfabIAPValidation
{
    public class PlayfabValidateGooglePlayIAPTask : IChainableTask
    {
        #region CONSTRUCTORS
        public PlayfabValidateGooglePlayIAPTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager)
                : base(childrenTasks, parentManager)
        {
        }
        #endregion

        #region MAIN METHODS
        protected override void Run()
        {
            // Validate a user's Android receipt (after completing an in-app purchase) through the GooglePlay store 
            // and if valid, grant the virtual goods

            // You may provide a PurchasePrice (as an unsigned integer) and CurrencyCode in the request, to be included in the 
            // appropriate charts. This is useful if your title has multiple stores available that use the same inventory catalog. 
            // Do not send a price in the request if you use the PlayFab in-game store manager, since it will be calculated by the 
            // server and this will lead to double-reporting. 

            object googleIapPriceObj = GetParameterFromDictionnary("googleIapPrice");

            // The price stays null when "googleIapPrice" is absent, so no price is sent. A stored
            // value must be a boxed uint, because unboxing any other numeric type to uint? throws
            // InvalidCastException.
            uint? price = null;
            if (googleIapPriceObj != null)
            {
                price = (uint?)googleIapPriceObj;
            }

            // Each string cast throws if a non-string is stored under that key; a missing value
            // passes through as null.
            ValidateGooglePlayPurchaseRequest request = new ValidateGooglePlayPurchaseRequest()
            {
                ReceiptJson = (string)GetParameterFromDictionnary("googleIapReceipt"), 
                Signature = (string)GetParameterFromDictionnary("googleIapSignature"), 
                CurrencyCode = (string)GetParameterFromDictionnary("googleIapCurrency"), 
                PurchasePrice = price
            };

            PlayFabClientAPI.ValidateGooglePlayPurchase(request, OnValidationCompleted, OnValidationError);
        }

        private void OnValidationCompleted(ValidateGooglePlayPurchaseResult result)
        {
            // The result body is not read; success only tells the chain that PlayFab accepted the
            // receipt.
            OnFinished(true, m_data);
        }

        private void OnValidationError(PlayFabError error)
        {
            // The error details are dropped, and the chain sees only false.
            OnFinished(false, m_data);
        }
        #endregion
    }
}
