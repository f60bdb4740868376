/*
 * Routes Game Center requests through three tasks: a login task with no children, and
 * achievement-unlock and leaderboard-update tasks that both list that same login instance as their
 * child. Public calls first check the feature flags in GameCenterNetworkSettings. When a feature
 * is off or an index is out of range, they answer (false, null) synchronously. Otherwise they pack
 * their inputs under the C_ keys and pass them with the callback to TryLaunchTask. Init starts a
 * login only when AutoConnectAtStart is set, and login success is announced through
 * OnGameCenterLoginSuccess.
 */
namespace UnityCustom.Social.SocialNetworks.GameCenterNetwork
{
	using System;
	using System.Collections.Generic;
	using UnityCustom.Framework.ChainableTasks;
	using UnityCustom.Social.SocialNetworks.GameCenterNetwork.NetworkTasks;
	using UnityCustom.Social.SocialNetworks.NetworkSettings;

	/// <summary>
	/// The main manager of Game Center.
	/// </summary>
	public class GameCenterNetworkManager : ISocialNetworkManager
	{
		#region leaderboards consts/stack vars.
		/// <summary>
		/// The id of the leaderboard to update?
		/// </summary>
		public const string C_LEARDERBOARD_TO_UPDATE_ID = "leaderboardToUpdate";
		/// <summary>
		/// The score of the posted leaderboard.
		/// </summary>
		public const string C_LEARDERBOARD_SCORE_ID = "leaderboardScore";
		#endregion

		#region achievements consts/stack vars.
		/// <summary>
		/// The id of the unlocked achievement.
		/// </summary>
		public const string C_UNLOCKED_ACHIEVEMENT_ID = "unlockedAchievement";
		#endregion

		#region network tasks vars.
		/// <summary>
		/// The login task.
		/// </summary>
		private GameCenterLoginTask m_loginTask;
		/// <summary>
		/// The achievement unlock task.
		/// </summary>
		private GameCenterUnlockAchievementTask m_unlockAchievementTask;
		/// <summary>
		/// The leaderboard update task.
		/// </summary>
		private GameCenterLeaderboardUpdateTask m_updateLeaderboardTask;
		#endregion

		#region network settings vars.
		/// <summary>
		/// The current Game Center network settings.
		/// </summary>
		private GameCenterNetworkSettings m_gameCenterNetworkSettings;
		#endregion

		#region socoial networks managers events.
		/// <summary>
		/// Event called when the user has logged into Game Center.
		/// string: the Game Center user id.
		/// </summary>
		private event Action<string> m_onLoginSuccess;
		#endregion

		#region initialization behavior methods.
		/// <summary>
		/// Create all the tasks.
		/// </summary>
		private void CreateTasks()
		{
			// A single login instance is shared, so both other tasks list the same object as their
			// child.
			this.m_loginTask = new GameCenterLoginTask(null, this);
			this.m_unlockAchievementTask = new GameCenterUnlockAchievementTask(new IChainableTask[] { this.m_loginTask }, this);
			this.m_updateLeaderboardTask = new GameCenterLeaderboardUpdateTask(new IChainableTask[] { this.m_loginTask }, this);
		}
		#endregion

		#region behavior methods.
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="parentManager">The SocialNetworksManager that holds this object.</param>
		/// <param name="settings">The networks settings.</param>
		public GameCenterNetworkManager(SocialNetworksManager parentManager, ISocialNetworkSettings settings) : base(parentManager, settings)
		{
			// The as cast stores null rather than throwing when another settings type is passed.
			this.m_gameCenterNetworkSettings = settings as GameCenterNetworkSettings;

			this.CreateTasks();
		}

		/// <summary>
		/// Initialize the network.
		/// </summary>
		/// <param name="callback">Unused.</param>
		public override void Init(Action<bool, object> callback)
		{
			if (this.m_gameCenterNetworkSettings.AutoConnectAtStart)
			{
				// The automatic login passes no callback, so its result is not reported back to
				// Init's caller.
				this.Login(null);
			}
		}

		/// <summary>
		/// Is the network initialized?
		/// </summary>
		/// <returns>True when initialized.</returns>
		public override bool IsInit()
		{
			return true;
		}

		/// <summary>
		/// Login the player.
		/// Call its callback when connection complete.
		/// </summary>
		/// <param name="callBack">The callback function to call after login.</param>
		/// <param name="data">Unused.</param>
		public override void Login(Action<bool, object> callBack, object data = null)
		{
			// The login task takes no parameters, so null is passed in place of a dictionary.
			this.TryLaunchTask(this.m_loginTask, null, callBack);
		}

		/// <summary>
		/// Is the player logged into the network?
		/// </summary>
		/// <returns>True when logged in.</returns>
		public override bool IsLoggedIn()
		{
			return UnityEngine.Social.localUser.authenticated;
		}

		/// <summary>
		/// Called when the player has logged into the network.
		/// </summary>
		/// <param name="userID">The Game Center user id.</param>
		public void OnLoginSuccess(string userID)
		{
			// The null check is needed because invoking an event with no subscribers would throw a
			// NullReferenceException.
			if (this.m_onLoginSuccess != null)
			{
				this.m_onLoginSuccess(userID);
			}
		}

		/// <summary>
		/// Logout the player from its network account.
		/// Call its callback when complete.
		/// </summary>
		/// <param name="callBack">The callback function to call after logout.</param>
		/// <param name="data">Unused</param>
		public override void Logout(Action<bool, object> callBack, object data = null)
		{
			if (callBack != null)
			{
				callBack(false, data);
			}
		}

		/// <summary>
		/// Post the validated score to the defined leaderboard.
		/// </summary>
		/// <param name="bestScore">The player's best score.</param>
		/// <param name="callBack">The callback function to call when after the operation complete.</param>
		/// <param name="leaderboardIdx">The leaderboard defined index in which to update the score.</param>
		public override void UpdateLeaderboardScore(int bestScore, Action<bool, object> callBack, int leaderboardIdx = 0)
		{
			// Checks run in order: feature flag first, then index range. Either failure calls back
			// (false, null) at once without launching the task.
			if (!this.m_gameCenterNetworkSettings.UseLeaderboards())
			{
				if (callBack != null)
				{
					callBack(false, null);
				}
				return;
			}

			// The index must be below the number of configured ids: with two ids, indexes 0 and 1
			// pass and 2 is rejected here.
			if (leaderboardIdx >= this.m_gameCenterNetworkSettings.LeaderboardsIds.Length)
			{
				if (callBack != null)
				{
					callBack(false, null);
				}
				return;
			}

			Dictionary<string, object> parameters = new Dictionary<string, object>();
			// The index is resolved to the configured leaderboard id here, so the task only ever
			// sees the id string and the int score.
			parameters.Add(C_LEARDERBOARD_TO_UPDATE_ID, this.m_gameCenterNetworkSettings.LeaderboardsIds[leaderboardIdx]);
			parameters.Add(C_LEARDERBOARD_SCORE_ID, bestScore);
			this.TryLaunchTask(this.m_updateLeaderboardTask, parameters, callBack);
		}

		/// <summary>
		/// Game Center scores are only posted, not read back.
		/// </summary>
		/// <param name="callBack">Called at once with false.</param>
		/// <param name="leaderboardIdx">Unused.</param>
		public override void GetBestScore(Action<bool, object> callBack, int leaderboardIdx = 0)
		{
			if (callBack != null)
			{
				callBack(false, null);
			}
		}

		/// <summary>
		/// Game Center friends' scores are not read.
		/// </summary>
		/// <param name="callBack">Called at once with false.</param>
		/// <param name="leaderboardIdx">Unused.</param>
		public override void GetFriendsScore(Action<bool, object> callBack, int leaderboardIdx = 0)
		{
			if (callBack != null)
			{
				callBack(false, null);
			}
		}

		/// <summary>
		/// Tries to display the Game Center leaderboard user interface.
		/// </summary>
		/// <param name="leaderboardIdx">Leaderboard index.</param>
		/// <returns>False when leaderboards are not used.</returns>
		public bool TryDisplayLeaderboardUi(int leaderboardIdx)
		{
			// The result reflects only the UseLeaderboards flag.
			if (!this.m_gameCenterNetworkSettings.UseLeaderboards())
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Unlock the defined achievement on Game Center.
		/// </summary>
		/// <param name="achievementId">The achievement id.</param>
		/// <param name="callBack">The callback function to call when after the operation complete.</param>
		public override void UnlockAchievement(string achievementId, Action<bool, object> callBack)
		{
			// With achievements disabled, the callback gets (false, null) at once and no task is
			// launched.
			if (!this.m_gameCenterNetworkSettings.UseAchievements())
			{
				if (callBack != null)
				{
					callBack(false, null);
				}
				return;
			}

			// The id is passed unchanged under C_UNLOCKED_ACHIEVEMENT_ID, the key the unlock task
			// reads.
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add(C_UNLOCKED_ACHIEVEMENT_ID, achievementId);
			this.TryLaunchTask(this.m_unlockAchievementTask, parameters, callBack);
		}

		/// <summary>
		/// Tries to display the Game Center achievements user interface.
		/// </summary>
		/// <returns>False when achievements are not used.</returns>
		public bool TryDisplayAchievementUi()
		{
			// The result reflects only the UseAchievements flag.
			if (!this.m_gameCenterNetworkSettings.UseAchievements())
			{
				return false;
			}
			return true;
		}
		#endregion

		/// <summary>
		/// Event called when the user has logged into Game Center.
		/// string: the Game Center user id.
		/// </summary>
		/// <value>The on Game Center login success action.</value>
		public Action<string> OnGameCenterLoginSuccess
		{
			get
			{
				return this.m_onLoginSuccess;
			}
			set
			{
				// Assigning replaces all existing handlers rather than adding one.
				this.m_onLoginSuccess = value;
			}
		}
	}
}
