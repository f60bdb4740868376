/*
 * A chained task that reads the player's own scores from "/me/scores" and logs the first entry's
 * value. The value is not stored on the manager or passed to the chain. Any non-empty success
 * finishes as successful, even when the response holds no score.
 */
using UnityCustom.Framework.ChainableTasks;
using UnityEngine;

namespace UnityCustom.Social.SocialNetworks.FacebookNetwork.NetworkTasks
{
    public class FacebookGetScoreTask : IChainableTask
    {
        public FacebookGetScoreTask(IChainableTask[] childrenTasks, ISocialNetworkManager parentManager) : base(childrenTasks, parentManager)
        {

        }

        protected override void Run()
        {
            Facebook.Unity.FB.API("/me/scores", Facebook.Unity.HttpMethod.GET, OnScoreFetched);
        }


        private void OnScoreFetched(Facebook.Unity.IGraphResult result)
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
                Debug.LogWarning("Success Response:\n" + result.RawResult);
                System.Collections.Generic.List<object> scores;
                // A missing, null or empty "data" list skips the read, but the task still
                // succeeds.
                if (Facebook.Unity.Utilities.TryGetValue(result.ResultDictionary, "data", out scores) && scores != null && scores.Count > 0)
                {
                    // Only the first entry is read; any further entries are ignored.
                    var entry = (System.Collections.Generic.Dictionary<string, object>)scores[0];

                    int score = FacebookNetworkGraphUtil.GetScoreFromEntry(entry);
                    Debug.LogWarning("Published score:\n" + score);
                }
                OnFinished(true,m_data);
            }
            else
                OnFinished(false);
        }
    }
}
