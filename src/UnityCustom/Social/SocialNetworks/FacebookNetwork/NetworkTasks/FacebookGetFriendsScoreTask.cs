/*
 * A chained task that reads the app's scores through the Graph API and writes them into the parent
 * FacebookNetworkManager. The player's own entry sets the manager's BestScore. Every other entry
 * updates the matching cached FacebookNetworkFriend, or creates one, and is added to the manager's
 * DescendingScores. A null, error, cancelled or empty response finishes the task as failed. A
 * success passes m_data on to the chain.
 */
using System.Collections.Generic;
using UnityCustom.Framework.ChainableTasks;
using UnityEngine;

namespace UnityCustom.Social.SocialNetworks.FacebookNetwork.NetworkTasks
{
    public class FacebookGetFriendsScoreTask : IChainableTask
    {
        public const string C_PUBLISHED_SCORE_ID = "friendsScore";


        public FacebookGetFriendsScoreTask(IChainableTask[] childrenTasks, ISocialNetworkManager parentManager) : base(childrenTasks, parentManager)
        {
        }

        protected override void Run()
        {
            // The request returns at once; the result arrives later in OnFriendsScoreFetched,
            // which is what finishes the task.
            Facebook.Unity.FB.API("/app/scores?fields=score,user", Facebook.Unity.HttpMethod.GET, OnFriendsScoreFetched);
        }

        private void OnFriendsScoreFetched(Facebook.Unity.IGraphResult result)
        {
            // The null check returns early because every later branch reads properties of result.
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
                object scoresH;

                // If the response has no "data" key, the task still finishes as successful and
                // leaves the manager's collections as they were.
                if (result.ResultDictionary.TryGetValue("data", out scoresH))
                {
                    Debug.LogWarning("Find friends score : " + ((List<object>)scoresH).Count);
                    HandleData((List<object>)scoresH);
                }
                OnFinished(true,m_data);
            }
            else
                OnFinished(false);
        }


        private void HandleData(List<object> scoreList)
        {
            FacebookNetworkManager manager = m_parentManager as FacebookNetworkManager; //Would bug if casted for google play, for now not needed
            Dictionary<string, FacebookNetworkFriend> friends = manager.FacebookFriends;
            List<KeyValuePair<int,FacebookNetworkFriend>> friendDescendingScore = manager.DescendingScores;

            // The list is cleared so it holds only this response. The friends dictionary is not
            // cleared, so a friend missing from this response keeps its cached entry and old
            // score.
            friendDescendingScore.Clear();

            foreach (object score in scoreList)
            {
                var entry = (Dictionary<string, object>)score;
                var user = (Dictionary<string, object>)entry["user"];

                string facebookId = (string)user["id"];

                int scoreVal = FacebookNetworkGraphUtil.GetScoreFromEntry(entry);

                // This comparison needs a logged-in access token. The player's own entry sets the
                // manager's BestScore and is kept out of the friend list.
                if (string.Equals(facebookId,Facebook.Unity.AccessToken.CurrentAccessToken.UserId))
                {
                    manager.BestScore = scoreVal;
                    continue;
                }

                FacebookNetworkFriend friend;
                // A friend seen before is reused, which keeps its loaded picture; a new ID creates
                // a friend named from user["name"].
                if (friends.TryGetValue(facebookId, out friend))
                {
                    friend.BestScore = scoreVal;
                }
                else
                {
                    friend = new FacebookNetworkFriend(facebookId, (string)user["name"]);
                    friend.BestScore = scoreVal;
                    friends.Add(facebookId, friend);
                }
                // Entries are appended in response order and not sorted here; for example, A with
                // 120 and then B with 80 gives [(120,A),(80,B)].
                friendDescendingScore.Add(new KeyValuePair<int,FacebookNetworkFriend>(scoreVal,friend));

            }
        }
    }
}
