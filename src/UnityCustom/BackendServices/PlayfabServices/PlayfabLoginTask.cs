/*
 * A chainable task that logs in to PlayFab with the Android device identifier, and finishes
 * successfully at once when PlayfabManager already reports a login. The title id comes from the
 * PlayfabSettings parameter, and the "createAcc" flag decides whether an unknown device gets a new
 * account. The LoginResult is added to the task data as "loginResult" on success.
 */
using UnityCustom.Framework.ChainableTasks;
using PlayFab.ClientModels;
using PlayFab;

namespace UnityCustom.BackendServices.PlayfabServices
{
    public class PlayfabLoginTask : IChainableTask
    {
        #region CONSTRUCTORS
        public PlayfabLoginTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager)
                : base(childrenTasks, parentManager)
        {
        }
        #endregion

        #region MAIN METHODS
        protected override void Run()
        {
            PlayfabManager playfabManager = PlayfabManager.Instance;
            if(playfabManager.IsLogged())
            {
                OnFinished(true, m_data);
                return;
            }

            // Login
            PlayfabSettings settings = GetParameterFromDictionnary("settings") as PlayfabSettings;
            // Unboxing to bool throws if "createAcc" is missing or not stored as a bool.
            bool createAccIfLoginNonValid = (bool)GetParameterFromDictionnary("createAcc");

            // The device's unique identifier is the login key, so the same device returns to the
            // same account.
            LoginWithAndroidDeviceIDRequest request = new LoginWithAndroidDeviceIDRequest
            {
                TitleId = settings.SharedSettings.TitleId, 
                AndroidDeviceId = UnityEngine.SystemInfo.deviceUniqueIdentifier,
                OS = UnityEngine.SystemInfo.operatingSystem,
                AndroidDevice = UnityEngine.SystemInfo.deviceModel,
                CreateAccount = createAccIfLoginNonValid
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
        #endregion
    }
}
