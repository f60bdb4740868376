/*
 * Holds the tuning values for stick wear and breakage and applies them to a character's runtime
 * data. Each shot or goal stop first rolls whether the stick breaks, based on current wear. If it
 * does not break, wear grows by an amount interpolated between weak and strong damage. A break
 * uses up one playing license and resets wear to zero. With no licenses left, nothing is damaged
 * and nothing breaks.
 */
using LanvaNix.DatabaseManagement;
using System;
using UnityEngine;

namespace HockeyJam.Gameplay.Characters.SticksDurability
{
    [CreateAssetMenu(fileName = "stickDurabilitySettings", menuName = "HockeyJam/Characters/Stick durability/Stick Durability Settings")]
    public class StickDurabilitySettings : ScriptableObject
    {
        [SerializeField, Header("General")]
        private int m_maxStickBreakPerMatch = 3;
        [SerializeField]
        private float m_minDurabilityToBreak = 0.2f;
        [SerializeField]
        private float m_maxDurabilityBreakChance = 0.005f;
        [SerializeField]
        private float m_minDurabilityBreakChance = 0.1f;
        [SerializeField, Header("Field player")]
        private float m_weakShootDurabilityDamage = 0.0005f;
        [SerializeField]
        private float m_strongShootDurabilityDamage = 0.002f;
        [SerializeField, Header("Goalkeeper")]
        private float m_weakShootSpeed = 10f;
        [SerializeField]
        private float m_strongShootSpeed = 25f;
        [SerializeField]
        private float m_weakShootStopDurabilityDamage = 0.0005f;
        [SerializeField]
        private float m_strongShootStopDurabilityDamage = 0.002f;




        public bool DamageStickFromShoot(float shootTimePercent , CharacterRuntimeData characterRuntimeData)
        {
            if (characterRuntimeData.CurrentPlayingLicenses == 0)
                return false;

            // The break roll happens before this hit's wear is added, so the hit that breaks the
            // stick adds no wear.
            if (IsStickBroken (characterRuntimeData.CurrentLicenseUse , characterRuntimeData.GetCurrentMatchPlayingLicensesUsed ()))
            {
                BreakStick (characterRuntimeData);
                return true;
            }
            else
                characterRuntimeData.CurrentLicenseUse = Mathf.Min (1f, characterRuntimeData.CurrentLicenseUse + 
                    Mathf.Lerp(m_weakShootDurabilityDamage , m_strongShootDurabilityDamage , shootTimePercent));

            return false;
        }

        public bool DamageStickFromGoalStop(float ballSpeed , CharacterRuntimeData characterRuntimeData)
        {
            if (characterRuntimeData.CurrentPlayingLicenses == 0)
                return false;

            if (IsStickBroken (characterRuntimeData.CurrentLicenseUse , characterRuntimeData.GetCurrentMatchPlayingLicensesUsed()))
            {
                BreakStick (characterRuntimeData);
                return true;
            }
            else
            {
                // This maps speed to a 0..1 factor between the weak and strong speeds: 17.5 gives
                // 0.5 and damage 0.00125. Mathf.Lerp clamps the factor, so speeds below 10 or
                // above 25 give the weak or strong damage.
                float durabilityDamage = (ballSpeed - m_weakShootSpeed) / (m_strongShootSpeed - m_weakShootSpeed);
                characterRuntimeData.CurrentLicenseUse = Mathf.Min (1f , characterRuntimeData.CurrentLicenseUse + 
                    Mathf.Lerp(m_weakShootStopDurabilityDamage, m_strongShootStopDurabilityDamage, durabilityDamage));
            }

            return false;
        }

        private bool IsStickBroken(float stickDurability , int stickBrokenDuringMatch)
        {
            // Once the per-match count reaches the limit, the stick can no longer break, though
            // wear still accumulates.
            if (stickBrokenDuringMatch >= m_maxStickBreakPerMatch)
                return false;
            
            if (stickDurability <= m_minDurabilityToBreak)
                return false;

            float chance = UnityEngine.Random.Range (0f, 1f);
            // Break chance grows with wear above the threshold. Wear 0.6 gives t = 0.4 / 0.8 = 0.5
            // and a chance of Lerp(0.005, 0.1, 0.5) = 0.0525 per hit.
            float durabilityBreakChance = Mathf.Lerp (m_maxDurabilityBreakChance, m_minDurabilityBreakChance, (stickDurability - m_minDurabilityToBreak) / (1f - m_minDurabilityToBreak));
            if (chance <= durabilityBreakChance)
                return true;

            return false;
        }

        private void BreakStick(CharacterRuntimeData characterRuntimeData)
        {
            // The license count never drops below zero.
            characterRuntimeData.CurrentPlayingLicenses = Mathf.Max (characterRuntimeData.CurrentPlayingLicenses - 1 , 0);
            characterRuntimeData.CurrentLicenseUse = 0f;
        }
        
        
        
        
        
        public int MaxStickBreakPerMatch
        { get { return m_maxStickBreakPerMatch; } }
    }
}
