/*
 * Wraps one Unity async load operation so a polling manager can check IsLoadingComplete and then
 * call OnLoadingComplete. That call hands the loaded object to the stored callback and then tells
 * the parent pack, if there is one, that one child finished. Init must run before polling. Reset
 * clears the callback and the operation so the instance can be pooled and initialised again.
 */
using System;
using UnityCustom.ResourcesManagement.AssetBundlesManagement;
using UnityEngine;

namespace UnityCustom.ResourcesManagement.AsyncResourcesLoading
{
    /// <summary>
    /// Represents an resources loading request
    /// </summary>
    public class AsyncResourceLoadingRequest : IAsyncResourceLoadingRequest
    {
        /// <summary>
        /// parent listener
        /// </summary>
        private IAsyncResourcesLoadingCompleteListener m_parentListener;

        /// <summary>
        /// async loading operation
        /// </summary>
        private AsyncOperation m_asyncLoadingOperation;

        /// <summary>
        /// Picks allAssets over asset when the operation is an AssetBundleRequest; it has no effect
        /// for a ResourceRequest.
        /// </summary>
        private bool m_isLoadingAssetWithSubAssets;

        private int m_resourceId;
        public int ResourceId { get { return m_resourceId; } }

        /// <summary>
        /// Initializes the instance
        /// </summary>
        /// <param name="resourceId">the associated resource id</param>
        /// <param name="asyncOperation"></param>
        /// <param name="onLoadingComplete"></param>
        /// <param name="parentListener">loading pack</param>
        /// <param name="loadAssetWithSubAssets">if true, assetBundle assets will be loaded using allAssets, rather than asset</param>
        public void Init(int resourceId, AsyncOperation asyncOperation, Action<object> onLoadingComplete, IAsyncResourcesLoadingCompleteListener parentListener, bool loadAssetWithSubAssets = false)
        {
            Init(onLoadingComplete);

            // A null parent listener means the request stands alone and no pack counter is
            // decremented when it completes.
            m_parentListener = parentListener;
            m_resourceId = resourceId;
            m_asyncLoadingOperation = asyncOperation;
            m_onLoadComplete = onLoadingComplete;
            m_isLoadingAssetWithSubAssets = loadAssetWithSubAssets;
        }

        /// <summary>
        /// Called when the loaded asset gets loaded by the async operation
        /// </summary>
        public void OnAssetLoaded()
        {
            if (m_onLoadComplete != null)
            {
                // Bundle requests are tried first: with sub-assets the callback receives the
                // allAssets array, otherwise the single asset.
                AssetBundleRequest assetBundleRequest = m_asyncLoadingOperation as AssetBundleRequest;

                if (assetBundleRequest != null)
                {
                    if (m_isLoadingAssetWithSubAssets)
                    {
                        m_onLoadComplete(assetBundleRequest.allAssets);
                    }
                    else
                    {
                        m_onLoadComplete(assetBundleRequest.asset);
                    }
                }
                else
                {
                    // An operation that is neither a bundle request nor a resource request
                    // completes without invoking the callback.
                    ResourceRequest resourceRequest = m_asyncLoadingOperation as ResourceRequest;

                    if (resourceRequest != null)
                    {
                        m_onLoadComplete(resourceRequest.asset);
                    }
                }
            }
            else
            {
                Debug.LogError("There should be a callback");
            }
        }

        public override void Reset()
        {
            // Parent listener, id and sub-asset flag keep their values; the next Init overwrites
            // them.
            m_onLoadComplete = null;
            m_asyncLoadingOperation = null;
        }

        public override bool IsDone()
        {
            return IsLoadingComplete();
        }

        public bool IsLoadingComplete()
        {
            // A null operation, as after Reset, logs an error and counts as complete, so the
            // manager finishes and releases the request.
            if (m_asyncLoadingOperation == null)
            {
                Debug.LogError("async op should not be null");

                return true;
            }

            return m_asyncLoadingOperation.isDone;
        }

        public void OnLoadingComplete()
        {
            // The callback runs before the parent is notified, so a pack's counter drops only
            // after this child's result was delivered.
            OnAssetLoaded();

            if (m_parentListener != null)
            {
                m_parentListener.OnResourceLoadingComplete(this);
            }
        }
    }
}
