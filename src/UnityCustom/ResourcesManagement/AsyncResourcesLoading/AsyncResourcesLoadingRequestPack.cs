using System;

namespace UnityCustom.ResourcesManagement.AsyncResourcesLoading
{
    /// <summary>
    /// Represents a pack of loading requests (with loading complete callback trigger when all children requests are executed).
    /// </summary>
    public class AsyncResourcesLoadingRequestPack : IAsyncResourceLoadingRequest, IAsyncResourcesLoadingCompleteListener
    {
        /// <summary>
        /// Tells how many requests remain to complete loading
        /// </summary>
        private int m_childrenRequestsCnt = -1;

        /// <summary>
        /// Called by children requests when done loading
        /// </summary>
        /// <param name="loadingRequest"></param>
        public void OnResourceLoadingComplete(IAsyncResourceLoadingRequest loadingRequest)
        {
            // Called by child requests from AsyncResourceLoadingRequest.OnLoadingComplete.
            m_childrenRequestsCnt--;
        }

        public void InitPack(Action<object> onLoadComplete)
        {
            Init(onLoadComplete);
            m_childrenRequestsCnt = 0;
        }

        public override bool IsDone()
        {
            return AreChildrenRequestsCompleted();
        }

        /// <summary>
        /// True only when the count is exactly 0.
        /// </summary>
        public bool AreChildrenRequestsCompleted()
        {
            return m_childrenRequestsCnt == 0;
        }

        public void OnAllChildrenResourcesLoaded()
        {
            if (m_onLoadComplete != null)
            {
                // A pack has no single asset of its own, so its callback always receives null.
                m_onLoadComplete(null);
            }
        }

        public override void Reset()
        {
            m_childrenRequestsCnt = -1;
        }

        /// <summary>
        /// Call to notify an loading request has been added
        /// </summary>
        public void AddRequestToLoad()
        {
            m_childrenRequestsCnt++;
        }
    }
}
