/*
 * Holds one task launch: the task, its input data and its completion callback. Init fills all
 * three and Reset clears them, so a reused instance keeps no references from its previous launch.
 */
using System;

namespace UnityCustom.Framework.ChainableTasks
{
    public class ChainableTaskData
    {
        private IChainableTask m_task = null;
        private object m_data = null;
        private Action<bool, object> m_callback = null;

        public ChainableTaskData()
        {
        }

        public void Init(IChainableTask task, object data, Action<bool, object> callback)
        {
            m_task = task;
            m_data = data;
            m_callback = callback;
        }

        public void Reset()
        {
            m_task = null;
            m_data = null;
            m_callback = null;
        }

        public IChainableTask Task { get { return m_task; } }
        public object Data { get { return m_data; } }
        public Action<bool, object> Callback { get { return m_callback; } }
    }
}
