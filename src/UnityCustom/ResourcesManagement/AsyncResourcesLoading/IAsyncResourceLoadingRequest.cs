using System;

namespace UnityCustom.ResourcesManagement.AsyncResourcesLoading
{
    /// <summary>
    /// Represents a resource/data loading request
    /// </summary>
    public abstract class IAsyncResourceLoadingRequest
    {
        /// <summary>
        /// Loading complete delegate
        /// </summary>
        protected Action<object> m_onLoadComplete;

        /// <summary>
        /// Tells whether the current request is done
        /// </summary>
        /// <returns></returns>
        public abstract bool IsDone();

        /// <summary>
        /// Inits the load request with given loading complete callback
        /// </summary>
        /// <param name="onLoadComplete"></param>
        protected void Init(Action<object> onLoadComplete)
        {
            // Shared by plain requests and packs. It is the only setter of the callback in this
            // type.
            m_onLoadComplete = onLoadComplete;
        }

        /// <summary>
        /// Resets the request for future reuse
        /// </summary>
        public abstract void Reset();
    }
}
