/*
 * A chained task that opens the SDK's feed share dialog with a FacebookFeedData read from the
 * chain parameter "feedData". It finishes as successful only when the result has no error, was not
 * cancelled and has a non-empty raw result. It writes no log.
 */
using Facebook.Unity;
using System;
using UnityCustom.Framework.ChainableTasks;
using UnityCustom.Social.SocialNetworks.FacebookNetwork.FacebookInteractionsSettings;
using UnityEngine;

namespace UnityCustom.Social.SocialNetworks.FacebookNetwork.NetworkTasks
{
    public class FacebookFeedShareTask : IChainableTask
    {

        public FacebookFeedShareTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager) : base(childrenTasks, parentManager)
        {

        }

        protected override void Run()
        {
            FacebookFeedData feed = (FacebookFeedData)GetParameterFromDictionnary("feedData");

            FB.FeedShare(
                toId: feed.ToId,
                link: string.IsNullOrEmpty(feed.Link) ? null : new Uri(feed.Link),
                linkName: feed.LinkTitle,
                linkCaption: feed.LinkCaption,
                linkDescription: feed.LinkDesc,
                picture: string.IsNullOrEmpty(feed.ImageUrl) ? null : new Uri(feed.ImageUrl),
                mediaSource: feed.MediaSource,
                callback: OnShareComplete);

        }

        private void OnShareComplete(IShareResult result)
        {
            if (result == null)
            {
                OnFinished(false);
                return;
            }

            if (!string.IsNullOrEmpty(result.Error))
            {
                OnFinished(false);
            }
            else if (result.Cancelled)
            {
                OnFinished(false);
            }
            else if (!string.IsNullOrEmpty(result.RawResult))
            {
                OnFinished(true,m_data);

            }
            else
            {
                OnFinished(false);
            }
        }
    }
}
