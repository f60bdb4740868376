/*
 * Game Center achievement-unlock step in the chainable task framework. Run reads the achievement
 * id that GameCenterNetworkManager.UnlockAchievement stored under C_UNLOCKED_ACHIEVEMENT_ID. The
 * task is built with the shared login task as its child.
 */
namespace UnityCustom.Social.SocialNetworks.GameCenterNetwork.NetworkTasks
{
	using UnityCustom.Framework.ChainableTasks;

	/// <summary>
	/// Unlock Game Center achievements task.
	/// </summary>
	public class GameCenterUnlockAchievementTask : IChainableTask
	{
		#region constructors/destructors.
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="childrenTasks">Children tasks.</param>
		/// <param name="parentManager">The task's parent manager.</param>
		public GameCenterUnlockAchievementTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager) : base(childrenTasks, parentManager)
		{
		}
		#endregion

		#region class methods.
		/// <summary>
		/// The operation to run.
		/// </summary>
		protected override void Run()
		{
			string unlockedAchievement = (string)this.GetParameterFromDictionnary(GameCenterNetworkManager.C_UNLOCKED_ACHIEVEMENT_ID);

			UnityEngine.Social.ReportProgress(unlockedAchievement, 100.0, this.OnAchievementUnlocked);
		}

		/// <summary>
		/// Called when an achievement has been unlocked.
		/// </summary>
		/// <param name="success">True when remotely unlocked.</param>
		private void OnAchievementUnlocked(bool success)
		{
			// Ends the task by forwarding the reported success, with null as the result data.
			this.OnFinished(success, null);
		}
		#endregion
	}
}
