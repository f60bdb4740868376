/*
 * Asks the backend to validate a Google Play purchase from a receipt, signature, currency and
 * optional price read out of the parameter dictionary. The task finishes with success or failure
 * depending on which callback answers; the result body is not inspected.
 */
using UnityCustom.Framework.ChainableTasks;
using PlayFab;
using PlayFab.ClientModels;

namespace UnityCustom.BackendServices.PlayfabServices.PlayfabIAPValidation
{
    public class PlayfabValidateGooglePlayIAPTask : IChainableTask
    {
        public PlayfabValidateGooglePlayIAPTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager) : base(childrenTasks, parentManager)
        {

        }


        protected override void Run()
        {
            object iapPriceObject = GetParameterFromDictionnary("googleIapPrice");
            // The price is optional: a missing entry leaves it null in the request, while a
            // present one must be a boxed uint exactly, since unboxing an int or long to uint
            // throws.
            uint? iapPrice = null;
            if (iapPriceObject != null)
            {
                iapPrice = (uint)iapPriceObject;
            }

            var request = new ValidateGooglePlayPurchaseRequest
            {
                ReceiptJson = (string)GetParameterFromDictionnary("googleIapReceipt"),
                Signature = (string)GetParameterFromDictionnary("googleIapSignature"),
                CurrencyCode = (string)GetParameterFromDictionnary("googleIapCurrency"),
                PurchasePrice = iapPrice
            };

            PlayFabClientAPI.ValidateGooglePlayPurchase(request, OnValidationCompleted, OnValidationError);
        }

        private void OnValidationCompleted(ValidateGooglePlayPurchaseResult result)
        {
            OnFinished(true, m_data);
        }

        private void OnValidationError(PlayFabError error)
        {
            OnFinished(false, m_data);
        }
    }
}
