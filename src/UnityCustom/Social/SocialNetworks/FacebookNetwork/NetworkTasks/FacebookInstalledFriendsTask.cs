/*
 * A chained task that asks the Graph API for the player's friends who have installed the game
 * ("/me/friends" only lists friends using the app). Their ids replace the parent
 * FacebookNetworkManager's InstalledFriendsIds, and the task finishes with that list as its data.
 * A null, error, cancelled or empty response finishes the task as failed.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityCustom.Framework.ChainableTasks;
using UnityEngine;

namespace UnityCustom.Social.SocialNetworks.FacebookNetwork.NetworkTasks
{
    public class FacebookInstalledFriendsTask : IChainableTask
    {
        public FacebookInstalledFriendsTask(IChainableTask[] childrenTasks, ISocialNetworkManager parentManager) : base(childrenTasks, parentManager)
        {
        }

        protected override void Run()
        {
            FB.API("/me/friends?fields=id,name", HttpMethod.GET, OnInstalledFriendsFetched);
        }

        private void OnInstalledFriendsFetched(IGraphResult result)
        {
            if (result == null)
            {
                Debug.LogError("Null Response\n");
                OnFinished(false, null);
                return;
            }

            if (!string.IsNullOrEmpty(result.Error))
            {
                Debug.LogError("Error Response:\n" + result.Error);
                OnFinished(false, null);
            }
            else if (result.Cancelled)
            {
                Debug.LogError("Cancelled Response:\n" + result.RawResult);
                OnFinished(false, null);
            }
            else if (!string.IsNullOrEmpty(result.RawResult))
            {
                List<string> installedFriendsIds = (m_parentManager as FacebookNetworkManager).InstalledFriendsIds;
                installedFriendsIds.Clear();

                List<object> friends;
                if (Utilities.TryGetValue(result.ResultDictionary, "data", out friends) && friends != null)
                {
                    for (int i = 0; i < friends.Count; i++)
                    {
                        Dictionary<string, object> friend = friends[i] as Dictionary<string, object>;
                        object friendId;
                        if (friend != null && friend.TryGetValue("id", out friendId) && friendId != null)
                        {
                            installedFriendsIds.Add(friendId.ToString());
                        }
                    }
                }

                OnFinished(true, installedFriendsIds);
            }
            else
            {
                Debug.LogError("Empty Response\n");
                OnFinished(false, null);
            }
        }
    }
}
