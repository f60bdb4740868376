using System;
using System.Collections.Generic;

namespace UnityCustom.Framework.ChainableTasks
{
	/// <summary>
	/// A task manager that chains tasks.
	/// </summary>
	public class ChainableTasksManager
	{
		/// <summary>
		/// The tasks queue.
		/// </summary>
		[NonSerialized] protected Queue<ChainableTaskData> m_tasksQueue;
		
		/// <summary>
		/// The tasks data pool.
		/// </summary>
		[NonSerialized] protected Stack<ChainableTaskData> m_tasksDataPool;

		/// <summary>
		/// Initializes a new instance of the <see cref="UnityCustom.Framework.ChainableTasks.ChainableTasksManager"/> class.
		/// </summary>
		public ChainableTasksManager()
		{
			m_tasksQueue = new Queue<ChainableTaskData>();
			m_tasksDataPool = new Stack<ChainableTaskData>();
		}

		/// <summary>
		/// Tries to launch the given task now or to enqueue it if the manager is full.
		/// </summary>
		/// <returns><c>true</c>, if the task was started, <c>false</c> otherwise.</returns>
		/// <param name="task">The task to try to launch.</param>
		/// <param name="data">The task data to pass.</param>
		/// <param name="callback">The callback to launch when the task is done.</param>
		public bool TryLaunchTask(IChainableTask task, object data, Action<bool, object> callback)
		{
			// Prepare task
			if(task.PrepareTask(data, callback))
			{
				task.Start();
			}
			// Else add the task to the queue to wait for a free provider
			else
			{
				// A task that cannot be prepared now waits in the queue and is retried from
				// OnTaskFinished, so it still counts as accepted.
				ChainableTaskData taskData = AllocateTaskData();
				taskData.Init(task, data, callback);
				m_tasksQueue.Enqueue(taskData);
			}

			// This always returns true, whether the task started now or was queued.
			return true;
		}

		/// <summary>
		/// Function called when a task is finished.
		/// </summary>
		public void OnTaskFinished()
		{
			// Only the head of the queue is tried. If it still cannot be prepared it stays at the
			// front and blocks the tasks behind it until the next finish.
			if(m_tasksQueue.Count > 0)
			{
				ChainableTaskData taskData = m_tasksQueue.Peek();
				// Peek comes before Dequeue so that a task that still cannot be prepared keeps its
				// place at the front of the queue.
				if(taskData.Task.PrepareTask(taskData.Data, taskData.Callback))
				{
					// Launch task and pop it from the queue
					taskData = m_tasksQueue.Dequeue();
					taskData.Task.Start();
					
					// Release the data
					ReleaseTaskData(taskData);
				}
			}
		}

		/// <summary>
		/// Allocates a task data from the task data pool.
		/// </summary>
		/// <returns>The allocated task data.</returns>
		private ChainableTaskData AllocateTaskData()
		{
			// Pooled entries are reused so that queueing tasks does not allocate each time.
			if(m_tasksDataPool.Count > 0)
			{
				return m_tasksDataPool.Pop();
			}	

			return new ChainableTaskData();
		}

		/// <summary>
		/// Releases a task data and puts it back into the task data pool.
		/// </summary>
		/// <param name="taskData">Task data.</param>
		private void ReleaseTaskData(ChainableTaskData taskData)
		{
			// Reset comes before Push so that a pooled entry does not keep the old task, data or
			// callback alive.
			taskData.Reset();
			m_tasksDataPool.Push(taskData);
		}
	}
}
