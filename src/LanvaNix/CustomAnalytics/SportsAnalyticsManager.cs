/*
 * Static helpers that turn game events into named analytics events. Each one with a payload fills
 * the dictionary returned by the inherited CachedEventsParameters and passes it to SendEvent,
 * while the others send only an event name. Team ids are never sent raw; they are resolved through
 * the global TeamsDatabaseManager to GlobalTeamName. The lookup result is dereferenced directly,
 * so it must be non-null for the event to be sent.
 */
using System.Collections.Generic;
using LanvaNix.DatabaseManagement;
using UnityCustom.CustomAnalytics;

namespace LanvaNix.CustomAnalytics
{
	/// <summary>
	/// Adds no state of its own: CachedEventsParameters and SendEvent both come from
	/// AnalyticsManager.
	/// </summary>
	public class SportsAnalyticsManager : AnalyticsManager
	{
		/// <summary>
		/// Sends the team name under the key Team, while the match and championship events use
		/// PlayerTeam for the same kind of value.
		/// </summary>
		public static void OnGameCreated(int selectedTeamId)
		{
			TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("Team", teamDatabaseManager.GetTeamConfig(selectedTeamId).GlobalTeamName);
			SendEvent("On Game Created", parameters);
		}

		/// <summary>
		/// Same single Team payload as OnGameCreated, sent under a different event name.
		/// </summary>
		public static void OnGameDeleted(int selectedTeamId)
		{
			TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("Team", teamDatabaseManager.GetTeamConfig(selectedTeamId).GlobalTeamName);
			SendEvent("On Game Deleted", parameters);
		}

		/// <summary>
		/// The third event with only the Team key, so all three game-lifecycle events share one
		/// payload layout.
		/// </summary>
		public static void OnGameLoaded(int selectedTeamId)
		{
			TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("Team", teamDatabaseManager.GetTeamConfig(selectedTeamId).GlobalTeamName);
			SendEvent("On Game Loaded", parameters);
		}

		/// <summary>
		/// Both sides are sent by name, but gameModeId is sent as the raw number under GameMode.
		/// </summary>
		public static void OnNewMatch(int playerTeamId, int aiTeamId, int gameModeId)
		{
			TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("PlayerTeam", teamDatabaseManager.GetTeamConfig(playerTeamId).GlobalTeamName);
			parameters.Add("AITeam", teamDatabaseManager.GetTeamConfig(aiTeamId).GlobalTeamName);
			parameters.Add("GameMode", gameModeId);
			SendEvent("On New Match", parameters);
		}

		/// <summary>
		/// Extends the OnNewMatch payload with both scores, the periods count and the season, seven
		/// keys in all.
		/// </summary>
		public static void OnMatchEnd(int playerTeamId, int aiTeamId, int gameModeId, int playerScore, int aiScore, int periodsCnt, int season)
		{
			TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("PlayerTeam", teamDatabaseManager.GetTeamConfig(playerTeamId).GlobalTeamName);
			parameters.Add("AITeam", teamDatabaseManager.GetTeamConfig(aiTeamId).GlobalTeamName);
			parameters.Add("GameMode", gameModeId);
			parameters.Add("PlayerScore", playerScore);
			parameters.Add("AIScore", aiScore);
			parameters.Add("Periods", periodsCnt);
			parameters.Add("Season", season);
			SendEvent("On Match End", parameters);
		}

		/// <summary>
		/// Unlike OnMatchEnd, this sends no AITeam key, but it keeps both scores and the periods
		/// count.
		/// </summary>
		public static void OnMatchStopped(int playerTeamId, int gameModeId, int playerScore, int aiScore, int periodsCnt)
		{
			TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("PlayerTeam", teamDatabaseManager.GetTeamConfig(playerTeamId).GlobalTeamName);
			parameters.Add("GameMode", gameModeId);
			parameters.Add("PlayerScore", playerScore);
			parameters.Add("AIScore", aiScore);
			parameters.Add("Periods", periodsCnt);
			SendEvent("On Match Stopped", parameters);
		}

		/// <summary>
		/// Sends the team, the mode and the periods count only, with no scores.
		/// </summary>
		public static void OnMatchResumed(int playerTeamId, int gameModeId, int periodsCnt)
		{
			TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("PlayerTeam", teamDatabaseManager.GetTeamConfig(playerTeamId).GlobalTeamName);
			parameters.Add("GameMode", gameModeId);
			parameters.Add("Periods", periodsCnt);
			SendEvent("On Match Resumed", parameters);
		}

		/// <summary>
		/// replayedFullMatch is sent as a bool under FullMatch, and paidMoney as an int under
		/// PaidMoney.
		/// </summary>
		public static void OnMatchReplayed(int playerTeamId, bool replayedFullMatch, int paidMoney)
		{
			TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("PlayerTeam", teamDatabaseManager.GetTeamConfig(playerTeamId).GlobalTeamName);
			parameters.Add("FullMatch", replayedFullMatch);
			parameters.Add("PaidMoney", paidMoney);
			SendEvent("On Match Replayed", parameters);
		}

		/// <summary>
		/// From here to OnSuperCharge, the gameplay events carry no payload, only their event name.
		/// </summary>
		public static void OnShoot()
		{
			SendEvent("Shoot");
		}

		public static void OnSuperShoot()
		{
			SendEvent("Super Shoot");
		}

		public static void OnCharge()
		{
			SendEvent("Charge");
		}

		public static void OnSuperCharge()
		{
			SendEvent("Super Charge");
		}
		
		/// <summary>
		/// The item id is sent as a number, and no team lookup is made.
		/// </summary>
		public static void OnInAppPurchaseRequest(int itemId)
		{
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("ItemId", itemId);
			SendEvent("InApp Request", parameters);
		}

		/// <summary>
		/// Name-only event, like the gameplay events above.
		/// </summary>
		public static void OnMoneyAdRequest()
		{
			SendEvent("Ad Money Request");
		}

		/// <summary>
		/// Earned and spent money share the key Money Amount and differ only by event name.
		/// </summary>
		public static void OnMoneyEarned(int money)
		{
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("Money Amount", money);
			SendEvent("Money Earned", parameters);
		}

		public static void OnMoneySpent(int money)
		{
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("Money Amount", money);
			SendEvent("Money Spent", parameters);
		}

		/// <summary>
		/// Both invite events send only the played match count, under a key containing a space.
		/// </summary>
		public static void OnFacebookInvite(int playedMatches)
		{
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("Played matches", playedMatches);
			SendEvent("Facebook Invite", parameters);
		}

		public static void OnFacebookInviteConfirmed(int playedMatches)
		{
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("Played matches", playedMatches);
			SendEvent("Facebook Invite Confirmed", parameters);
		}

		/// <summary>
		/// Pairs the team name with the played match count, reusing the key from the invite events.
		/// </summary>
		public static void OnVideoShared(int playerTeamId, int playedMatches)
		{
			TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("PlayerTeam", teamDatabaseManager.GetTeamConfig(playerTeamId).GlobalTeamName);
			parameters.Add("Played matches", playedMatches);
			SendEvent("On Video Shared", parameters);
		}

		/// <summary>
		/// This method and the next two send the same PlayerTeam and PaidMoney pair and differ only
		/// by event name.
		/// </summary>
		public static void OnPlayingLicensePurchased(int playerTeamId, int paidMoney)
		{
			TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("PlayerTeam", teamDatabaseManager.GetTeamConfig(playerTeamId).GlobalTeamName);
			parameters.Add("PaidMoney", paidMoney);
			SendEvent("On License Purchased", parameters);
		}

		public static void OnStaminaRestored(int playerTeamId, int paidMoney)
		{
			TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("PlayerTeam", teamDatabaseManager.GetTeamConfig(playerTeamId).GlobalTeamName);
			parameters.Add("PaidMoney", paidMoney);
			SendEvent("On Stamina Restored", parameters);
		}

		public static void OnTeammateUnlocked(int playerTeamId, int paidMoney)
		{
			TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("PlayerTeam", teamDatabaseManager.GetTeamConfig(playerTeamId).GlobalTeamName);
			parameters.Add("PaidMoney", paidMoney);
			SendEvent("On Teammate Unlocked", parameters);
		}

		/// <summary>
		/// Sends the team name and season, with no rank or results.
		/// </summary>
		public static void OnNewChampionshipSeason(int playerTeamId, int season)
		{
			TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("PlayerTeam", teamDatabaseManager.GetTeamConfig(playerTeamId).GlobalTeamName);
			parameters.Add("Season", season);
			SendEvent("On New Championship", parameters);
		}

		/// <summary>
		/// The eliminated and qualified championship events share this layout: team name, rank and
		/// season.
		/// </summary>
		public static void OnEliminatedBeforePlayoffs(int playerTeamId, int rank, int season)
		{
			TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("PlayerTeam", teamDatabaseManager.GetTeamConfig(playerTeamId).GlobalTeamName);
			parameters.Add("Rank", rank);
			parameters.Add("Season", season);
			SendEvent("On Eliminated Championship", parameters);
		}

		public static void OnQualifiedForPlayoffs(int playerTeamId, int rank, int season)
		{
			TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("PlayerTeam", teamDatabaseManager.GetTeamConfig(playerTeamId).GlobalTeamName);
			parameters.Add("Rank", rank);
			parameters.Add("Season", season);
			SendEvent("On Qualified Playoff", parameters);
		}

		/// <summary>
		/// The four playoff-stage events and OnPlayoffFinished send victoriesDelta under Victories
		/// diff, together with the season.
		/// </summary>
		public static void OnEliminatedAfterQuarterFinales(int playerTeamId, int victoriesDelta, int season)
		{
			TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("PlayerTeam", teamDatabaseManager.GetTeamConfig(playerTeamId).GlobalTeamName);
			parameters.Add("Victories diff", victoriesDelta);
			parameters.Add("Season", season);
			SendEvent("On Eliminated Quarter", parameters);
		}

		public static void OnQualifiedForSemiFinales(int playerTeamId, int victoriesDelta, int season)
		{
			TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("PlayerTeam", teamDatabaseManager.GetTeamConfig(playerTeamId).GlobalTeamName);
			parameters.Add("Victories diff", victoriesDelta);
			parameters.Add("Season", season);
			SendEvent("On Qualified Semi", parameters);
		}

		public static void OnEliminatedAfterSemiFinales(int playerTeamId, int victoriesDelta, int season)
		{
			TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("PlayerTeam", teamDatabaseManager.GetTeamConfig(playerTeamId).GlobalTeamName);
			parameters.Add("Victories diff", victoriesDelta);
			parameters.Add("Season", season);
			SendEvent("On Eliminated Semi", parameters);
		}

		public static void OnQualifiedForFinales(int playerTeamId, int victoriesDelta, int season)
		{
			TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("PlayerTeam", teamDatabaseManager.GetTeamConfig(playerTeamId).GlobalTeamName);
			parameters.Add("Victories diff", victoriesDelta);
			parameters.Add("Season", season);
			SendEvent("On Qualified Finales", parameters);
		}

		public static void OnPlayoffFinished(int playerTeamId, int victoriesDelta, int season)
		{
			TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("PlayerTeam", teamDatabaseManager.GetTeamConfig(playerTeamId).GlobalTeamName);
			parameters.Add("Victories diff", victoriesDelta);
			parameters.Add("Season", season);
			SendEvent("On Playoff finished", parameters);
		}

		/// <summary>
		/// Sends the team name as its only key.
		/// </summary>
		public static void OnDailycupWon(int playerTeamId)
		{
			TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("PlayerTeam", teamDatabaseManager.GetTeamConfig(playerTeamId).GlobalTeamName);
			SendEvent("On Daily cup won", parameters);
		}

		/// <summary>
		/// The achievement id and step are converted to strings, while played matches stays an int,
		/// so the values arrive with different types.
		/// </summary>
		public static void OnAchievementUnclocked(int achievementId, int achievementStep, int playedMatches)
		{
			Dictionary<string, object> parameters = CachedEventsParameters;
			parameters.Add("Achievement id", achievementId.ToString());
			parameters.Add("Achievement step", achievementStep.ToString());
			parameters.Add("Played matches", playedMatches);
			SendEvent("On Achievement unlocked", parameters);
		}

		/// <summary>
		/// The three rating-prompt events that close the class carry no payload.
		/// </summary>
		public static void OnRatingsPopupDisplayed()
		{
			SendEvent("Ratings Displayed");
		}
		
		public static void OnRatingsRefused()
		{
			SendEvent("Ratings Refused");
		}
		
		public static void OnGameRated()
		{
			SendEvent("Game Rated");
		}
	}
}
