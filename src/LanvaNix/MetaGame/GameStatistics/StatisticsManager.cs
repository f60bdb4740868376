/*
 * Stores game statistics through a serialized stats container whose entries pair each statistic
 * definition with its save object from the global saves manager. The three write paths differ only
 * in how the new value is derived: Set writes it as given, Update passes it through the
 * definition's GetNewValue, and Increment adds to the current value. Each one raises the
 * definition's OnTryUpdateDelegateEvent with the old and new values before the save object
 * changes. Most game event hooks are empty virtual methods for subclasses. Enabling or disabling
 * the component passes an invite callback to the social networks manager.
 */
using UnityEngine;
using UnityCustom.MetaGame.GameStatistics;
using UnityCustom.Saves;

namespace LanvaNix.MetaGame.GameStatistics
{
	public class StatisticsManager : IStatisticsManager 
	{
		[SerializeField]
		private BaseStatsItemsContainer m_statsContainer = null;

		/// <summary>
		/// Forwards to a virtual hook; an override that skips the base call also skips the invite
		/// callback registration.
		/// </summary>
		private void OnEnable()
		{
			OnManagerEnabled();
		}
		
		protected virtual void OnManagerEnabled()
		{
			UnityCustom.Social.SocialNetworks.SocialNetworksManager snManager = Singleton<UnityCustom.Social.SocialNetworks.SocialNetworksManager>.Instance;
			if ( snManager != null )
			{
				// Called with true here and with false, for the same callback, in
				// OnManagerDisabled; nothing happens when no social networks manager exists.
				snManager.TryRegisterOnAppValitedEvent(OnFacebookInvitesValided, true);
			}
		}

		private void OnDisable()
		{
			OnManagerDisabled();
		}

		protected virtual void OnManagerDisabled()
		{
			UnityCustom.Social.SocialNetworks.SocialNetworksManager snManager = Singleton<UnityCustom.Social.SocialNetworks.SocialNetworksManager>.Instance;
			if ( snManager != null )
			{
				snManager.TryRegisterOnAppValitedEvent(OnFacebookInvitesValided, false);
			}
		}

		#region Stats acess
		/// <summary>
		/// Does nothing when the container has no entry or the entry has no save object;
		/// saveChanges is forwarded to the save object and data is unused.
		/// </summary>
		protected override void SetStatsValue(int statId, float newValue, bool saveChanges = true, object data = null)
		{
			BaseStatsItemsContainer.StatsItemData statsItemData = m_statsContainer.GetStatsItemDataWithSavedData(statId, Singleton<IGameSavesManager>.Instance, this);
			if ( statsItemData != null )
			{
				GameStatsSaveObject gameStatsSaveObject = statsItemData.GameStatsSaveObject;
				if ( gameStatsSaveObject != null )
				{
					float currentStatsValue = gameStatsSaveObject.CurrentStatsValue;
					if ( statsItemData.StatsItem.OnTryUpdateDelegateEvent != null )
					{
						// Invoked before the save object is updated, so handlers run while the
						// stored value is still the old one.
						statsItemData.StatsItem.OnTryUpdateDelegateEvent(currentStatsValue, newValue, statsItemData.StatsItem);
					}

					gameStatsSaveObject.UpdateStatsValue(newValue, saveChanges);
				}
			}
		}
		
		protected override void UpdateStatsValue(int statId, float newValue, bool saveChanges = true, object data = null)
		{
			BaseStatsItemsContainer.StatsItemData statsItemData = m_statsContainer.GetStatsItemDataWithSavedData(statId, Singleton<IGameSavesManager>.Instance, this);
			if ( statsItemData != null )
			{
				GameStatsSaveObject gameStatsSaveObject = statsItemData.GameStatsSaveObject;
				if ( gameStatsSaveObject != null )
				{
					float currentStatsValue = gameStatsSaveObject.CurrentStatsValue;
					// The definition decides how the incoming value combines with the stored one,
					// and both the handler and the save receive this combined value rather than
					// the raw argument.
					float newStatsValue = statsItemData.StatsItem.GetNewValue(currentStatsValue, newValue);
					if ( statsItemData.StatsItem.OnTryUpdateDelegateEvent != null )
					{
						statsItemData.StatsItem.OnTryUpdateDelegateEvent(currentStatsValue, newStatsValue, statsItemData.StatsItem);
					}

					gameStatsSaveObject.UpdateStatsValue(newStatsValue, saveChanges);
				}
			}
		}
		
		protected override void IncrementStatsValue(int statId, float valueToAdd = 1f, bool saveChanges = true, object data = null)
		{
			BaseStatsItemsContainer.StatsItemData statsItemData = m_statsContainer.GetStatsItemDataWithSavedData(statId, Singleton<IGameSavesManager>.Instance, this);
			if ( statsItemData != null )
			{
				GameStatsSaveObject gameStatsSaveObject = statsItemData.GameStatsSaveObject;
				if ( gameStatsSaveObject != null )
				{
					float currentStatsValue = gameStatsSaveObject.CurrentStatsValue;
					if ( statsItemData.StatsItem.OnTryUpdateDelegateEvent != null )
					{
						// Example: a stored 4 and a valueToAdd of 1 give handler arguments (4, 5)
						// and a stored value of 5; a negative valueToAdd lowers the value.
						statsItemData.StatsItem.OnTryUpdateDelegateEvent(currentStatsValue, currentStatsValue + valueToAdd, statsItemData.StatsItem);
					}

					gameStatsSaveObject.UpdateStatsValue(currentStatsValue + valueToAdd, saveChanges);
				}
			}
		}

		/// <summary>
		/// Saves a single statistic by passing null to TrySaveDataToMainSaver; unknown ids are
		/// ignored.
		/// </summary>
		protected override void SaveStat(int statId, object data = null)
		{
			GameStatsSaveObject gameStatsSaveObject = GetGameStatsSaveObject(statId, Singleton<IGameSavesManager>.Instance);
			if ( gameStatsSaveObject != null )
			{
				gameStatsSaveObject.TrySaveDataToMainSaver(null);
			}
		}

		public override void SaveAllStats()
		{
			m_statsContainer.SaveAllStats();
		}
		#endregion
		
		#region Getters Setters
		public override StatsItem GetStatsItem(int statsId)
		{
			return TryGetStatsItem(statsId);
		}
		
		/// <summary>
		/// Reads the definition's start value without touching saved data.
		/// </summary>
		public override float GetStatStartValue(int statId)
		{
			return m_statsContainer.GetStatsItemData(statId).StatsItem.StartValue;
		}

		/// <summary>
		/// Returns 0 for an unknown id or a missing save object, which cannot be told apart from a
		/// stored 0.
		/// </summary>
		public override float GetStatCurrentValue(int statId, object data = null)
		{
			GameStatsSaveObject gameStatsSaveObject = GetGameStatsSaveObject(statId, Singleton<IGameSavesManager>.Instance);
			if ( gameStatsSaveObject != null )
			{
				return gameStatsSaveObject.CurrentStatsValue;
			}

			return 0;
		}
		#endregion
		
		#region Custom Events
		/// <summary>
		/// The hooks from here on are empty and do nothing unless a subclass overrides them, except
		/// GetPlayedMatches, which returns 0, and OnFacebookInvitesValided.
		/// </summary>
		public virtual void OnQualifiedForPlayoffs()
		{
		}

		public virtual void OnChampionshipWon()
		{
		}

		public virtual void OnDailyCupWon()
		{
		}

		public virtual void OnMatchPlayed(GameConfiguration.GameMatchConfiguration matchConfiguration, int selectedTeamId, GameManagement.GameModes.GameModesSettings.IGameModeSettings gameMode)
		{
		}
		
		/// <summary>
		/// Returns 0 unless overridden, and OnFacebookInvitesValided reports whatever this returns.
		/// </summary>
		public virtual int GetPlayedMatches()
		{
			return 0;
		}

		public virtual void OnMatchReplayed()
		{
		}
		
		public virtual void OnGoalScored(bool isPlayerTeam, bool isPlayerCharacter, GameManagement.GameModes.GameModesManager gameModesManager, Gameplay.Helpers.ScoredGoalData goalData)
		{
		}

		public virtual void OnGoalAssist(bool isPlayerTeam, bool isPlayerCharacter)
		{
		}
		
		public virtual void OnGoalStops(bool isPlayerTeam, int goalStops = 1, bool isDuringGameplay = false)
		{
		}

		public virtual void OnShootInBounds(bool isPlayerTeam, bool isPlayerCharacter, bool isSuperShoot)
		{
		}

		public virtual void OnPassAfterAppeal()
		{
		}

		public virtual void OnPassPerformed(bool isPlayerTeam, bool isPlayerCharacter)
		{
		}
		
		public virtual void OnChargePerformed(bool isPlayerTeam, bool isPlayerCharacter, bool isSuperCharge)
		{
		}

		public virtual void OnGamefieldPartBroken(bool isPlayerTeam, bool isPlayerCharacter)
		{
		}

		public virtual void OnHatTrickPerformed(bool isPlayerTeam, bool isPlayerCharacter)
		{
		}

		public virtual void OnTeamBoostUsedByPlayer(bool isLocalTeam)
		{
		}
		
		public virtual void OnBallIntercepted(bool isPlayerTeam, bool isPlayerCharacter)
		{
		}

		public virtual void OnBallTaken(bool isPlayerTeam, bool isPlayerCharacter)
		{
		}

		public virtual void OnGoalPostHit(bool isPlayerTeam, bool isPlayerCharacter)
		{
		}
		
		public virtual void OnReplayShared()
		{
		}

		public virtual void OnTeamLeaderboardUpdated(int selectedTeamPos, int playersCnt)
		{
		}
		
		public virtual void OnGlobalPlayerLeaderboardUpdated(int playerPos, int playersCnt)
		{
		}
		
		public virtual void OnPlayingLicensesPurchased(int licensesPurchased)
		{
		}

		public virtual void OnStaminaRestored(int staminaRestored = 1)
		{
		}

		public virtual void OnCharacterPurchased()
		{
		}
		
		public virtual void UpdatePurchasedCharactersCnt(int purchasedPlayers)
		{
		}
		
		/// <summary>
		/// Sends one analytics event for each validated invite, and each event carries the same
		/// played match count: 3 invites give 3 calls, and 0 or a negative count gives none.
		/// </summary>
		public virtual void OnFacebookInvitesValided(int validatedInvites)
		{
			int playedMatches = GetPlayedMatches();
			for ( int i = 0; i < validatedInvites; i++ )
			{
				CustomAnalytics.SportsAnalyticsManager.OnFacebookInviteConfirmed(playedMatches);
			}
		}
		
		public virtual void OnRewardedVideoAdWatched()
		{
		}
		#endregion
		
		#region Helpers
		/// <summary>
		/// Returns null when the container has no entry for the id, so callers only need a single
		/// null check on the result.
		/// </summary>
		private GameStatsSaveObject GetGameStatsSaveObject(int statId, IGameSavesManager gameSavesManager)
		{
			BaseStatsItemsContainer.StatsItemData statsItemData = m_statsContainer.GetStatsItemDataWithSavedData(statId, gameSavesManager, this);
			if ( statsItemData == null )
			{
				return null;
			}

			return statsItemData.GameStatsSaveObject;
		}

		/// <summary>
		/// Returns null for an unknown id instead of failing; GetStatsItem passes this result
		/// through.
		/// </summary>
		private StatsItem TryGetStatsItem(int statsId)
		{
			BaseStatsItemsContainer.StatsItemData statsItemData = m_statsContainer.GetStatsItemData(statsId);
			if ( statsItemData == null )
			{
				return null;
			}
			
			return statsItemData.StatsItem;
		}
		#endregion
	}
}
