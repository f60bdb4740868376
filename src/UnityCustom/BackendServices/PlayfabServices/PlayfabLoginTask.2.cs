/*
 * Logs the player in with the device's unique identifier, finishing with success at once if the
 * manager already reports a login. The title id comes from the settings entry and the
 * create-account flag from the parameter dictionary. A successful login stores the full result
 * under "loginResult", and any error finishes as failure.
 */
using UnityCustom.Framework.ChainableTasks;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine.Analytics;

namespace UnityCustom.BackendServices.PlayfabServices
{
    public class PlayfabLoginTask : IChainableTask
    {
        public PlayfabLoginTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager) : base(childrenTasks, parentManager)
        {

        }


        protected override void Run()
        {
            PlayfabManager playfabManager = Singleton<PlayfabManager>.Instance;

            if (playfabManager.IsLogged())
            {
                OnFinished(true, m_data);
                return;
            }


            PlayfabSettings settings = GetParameterFromDictionnary("settings") as PlayfabSettings;

            // The flag must be present as a boxed bool; a missing entry would make this unbox
            // throw.
            bool createAcc = (bool)GetParameterFromDictionnary("createAcc");


            var request = new LoginWithAndroidDeviceIDRequest
            {
                TitleId = settings.SharedSettings.TitleId,
                AndroidDeviceId = UnityEngine.SystemInfo.deviceUniqueIdentifier,
                OS = UnityEngine.SystemInfo.operatingSystem,
                AndroidDevice = UnityEngine.SystemInfo.deviceModel,

                CreateAccount = createAcc
            };

            PlayFabClientAPI.LoginWithAndroidDeviceID(request, OnLoginCompleted, OnLoginError);
        }

        private void OnLoginCompleted(LoginResult result)
        {
            AddData("loginResult", result);

            OnFinished(true, m_data);
        }

        private void OnLoginError(PlayFabError error)
        {
            OnFinished(false, m_data);
        }
    }
}
