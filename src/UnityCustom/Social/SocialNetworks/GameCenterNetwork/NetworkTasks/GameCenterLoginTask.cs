/*
 * Game Center login step that the unlock-achievement and leaderboard-update tasks list as their
 * child. OnAuthenticateComplete ends the task by passing the authentication result to OnFinished.
 */
namespace UnityCustom.Social.SocialNetworks.GameCenterNetwork.NetworkTasks
{
	using UnityCustom.Framework.ChainableTasks;

	/// <summary>
	/// Log in to Game Center task.
	/// </summary>
	public class GameCenterLoginTask : IChainableTask
	{
		#region constructors/destructors.
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="childrenTasks">Children tasks.</param>
		/// <param name="parentManager">The task's parent manager.</param>
		public GameCenterLoginTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager) : base(childrenTasks, parentManager)
		{
		}
		#endregion

		#region class methods.
		/// <summary>
		/// The operation to run.
		/// </summary>
		protected override void Run()
		{
			if (UnityEngine.Social.localUser.authenticated)
			{
				this.OnFinished(true, this.m_data);
				return;
			}

			UnityEngine.Social.localUser.Authenticate(this.OnAuthenticateComplete);
		}

		/// <summary>
		/// Called when authentification is complete.
		/// </summary>
		/// <param name="success">True if log in successfull.</param>
		private void OnAuthenticateComplete(bool success)
		{
			// Unlike the other Game Center tasks, this one hands the task's m_data onward rather
			// than null.
			this.OnFinished(success, this.m_data);
			if (success)
			{
				(this.m_parentManager as GameCenterNetworkManager).OnLoginSuccess(UnityEngine.Social.localUser.id);
			}
		}
		#endregion
	}
}
