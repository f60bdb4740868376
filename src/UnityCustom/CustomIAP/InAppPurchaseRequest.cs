/*
 * Pairs an in-app item with the callback to run when its purchase ends. Call Init first, then
 * OnPurchaseComplete to report the result and data to the caller. Reset then unlinks both.
 */
using UnityEngine;
using System;

namespace UnityCustom.CustomIAP
{
    public class InAppPurchaseRequest
    {
        private InAppPurchaseItem m_inAppItem;
        private System.Action<bool, object> m_onPurchaseComplete;

        public void Init(InAppPurchaseItem inAppPurchaseItem, Action<bool, object> onPurchaseCompleted)
        {
            m_inAppItem = inAppPurchaseItem;
            m_onPurchaseComplete = onPurchaseCompleted;
        }

        /// <summary>
        /// Does nothing when no callback is set, either because Init got null or because Reset was
        /// called.
        /// </summary>
        public void OnPurchaseComplete(bool success, object data)
        {
            if (m_onPurchaseComplete != null)
            {
                m_onPurchaseComplete(success, data);
            }
        }
        /// <summary>
        /// After this, OnPurchaseComplete is a no-op and InAppItem is null until Init is called
        /// again.
        /// </summary>
        public void Reset()
        {
            m_onPurchaseComplete = null;
            m_inAppItem = null;
        }


        public InAppPurchaseItem InAppItem { get { return m_inAppItem; } }

        public System.Action<bool, object> OnPurchaseCompleteCallback { get { return m_onPurchaseComplete; } }
    }


}
