/*
 * Asset holding team boost timing and strength. It supplies delays in seconds that the boost timer
 * reads. It also holds a modifier that is added to every characteristic of a character when a
 * boost starts and subtracted when it ends.
 */
using UnityEngine;
using LanvaNix.Gameplay.Characters;

namespace LanvaNix.Gameplay
{
    [CreateAssetMenu(fileName = "teamBoostSettings",
    menuName = "LanvaNix/Gameplay/Teams/Team Boost Settings")]
    public class TeamBoostSettings : ScriptableObject
    {
        /// <summary>
        /// Times in seconds; the first-use delay is the cooldown a team starts with before its
        /// first boost.
        /// </summary>
        [Header("General")]
        [SerializeField]
        private float m_firstUseDelay = 20.0f;
        [SerializeField]
        private float m_cooldown = 40.0f;
        [SerializeField]
        private float m_duration = 5.0f;

        [Header("Power")]
        [SerializeField]
        private float m_characteristicsBoost = 0.2f;

        public void StartBoost(Character character)
        {
            CharacterCharacteristicsManager characteristicsManager = character.CharacteristicsManager;
            characteristicsManager.AddModifierForAllCharacteristics(m_characteristicsBoost);
        }

        public void EndBoost(Character character)
        {
            CharacterCharacteristicsManager characteristicsManager = character.CharacteristicsManager;
            // Passes the same amount negated, so calls should pair one to one with StartBoost for
            // each character.
            characteristicsManager.AddModifierForAllCharacteristics(-m_characteristicsBoost);
        }

        public float FirstUseDelay
        {
            get { return m_firstUseDelay; }
        }

        public float Cooldown
        {
            get { return m_cooldown; }
        }

        public float Duration
        {
            get { return m_duration; }
        }
    }
}
