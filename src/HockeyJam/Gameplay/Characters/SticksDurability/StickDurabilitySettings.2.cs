/*
 * Configurable rules for when a stick breaks, applied to a character's runtime data. Each shot or
 * goal stop first checks for a break. If there is none, it adds wear to CurrentLicenseUse,
 * interpolated between weak and strong damage by shot strength and capped at 1. A break uses up
 * one playing license and resets wear to 0. No break can happen when no licenses remain, once the
 * per-match break count reaches the cap, or while wear is at or below the minimum.
 */
using System;
using UnityEngine;
using LanvaNix.DatabaseManagement;

namespace HockeyJam.Gameplay.Characters.SticksDurability
{
    [CreateAssetMenu(fileName = "stickDurabilitySettings", menuName = "HockeyJam/Characters/Stick durability/Stick Durability Settings")]
    public class StickDurabilitySettings : ScriptableObject
    {
        [SerializeField]
        [HeaderAttribute("General")]
        private int     m_maxStickBreakPerMatch         = 3;
        [SerializeField]
        private float   m_minDurabilityToBreak          = 0.2f;
        /// <summary>
        /// Break chances at the two ends of the wear range above the minimum: 0.005 just above it,
        /// rising to 0.1 at full wear.
        /// </summary>
        [SerializeField]
        private float   m_maxDurabilityBreakChance      = 0.005f;
        [SerializeField]
        private float   m_minDurabilityBreakChance      = 0.1f;


        [SerializeField]
        [HeaderAttribute("Field player")]
        private float       m_weakShootDurabilityDamage     = 0.0005f;
        [SerializeField]
        private float       m_strongShootDurabilityDamage   = 0.0020f;


        [SerializeField]
        [HeaderAttribute("Goalkeeper")]
        private float       m_weakShootSpeed                = 10.0f;
        [SerializeField]
        private float       m_strongShootSpeed              = 25.0f;
        [SerializeField]
        private float       m_weakShootStopDurabilityDamage     = 0.0005f;
        [SerializeField]
        private float       m_strongShootStopDurabilityDamage   = 0.0020f;


        public int      MaxStickBreakPerMatch
        {
            get
            {
                return(m_maxStickBreakPerMatch);
            }
        }


        /// <summary>
        /// The break check runs before wear is added, so the shot that breaks the stick adds no
        /// wear.
        /// </summary>
        public bool DamageStickFromShoot(float shootTimePercent, CharacterRuntimeData characterRuntimeData)
        {
            if(characterRuntimeData.CurrentPlayingLicenses == 0)
            {
                return(false);
            }
            else
            {
                if(IsStickBroken(characterRuntimeData.CurrentLicenseUse, characterRuntimeData.GetCurrentMatchPlayingLicensesUsed()))
                {
                    BreakStick(characterRuntimeData);
                    return(true);
                }
                else
                {
                    // Mathf.Lerp clamps shootTimePercent to 0..1; for example, 0.5 adds 0.00125
                    // wear.
                    characterRuntimeData.CurrentLicenseUse    = Mathf.Min(1.0f, characterRuntimeData.CurrentLicenseUse + Mathf.Lerp(m_weakShootDurabilityDamage, m_strongShootDurabilityDamage, shootTimePercent));
                    return(false);
                }
            }
        }


        public bool DamageStickFromGoalStop(float ballSpeed, CharacterRuntimeData characterRuntimeData)
        {
            if(characterRuntimeData.CurrentPlayingLicenses == 0)
            {
                return(false);
            }
            else
            {
                if(IsStickBroken(characterRuntimeData.CurrentLicenseUse, characterRuntimeData.GetCurrentMatchPlayingLicensesUsed()))
                {
                    BreakStick(characterRuntimeData);
                    return(true);
                }
                else
                {
                    // Maps ball speed onto 0..1 between the weak and strong speeds. For example,
                    // 17.5 gives 0.5 and adds 0.00125 wear; speeds outside 10..25 are clamped by
                    // Lerp.
                    float   shootTimePercent    = (ballSpeed - m_weakShootSpeed) / (m_strongShootSpeed - m_weakShootSpeed);
                    characterRuntimeData.CurrentLicenseUse    = Mathf.Min(1.0f, characterRuntimeData.CurrentLicenseUse + Mathf.Lerp(m_weakShootStopDurabilityDamage, m_strongShootStopDurabilityDamage, shootTimePercent));
                    return(false);
                }
            }
        }


        private bool IsStickBroken(float stickDurability, int stickBrokenDuringMatch)
        {
            // The second argument is the number of licenses used this match, so reaching the cap
            // (3 by default) stops any further break.
            if(stickBrokenDuringMatch >= m_maxStickBreakPerMatch)
            {
                return(false);
            }

            if(stickDurability <= m_minDurabilityToBreak)
            {
                return(false);
            }

            float   randomValue     = UnityEngine.Random.Range(0.0f, 1.0f);
            // The chance rises linearly with wear above the minimum. With the defaults, 0.6 gives
            // t = 0.5 and a chance of 0.0525, and 1.0 gives 0.1.
            float   maxChange       = Mathf.Lerp(m_maxDurabilityBreakChance, m_minDurabilityBreakChance, (stickDurability - m_minDurabilityToBreak) / (1.0f - m_minDurabilityToBreak));
            if(randomValue <= maxChange)
            {
                return(true);
            }

            return(false);
        }


        /// <summary>
        /// Resetting wear to 0 puts it at or below the 0.2 minimum, so a new stick cannot break
        /// until it wears past it.
        /// </summary>
        private void BreakStick(CharacterRuntimeData characterRuntimeData)
        {
            characterRuntimeData.CurrentPlayingLicenses   = Mathf.Max(characterRuntimeData.CurrentPlayingLicenses - 1, 0);
            characterRuntimeData.CurrentLicenseUse        = 0.0f;
        }
    }
}
