/*
 * Plays the field's own stadium sounds by configured index and forwards match events to an
 * optional crowd sound manager. Init first initialises the base SoundPlayer with the clip
 * container, then the crowd manager with both teams. Each event method plays its stadium sound, if
 * it has one, before notifying the crowd. Every crowd call is skipped when no crowd manager is
 * assigned.
 */
using LanvaNix.ResourcesManagement.Teams;
using UnityCustom;
using UnityCustom.Sounds;
using UnityEngine;

namespace LanvaNix.Gameplay.GameFields
{
	/// <summary>
	/// Class that controls the sounds playing on a gamefield.
	/// It takes into account the status of the match, and what happens
	/// (goals, match end, etc).
	/// </summary>
	public class GameFieldSoundManager : SoundPlayer
	{
	    [SerializeField,Header("Crowd")] private GamefieldCrowdSoundManager m_crowdSoundManager;
		[SerializeField,Header("Stadium")] private int m_goalSoundIdx;
        [SerializeField] private int m_gamePeriodEndSoundIdx;
        [SerializeField] private int m_breakingFirstSoundIdx;

        /// <summary>
        /// Stops any coroutines this component started when it is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            StopAllCoroutines();
        }

#region PUBLIC_METHODS

        public void Init(TeamConfig homeTeam, TeamConfig visitorTeam, 
			UnityCustom.ResourcePackContainer audioClipsContainer = null)
		{
			Init(audioClipsContainer);

            if (m_crowdSoundManager != null)
            {
                m_crowdSoundManager.Init(homeTeam, visitorTeam, audioClipsContainer);
            }

        }

		public void OnNewGame()
		{
            if (m_crowdSoundManager != null)
            {
                m_crowdSoundManager.OnNewGame();
            }
		}

		public void OnFaceoffPreparationStarted()
		{
            if (m_crowdSoundManager != null)
            {
                m_crowdSoundManager.OnFaceoffPreparationStarted();
            }
		}

		public void OnMatchEnd(TeamConfig winningTeam)
		{
            // Match end reuses the period-end sound, so GameField's OnPeriodEnd and OnMatchEnd
            // both play this clip.
            PlayGamePeriodEndSound();

            if (m_crowdSoundManager != null)
            {
                m_crowdSoundManager.OnMatchEnd(winningTeam);
            }

        }

		public void OnGoalScored(TeamConfig scoringTeamConfig)
		{
			PlayGoalSound();

            if (m_crowdSoundManager != null)
            {
                m_crowdSoundManager.OnGoalScored(scoringTeamConfig);
            }

        }

        public void PlayTeamBoost(TeamConfig teamConfig)
        {
            if (m_crowdSoundManager != null)
            {
                m_crowdSoundManager.PlayTeamBoost(teamConfig);
            }
        }

		private void PlayGoalSound()
		{
			PlaySound(m_goalSoundIdx);
		}

        public void PlayGamePeriodEndSound()
        {
            PlaySound(m_gamePeriodEndSoundIdx);
        }

        /// <summary>
        /// The sound index is an offset from m_breakingFirstSoundIdx. With a first index of 10 and
        /// a breakingSoundId of 2, sound 12 plays; the default of 0 plays the first breaking sound.
        /// </summary>
        public void PlayBreakingSound(int breakingSoundId = 0)
        {
            PlaySound(m_breakingFirstSoundIdx + breakingSoundId);
        }
#endregion
    }
}
