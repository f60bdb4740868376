/*
 * Google Play Games score-posting step in the chainable task framework. Run reads the leaderboard
 * id and score stored under the GooglePlayGamesNetworkManager C_LEARDERBOARD_ keys and sends them
 * through PlayGamesPlatform.ReportScore. The plugin's success flag then ends the task through
 * OnFinished with no data.
 */
namespace UnityCustom.Social.SocialNetworks.GooglePlayGamesNetwork.NetworkTasks
{
	using GooglePlayGames;

	using UnityEngine;

	using UnityCustom.Framework.ChainableTasks;

	/// <summary>
	/// Update Google Play Games leaderboard task.
	/// </summary>
	public class GooglePlayGamesLeaderboardUpdateTask : IChainableTask
	{
		#region constructors/destructors.
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="childrenTasks">Children tasks.</param>
		/// <param name="parentManager">The task's parent manager.</param>
		public GooglePlayGamesLeaderboardUpdateTask(IChainableTask[] childrenTasks, ChainableTasksManager parentManager) : base(childrenTasks, parentManager)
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
			string leaderboardId = (string)this.GetParameterFromDictionnary(GooglePlayGamesNetworkManager.C_LEARDERBOARD_TO_UPDATE_ID);

			// The score must be stored boxed as an int, since unboxing with (int) throws
			// InvalidCastException for any other boxed type.
			int score			 = (int)this.GetParameterFromDictionnary(GooglePlayGamesNetworkManager.C_LEARDERBOARD_SCORE_ID);

			// ReportScore takes a long, so the int widens implicitly. OnLeaderboardUpdated
			// receives the plugin's result.
			PlayGamesPlatform.Instance.ReportScore(score, leaderboardId, this.OnLeaderboardUpdated);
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
