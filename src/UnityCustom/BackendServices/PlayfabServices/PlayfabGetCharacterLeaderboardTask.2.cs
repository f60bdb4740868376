/*
 * Fetches a character leaderboard using a request object taken from the parameter dictionary. On
 * success it stores the whole result under "leaderboardCharacterResult" and finishes.
 */
using UnityCustom.Framework.ChainableTasks;
using PlayFab;
using PlayFab.ClientModels;

namespace UnityCustom.BackendServices.PlayfabServices
{
    public class PlayfabGetCharacterLeaderboardTask : IChainableTask
    {
        public PlayfabGetCharacterLeaderboardTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager) : base(childrenTasks, parentManager)
        {

        }


        protected override void Run()
        {
            // The direct cast throws if the entry holds another type.
            GetCharacterLeaderboardRequest request = (GetCharacterLeaderboardRequest)GetParameterFromDictionnary("leaderboardCharacterRequest");

            PlayFabClientAPI.GetCharacterLeaderboard(request, OnLeaderboardFetched, OnLeaderboardError);
        }

        private void OnLeaderboardFetched(GetCharacterLeaderboardResult result)
        {
            // A reply without a leaderboard list is treated as failure, the same as a backend
            // error.
            if (result.Leaderboard == null)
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
    }
}
