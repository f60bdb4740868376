/*
 * Game-specific layer over the social networks manager. It builds Facebook feed posts for
 * leaderboard positions by filling placeholder tokens in configured feed texts. It posts scores to
 * the global and per-team leaderboards on Google Play Games and Game Center. It replays unlocks of
 * every validated achievement step on those platforms. Per-platform timestamps throttle full
 * resyncs, and each team's leaderboard index is the configured offset plus the team id.
 */
using UnityCustom.Localization;
using System;
using UnityCustom.Saves;
using UnityCustom.MetaGame.Achievements;
using UnityCustom.Social.SocialNetworks.FacebookNetwork;
using FacebookInteractionsSettings = UnityCustom.Social.SocialNetworks.FacebookNetwork.FacebookInteractionsSettings;
using UnityEngine;
using System.Text;
using LanvaNix.MetaGame.Achievements;
using LanvaNix.Saves;
using LanvaNix.ResourcesManagement.Teams;

namespace UnityCustom.Social.SocialNetworks
{
    public class SportsSocialNetworksManager : SocialNetworksManager
    {
        /// <summary>
        /// Values are cast to int and used as indices into the Facebook feed settings.
        /// </summary>
        public enum FacebookFeedIds
        {
            TEAM_LEADERBOARD = 0,
            GLOBAL_LEADERBOARD = 1,
            TEAM_POINTS_LEADERBOARD = 2
        }

        [SerializeField, Header("Leaderboards")]
        private int m_globalCharacterLeaderboardsIdx;

        /// <summary>
        /// A team's leaderboard index is this offset plus its team id; for example, offset 10 and
        /// team 3 give 13.
        /// </summary>
        [SerializeField]
        private int m_teamCharacterLeaderboardsOffset;

        /// <summary>
        /// Minimum gap, in minutes, between two full resyncs on the same platform.
        /// </summary>
        [SerializeField, Header("Data synchro")]
        private int m_minMinutesBetweenSocialNetworksDataCheck = 3;

        /// <summary>
        /// MinValue makes the first throttle check pass at once.
        /// </summary>
        [NonSerialized]
        private DateTime m_lastGoogleDataCheckedTime = DateTime.MinValue;

        [NonSerialized]
        private System.DateTime m_lastGamecenterDataCheckedTime = System.DateTime.MinValue;

        /// <summary>
        /// Tokens replaced in the feed texts: position and team go into the title, player name into
        /// the caption, and team id into the image URL. Tokens can repeat across fields because
        /// each Replace works on a single field.
        /// </summary>
        [SerializeField, Header("Facebook share")]
        string m_leaderboardPositionStringToReplace = "$";

        [SerializeField]
        string m_leaderboardTeamStringToReplace = "£";

        [SerializeField]
        string m_playerNameStringToReplace = "$";

        [SerializeField]
        string m_leaderboardTeamUrlStringToReplace = "$";

        /// <summary>
        /// Fills the team leaderboard feed with the ordinal position, team name, player name and
        /// team id, then hands it to Facebook. True means the share was submitted; the outcome
        /// arrives through the callback.
        /// </summary>
        public bool TryShareTeamLeaderboard(int position, TeamConfig team , Action<bool, object> callBack)
        {
            // With no Facebook manager, the callback is told false right away and nothing is
            // posted.
            if (FacebookNetworkManager == null)
            {
                if (callBack != null)
                {
                    callBack(false, null);
                }
         
                return false;
            }

            FacebookInteractionsSettings.FacebookFeedData feedData = new FacebookInteractionsSettings.FacebookFeedData();

            FacebookInteractionsSettings.FacebookFeedSettings feedSettings = FacebookNetworkManager.FacebookNetworkSettings.GetFeedSettings((int)FacebookFeedIds.TEAM_LEADERBOARD);

            feedData.Init(feedSettings);

            LocalizationManager localizationManager = Singleton<LocalizationManager>.Instance;

            // The pooled builder is turned into a string before it goes back to the pool; it must
            // not be used after release.
            StringBuilder keyBuilder = StringBuilderPool.GetStringBuilder();

            keyBuilder.Append(feedData.LinkTitle);
            // Position is replaced before the team name, so if both tokens were the same, every
            // occurrence would take the position text.
            keyBuilder.Replace(m_leaderboardPositionStringToReplace, localizationManager.GetOrdinalNumber(position, false));

            keyBuilder.Replace(m_leaderboardTeamStringToReplace, localizationManager.GetString(team.TeamNameId));

            feedData.LinkTitle = keyBuilder.ToString();

            StringBuilderPool.ReleaseStringBuilder(keyBuilder);

            // The caption uses the user name from the last loaded game.
            GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;

            feedData.LinkCaption = feedData.LinkCaption.Replace(m_playerNameStringToReplace, gameSavesManager.LastLoadedGame.UserName);

            // The team id goes into the image URL, giving a per-team picture.
            feedData.ImageUrl = feedData.ImageUrl.Replace(m_leaderboardTeamUrlStringToReplace, team.TeamId.ToString());

            FacebookNetworkManager.FeedShare(feedData, callBack);

            return true;
        }

        /// <summary>
        /// Same flow as the team share, using the global feed settings and no team fields.
        /// </summary>
        public bool TryShareGlobalLeaderboard(int position, Action<bool, object> callBack)
        {
            if (FacebookNetworkManager == null)
            {
                if (callBack != null)
                {
                    callBack(false, null);
                }
         
                return false;
            }

            FacebookInteractionsSettings.FacebookFeedData feedData = new FacebookInteractionsSettings.FacebookFeedData();

            FacebookInteractionsSettings.FacebookFeedSettings feedSettings = FacebookNetworkManager.FacebookNetworkSettings.GetFeedSettings((int)FacebookFeedIds.GLOBAL_LEADERBOARD);

            feedData.Init(feedSettings);

            LocalizationManager localizationManager = Singleton<LocalizationManager>.Instance;

            StringBuilder keyBuilder = StringBuilderPool.GetStringBuilder();

            keyBuilder.Append(feedData.LinkTitle);
            keyBuilder.Replace(m_leaderboardPositionStringToReplace, localizationManager.GetOrdinalNumber(position, false));

            feedData.LinkTitle = keyBuilder.ToString();

            StringBuilderPool.ReleaseStringBuilder(keyBuilder);

            GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;

            feedData.LinkCaption = feedData.LinkCaption.Replace(m_playerNameStringToReplace, gameSavesManager.LastLoadedGame.UserName);

            FacebookNetworkManager.FeedShare(feedData, callBack);
            return true;
        }

        /// <summary>
        /// Identical to TryShareTeamLeaderboard except that it reads the team points feed settings.
        /// </summary>
        public bool TryShareTeamsPointsLeaderboard(int position, TeamConfig team , Action<bool, object> callBack)
        {
            if (FacebookNetworkManager == null)
            {
                if (callBack != null)
                {
                    callBack(false, null);
                }
         
                return false;
            }

            FacebookInteractionsSettings.FacebookFeedData feedData = new FacebookInteractionsSettings.FacebookFeedData();

            FacebookInteractionsSettings.FacebookFeedSettings feedSettings = FacebookNetworkManager.FacebookNetworkSettings.GetFeedSettings((int)FacebookFeedIds.TEAM_POINTS_LEADERBOARD);

            feedData.Init(feedSettings);

            LocalizationManager localizationManager = Singleton<LocalizationManager>.Instance;

            StringBuilder keyBuilder = StringBuilderPool.GetStringBuilder();

            keyBuilder.Append(feedData.LinkTitle);
            keyBuilder.Replace(m_leaderboardPositionStringToReplace, localizationManager.GetOrdinalNumber(position, false));

            keyBuilder.Replace(m_leaderboardTeamStringToReplace, localizationManager.GetString(team.TeamNameId));

            feedData.LinkTitle = keyBuilder.ToString();

            StringBuilderPool.ReleaseStringBuilder(keyBuilder);

            GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;

            feedData.LinkCaption = feedData.LinkCaption.Replace(m_playerNameStringToReplace, gameSavesManager.LastLoadedGame.UserName);

            feedData.ImageUrl = feedData.ImageUrl.Replace(m_leaderboardTeamUrlStringToReplace, team.TeamId.ToString());

            FacebookNetworkManager.FeedShare(feedData, callBack);

            return true;
        }

        /// <summary>
        /// Throttled resync. It does nothing unless logged in and at least the minimum number of
        /// minutes has passed. The timestamp updates only after a resync, so skipped calls do not
        /// push the next one back.
        /// </summary>
        public void TryUpdateSavedGameDataOnGoogle(AchievementsManager achievementsManager, GameSavesManager gameSavesManager)
        {
            if (GooglePlayGamesNetworkManager == null || !GooglePlayGamesNetworkManager.IsLoggedIn())
            {
                return;
            }

            // For example, with a 3-minute minimum and a last check 2 minutes ago, the call
            // returns early.
            if(System.DateTime.Now.Subtract(m_lastGoogleDataCheckedTime).TotalMinutes < m_minMinutesBetweenSocialNetworksDataCheck)
            {
                return;
            }

            CheckGooglePlayGamesAchievements(achievementsManager);

            // The strong money amount is the score posted to both the global board and the
            // selected team's board.
            UpdateGooglePlayGamesLeaderboards(gameSavesManager.GetStrongMoney(), gameSavesManager.GetSelectedTeamId());

            m_lastGoogleDataCheckedTime = System.DateTime.Now;
        }

        public void TryUpdateSavedGameDataOnGamecenter(AchievementsManager achievementsManager, GameSavesManager gameSavesManager)
        {
            if (GamecenterNetworkManager == null || !GamecenterNetworkManager.IsLoggedIn())
            {
                return;
            }

            if ((System.DateTime.Now.Subtract(m_lastGamecenterDataCheckedTime).TotalMinutes < m_minMinutesBetweenSocialNetworksDataCheck))
            {
                return;
            }

            CheckGameCenterAchievements(achievementsManager);

            UpdateGamecenterLeaderboards(gameSavesManager.GetStrongMoney(), gameSavesManager.GetSelectedTeamId());

            m_lastGamecenterDataCheckedTime = System.DateTime.Now;
        }

        /// <summary>
        /// Posts the same score to the global board and to the team board at offset + teamId, with
        /// no callback.
        /// </summary>
        public void UpdateGooglePlayGamesLeaderboards(int strongMoney, int teamId)
        {
            if (!IsLoggedWithGoogle())
            {
                return;
            }

            UpdateGooglePlayGamesLeaderboard(strongMoney, null, m_globalCharacterLeaderboardsIdx);
            UpdateGooglePlayGamesLeaderboard(strongMoney, null, m_teamCharacterLeaderboardsOffset + teamId);
        }

        public void UpdateGamecenterLeaderboards(int strongMoney, int teamId)
        {
            if (!IsLoggedWithGameCenter())
            {
                return;
            }

            UpdateGameCenterLeaderboard(strongMoney, null, m_globalCharacterLeaderboardsIdx);
            UpdateGameCenterLeaderboard(strongMoney, null, m_teamCharacterLeaderboardsOffset + teamId);
        }

        /// <summary>
        /// Posts to every platform currently logged in.
        /// </summary>
        public void UpdateLeaderboards(int strongMoney, int teamId)
        {
            UpdateGlobalCharacterLeaderboard(strongMoney, null);
            UpdateTeamCharacterLeaderboard(strongMoney, teamId, null);
        }

        /// <summary>
        /// The same callback is handed to each logged-in platform.
        /// </summary>
        public void UpdateGlobalCharacterLeaderboard(int bestScore, Action<bool, object> callBack)
        {
            if (IsLoggedWithGoogle())
            {
                UpdateGooglePlayGamesLeaderboard(bestScore, callBack, m_globalCharacterLeaderboardsIdx);
            }

            if (IsLoggedWithGameCenter())
            {
                UpdateGameCenterLeaderboard(bestScore, callBack, m_globalCharacterLeaderboardsIdx);
            }
        }

        public void UpdateTeamCharacterLeaderboard(int bestScore, int teamId, Action<bool, object> callBack)
        {
            if (IsLoggedWithGoogle())
            {
                UpdateGooglePlayGamesLeaderboard(bestScore, callBack, m_teamCharacterLeaderboardsOffset + teamId);
            }

            if (IsLoggedWithGameCenter())
            {
                UpdateGameCenterLeaderboard(bestScore, callBack, m_teamCharacterLeaderboardsOffset + teamId);
            }
        }

        /// <summary>
        /// A team id below 1 opens the global board; otherwise it opens offset + teamId.
        /// </summary>
        public bool TryDisplayGooglePlayGamesLeaderboardUiFromTeamId(int teamId)
        {
            if (teamId < 1)
            {
                return TryDisplayGooglePlayGamesLeaderboardUi(m_globalCharacterLeaderboardsIdx);
            }
            else
            {
                return TryDisplayGooglePlayGamesLeaderboardUi(m_teamCharacterLeaderboardsOffset + teamId);
            }
        }

        public bool TryDisplayGameCenterLeaderboardUiFromTeamId(int teamId)
        {
            if (teamId < 1)
            {
                return TryDisplayGameCenterLeaderboardUi(m_globalCharacterLeaderboardsIdx);
            }
            else
            {
                return TryDisplayGameCenterLeaderboardUi(m_teamCharacterLeaderboardsOffset + teamId);
            }
        }

        /// <summary>
        /// Re-sends an unlock for every validated step linked to a Google achievement, across all
        /// saved achievements. A last step of -1 sends nothing. Repeats are sent on each call.
        /// </summary>
        public void CheckGooglePlayGamesAchievements(AchievementsManager achievementsManager)
        {
            if (GooglePlayGamesNetworkManager == null || !IsLoggedWithGoogle())
            {
                return;
            }

            IGameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance;

            int achievementsCount = achievementsManager.GetAchievementsCnt();

            for (int i = 0; i < achievementsCount; i++)
            {
                BaseAchievementItemsContainer.AchievementItemData achievementItemData = achievementsManager.GetAchievementItemDataWithSavedDataByIdx(i, gameSavesManager);

                int lastValidatedStep = achievementItemData.AchievementSaveObject.LastStepValidated;


                for (int stepIdx = 0; stepIdx <= lastValidatedStep; stepIdx++)
                {
                    AchievementStep achievementStep = achievementItemData.AchievementItem.AchievementSteps[stepIdx];

                    if (achievementStep.IsLinkedToGoogleAchievement())
                    {
                        UnlockGooglePlayGamesAchievement(achievementStep.GoogleAchievementId, null, false);
                    }
                }
            }
        }

        /// <summary>
        /// Game Center counterpart of the Google check, using each step's Game Center achievement
        /// id.
        /// </summary>
        public void CheckGameCenterAchievements(AchievementsManager achievementsManager)
        {
            if (GamecenterNetworkManager == null || !IsLoggedWithGameCenter())
            {
                return;
            }

            IGameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance;

            int achievementsCount = achievementsManager.GetAchievementsCnt();

            for (int i = 0; i < achievementsCount; i++)
            {
                BaseAchievementItemsContainer.AchievementItemData achievementItemData = achievementsManager.GetAchievementItemDataWithSavedDataByIdx(i, gameSavesManager);

                int lastValidatedStep = achievementItemData.AchievementSaveObject.LastStepValidated;


                for (int stepIdx = 0; stepIdx <= lastValidatedStep; stepIdx++)
                {
                    AchievementStep achievementStep = achievementItemData.AchievementItem.AchievementSteps[stepIdx];

                    if (achievementStep.IsLinkedToGameCenterAchievement())
                    {
                        UnlockGamecenterAchievement(achievementStep.GamecenterAchievementId, null, false);
                    }
                }
            }
        }

        public int GlobalCharacterLeaderboardsIdx
        {
            get { return m_globalCharacterLeaderboardsIdx; }
        }

        public int TeamCharacterLeaderboardsOffset
        {
            get { return m_teamCharacterLeaderboardsOffset; }
        }

    }
}
