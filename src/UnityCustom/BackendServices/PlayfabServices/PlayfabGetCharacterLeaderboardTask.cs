/*
 * A chainable task that fetches a character leaderboard from PlayFab using a prepared request
 * stored as "leaderboardCharacterRequest". On success it adds the whole result to the task data as
 * "leaderboardCharacterResult".
 */
using UnityCustom.Framework.ChainableTasks;
using PlayFab.ClientModels;
using PlayFab;
using PlayFab.Json;

namespace UnityCustom.BackendServices.PlayfabServices
{
    public class PlayfabGetCharacterLeaderboardTask : IChainableTask
    {
        #region CONSTRUCTORS
        public PlayfabGetCharacterLeaderboardTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager)
                : base(childrenTasks, parentManager)
        {
        }
        #endregion

        #region MAIN METHODS
        protected override void Run()
        {
            GetCharacterLeaderboardRequest request = (GetCharacterLeaderboardRequest)GetParameterFromDictionnary("leaderboardCharacterRequest");

            PlayFabClientAPI.GetCharacterLeaderboard(request, OnLeaderboardFetched, OnLeaderboardError);
        }

        private void OnLeaderboardFetched(GetCharacterLeaderboardResult result)
        {
            // A reply without a leaderboard list counts as a failure, so a successful finish
            // always carries a non-null Leaderboard.
            if(result.Leaderboard == null)
            {
                OnFinished(false, m_data);
                return;
            }

            AddData("leaderboardCharacterResult", result);
            OnFinished(true, m_data);
        }

        private void OnLeaderboardError(PlayFabError error)
        {
            OnFinished(false, m_data);
        }
        #endregion
    }
}
