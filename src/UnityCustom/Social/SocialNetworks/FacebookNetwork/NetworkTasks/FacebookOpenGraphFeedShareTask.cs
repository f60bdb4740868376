/*
 * A chained task that posts to a feed directly through a Graph API POST, with no dialog. It builds
 * a form from the FacebookFeedData in the chain parameter "feedData". The result is handled the
 * same way as in the score tasks: a null, error, cancelled or empty response fails, and a
 * non-empty success passes m_data on.
 */
using Facebook.Unity;
using UnityCustom.Framework.ChainableTasks;
using UnityCustom.Social.SocialNetworks.FacebookNetwork.FacebookInteractionsSettings;
using UnityEngine;

namespace UnityCustom.Social.SocialNetworks.FacebookNetwork.NetworkTasks
{
    public class FacebookOpenGraphFeedShareTask : IChainableTask
    {

        public FacebookOpenGraphFeedShareTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager) : base(childrenTasks, parentManager)
        {

        }

        protected override void Run()
        {
            FacebookFeedData feed = (FacebookFeedData)GetParameterFromDictionnary("feedData");


            // An empty or null ToId targets the player's own feed; for example, ToId "" gives the
            // path "me/feed".
            string userId = string.IsNullOrEmpty(feed.ToId) ? "me" : feed.ToId;

            WWWForm	wwwForm	= new WWWForm();
            // Only three feed fields are sent: LinkDesc as "message", MediaSource as
            // "object_attachment" and LinkCaption as "caption". Link, LinkTitle and ImageUrl are
            // not used here.
            wwwForm.AddField("message",feed.LinkDesc);
            wwwForm.AddField("object_attachment",feed.MediaSource);
            wwwForm.AddField("caption",feed.LinkCaption);

            FacebookDelegate<IGraphResult> callBackFct = OnPusblishComplete;

            // With the WWWForm overload of FB.API, the form fields are sent as the POST body.
            FB.API(userId + "/feed", HttpMethod.POST, callBackFct, wwwForm);


        }

        private void OnPusblishComplete(IGraphResult result)
        {
            if (result == null)
            {
                Debug.LogError("Null Response\n");
                OnFinished(false);
                return;
            }

            if (!string.IsNullOrEmpty(result.Error))
            {
                Debug.LogError("Error Response:\n" + result.Error);
                OnFinished(false);
            }
            else if (result.Cancelled)
            {
                Debug.LogError("Cancelled Response:\n" + result.RawResult);
                OnFinished(false);
            }
            else if (!string.IsNullOrEmpty(result.RawResult))
            {
                Debug.LogWarning("Feed open graph Success Response:\n" + result.RawResult);
                OnFinished(true,m_data);
            }
            else
            {
                Debug.LogError("Empty Response\n");
                OnFinished(false);
            }
        }
    }
}
