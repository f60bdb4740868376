/*
 * Picks character sound clips by index from the clip set passed to the base SoundPlayer, and plays
 * them. Init must run first, because it hands the clip container to the base class and caches the
 * character and its physics, which UpdateSounds reads. UpdateSounds paces footsteps by comparing
 * the time since the last step with an interval set by the character's flat speed. Each event
 * method picks either a random index from a start-plus-count range or one fixed index.
 */
using System;

using UnityEngine;

using Random = UnityEngine.Random;

using UnityCustom;

using UnityCustom.Sounds;

using LanvaNix.Gameplay.Characters.PhysicBehaviour;

namespace LanvaNix.Gameplay.Characters
{
    public class CharacterSoundsManager : SoundPlayer
    {
        [Header("Characters sounds", order = 0)]
        [Header("Move sounds", order = 1)]
        [SerializeField]
        private bool m_playMoveSounds = true;

        /// <summary>
        /// First clip index of the footstep range, which covers m_moveSoundIdx to m_moveSoundIdx +
        /// m_moveSoundsCnt - 1.
        /// </summary>
        [SerializeField]
        private int m_moveSoundIdx;

        [SerializeField]
        private int m_moveSoundsCnt;

        /// <summary>
        /// x is the step interval in seconds at zero speed; y is the interval at
        /// m_shortestMoveIntervalVelocity or faster.
        /// </summary>
        [SerializeField]
        private Vector2 m_moveSoundIntervalBounds;

        [SerializeField]
        private float m_shortestMoveIntervalVelocity = 10f;

        /// <summary>
        /// Set only when a step plays, so it keeps its old value while the character stands still.
        /// </summary>
        [NonSerialized]
        private float m_lastMoveSoundTime;

        [SerializeField]
        [Header("Shoot sounds")]
        private int m_shootSoundIdx;

        [SerializeField]
        private int m_shootSoundsCnt;

        [SerializeField]
        [Header("Passing sounds")]
        private int m_passingSoundIdx;

        [SerializeField]
        private int m_passingSoundsCnt;

        [SerializeField]
        [Header("Supershoot sounds")]
        private int m_superShootSoundIdx;

        [SerializeField]
        private int m_superShootSoundsCnt;

        [SerializeField]
        [Header("Charged sounds")]
        private int m_chargedSoundIdx;

        [SerializeField]
        private int m_chargedSoundsCnt;

        [SerializeField]
        private int m_superChargedSoundIdx;

        [Header("Resisted Charge sounds")]
        [SerializeField]
        private int m_resistedChargeSoundIdx;

        [SerializeField]
        private int m_resistedChargeSoundsCnt;

        [SerializeField]
        [Header("Fall sounds")]
        private int m_fallSoundIdx;

        [SerializeField]
        private int m_fallSoundsCnt;

        [SerializeField]
        [Header("Charge sounds")]
        private int m_superChargeSoundIdx;

        [SerializeField]
        [Header("Goal sounds")]
        private int m_superGoalStopSoundIdx;

        [SerializeField]
        [Header("Playing license")]
        private int m_playingLicenseUsedSoundIdx = 9;

        [NonSerialized]
        private Character m_parentCharacter;

        private CharacterPhysics m_characterPhysics;

        public void Init(Character parentCharacter, ResourcePackContainer audioClipsContainer = null)
        {
            base.Init(audioClipsContainer);

            m_parentCharacter = parentCharacter;

            m_characterPhysics = m_parentCharacter.CharacterPhysics;

            // Starting the clock here makes the first footstep wait a full interval instead of
            // playing at once.
            m_lastMoveSoundTime = Time.time;
        }

        public void UpdateSounds()
        {
            if (m_playMoveSounds && m_parentCharacter.IsRunning)
            {
                // Mathf.Lerp clamps the ratio to 0..1, so faster speeds keep the y interval.
                // Example: bounds (0.5, 0.25), speed 5 and threshold 10 give t = 0.5 and an
                // interval of 0.375 seconds.
                var targetTimeInterval = Mathf.Lerp(m_moveSoundIntervalBounds.x, m_moveSoundIntervalBounds.y,
                    (m_characterPhysics.LastFlatVelocityMagnitude / m_shortestMoveIntervalVelocity));

                // Since the last-step time is not reset while standing, a character that starts
                // running after a long pause steps on the first check.
                if ((Time.time - m_lastMoveSoundTime) >= targetTimeInterval)
                {
                    PlayMoveSound();
                    m_lastMoveSoundTime = Time.time;
                }
            }
        }
            

        #region public functions

        public void PlayMoveSound()
        {
            // The int overload of Random.Range excludes its upper bound, so a count of 3 from
            // index 4 picks 4, 5 or 6. A count of 0 returns the start index.
            PlaySound(Random.Range(m_moveSoundIdx, m_moveSoundIdx + m_moveSoundsCnt));
        }

        public void PlayShootSound()
        {
            PlaySound(Random.Range(m_shootSoundIdx, m_shootSoundIdx + m_shootSoundsCnt));
        }

        public void PlayPassingSound()
        {
            PlaySound(Random.Range(m_passingSoundIdx, m_passingSoundIdx + m_passingSoundsCnt));
        }

        public void PlaySuperShootSound()
        {
            PlaySound(Random.Range(m_superShootSoundIdx, m_superShootSoundIdx + m_superShootSoundsCnt));
        }

        public void PlayChargedSound()
        {
            PlaySound(Random.Range(m_chargedSoundIdx, m_chargedSoundIdx + m_chargedSoundsCnt));
        }

        public void PlayResistedChargeSound()
        {
            PlaySound(Random.Range(m_resistedChargeSoundIdx, m_resistedChargeSoundIdx + m_resistedChargeSoundsCnt));
        }

        public void PlaySuperChargedSound()
        {
            // Plays one fixed clip with no random pick, unlike the charged sound range.
            PlaySound(m_superChargedSoundIdx);
        }

        public void PlayFallSound()
        {
            PlaySound(Random.Range(m_fallSoundIdx, m_fallSoundIdx + m_fallSoundsCnt));
        }

        public void PlaySuperChargeSound()
        {
            PlaySound(m_superChargeSoundIdx);
        }

        public void PlaySuperGoalStopSound()
        {
            PlaySound(m_superGoalStopSoundIdx);
        }

        public void PlayPlayingLicenseUsedSound()
        {
            PlaySound(m_playingLicenseUsedSoundIdx);
        }

        #endregion
    }
}
