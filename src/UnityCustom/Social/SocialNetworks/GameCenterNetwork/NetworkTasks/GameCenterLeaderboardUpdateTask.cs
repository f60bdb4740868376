/*
 * Game Center leaderboard-update step in the chainable task framework. Run reads the leaderboard
 * id and score that GameCenterNetworkManager.UpdateLeaderboardScore stored under its
 * C_LEARDERBOARD_ keys. OnLeaderboardUpdated ends the task through OnFinished with the success
 * flag and no data.
 */
namespace UnityCustom.Social.SocialNetworks.GameCenterNetwork.NetworkTasks
{
	using UnityEngine;
	using UnityCustom.Framework.ChainableTasks;

	/// <summary>
	/// Update Game Center leaderboard task.
	/// </summary>
	public class GameCenterLeaderboardUpdateTask : IChainableTask
	{
		#region constructors/destructors.
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="childrenTasks">Children tasks.</param>
		/// <param name="parentManager">The task's parent manager.</param>
		public GameCenterLeaderboardUpdateTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager) : base(childrenTasks, parentManager)
		{
		}
		#endregion

		#region class methods.
		/// <summary>
		/// The operation to run.
		/// </summary>
		protected override void Run()
		{
			string leaderboardId = (string)this.GetParameterFromDictionnary(GameCenterNetworkManager.C_LEARDERBOARD_TO_UPDATE_ID);

			// Unboxing with (int) needs the value stored as an int, which UpdateLeaderboardScore
			// does. A boxed value of any other type would throw InvalidCastException.
			int score	= (int)this.GetParameterFromDictionnary(GameCenterNetworkManager.C_LEARDERBOARD_SCORE_ID);

			UnityEngine.Social.ReportScore(score, leaderboardId, this.OnLeaderboardUpdated);
		}

		/// <summary>
		/// Called when a score has been posted on the user's leaderboard.
		/// </summary>
		/// <param name="success">True when remotely posted.</param>
		private void OnLeaderboardUpdated(bool success)
		{
			this.OnFinished(success, null);
		}
		#endregion
	}
}
