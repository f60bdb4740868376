namespace UnityCustom.ResourcesManagement.AsyncResourcesLoading
{
    /// <summary>
    /// Told by a loading request when that request is done (a request pack listens to its children).
    /// </summary>
    public interface IAsyncResourcesLoadingCompleteListener
    {
        void OnResourceLoadingComplete(IAsyncResourceLoadingRequest loadingRequest);
    }
}
