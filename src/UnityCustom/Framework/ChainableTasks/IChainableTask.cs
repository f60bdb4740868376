using System;
using System.Collections.Generic;

namespace UnityCustom.Framework.ChainableTasks
{
	/// <summary>
	/// Base class for all chainable tasks.
	/// </summary>
	public abstract class IChainableTask 
	{
		/// <summary>
		/// True if the task is running, false otherwise.
		/// </summary>
		private bool m_isRunning;
		
		/// <summary>
		/// True if the task is idle, false otherwise.
		/// </summary>
		private bool m_isFree;
		
		/// <summary>
		/// True if the task has been spawned as a children task by the start of another task, false otherwise.
		/// </summary>
		private bool m_isChildTask;
		
		/// <summary>
		/// The data to pass at the launch of the task.
		/// </summary>
		protected object m_data;

		/// <summary>
		/// The children tasks.
		/// </summary>
		private IChainableTask[] m_childrenTasks;

		/// <summary>
		/// The children tasks index.
		/// </summary>
		private int m_currentChildrenTaskIdx;

		/// <summary>
		/// Contains all the tasks, in order to start another task once the current task has finished if we are using priority tasks.
		/// </summary>
		protected ChainableTasksManager m_parentManager;

		/// <summary>
		/// The on task finished callback.
		/// </summary>
		private Action<bool, object> m_onFinished;
		
		/// <summary>
		/// Runs the task.
		/// </summary>
		protected abstract void Run();

		/// <summary>
		/// Initializes a new instance of the <see cref="UnityCustom.Framework.ChainableTasks.IChainableTask"/> class.
		/// </summary>
		/// <param name="childrenTasks">Children tasks (not null if the task is only a part of a more generic task).</param>
		/// <param name="parentManager">The parent manager.</param>
		protected IChainableTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager)
		{
			m_parentManager = parentManager;
			m_childrenTasks = childrenTasks;
			m_isFree = true;
			m_isRunning = false;
		}

		/// <summary>
		/// Prepares the task, based upon the current run/free states.
		/// </summary>
		/// <returns><c>true</c>, if task was prepared, <c>false</c> otherwise.</returns>
		/// <param name="data">The data to pass at the task start.</param>
		/// <param name="onFinished">The finished callback.</param>
		/// <param name="isChildTask">Indicates if the prepared task is a child of an already running task.</param>
		public bool PrepareTask(object data, Action<bool, object> onFinished, bool isChildTask = false)
		{
			// If the task or one of the children tasks is already running, return false
			if(m_isRunning)
			{
				// A task that is running cannot be prepared again until OnFinished clears the
				// flag.
				return false;
			}
			
			// If the task is not free, return false
			if(!m_isFree)
			{
				// A task that is prepared but not started stays non-free. A second caller is
				// refused and falls back to the queue.
				return false;
			}
			
			// Determine if the current task can do the job directly
			bool canBeLaunched = CanBeLaunched();
			// When the task cannot be launched, its callback and data are left untouched, so the
			// caller must keep them (the manager stores them in ChainableTaskData).
			if(canBeLaunched)
			{
				// Assign child flag and callback
				m_isChildTask = isChildTask;
				m_onFinished = onFinished;
				
				// Assign the data
				m_data = data;
				
				// Mark task as busy
				m_isFree = false;
				
				// Tries to prepare children tasks
				PassDataToChildrenTasks();
			}
			
			return canBeLaunched;
		}
		
		/// <summary>
		/// Determines if the instance can be launched.
		/// </summary>
		/// <returns><c>true</c> if this instance can be launched; otherwise, <c>false</c>.</returns>
		private bool CanBeLaunched()
		{
			// Init result based upon current task state
			bool res = m_isFree;
			
			// Check children tasks
			if(res && m_childrenTasks != null)
			{
				// Every child must be free. One busy child blocks the whole parent.
				for(int i = m_childrenTasks.Length - 1; i > -1; --i)
				{
					if(!m_childrenTasks[i].IsFree)
					{
						res = false;
					}
				}
			}

			return res;
		}
		
		/// <summary>
		/// Passes the data to children tasks.
		/// </summary>
		private void PassDataToChildrenTasks()
		{
			if(m_childrenTasks != null)
			{
				for(int i = m_childrenTasks.Length - 1; i > -1; --i)
				{
					// Children finish through OnChildTaskFinished, and the true flag means they
					// never notify the manager directly. Only the top-level task does that.
					m_childrenTasks[i].PrepareTask(m_data, OnChildTaskFinished, true);
				}
			}
		}
		
		/// <summary>
		/// Start the task.
		/// </summary>
		public bool Start()
		{
			// If the task is already running, return
			if(m_isRunning)
			{
				// A task is only started once per preparation. A second Start while it runs has no
				// effect.
				return false;
			}
			
			// Pass data to children tasks
			// If they were not successfully prepared, the whole
			// task must be already finished (with success = false)
			PassDataToChildrenTasks();
			
			// Set children task idx
			m_currentChildrenTaskIdx = -1;
			
			// Set the task as running
			m_isRunning = true;
			
			// Run
			RunNextTask();
			
			return true;
		}
		
		/// <summary>
		/// Runs the next task if there is one.
		/// </summary>
		private void RunNextTask()
		{
			// If the children task idx is not set to the last value and
			// there are children tasks, continue to launch them
			if(m_childrenTasks != null && m_currentChildrenTaskIdx < m_childrenTasks.Length - 1)
			{
				m_currentChildrenTaskIdx += 1;
				m_childrenTasks[m_currentChildrenTaskIdx].Start();
			}
			// Else start the task
			else 
			{
				Run();
			}
		}
		
		/// <summary>
		/// Called when a children task has finished.
		/// </summary>
		/// <param name="success">If set to <c>true</c> success.</param>
		/// <param name="data">The data given at the children task finish.</param>
		private void OnChildTaskFinished(bool success, object data)
		{
			// Preventing from further children progression
			if (!success)
			{
				// The first child that fails ends the parent with failure, and the remaining
				// children are never started.
				OnFinished(false, data);
				return;
			}
			
			RunNextTask();
		}

		/// <summary>
		/// Called when the current task (or one of its children tasks, by recursion if possible) has finished.
		/// </summary>
		/// <param name="success">If set to <c>true</c> success.</param>
		/// <param name="data">The data passed on task end.</param>
		protected void OnFinished(bool success, object data = null)
		{
			// Mark the children tasks as free again
			if(m_childrenTasks != null)
			{
				for(int i = m_childrenTasks.Length - 1; i > -1; --i)
				{
					// Children are freed here as well, because a child skipped after a failure
					// never reaches its own OnFinished.
					m_childrenTasks[i].MarkFreeRecursively();
				}
			}

			// Mark the task as free again
			m_isFree = true;
			
			// Mark the task as finished
			m_isRunning = false;
			
			// Call the on finished callback
			if(m_onFinished != null)
			{
				// The flags are reset before the callback runs, so the callback can prepare this
				// task again.
				m_onFinished(success, data);
			}
			
			// Notify parent task manager that we have finished the current child task
			if(!m_isChildTask)
			{
				// Only top-level tasks advance the manager queue. This needs m_parentManager to be
				// non-null for any task that is not a child.
				m_parentManager.OnTaskFinished();
			}
		}

		/// <summary>
		/// Marks this task and all of its descendant tasks as free.
		/// </summary>
		private void MarkFreeRecursively()
		{
			m_isFree = true;
			if(m_childrenTasks != null)
			{
				for(int i = m_childrenTasks.Length - 1; i > -1; --i)
				{
					m_childrenTasks[i].MarkFreeRecursively();
				}
			}
		}

		/// <summary>
		/// Gets a parameter given its id (key string in the inner dictionary).
		/// </summary>
		/// <returns>The desired parameter as an object.</returns>
		/// <param name="id">The key corresponding to the parameter.</param>
		protected object GetParameterFromDictionnary(string id)
		{
			// Fetch data
			return GetResultInData(m_data, id);
		}

		/// <summary>
		/// Determines if the input data contains the desired parameter (if it's a Dictionnary).
		/// </summary>
		/// <returns><c>true</c> if the inner data contains the given key; otherwise, <c>false</c>.</returns>
		/// <param name="id">The key of the parameter.</param>
		protected bool IsParameterInDictionnary(string id)
		{
			// m_data must be a Dictionary<string, object>. Any other type gives a null from the as
			// cast and throws here.
			return (m_data as Dictionary<string, object>).ContainsKey(id);
		}

		/// <summary>
		/// Determines if in the data with a given id, a result is stored.
		/// </summary>
		/// <returns><c>true</c> if the given data contains the given key; otherwise, <c>false</c>.</returns>
		/// <param name="data">The data to check.</param>
		/// <param name="id">The key of the id that must contain the data.</param>
		public static bool HasResultInData(object data, string id)
		{
			return (data as Dictionary<string, object>).ContainsKey(id);
		}

		/// <summary>
		/// Gets the result stored int the given data dictionnary with the given id/key.
		/// </summary>
		/// <returns>The result in data.</returns>
		/// <param name="data">The dictionnary.</param>
		/// <param name="id">The key in the dictionnary.</param>
		public static object GetResultInData(object data, string id)
		{
			// Fetch data
			return (data as Dictionary<string, object>)[id];
		}

		/// <summary>
		/// Adds a data in the inner dictionnary.
		/// </summary>
		/// <param name="id">The key to store the data.</param>
		/// <param name="data">The object to store in the dictionnary.</param>
		protected void AddData(string id, object data)
		{
			(m_data as Dictionary<string, object>).Add(id, data);
		}

		/// <summary>
		/// Registers the task finished callback.
		/// </summary>
		/// <param name="callback">Task finish callback.</param>
		public void RegisterTaskFinishedCallback(Action<bool, object> callback)
		{
			// This adds to the callback set by PrepareTask rather than replacing it. The next
			// PrepareTask that launches overwrites both.
			m_onFinished += callback;
		}
		
		/// <summary>
		/// Determines whether this instance is free.
		/// </summary>
		/// <value><c>true</c> if this instance is free; otherwise, <c>false</c>.</value>
		public bool IsFree
		{
			get 
			{
				return m_isFree;
			}
		}
		
		/// <summary>
		/// Gets the parent manager.
		/// </summary>
		/// <value>The parent manager.</value>
		public ChainableTasksManager ParentManager
		{
			get 
			{
				return m_parentManager;
			}
		}
	}
}
