/*
 * Turns gameplay and meta-game events into updates of statistics keyed by StatisticIds. Most
 * handlers increment a counter. The in-game handlers mostly count only actions by the player's
 * team, split between the player-controlled character and friendly AI. OnMatchPlayed evaluates a
 * finished match for the selected team, the leaderboard handlers store a position instead of a
 * count, and a few handlers overwrite a stat with a total read elsewhere. Every update goes
 * through IncrementStatsValue, UpdateStatsValue or SetStatsValue.
 */
using LanvaNix;
using LanvaNix.GameConfiguration;
using LanvaNix.GameManagement;
using LanvaNix.GameManagement.GameModes;
using LanvaNix.GameManagement.GameModes.GameModesSettings;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.Helpers;
using LanvaNix.MetaGame.GameStatistics;
using UnityCustom.CustomUtils;
using UnityCustom.Saves;
using UnityCustom.Saves.SocialSaves;
using UnityEngine;

namespace HockeyJam.MetaGame.GameStatistics
{
	/**
	 * Manages team's statistics: records results for each played match and actions performed in game.
	 */
	public class HJStatisticsManager : StatisticsManager
	{
		#region Attributes

		#region Editor Interface

		/// <summary>
		/// A championship team score at or above this counts as a many-goals match.
		/// </summary>
		[Header( "Stats parameters" ), SerializeField]
		private int m_minGoalsForMatchFinishedWithManyGoals = 7;

		/// <summary>
		/// A championship opponent score at or below this counts as a few-goals match.
		/// </summary>
		[SerializeField]
		private int m_maxGoalsForMatchFinishedWithFewGoals = 2;

		/// <summary>
		/// Compared in OnGoalScored with the shoot speed multiplied by 3.6.
		/// </summary>
		[SerializeField]
		private float m_minSpeedForHighSpeedGoal = 180.0f;

		/// <summary>
		/// Leaderboard positions are ignored when fewer players than this are ranked.
		/// </summary>
		[SerializeField]
		private int m_minPlayersForLeaderboardsPositions = 200;

		#endregion

		#endregion
		#region Public

		public override void OnQualifiedForPlayoffs()
		{
			IncrementStatsValue( (int)StatisticIds.QUALIFIED_PLAYOFF );
		}

		public override void OnChampionshipWon()
		{
			IncrementStatsValue( (int)StatisticIds.CHAMPIONSHIP_WON );
		}

		public override void OnDailyCupWon()
		{
			IncrementStatsValue( (int)StatisticIds.DAILY_CUPS_WON );
		}

		public override void OnMatchPlayed( GameMatchConfiguration matchConfiguration, int selectedTeamId, IGameModeSettings gameMode )
		{
			GameModesManager gameModesManager = Singleton<GlobalManager>.Instance.GameModesManager;

			IncrementStatsValue( (int)StatisticIds.MATCHES_PLAYED );

			// Quick match and daily cup are told apart by comparing the settings objects by
			// reference.
			if ( matchConfiguration.GetMatchResult( selectedTeamId ) == GameResultType.VICTORY )
			{
				IncrementStatsValue( (int)StatisticIds.MATCHES_WON );

				if ( gameModesManager.GetQuickMatchModeSettings() == gameMode )
				{
					IncrementStatsValue( (int)StatisticIds.QUICK_MATCHES_WON );
				}
				else if ( gameModesManager.GetDailycupModeSettings() == gameMode )
				{
					IncrementStatsValue( (int)StatisticIds.DAILY_CUP_MATCHES_WON );
				}
			}

			int opponentScore = matchConfiguration.GetOpponentsScore( selectedTeamId );

			// Counted whatever the result, so a 0-0 draw also counts here.
			if ( opponentScore == 0 )
			{
				IncrementStatsValue( (int)StatisticIds.INVICIBLE_MATCHES );
			}

			// E.g. with the defaults, a championship win of 8-2 counts as played, won, many goals
			// and few goals.
			if ( gameModesManager.GetChampionshipModeSettings() == gameMode )
			{
				if ( matchConfiguration.GetTeamScore( selectedTeamId ) >= m_minGoalsForMatchFinishedWithManyGoals )
				{
					IncrementStatsValue( (int)StatisticIds.CHAMPIONSHIP_MATCH_MANY_GOALS );
				}

				if ( opponentScore <= m_maxGoalsForMatchFinishedWithFewGoals )
				{
					IncrementStatsValue( (int)StatisticIds.CHAMPIONSHIP_MATCH_FEW_GOALS );
				}
			}
		}

		public override int GetPlayedMatches()
		{
			// The stored value is truncated to int.
			return (int)GetStatCurrentValue( (int)StatisticIds.MATCHES_PLAYED );
		}

		public override void OnMatchReplayed()
		{
			IncrementStatsValue( (int)StatisticIds.REPLAYED_MATCHES );
		}

		public override void OnGoalScored( bool isPlayerTeam, bool isPlayerCharacter, GameModesManager gameModesManager, ScoredGoalData goalData )
		{
			// The mode is taken from the last match's settings, not from a parameter.
			IGameModeSettings gameModeSettings = gameModesManager.GetLastMatchGameModeSettings();
			if ( gameModeSettings == gameModesManager.GetChampionshipModeSettings() )
			{
				if ( isPlayerTeam == true )
				{
					if ( isPlayerCharacter == true )
					{
						// The in-game counters pass false as the third argument, the same value
						// OnGoalStops passes when isDuringGameplay is true.
						IncrementStatsValue( (int)StatisticIds.GOAL_SCORED_PLAYER_CHAMP, 1, false );
					}
					else
					{
						IncrementStatsValue( (int)StatisticIds.GOAL_SCORED_FRIEND_AI_CHAMP, 1, false );
					}
				}
				else
				{
					IncrementStatsValue( (int)StatisticIds.GOAL_CONCEDED_CHAMP, 1, false );
				}
			}

			// Team goals and high-speed goals are counted in every mode.
			if ( isPlayerTeam == true )
			{
				IncrementStatsValue( (int)StatisticIds.TEAM_SCORED, 1, false );

				// E.g. a shoot speed of 50 gives 180 and qualifies with the default threshold;
				// 49.9 gives 179.64 and does not.
				if ( goalData.ShootSpeed * 3.6f >= m_minSpeedForHighSpeedGoal )
				{
					IncrementStatsValue( (int)StatisticIds.HIGH_SPEED_GOAL, 1, false );
				}
			}
		}

		public override void OnGoalAssist( bool isPlayerTeam, bool isPlayerCharacter )
		{
			if ( isPlayerTeam == true )
			{
				if ( isPlayerCharacter == true )
				{
					IncrementStatsValue( (int)StatisticIds.ASSISTANCES_PLAYER, 1, false );
				}
				else
				{
					IncrementStatsValue( (int)StatisticIds.ASSISTANCES_FRIEND_AI, 1, false );
				}
			}
		}

		public override void OnGoalStops( bool isPlayerTeam, int goalStops = 1, bool isDuringGameplay = false )
		{
			if ( isPlayerTeam == true )
			{
				// The third argument is the inverse of isDuringGameplay.
				IncrementStatsValue( (int)StatisticIds.GOAL_STOPS_PLAYER_TEAM, goalStops, !isDuringGameplay );
			}
		}

		public override void OnShootInBounds( bool isPlayerTeam, bool isPlayerCharacter, bool isSuperShoot )
		{
			if ( isPlayerTeam == true )
			{
				if ( isPlayerCharacter == true )
				{
					IncrementStatsValue( (int)StatisticIds.SHOOT_IN_BOUNDS_PLAYER, 1, false );

					if ( isSuperShoot == true )
					{
						IncrementStatsValue( (int)StatisticIds.SUPER_SHOOT_IN_BOUNDS_PLAYER, 1, false );
					}
				}
				else
				{
					// Shots by friendly AI count only when they are super shots.
					if ( isSuperShoot == true )
					{
						IncrementStatsValue( (int)StatisticIds.SUPER_SHOOT_IN_BOUNDS_FRIEND_AI, 1, false );
					}
				}
			}
		}

		public override void OnPassAfterAppeal()
		{
			// Counted with no team or character check.
			IncrementStatsValue( (int)StatisticIds.BALL_APPEAL_PLAYER, 1, false );
		}

		public override void OnPassPerformed( bool isPlayerTeam, bool isPlayerCharacter )
		{
			if ( isPlayerTeam == true )
			{
				// Passes by friendly AI are not counted.
				if ( isPlayerCharacter == true )
				{
					IncrementStatsValue( (int)StatisticIds.PASSES_PERFORMED_PLAYER, 1, false );
				}
			}
		}

		public override void OnChargePerformed( bool isPlayerTeam, bool isPlayerCharacter, bool isSuperCharge )
		{
			if ( isPlayerTeam == true )
			{
				if ( isPlayerCharacter == true )
				{
					IncrementStatsValue( (int)StatisticIds.CHARGES_PLAYER, 1, false );

					if ( isSuperCharge == true )
					{
						IncrementStatsValue( (int)StatisticIds.SUPER_CHARGES_PLAYER, 1, false );
					}
				}
				else
				{
					IncrementStatsValue( (int)StatisticIds.CHARGES_FRIEND_AI, 1, false );

					if ( isSuperCharge == true )
					{
						IncrementStatsValue( (int)StatisticIds.SUPER_CHARGES_FRIEND_AI, 1, false );
					}
				}
			}
		}

		public override void OnGamefieldPartBroken( bool isPlayerTeam, bool isPlayerCharacter )
		{
			if ( isPlayerTeam == true )
			{
				if ( isPlayerCharacter == true )
				{
					IncrementStatsValue( (int)StatisticIds.BROKEN_GAMEFIELD_PARTS_PLAYER, 1, false );
				}
				else
				{
					IncrementStatsValue( (int)StatisticIds.BROKEN_GAMEFIELD_PARTS_FRIEND_AI, 1, false );
				}
			}
		}

		public override void OnHatTrickPerformed( bool isPlayerTeam, bool isPlayerCharacter )
		{
			if ( isPlayerTeam == true )
			{
				if ( isPlayerCharacter == true )
				{
					IncrementStatsValue( (int)StatisticIds.HAT_TRICKS_PLAYER, 1, false );
				}
				else
				{
					IncrementStatsValue( (int)StatisticIds.HAT_TRICKS_FRIEND_AI, 1, false );
				}
			}
		}

		public override void OnTeamBoostUsedByPlayer( bool isLocalTeam )
		{
			// Unlike most in-game handlers, both sides are counted here, split between local and
			// visitor.
			if ( isLocalTeam == false )
			{
				IncrementStatsValue( (int)StatisticIds.TEAM_BOOST_VISITOR, 1, false );
			}
			else
			{
				IncrementStatsValue( (int)StatisticIds.TEAM_BOOST_LOCAL, 1, false );
			}
		}

		public override void OnBallIntercepted( bool isPlayerTeam, bool isPlayerCharacter )
		{
			if ( isPlayerTeam == true )
			{
				if ( isPlayerCharacter == true )
				{
					IncrementStatsValue( (int)StatisticIds.INTERCEPTION_PLAYER, 1, false );
				}
				else
				{
					IncrementStatsValue( (int)StatisticIds.INTERCEPTION_FRIEND_AI, 1, false );
				}
			}
		}

		public override void OnBallTaken( bool isPlayerTeam, bool isPlayerCharacter )
		{
			if ( isPlayerTeam == true )
			{
				if ( isPlayerCharacter == true )
				{
					IncrementStatsValue( (int)StatisticIds.BALL_TAKEN_PLAYER, 1, false );
				}
				else
				{
					IncrementStatsValue( (int)StatisticIds.BALL_TAKEN_FRIEND_AI, 1, false );
				}
			}
		}

		public override void OnGoalPostHit( bool isPlayerTeam, bool isPlayerCharacter )
		{
			if ( isPlayerTeam == true )
			{
				if ( isPlayerCharacter == true )
				{
					IncrementStatsValue( (int)StatisticIds.TOUCHED_GOAL_POST_PLAYER, 1, false );
				}
				else
				{
					IncrementStatsValue( (int)StatisticIds.TOUCHED_GOAL_POST_FRIEND_AI, 1, false );
				}
			}
		}

		public override void OnReplayShared()
		{
			IncrementStatsValue( (int)StatisticIds.REPLAY_SHARED );
		}

		public override void OnTeamLeaderboardUpdated( int selectedTeamPos, int playersCnt )
		{
			// E.g. with the default of 200, a leaderboard of 150 players leaves the stat
			// unchanged. The position replaces the stored value rather than adding to it.
			if ( playersCnt >= m_minPlayersForLeaderboardsPositions )
			{
				UpdateStatsValue( (int)StatisticIds.TEAM_LEADERBOARDS, (float)selectedTeamPos );
			}
		}

		public override void OnGlobalPlayerLeaderboardUpdated( int playerPos, int playersCnt )
		{
			if ( playersCnt >= m_minPlayersForLeaderboardsPositions )
			{
				UpdateStatsValue( (int)StatisticIds.GLOBAL_PLAYER_LEADERBOARDS, (float)playerPos );
			}
		}

		public override void OnPlayingLicensesPurchased( int licensesPurchased )
		{
			IncrementStatsValue( (int)StatisticIds.STICK_PURCHASED, licensesPurchased );
		}

		public override void OnStaminaRestored( int staminaRestored = 1 )
		{
			IncrementStatsValue( (int)StatisticIds.STAMINA_RESTORED, staminaRestored );
		}

		public override void OnCharacterPurchased()
		{
			IncrementStatsValue( (int)StatisticIds.CHARACTER_PURCHASED );
		}

		public override void UpdatePurchasedCharactersCnt( int purchasedPlayers )
		{
			// Overwrites the same stat that OnCharacterPurchased increments, setting it to the
			// given total.
			SetStatsValue( (int)StatisticIds.CHARACTER_PURCHASED, purchasedPlayers );
		}

		public override void OnFacebookInvitesValided( int validatedInvites )
		{
			base.OnFacebookInvitesValided( validatedInvites );

			// The stat is set from the saved count of validated invites in slot 0; the parameter
			// is passed only to the base.
			AppInvitesDataSaveObject appInvitesDataSaveObject = Singleton<IGameSavesManager>.Instance.GetAppInvitesDataSaveObject( 0 );

			SetStatsValue( (int)StatisticIds.FACEBOOK_INVITES, appInvitesDataSaveObject.GetValidatedInvitations() );
		}

		public override void OnRewardedVideoAdWatched()
		{
			IncrementStatsValue( (int)StatisticIds.VIDEO_AD_WATCHED );
		}

		#region Enum

		/// <summary>
		/// Each value is the int key passed to the stats methods, so changing a value addresses a
		/// different stat. Values step by 100 within groups starting at 10000, 20000 and 40000.
		/// </summary>
		public enum StatisticIds
		{
			// Main actions
			CHAMPIONSHIP_WON = 10000,
			MATCHES_WON = 10100,
			MATCHES_PLAYED = 10200,
			INVICIBLE_MATCHES = 10300,
			QUALIFIED_PLAYOFF = 10400,
			CHAMPIONSHIP_MATCH_MANY_GOALS = 10500,
			CHAMPIONSHIP_MATCH_FEW_GOALS = 10600,
			QUICK_MATCHES_WON = 10800,
			DAILY_CUP_MATCHES_WON = 10900,
			DAILY_CUPS_WON = 11100,
			REPLAYED_MATCHES = 11200,

			// Goals
			GOAL_SCORED_PLAYER_CHAMP = 20000,
			GOAL_SCORED_FRIEND_AI_CHAMP = 20100,
			TEAM_SCORED = 20200,
			GOAL_CONCEDED_CHAMP = 20300,

			// Player's GK
			GOAL_STOPS_PLAYER_TEAM = 20400,

			// Actions in game
			SHOOT_IN_BOUNDS_PLAYER = 20500,
			HIGH_SPEED_GOAL = 20600,
			BALL_APPEAL_PLAYER = 20700,
			PASSES_PERFORMED_PLAYER = 20800,
			SUPER_SHOOT_IN_BOUNDS_PLAYER = 20900,
			SUPER_SHOOT_IN_BOUNDS_FRIEND_AI = 21000,
			SUPER_CHARGES_PLAYER = 21100,
			SUPER_CHARGES_FRIEND_AI = 21200,
			CHARGES_PLAYER = 21300,
			CHARGES_FRIEND_AI = 21400,
			BALL_TAKEN_PLAYER = 21500,
			BALL_TAKEN_FRIEND_AI = 21600,
			ASSISTANCES_PLAYER = 21700,
			ASSISTANCES_FRIEND_AI = 21800,
			INTERCEPTION_PLAYER = 21900,
			INTERCEPTION_FRIEND_AI = 22000,
			TOUCHED_GOAL_POST_PLAYER = 22100,
			TOUCHED_GOAL_POST_FRIEND_AI = 22200,
			BROKEN_GAMEFIELD_PARTS_PLAYER = 22300,
			BROKEN_GAMEFIELD_PARTS_FRIEND_AI = 22400,
			HAT_TRICKS_PLAYER = 22500,
			HAT_TRICKS_FRIEND_AI = 22600,
			TEAM_BOOST_VISITOR = 22700,
			TEAM_BOOST_LOCAL = 22800,

			// Socials
			FACEBOOK_INVITES = 40000,

			REPLAY_SHARED = 40300,
			STICK_PURCHASED = 40400,
			STAMINA_RESTORED = 40500,
			CHARACTER_PURCHASED = 40600,
			VIDEO_AD_WATCHED = 40700,

			TEAM_LEADERBOARDS = 41000,
			GLOBAL_PLAYER_LEADERBOARDS = 41100,
		}

		#endregion

		#endregion
	}
}
