/*
 * A chainable task for PlayFab iOS receipt checks. Its completion callback ends the task through
 * OnFinished with true, its error callback with false, and both pass the task data on unchanged.
 */
using UnityCustom.Framework.ChainableTasks;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;

namespace UnityCustom.BackendServices.PlayfabServices.PlayfabIAPValidation
{
    public class PlayfabValidateIosIAPTask : IChainableTask
    {
        #region CONSTRUCTORS
        public PlayfabValidateIosIAPTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager)
                : base(childrenTasks, parentManager)
        {
        }
        #endregion

        #region MAIN METHODS
        protected override void Run()
        {
            
        }

        private void OnValidationCompleted(ValidateIOSReceiptResult result)
        {
            OnFinished(true, m_data);
        }

        private void OnValidationError(PlayFabError error)
        {
            OnFinished(false, m_data);
        }
        #endregion
    }
}
