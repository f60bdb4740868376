using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityCustom.ResourcesManagement.AsyncResourcesLoading
{
    /// <summary>
    /// Manager of ongoing async resources loading requests
    /// </summary>
    public class AsyncResourcesLoadingManager
    {
        /// <summary>
        /// Ongoing loading requests pack pool
        /// </summary>
        private Stack<AsyncResourcesLoadingRequestPack> m_asyncLoadingRequestPacksPool = new Stack<AsyncResourcesLoadingRequestPack>();

        /// <summary>
        /// Ongoing loading requests pool
        /// </summary>
        private Stack<AsyncResourceLoadingRequest> m_asyncLoadingRequestPool = new Stack<AsyncResourceLoadingRequest>();

        /// <summary>
        /// Specifies an interval of resource loading check-up
        /// </summary>
        private float m_loadingCompleteCheckInterval = -1.0f;

        /// <summary>
        /// Last check-up time for resource loading requests
        /// </summary>
        private float m_lastLoadingCompleteCheckTime;


        /// <summary>
        /// Ongoing loading requests
        /// </summary>
        private FixedSizeArray<AsyncResourceLoadingRequest> m_loadingRequests;

        /// <summary>
        /// Ongoing loading requests packs
        /// </summary>
        private FixedSizeArray<AsyncResourcesLoadingRequestPack> m_loadingRequestPacks;


        /// <summary>
        /// Init the instance.
        /// </summary>
        /// <param name="loadingCompleteCheckInterval"></param>
        /// <param name="maxLoadingRequests"></param>
        /// <param name="maxRequestPacks"></param>
        public AsyncResourcesLoadingManager(float loadingCompleteCheckInterval, int maxLoadingRequests, int maxRequestPacks)
        {
            m_loadingRequests = new FixedSizeArray<AsyncResourceLoadingRequest>(maxLoadingRequests, false);
            m_loadingRequestPacks = new FixedSizeArray<AsyncResourcesLoadingRequestPack>(maxRequestPacks, false);

            // Uses unscaled time, so the checks keep running when Time.timeScale is 0.
            m_lastLoadingCompleteCheckTime = Time.unscaledTime;

            m_loadingCompleteCheckInterval = loadingCompleteCheckInterval;
        }

        /// <summary>
        /// Check on loading requests for completeness
        /// </summary>
        public void UpdateLoading()
        {
            // Single requests are handled before packs, so a child that finishes on this pass
            // lowers its pack's count before the pack is checked.
            if (m_loadingCompleteCheckInterval < 0.0f || (Time.unscaledTime - m_lastLoadingCompleteCheckTime) >= m_loadingCompleteCheckInterval)
            {
                for (int i = m_loadingRequests.Count - 1; i > -1; --i)
                {
                    AsyncResourceLoadingRequest loadingRequest = m_loadingRequests[i];

                    if (loadingRequest.IsLoadingComplete())
                    {
                        // The callback runs before the release, because Reset clears the callback
                        // and the operation.
                        loadingRequest.OnLoadingComplete();

                        ReleaseLoadingRequest(loadingRequest);

                        // The loop walks backwards, so the element swapped into slot i has already
                        // been checked on this pass.
                        m_loadingRequests.RemoveAndSwapWithLast(i);
                    }
                }

                for (int i = m_loadingRequestPacks.Count - 1; i > -1; --i)
                {
                    AsyncResourcesLoadingRequestPack loadingRequestPack = m_loadingRequestPacks[i];

                    if (loadingRequestPack.AreChildrenRequestsCompleted())
                    {
                        loadingRequestPack.OnAllChildrenResourcesLoaded();

                        ReleaseLoadingRequestPack(loadingRequestPack);

                        // Same backward swap-removal as the request loop.
                        m_loadingRequestPacks.RemoveAndSwapWithLast(i);
                    }
                }

                m_lastLoadingCompleteCheckTime = Time.unscaledTime;
            }
        }

        /// <summary>
        /// Creates a new loading request pack
        /// </summary>
        /// <param name="onLoadingComplete"></param>
        /// <returns></returns>
        public AsyncResourcesLoadingRequestPack GetNewResourcesLoadingRequestPack(Action<object> onLoadingComplete)
        {
            AsyncResourcesLoadingRequestPack newPack = AllocateOrCreateLoadingRequestPack();

            newPack.InitPack(onLoadingComplete);

            // The pack is tracked at once, even before any child request is added to it.
            m_loadingRequestPacks.Add(newPack);

            return newPack;
        }


        /// <summary>
        /// Request to setup a new async resource loading
        /// </summary>
        /// <param name="requestPack"></param>
        /// <param name="resourceId"></param>
        /// <param name="asyncOperation"></param>
        /// <param name="onLoadingComplete"></param>
        /// <param name="loadAssetWithSubAssets"></param>
        public void RequestResourceLoadingAsync(AsyncResourcesLoadingRequestPack requestPack, int resourceId, AsyncOperation asyncOperation, Action<object> onLoadingComplete, bool loadAssetWithSubAssets = false)
        {
            AsyncResourceLoadingRequest request = AllocateOrCreateLoadingRequest();
            request.Init(resourceId, asyncOperation, onLoadingComplete, requestPack, loadAssetWithSubAssets);

            m_loadingRequests.Add(request);

            // The child is registered after it has been queued.
            requestPack.AddRequestToLoad();
        }

        /// <summary>
        /// Request to setup a new async resource loading
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="asyncOperation"></param>
        /// <param name="onLoadingComplete"></param>
        /// <param name="loadAssetWithSubAssets"></param>
        public void RequestResourceLoadingAsync(int resourceId, AsyncOperation asyncOperation, Action<object> onLoadingComplete, bool loadAssetWithSubAssets = false)
        {
            AsyncResourceLoadingRequest request = AllocateOrCreateLoadingRequest();
            request.Init(resourceId, asyncOperation, onLoadingComplete, null, loadAssetWithSubAssets);

            m_loadingRequests.Add(request);
        }

        #region loading request pack

        /// <summary>
        /// Creates a pack of new ongoing loading requests
        /// </summary>
        /// <returns></returns>
        private AsyncResourcesLoadingRequestPack AllocateOrCreateLoadingRequestPack()
        {
            if (m_asyncLoadingRequestPacksPool.Count == 0)
            {
                return new AsyncResourcesLoadingRequestPack();
            }

            return m_asyncLoadingRequestPacksPool.Pop();
        }

        /// <summary>
        /// Reset and free given ongoing loading request pack
        /// </summary>
        /// <param name="requestPack"></param>
        private void ReleaseLoadingRequestPack(AsyncResourcesLoadingRequestPack requestPack)
        {
            // The object is pushed back to the pool before it is reset, and both happen after its
            // callback has run.
            m_asyncLoadingRequestPacksPool.Push(requestPack);
            requestPack.Reset();
        }

        #endregion

        #region loading request

        /// <summary>
        /// Creates a new ongoing loading request
        /// </summary>
        /// <returns></returns>
        private AsyncResourceLoadingRequest AllocateOrCreateLoadingRequest()
        {
            if (m_asyncLoadingRequestPool.Count == 0)
            {
                return new AsyncResourceLoadingRequest();
            }

            return m_asyncLoadingRequestPool.Pop();
        }

        /// <summary>
        /// Reset and free given ongoing loading request
        /// </summary>
        /// <param name="request"></param>
        private void ReleaseLoadingRequest(AsyncResourceLoadingRequest request)
        {
            m_asyncLoadingRequestPool.Push(request);
            request.Reset();
        }

        /// <summary>
        /// Reset and free given ongoing loading requests
        /// </summary>
        /// <param name="requests"></param>
        private void ReleaseLoadingRequests(List<AsyncResourceLoadingRequest> requests)
        {
            for (int i = requests.Count - 1; i > -1; --i)
            {
                m_asyncLoadingRequestPool.Push(requests[i]);
                requests[i].Reset();
            }
        }

        #endregion
    }
}
