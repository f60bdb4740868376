/*
 * Chainable task that signs the player in to Google Play Games, silently or with UI depending on
 * its parameters. It reports the result through OnFinished and, on success, passes the user id and
 * access token to the owning manager.
 */
using GooglePlayGames;
using UnityCustom.Framework.ChainableTasks;

namespace UnityCustom.Social.SocialNetworks.GooglePlayGamesNetwork.NetworkTasks
{
    public class GooglePlayGamesLoginTask : IChainableTask
    {
        public GooglePlayGamesLoginTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager) : base(childrenTasks, parentManager)
        {
        }

        protected override void Run()
        {
            bool authenticateSilent = false;
            // A missing key means an interactive login; the manager's Login always adds this key.
            if (IsParameterInDictionnary(GooglePlayGamesNetworkManager.C_USE_SILENT_LOGIN))
            {
                authenticateSilent = (bool)GetParameterFromDictionnary(GooglePlayGamesNetworkManager.C_USE_SILENT_LOGIN);
            }

            // An already signed-in player finishes at once with success, and the login-success
            // callback does not fire again.
            if (PlayGamesPlatform.Instance.IsAuthenticated())
            {
                OnFinished(true, m_data);
            }
            else
            {
                PlayGamesPlatform.Instance.Authenticate(OnAuthenticateComplete, authenticateSilent);
            }
        }

        private void OnAuthenticateComplete(bool success)
        {
            // The result is reported before the success callback; the cast relies on CreateTasks
            // passing the Google Play Games manager as parent.
            OnFinished(success, m_data);
            if (success)
            {
                (m_parentManager as GooglePlayGamesNetworkManager).OnLoginSuccess(PlayGamesPlatform.Instance.GetUserId(), PlayGamesPlatform.Instance.GetAccessToken());
            }
        }
    }

}
