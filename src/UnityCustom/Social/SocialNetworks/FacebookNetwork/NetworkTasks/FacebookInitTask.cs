/*
 * A chained task that starts the Facebook SDK once. If the SDK is already initialized, the task
 * finishes at once and does not call the manager's OnInitComplete again.
 */
using Facebook.Unity;
using UnityCustom.Framework.ChainableTasks;

namespace UnityCustom.Social.SocialNetworks.FacebookNetwork.NetworkTasks
{
    public class FacebookInitTask : IChainableTask
    {
        public FacebookInitTask(IChainableTask[] childrenTasks,ISocialNetworkManager parentManager) : base(childrenTasks, parentManager)
        {

        }

        protected override void Run()
        {
            if (!FB.IsInitialized) { FB.Init(OnInitComplete); }
                else { OnInitAlreadyComplete();}   
        }


        private void OnInitComplete()
        {
            // The task reports completion before the manager's OnInitComplete runs.
            OnFinished(true);
            (m_parentManager as FacebookNetworkManager).OnInitComplete();
        }

        private void OnInitAlreadyComplete()
        {
            OnFinished(true);
        }

    }
}
