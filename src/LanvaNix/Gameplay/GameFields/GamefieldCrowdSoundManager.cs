/*
 * Drives crowd audio for one match: an ambiance sound, per-team event sounds chosen by a weighted
 * random draw, and mixer volumes that favour the home or visitor side. Init must run before any
 * event: for each team id it builds the total weight per CrowdEventType, and it fetches the two
 * mixer groups. OnNewGame plays the ambiance and the home team's start sound, and
 * OnFaceoffPreparationStarted starts the idle-sounds coroutine. Goal, start and end sounds stop
 * that coroutine, and only the next faceoff restarts it. m_teamBoostSoundEndTime is shared by
 * PlayTeamBoost and the coroutine; it makes the coroutine wait out a boost sound before restoring
 * normal volumes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityCustom.Sounds;
using UnityEngine;
using LanvaNix.ResourcesManagement.Teams;

namespace LanvaNix.Gameplay.GameFields
{
	/// <summary>
	/// Class that encompasses the sound manager and controllers for a gamefield crowd.
	/// </summary>
	public class GamefieldCrowdSoundManager : SoundPlayer
	{
		/// <summary>
		/// The values double as indices into each sound setting's RandomChances and into the
		/// per-team weight arrays. IDLE must stay last, because its value plus one sets the array
		/// length.
		/// </summary>
		public enum CrowdEventType
		{
			MATCH_START,
			MATCH_END,
			GOAL,
			TEAM_BOOST,

			IDLE
		}

        [SerializeField,Header("General")] 
        [AudioMixerId] private int m_crowdAmbianceAudioMixerId;
        [SerializeField]
        [AudioMixerId] private int m_teamCrowdEventsAudioMixerId;

		[SerializeField,Header("Crowd ambiance")] private int m_crowdAmbiantSoundIdx;
        [SerializeField] private int m_crowdAmbiantSoundCnt = 1;
        [SerializeField] private int m_crowdGoalSoundIdx;
		[SerializeField] private float m_defaultCrowdAmbianceAttenuation;
        [SerializeField] private float m_quietCrowdAmbianceAttenuation = -3f;

        /// <summary>
        /// Team event, boost and idle sounds all play on this one base SoundPlayer source index, so
        /// the volume scaling in PlayTeamBoost and PlayIdleSound acts on the same AudioSource.
        /// </summary>
        [SerializeField, Header("Team crowd event")] private int m_teamCrowdEventsAudioSourceIdx = 4;
		[SerializeField]
		private float m_defaultCrowdEventsAttenuation;
		[SerializeField] private float m_idleCrowdSoundInterval = 2f;
        [SerializeField] private float m_idleSoundsVolumeCoef = 0.7f;
		/// <summary>
		/// The high events value and the quiet ambiance value are applied by the
		/// Set...FavorableEventVolume methods to the team events group and the ambiance group
		/// respectively.
		/// </summary>
		[SerializeField] private float m_highCrowdEventsAttenuation = 3f;
        [SerializeField] private float m_teamBoostVolumedCoef = 1.2f;

        

		[NonSerialized] private AudioMixerGroupInfo m_crowdAmbianceAudioMixer;
		[NonSerialized] private AudioMixerGroupInfo m_teamCrowdEventsAudioMixer;


		/// <summary>
		/// Keyed by TeamId. Each array holds, per CrowdEventType, the sum of RandomChances over all
		/// of that team's sound settings, and ChooseSoundToPlay uses it as the upper bound of its
		/// random draw.
		/// </summary>
		[NonSerialized] Dictionary<int, float[]> m_crowdSoundsMaxRandomChances;

		[NonSerialized] TeamConfig m_homeTeam;

        [NonSerialized] Coroutine m_randomSoundsLauncherCoroutine;

		/// <summary>
		/// Time.time at which the current boost sound ends, or -1 when no boost is pending; any
		/// value above 0 makes the idle coroutine wait instead of playing a sound.
		/// </summary>
		[NonSerialized] float m_teamBoostSoundEndTime;



        #region PUBLIC_METHODS

        public void Init(TeamConfig homeTeam, TeamConfig visitorTeam, 
			UnityCustom.ResourcePackContainer audioClipsContainer = null)
		{
			Init(audioClipsContainer);
            m_homeTeam= homeTeam;

			// The dictionary is reused across Init calls, so weights from a previous match are
			// cleared before both teams are added again.
			if(m_crowdSoundsMaxRandomChances == null)
			{
				m_crowdSoundsMaxRandomChances = new Dictionary<int, float[]>(2);
			}else
			{
				m_crowdSoundsMaxRandomChances.Clear();
			}

			InitTeamCrowdSounds(homeTeam, audioClipsContainer);
			// The two teams need different TeamId values, because Dictionary.Add throws
			// ArgumentException on a duplicate key.
			InitTeamCrowdSounds(visitorTeam, audioClipsContainer);


			SoundMixingManager soundMixingManager = Singleton<SoundMixingManager>.Instance;
			m_crowdAmbianceAudioMixer = soundMixingManager.GetAudioMixerGroupInfo(m_crowdAmbianceAudioMixerId);
			m_teamCrowdEventsAudioMixer = soundMixingManager.GetAudioMixerGroupInfo(m_teamCrowdEventsAudioMixerId);

			m_teamBoostSoundEndTime = -1;
		}


		public void OnNewGame()
		{
            PlayCrowdAmbiantSound();
            // The start sound is always drawn from the home team's settings, and the volumes then
            // favour the home side.
            PlayTeamMatchStartSound(m_homeTeam);
            SetHomeTeamFavorableEventVolume();
		}

		public void OnFaceoffPreparationStarted()
		{

            // Guarded so repeated faceoffs do not start a second idle loop; only StopIdleSound
            // clears this handle.
            if (m_randomSoundsLauncherCoroutine == null)
            {
                m_randomSoundsLauncherCoroutine = StartCoroutine(LaunchIdleSoundsRoutine());
            }

            ChangeCrowdAmbianceAttenuation(m_defaultCrowdAmbianceAttenuation);
            SetNormalAmbianceVolume();
        }

		public void OnMatchEnd(TeamConfig winningTeam)
		{
            PlayTeamMatchEndSound(winningTeam);

            // Any winningTeam that is not == m_homeTeam gets the visitor-favourable volumes.
            if (m_homeTeam == winningTeam)
            {
                SetHomeTeamFavorableEventVolume();
            }
            else
            {
                SetVisitorTeamFavorableEventVolume();
            }
		}

		public void OnGoalScored(TeamConfig scoringTeamConfig)
		{
            PlayCrowdGoalSound();

            PlayTeamGoalSound(scoringTeamConfig);

            if (m_homeTeam == scoringTeamConfig)
            {
                SetHomeTeamFavorableEventVolume();
            }
            else
            {
                SetVisitorTeamFavorableEventVolume();
            }
		}

#region VOLUMES
        /// <summary>
        /// Default levels on both groups; the idle coroutine restores them once a boost sound ends.
        /// </summary>
        private void SetNormalAmbianceVolume()
        {
            ChangeCrowdAmbianceAttenuation(m_defaultCrowdAmbianceAttenuation);
            ChangeTeamCrowdEventsAttenuation(m_defaultCrowdEventsAttenuation);
        }

        /// <summary>
        /// Keeps the ambiance at its default and sets the team events group to the high value, 3 by
        /// default.
        /// </summary>
        private void SetHomeTeamFavorableEventVolume()
        {
            ChangeCrowdAmbianceAttenuation(m_defaultCrowdAmbianceAttenuation);
            ChangeTeamCrowdEventsAttenuation(m_highCrowdEventsAttenuation);
        }

        /// <summary>
        /// Drops the ambiance to the quiet value, -3 by default, and keeps the team events group at
        /// its default.
        /// </summary>
        private void SetVisitorTeamFavorableEventVolume()
        {
            ChangeCrowdAmbianceAttenuation(m_quietCrowdAmbianceAttenuation);
            ChangeTeamCrowdEventsAttenuation(m_defaultCrowdEventsAttenuation);
        }

        private void ChangeCrowdAmbianceAttenuation(float newAttenuation)
        {
            m_crowdAmbianceAudioMixer.SetVolume(newAttenuation);
        }

        private void ChangeTeamCrowdEventsAttenuation(float newAttenuation)
        {
            m_teamCrowdEventsAudioMixer.SetVolume(newAttenuation);
        }
#endregion

#region CROWD_AMBIANCE

        public void PlayCrowdAmbiantSound()
        {
            // Random.Range with ints excludes the maximum, so with index 5 and count 3 the sound
            // is 5, 6 or 7; the default count of 1 always plays the base index.
            PlaySound(m_crowdAmbiantSoundIdx + UnityEngine.Random.Range(0, m_crowdAmbiantSoundCnt));
        }

        private void PlayCrowdGoalSound()
        {
            PlaySound(m_crowdGoalSoundIdx);
        }

#endregion

#region SUPPORTERS

        private void InitTeamCrowdSounds(TeamConfig teamConfig, UnityCustom.ResourcePackContainer audioClipsContainer = null)
        {
            RandomSoundsSettingsContainer[] soundsSettings = teamConfig.TeamCrowdSoundsSettings;
            int soundsSettingsCnt = soundsSettings.Length;

            // IDLE + 1 gives one slot per event type, which is five with the current enum.
            int types = (int)CrowdEventType.IDLE + 1;
            float[] maxRandomChances = new float[types];

            // For each event type, the chances of every sound setting in every container are added
            // up; a team with two settings weighted 2 and 3 for GOAL stores 5 in the GOAL slot.
            for (int i = 0; i < types; ++i)
            {
                maxRandomChances[i] = 0; 

                for (int j = 0; j < soundsSettingsCnt; ++j)
                {
                    RandomSoundsSettingsContainer soundSettingsContainer = soundsSettings[j];

                    for(int k = soundSettingsContainer.SoundSettings.Length - 1; k > -1; --k)
                    {
                        maxRandomChances[i] += soundSettingsContainer.SoundSettings[k].RandomChances[i];
                        soundSettingsContainer.SoundSettings[k].SoundSettings.Init(audioClipsContainer);
                    }
                }
            }

            m_crowdSoundsMaxRandomChances.Add(teamConfig.TeamId, maxRandomChances);
        }

        /// <summary>
        /// Weighted random pick: draws a sample between 0 and the team's total weight for
        /// eventType, then walks the containers in order and the settings within each container
        /// from last to first. It adds each nonzero chance to a running total until that total
        /// reaches the sample. With chances 3 then 2 and a sample of 4, the first gives 3, below 4,
        /// and the second gives 5, so the second is chosen.
        /// </summary>
        private BaseSoundSettings ChooseSoundToPlay(TeamConfig teamConfig, int eventType)
        {
            RandomSoundsSettingsContainer[] soundsSettings = teamConfig.TeamCrowdSoundsSettings;
            int soundsSettingsCnt = soundsSettings.Length;
            // Throws KeyNotFoundException for a team that was not passed to Init.
            float maxRandomValue = m_crowdSoundsMaxRandomChances[teamConfig.TeamId][eventType];

            float sample = UnityEngine.Random.Range(0f, maxRandomValue);
            float counter = 0;

            for (int i = 0; i < soundsSettingsCnt; ++i)
            {
                RandomSoundsSettingsContainer soundSettingsContainer = soundsSettings[i];
                BaseSoundSettings[] soundSettings = soundSettingsContainer.SoundSettings;

                for(int j = soundSettings.Length - 1; j > -1; -- j)
                {
                    float chance = soundSettingsContainer.SoundSettings[j].RandomChances[eventType];

                    // Zero-weight settings are skipped, so a sample of exactly 0 cannot select a
                    // sound that has no chance for this event.
                    if (chance == 0)
                    {
                        continue;
                    }

                    if (counter + chance >= sample)
                    {
                        return soundSettingsContainer.SoundSettings[j].SoundSettings;
                    }

                    counter += chance;
                }
            }

            // Reached when every chance for the event is zero, in which case callers play nothing.
            return null;
        }

        private void PlayTeamGoalSound(TeamConfig scoringTeamConfig)
        {
            var soundToPlay = ChooseSoundToPlay(scoringTeamConfig, (int)CrowdEventType.GOAL);

            if(soundToPlay != null)
            {
                PlaySound(soundToPlay, m_teamCrowdEventsAudioSourceIdx);
                // An event sound ends the idle loop until the next OnFaceoffPreparationStarted and
                // clears any pending boost below.
                StopIdleSound();

                if (m_teamBoostSoundEndTime > 0)
                {
                    m_teamBoostSoundEndTime = -1;
                }
            }
        }

        private void PlayTeamMatchStartSound(TeamConfig homeTeam)
        {
            var soundToPlay = ChooseSoundToPlay(homeTeam, (int)CrowdEventType.MATCH_START);

            if (soundToPlay != null)
            {
                PlaySound(soundToPlay, m_teamCrowdEventsAudioSourceIdx);
                StopIdleSound();

                if (m_teamBoostSoundEndTime > 0)
                {
                    m_teamBoostSoundEndTime = -1;
                }
            }
        }

        private void PlayTeamMatchEndSound(TeamConfig winningTeam)
        {
            var soundToPlay = ChooseSoundToPlay(winningTeam, (int)CrowdEventType.MATCH_END);

            if (soundToPlay != null)
            {
                PlaySound(soundToPlay, m_teamCrowdEventsAudioSourceIdx);
                StopIdleSound();

                if (m_teamBoostSoundEndTime > 0)
                {
                    m_teamBoostSoundEndTime = -1;
                }
            }
        }

        public void PlayTeamBoost(TeamConfig teamConfig)
        {
            var soundToPlay = ChooseSoundToPlay(teamConfig, (int)CrowdEventType.TEAM_BOOST);

            if (soundToPlay != null)
            {
                PlaySound(soundToPlay, m_teamCrowdEventsAudioSourceIdx);
                AudioSource playedSource = m_audioSourcesData[m_teamCrowdEventsAudioSourceIdx].AudioSource;
                // The volume is scaled after PlaySound, so the boost plays louder than its
                // settings give, by the 1.2 default coefficient.
                playedSource.volume *= m_teamBoostVolumedCoef;

                // For example, at Time.time 10 with a 3 second clip the end time is 13, and a
                // running idle coroutine waits until then before restoring normal volumes.
                m_teamBoostSoundEndTime = Time.time + playedSource.clip.length;
                SetHomeTeamFavorableEventVolume();
            }
        }

        /// <summary>
        /// Clearing the handle lets OnFaceoffPreparationStarted start a fresh loop.
        /// </summary>
        private void StopIdleSound()
        {
            if (m_randomSoundsLauncherCoroutine != null)
            {
                StopCoroutine(m_randomSoundsLauncherCoroutine);
                m_randomSoundsLauncherCoroutine = null;
            }
        }

        /// <summary>
        /// Returns the played clip's length so the coroutine can wait for it, or 0 when no idle
        /// sound has any weight.
        /// </summary>
        private float PlayIdleSound()
        {
            var soundToPlay = ChooseSoundToPlay(m_homeTeam, (int)CrowdEventType.IDLE);

            if (soundToPlay != null)
            {
                PlaySound(soundToPlay, m_teamCrowdEventsAudioSourceIdx);
                AudioSource playedSource = m_audioSourcesData[m_teamCrowdEventsAudioSourceIdx].AudioSource;
                // Idle sounds play quieter, scaled by the 0.7 default coefficient.
                playedSource.volume *= m_idleSoundsVolumeCoef;

                return playedSource.clip.length;
            }

            return 0;
        }

        /// <summary>
        /// Runs until stopped. With a pending boost, it waits out the remaining boost time, clears
        /// the boost and restores normal volumes. Otherwise it plays an idle sound and waits the
        /// clip length plus m_idleCrowdSoundInterval: a 4 second clip with the 2 second default
        /// gives 6 seconds, and no sound gives 2 seconds.
        /// </summary>
        private IEnumerator LaunchIdleSoundsRoutine()
        {
            while(true)
            {
                if (m_teamBoostSoundEndTime > 0)
                {
                    yield return new WaitForSeconds(m_teamBoostSoundEndTime - Time.time);
                    m_teamBoostSoundEndTime = -1;
                    SetNormalAmbianceVolume();
                }
                else
                {
                    float clipLenght = PlayIdleSound(); 
                    yield return new WaitForSeconds(clipLenght + m_idleCrowdSoundInterval);
                }
            }
        }

        #endregion

        #endregion
    }
}
