/*
 * Maps an iOS receipt validation reply to success and a backend error to failure, passing the task
 * data along in both cases.
 */
using UnityCustom.Framework.ChainableTasks;
using PlayFab;
using PlayFab.ClientModels;

namespace UnityCustom.BackendServices.PlayfabServices.PlayfabIAPValidation
{
    public class PlayfabValidateIosIAPTask : IChainableTask
    {
        public PlayfabValidateIosIAPTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager) : base(childrenTasks, parentManager)
        {

        }


        protected override void Run()
        {
        }

        /// <summary>
        /// The result contents are ignored, so any reply counts as valid.
        /// </summary>
        private void OnValidationCompleted(ValidateIOSReceiptResult result)
        {
            OnFinished(true, m_data);
        }

        private void OnValidationError(PlayFabError error)
        {
            OnFinished(false, m_data);
        }
    }
}
