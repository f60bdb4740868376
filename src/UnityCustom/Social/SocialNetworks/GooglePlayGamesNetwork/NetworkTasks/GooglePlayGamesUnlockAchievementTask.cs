/*
 * Google Play Games achievement-unlock step in the chainable task framework. Run reads the
 * achievement id stored under GooglePlayGamesNetworkManager.C_UNLOCKED_ACHIEVEMENT_ID and reports
 * it to PlayGamesPlatform. The plugin's completion callback then ends the task through OnFinished
 * with the success flag and no data.
 */
namespace UnityCustom.Social.SocialNetworks.GooglePlayGamesNetwork.NetworkTasks
{
	using GooglePlayGames;
	using UnityCustom.Framework.ChainableTasks;

	/// <summary>
	/// Unlock Google Play Games achievements task.
	/// </summary>
	public class GooglePlayGamesUnlockAchievementTask : IChainableTask
	{
		#region constructors/destructors.
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="childrenTasks">Children tasks.</param>
		/// <param name="parentManager">The task's parent manager.</param>
		public GooglePlayGamesUnlockAchievementTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager) : base(childrenTasks, parentManager)
		{
		}
		#endregion

		#region class methods.
		/// <summary>
		/// The operation to run.
		/// No backward compatibility: call OnFinished when complete, passing success as param.
		/// </summary>
		protected override void Run()
		{
			// The cast throws InvalidCastException if the stored value is not a string.
			string unlockedAchievement = (string)this.GetParameterFromDictionnary(GooglePlayGamesNetworkManager.C_UNLOCKED_ACHIEVEMENT_ID);
			
			// Reporting 100 percent progress is how the Play Games plugin unlocks a standard
			// achievement in one step.
			PlayGamesPlatform.Instance.ReportProgress(unlockedAchievement, 100.0f, this.OnAchievementUnlocked);
		}
		
		/// <summary>
		/// Called when an achievement has been unlocked.
		/// </summary>
		/// <param name="success">True when remotely unlocked.</param>
		private void OnAchievementUnlocked(bool success)
		{
			this.OnFinished(success, null);
		}
		#endregion
	}
}
