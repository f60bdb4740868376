/*
 * A chained task that posts the player's score to "/me/scores". It reads the score from the chain
 * parameter "score" and finishes as successful only on a response with no error that is not
 * cancelled and not empty.
 */
using System.Collections.Generic;
using UnityCustom.Framework.ChainableTasks;
using UnityEngine;

namespace UnityCustom.Social.SocialNetworks.FacebookNetwork.NetworkTasks
{
    public class FacebookPublishScoreTask : IChainableTask
    {
        public FacebookPublishScoreTask(IChainableTask[] childrenTasks, ISocialNetworkManager parentManager) : base(childrenTasks, parentManager)
        {

        }


        protected override void Run()
        {
            Dictionary<string, string> scoreParam = new Dictionary<string, string>();
            // The parameter must be stored as a boxed int. Unboxing a long or a string throws
            // InvalidCastException, and unboxing null throws NullReferenceException.
            var score = (int) GetParameterFromDictionnary("score");
            // Graph parameters are sent as strings, so a score of 1500 is sent as "1500".
            scoreParam["score"] = score.ToString();
            Facebook.Unity.FB.API("/me/scores", Facebook.Unity.HttpMethod.POST,OnScorePublished,scoreParam);

        }

        private void OnScorePublished(Facebook.Unity.IGraphResult result)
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
                OnFinished(true,m_data);
            }
            else
            {
                // This task treats an empty body as a failure and logs it as an error.
                Debug.LogError("Empty Response\n");
                OnFinished(false);
            }
        }
    }
}
