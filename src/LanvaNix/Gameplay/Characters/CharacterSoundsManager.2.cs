/*
 * Plays a character's sound effects by turning gameplay events into indices passed to the
 * inherited PlaySound. Most event kinds own a block of consecutive indices, set in the inspector
 * as a base index and a count, and each call picks one index from that block at random. A few
 * events play one fixed index instead. Init must run before UpdateSounds, because it stores the
 * character and caches its physics component, which UpdateSounds reads on every call.
 */
using System;
using LanvaNix.Gameplay.Characters.PhysicBehaviour;
using UnityCustom;
using UnityCustom.Sounds;
using UnityEngine;

namespace LanvaNix.Gameplay.Characters
{
    public class CharacterSoundsManager : SoundPlayer
    {
        [Header("Characters sounds", order = 0)]
        [Header("Move sounds", order = 1)]
        [SerializeField]
        private bool m_playMoveSounds = true;
        [SerializeField]
        private int m_moveSoundIdx;
        [SerializeField]
        private int m_moveSoundsCnt = 0;
        [SerializeField]
        private Vector2 m_moveSoundIntervalBounds;
        [SerializeField]
        private float m_shortestMoveIntervalVelocity = 10.0f;
        /// <summary>
        /// Holds the Time.time of the last footstep and is runtime state only.
        /// </summary>
        [NonSerialized]
        private float m_lastMoveSoundTime;

        [Header("Shoot sounds")]
        [SerializeField]
        private int m_shootSoundIdx;
        [SerializeField]
        private int m_shootSoundsCnt = 0;

        [Header("Passing sounds")]
        [SerializeField]
        private int m_passingSoundIdx;
        [SerializeField]
        private int m_passingSoundsCnt = 0;

        [Header("Supershoot sounds")]
        [SerializeField]
        private int m_superShootSoundIdx;
        [SerializeField]
        private int m_superShootSoundsCnt = 0;

        [Header("Charged sounds")]
        [SerializeField]
        private int m_chargedSoundIdx;
        [SerializeField]
        private int m_chargedSoundsCnt = 0;

        [SerializeField]
        private int m_superChargedSoundIdx;

        [Header("Resisted Charge sounds")]
        [SerializeField]
        private int m_resistedChargeSoundIdx;
        [SerializeField]
        private int m_resistedChargeSoundsCnt = 0;

        [Header("Fall sounds")]
        [SerializeField]
        private int m_fallSoundIdx;
        [SerializeField]
        private int m_fallSoundsCnt = 0;

        [Header("Charge sounds")]
        [SerializeField]
        private int m_superChargeSoundIdx;

        [Header("Goal sounds")]
        [SerializeField]
        private int m_superGoalStopSoundIdx;

        [NonSerialized]
        private Character m_parentCharacter = null;
        private CharacterPhysics m_characterPhysics = null;

        [Header("Playing license")]
        [SerializeField]
        private int m_playingLicenseUsedSoundIdx = 9;

        public CharacterSoundsManager() { }

        public void Init(Character parentCharacter, ResourcePackContainer audioClipsContainer = null)
        {
            // The base player is set up first, and a null container is passed on as given.
            base.Init(audioClipsContainer);

            m_parentCharacter = parentCharacter;
            // The physics component is read only once here, so later changes on the character are
            // not picked up.
            m_characterPhysics = m_parentCharacter.CharacterPhysics;
            // Starting the clock here makes the first footstep wait a full interval instead of
            // playing at once.
            m_lastMoveSoundTime = Time.time;
        }

        public void UpdateSounds()
        {
            if (m_playMoveSounds && m_parentCharacter.IsRunning)
            {
                // Lerp clamps its factor to 0..1. With bounds (0.5, 0.2), a speed limit of 10 and
                // a flat speed of 5, the factor is 0.5 and the delay is 0.35 s. At a speed of 20
                // the factor clamps to 1 and the delay is 0.2 s.
                float soundDelaySeconds = Mathf.Lerp(m_moveSoundIntervalBounds.x, m_moveSoundIntervalBounds.y, m_characterPhysics.LastFlatVelocityMagnitude / m_shortestMoveIntervalVelocity);
                if (Time.time - m_lastMoveSoundTime >= soundDelaySeconds)
                {
                    PlayMoveSound();
                    // The next footstep is timed from this one, and frames in between only
                    // compare.
                    m_lastMoveSoundTime = Time.time;
                }
            }
        }

        public void PlayMoveSound()
        {
            // The integer Range leaves out its upper bound, so the pick runs from the base index
            // to base + count - 1. With a count of 0 both bounds are equal and the base index is
            // returned. Every Play method that takes a count works this way.
            PlaySound(UnityEngine.Random.Range(m_moveSoundIdx, m_moveSoundIdx + m_moveSoundsCnt));
        }

        public void PlayShootSound()
        {
            PlaySound(UnityEngine.Random.Range(m_shootSoundIdx, m_shootSoundIdx + m_shootSoundsCnt));
        }

        public void PlayPassingSound()
        {
            PlaySound(UnityEngine.Random.Range(m_passingSoundIdx, m_passingSoundIdx + m_passingSoundsCnt));
        }

        public void PlaySuperShootSound()
        {
            PlaySound(UnityEngine.Random.Range(m_superShootSoundIdx, m_superShootSoundIdx + m_superShootSoundsCnt));
        }

        public void PlayChargedSound()
        {
            PlaySound(UnityEngine.Random.Range(m_chargedSoundIdx, m_chargedSoundIdx + m_chargedSoundsCnt));
        }

        public void PlayResistedChargeSound()
        {
            PlaySound(UnityEngine.Random.Range(m_resistedChargeSoundIdx, m_resistedChargeSoundIdx + m_resistedChargeSoundsCnt));
        }

        public void PlaySuperChargedSound()
        {
            // Plays one fixed index with no random choice, as do the super charge, super goal stop
            // and playing license sounds.
            PlaySound(m_superChargedSoundIdx);
        }

        public void PlayFallSound()
        {
            PlaySound(UnityEngine.Random.Range(m_fallSoundIdx, m_fallSoundIdx + m_fallSoundsCnt));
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
    }
}
