using UnityEngine;
using UnityCustom.Social.VideoSharing;
using UnityCustom.Quality;
using UnityCustom.Sounds;
using System;
using System.Collections.Generic;
using UnityCustom.MetaGame.GameStatistics;
using UnityCustom.Saves.SocialSaves;

namespace UnityCustom.Saves
{
    /// <summary>
    /// Game saves manager. Should be used by your game in order to save / fetch your configurations quickly and efficiently
    /// </summary>
	public abstract class IGameSavesManager : Singleton<IGameSavesManager>
	{
		/// <summary>
		/// The meta save objects.
		/// </summary>
		[SerializeField][Header("General")] protected IMetaSaveObject[] m_metaSaveObjects;
		/// <summary>
		/// The saver per save destination.
		/// </summary>
		[NonSerialized]
		private Dictionary<SaveDestination, ISaver> m_saverPerSaveDestination;
		
		/// <summary>
		/// On money changed delegate.
		/// </summary>
		public delegate void OnMoneyChangedDelegate();
		
		/// <summary>
		/// On money changed event.
		/// </summary>
		protected event OnMoneyChangedDelegate m_onMoneyChanged;


		/// <summary>
		/// On meta menu scene loaded.
		/// </summary>
		public abstract void OnMenuSceneLoaded();		
		
		/// <summary>
		/// Gets the game stats save object.
		/// </summary>
		/// <returns>The game stats save object.</returns>
		/// <param name="statsId">Stats identifier.</param>
		/// <param name="statisticsManager">The statistics manager.</param>
		public abstract GameStatsSaveObject GetGameStatsSaveObject(int statsId, IStatisticsManager statisticsManager);
		
		/// <summary>
		/// Gets the achievement save object.
		/// </summary>
		/// <returns>The achievement save object.</returns>
		/// <param name="achievementId">Achievement identifier.</param>
		public abstract AchievementSaveObject GetAchievementSaveObject(int achievementId);

		/// <summary>
		/// Gets the app invites data save object.
		/// </summary>
		/// <returns>The app invites data save object.</returns>
		/// <param name="appInviteType">App invite type.</param>
		public abstract AppInvitesDataSaveObject GetAppInvitesDataSaveObject (int appInviteType = 0);

		/// <summary>
		/// The game options meta save object index in meta save objects array.
		/// </summary>
		[SerializeField][Header("General meta save objects")] private int m_gameOptionsMetaSaveObjectIdx = -1;

		/// <summary>
		/// The game stats meta save object index in meta save objects array.
		/// </summary>
		[SerializeField] private int m_gameStatsMetaSaveObjectIdx = -1;

		/// <summary>
		/// The achievements meta save object index in meta save objects array.
		/// </summary>
		[SerializeField] private int m_achievementsMetaSaveObjectIdx = -1;

		/// <summary>
		/// The app invites meta save object index in meta save objects array.
		/// </summary>
		[SerializeField] private int m_appInvitesMetaSaveObjectIdx = -1;
		
		/// <summary>
		/// Save destination type. Do not forget to add a new save saver in the InitSavers() function if adding a new enum value
		/// </summary>
		public enum SaveDestination
		{
			PlayerPrefs,
		}

		/// <summary>
		/// Init this game saves manager.
		/// </summary>
		public virtual void Init()
		{
			// Init instance
			if(s_instance == null)
			{
				// The first manager to initialise becomes the singleton. Later instances still
				// build their own savers and meta objects.
				s_instance = this;
			}

			// Init meta save objects
			InitMetaObjects();
		}

		/// <summary>
		/// Inits meta save objects.
		/// </summary>
		public virtual void InitMetaObjects()
		{
			// Savers must exist before the meta objects are initialised, because each meta object
			// looks its saver up by destination.
			InitSavers();
			for(int i = m_metaSaveObjects.Length - 1; i > -1; --i)
			{
				m_metaSaveObjects[i].Init(this);
			}
		}

		/// <summary>
		/// Inits savers.
		/// </summary>
		private void InitSavers()
		{
			if(m_saverPerSaveDestination == null)
			{
				// This runs only once, so calling Init again keeps the same saver instances. Every
				// SaveDestination value needs an entry here, or IMetaSaveObject.Init throws
				// KeyNotFoundException.
				m_saverPerSaveDestination = new Dictionary<SaveDestination, ISaver>(2);
				m_saverPerSaveDestination.Add(SaveDestination.PlayerPrefs, new PlayerPrefsSaver());
			}
		}
		
		/// <summary>
		/// Sets the money.
		/// </summary>
		/// <returns><c>true</c>, if money was set, <c>false</c> otherwise.</returns>
		/// <param name="newMoney">New money.</param>
		/// <param name="moneyType">Money type.</param>
		public virtual bool SetMoney(int newMoney, int moneyType = 0)
		{
			// The base manager has no money storage. Subclasses override these money members.
			return false;
		}

		/// <summary>
		/// Adds money.
		/// </summary>
		/// <param name="newMoney">New money.</param>
		/// <param name="moneyType">Money type.</param>
		public virtual void AddMoney(int newMoney, int moneyType = 0)
		{

		}
		
		/// <summary>
		/// Gets the money.
		/// </summary>
		/// <returns>The money.</returns>
		/// <param name="moneyType">Money type.</param>
		public virtual int GetMoney(int moneyType = 0)
		{
			return 0;
		}
		
		/// <summary>
		/// Determines whether the current player has enough money for the given prices.
		/// </summary>
		/// <returns><c>true</c> if this instance has enough money the specified prices; otherwise, <c>false</c>.</returns>
		/// <param name="money">Prices.</param>
		public virtual bool HasEnoughMoney(float[] money)
		{
			return false;
		}

		/// <summary>
		/// Registers the money changed event.
		/// </summary>
		/// <param name="onMoneyChanged">On money changed event.</param>
		public void RegisterMoneyChangedEvent(OnMoneyChangedDelegate onMoneyChanged)
		{
			m_onMoneyChanged += onMoneyChanged;
		}

		/// <summary>
		/// Unregisters the money changed event.
		/// </summary>
		/// <param name="onMoneyChanged">On money changed event.</param>
		public void UnregisterMoneyChangedEvent(OnMoneyChangedDelegate onMoneyChanged)
		{
			m_onMoneyChanged -= onMoneyChanged;
		}

		/// <summary>
		/// Called when money has changed.
		/// </summary>
		protected void OnMoneyChanged()
		{
			// Call money changed event
			if(m_onMoneyChanged != null)
			{
				m_onMoneyChanged();
			}
		}

		/// <summary>
		/// Init sound from game options
		/// </summary>
		public void InitSoundsOptions()
		{
			SoundMixingManager soundMixingManager = SoundMixingManager.Instance;
			// The saved mute states are pushed to the mixer. Nothing is written back to the save.
			GameOptionsSaveObject saveObject = GetLocalPlayerGameOptionsSaveObject();
			soundMixingManager.OnMusicMute(saveObject.IsMusicMute);
			soundMixingManager.OnSoundFxMute(saveObject.IsSoundFxMute);
		}

		/// <summary>
		/// Inits the game options.
		/// </summary>
		/// <param name="initSound">If set to <c>true</c> init sound.</param>
		public virtual void InitGameOptions(bool initSound)
		{
			if(initSound)
			{
				InitSoundsOptions();
			}
		}

		/// <summary>
		/// Gets the language.
		/// </summary>
		/// <returns>The language.</returns>
		public SystemLanguage GetLanguage()
		{
			return GetLocalPlayerGameOptionsSaveObject().LocalizationLanguage;
		}

		#region Sounds
		/// <summary>
		/// Mutes the music.
		/// </summary>
		/// <param name="isMute">If set to <c>true</c> is mute.</param>
		public void MuteMusic(bool isMute)
		{
			// Mute the music in the audio system
			SoundMixingManager soundMixingManager = SoundMixingManager.Instance;
			// The mixer is always updated. The save object only changes if TryChangeMusicMuteState
			// accepts the new value.
			soundMixingManager.OnMusicMute(isMute);

			// Mute the music in the save object
			GetLocalPlayerGameOptionsSaveObject().TryChangeMusicMuteState(isMute);
		}

		/// <summary>
		/// Mutes the sound fx.
		/// </summary>
		/// <param name="isMute">If set to <c>true</c> is mute.</param>
		public void MuteSoundFx(bool isMute)
		{
			// Mute the sound fx in the audio system
			SoundMixingManager soundMixingManager = SoundMixingManager.Instance;
			soundMixingManager.OnSoundFxMute(isMute);

			// Mute the sound fx in the save object
			GetLocalPlayerGameOptionsSaveObject().TryChangeSoundFxMuteState(isMute);
		}
		#endregion

		#region Quality settings
		/// <summary>
		/// Gets the game options meta save object.
		/// </summary>
		/// <returns>The game options meta save object.</returns>
		public GameOptionsMetaSaveObject GetGameOptionsMetaSaveObject()
		{
			// The index is set in the inspector and defaults to -1. Left unset, it throws
			// IndexOutOfRangeException. A wrong entry type gives null.
			return m_metaSaveObjects[m_gameOptionsMetaSaveObjectIdx] as GameOptionsMetaSaveObject;
		}

		/// <summary>
		/// Gets the local player game options save object.
		/// </summary>
		/// <returns>The local player game options save object.</returns>
		public GameOptionsSaveObject GetLocalPlayerGameOptionsSaveObject()
		{
			return GetGameOptionsMetaSaveObject().FetchSaveObjectInstance();
		}

		/// <summary>
		/// Gets the current quality for the local player.
		/// </summary>
		/// <returns>The current quality.</returns>
		public virtual int GetCurrentQuality()
		{
			return GetLocalPlayerGameOptionsSaveObject().QualitySettingsId;
		}

		/// <summary>
		/// Tries to change the quality level for the local game player.
		/// </summary>
		/// <returns><c>true</c>, if qual was changed, <c>false</c> otherwise.</returns>
		/// <param name="newQualityId">New quality identifier.</param>
		/// <param name="applyExpensiveChanges">If set to <c>true</c> applies changes.</param>
		/// <param name="forceQualityChange">If set to <c>true</c> decoupled the change of quality settings
		/// from the modification of a stored variable (the quality Id in game options). Useful for new users</param>
		public virtual bool TryChangeQuality(int newQualityId, bool applyExpensiveChanges = false, bool forceQualityChange = false)
		{
			// The save object is tried first, so forceQualityChange applies the quality even when
			// the stored id does not change.
			if(GetLocalPlayerGameOptionsSaveObject().TryChangeQuality(newQualityId) || forceQualityChange)
			{
				QualityManager.Instance.SetCurrentQuality(newQualityId, applyExpensiveChanges, forceQualityChange);
				return true;
			}
			return false;
		}
		#endregion

		#region VideoSharing
		/// <summary>
		/// Activates the video sharing.
		/// </summary>
		public void ActivateVideoSharing()
		{
			UseVideoSharing(true);
		}

		/// <summary>
		/// Uses the video sharing.
		/// </summary>
		/// <param name="useVideoSharing">If set to <c>true</c> use video sharing.</param>
		public void UseVideoSharing(bool useVideoSharing)
		{
			// Update save object
			GetLocalPlayerGameOptionsSaveObject().TryChangeVideoSharingUse(useVideoSharing);

			// Update manager
			InGameVideoSharingManager.Instance.UseVideoSharing = useVideoSharing;

		}

		/// <summary>
		/// Determines whether this instance is using video sharing.
		/// </summary>
		/// <returns><c>true</c> if this instance is using video sharing; otherwise, <c>false</c>.</returns>
		public bool IsUsingVideoSharing()
		{
			return GetLocalPlayerGameOptionsSaveObject().UseVideoSharing;
		}

		/// <summary>
		/// Checks the video sharing support.
		/// </summary>
		public void CheckVideoSharingSupport()
		{
			InGameVideoSharingManager videoSharingManager = InGameVideoSharingManager.Instance;
			if(videoSharingManager.UseVideoSharing && !videoSharingManager.IsRecordingSupported())
			{
				// If recording is not supported, the option is turned off in both the save object
				// and the manager.
				UseVideoSharing(false);
			}
		}
		#endregion

		#region Game stats
		/// <summary>
		/// Gets the game stats meta save object.
		/// </summary>
		/// <returns>The game stats meta save object.</returns>
		public GameStatsMetaSaveObject GetGameStatsMetaSaveObject()
		{
			// The default of -1 throws here unless the index is set in the inspector.
			return m_metaSaveObjects[m_gameStatsMetaSaveObjectIdx] as GameStatsMetaSaveObject;
		}
		#endregion

		#region Achievements
		/// <summary>
		/// Gets the achievement meta save object.
		/// </summary>
		/// <returns>The achievement meta save object.</returns>
		public AchievementMetaSaveObject GetAchievementMetaSaveObject()
		{
			return m_metaSaveObjects[m_achievementsMetaSaveObjectIdx] as AchievementMetaSaveObject;
		}
		#endregion

		#region AppInvites
		/// <summary>
		/// Gets the app invites data meta save object.
		/// </summary>
		/// <returns>The app invites data meta save object.</returns>
		public AppInvitesDataMetaSaveObject GetAppInvitesDataMetaSaveObject()
		{
			return m_metaSaveObjects[m_appInvitesMetaSaveObjectIdx] as AppInvitesDataMetaSaveObject;
		}
		#endregion

		/// <summary>
		/// Gets the saver per save destination.
		/// </summary>
		/// <value>The saver per save destination.</value>
		public Dictionary<SaveDestination, ISaver> SaverPerSaveDestination 
		{ 
			get 
			{
				return m_saverPerSaveDestination;
			} 
		}
	}
}
