/*
 * Defines the abstract stamina computer asset that CharacterCharacteristicsManager calls to turn
 * stamina into characteristic modifiers. It stores the stamina bounds and default that subclasses
 * share, and declares the modifier, charge and average computations they must supply. Two
 * GetCurrentAverage helpers read stamina and character data from runtime data and pass them to
 * those computations. IsFull defaults to a simple threshold test that subclasses may replace.
 */
using LanvaNix.DatabaseManagement;
using LanvaNix.Gameplay.Settings;
using LanvaNix.ResourcesManagement.Teams;
using UnityEngine;


namespace LanvaNix.Gameplay.Characters
{
    public abstract class ICharacterStaminaComputer : ScriptableObject
    {
        [SerializeField]
        [Header("General")]
        protected float m_minStamina;
        /// <summary>
        /// BaseCharacterStaminaComputer measures its deficit from this value: the deficit is
        /// m_maxStamina minus current stamina.
        /// </summary>
        [SerializeField]
        protected float m_maxStamina = 10;
        [SerializeField]
        protected float m_defaultStamina = 10;

        public abstract void RefreshCharacteristicsModifiers(CharacterCharacteristicsManager characManager);
        public abstract void OnCharged(CharacterCharacteristicsManager characteristicsManager, float chargeTime, float maxChargeTime);
        public abstract float GetCharacModifier(CharacterCharacteristicsManager characteristicsManager);
        public abstract float GetCharacModifier(CharacterRuntimeData runtimeData);

        public float MaxStamina
        {
            get { return m_maxStamina; }
        }

        public float DefaultStamina
        {
            get { return m_defaultStamina; }
        }

        public float MinStamina
        {
            get { return m_minStamina; }
        }

        public float GetCurrentAverage(CharacterRuntimeData characterRuntimeData, CharacterCharacteristicsSettings characterCharacteristicsSettings)
        {
            return GetCurrentAverage(characterRuntimeData.CurrentStamina, characterRuntimeData.CharacterData, characterCharacteristicsSettings);
        }

        public float GetCurrentAverage(CharacterRuntimeData characterRuntimeData, CharacterCharacteristicsSettings characterCharacteristicsSettings, int  playerType)
        {
            // Any playerType from 0 upward is passed through. A negative value selects the
            // overload without it, which in BaseCharacterStaminaComputer uses the character data's
            // own PlayerType.
            if (playerType > -1)
                return GetCurrentAverage(characterRuntimeData.CurrentStamina, characterRuntimeData.CharacterData, characterCharacteristicsSettings, playerType);
            return GetCurrentAverage(characterRuntimeData.CurrentStamina, characterRuntimeData.CharacterData, characterCharacteristicsSettings);
        }

        public abstract float GetCurrentAverage(float stamina, CharacterData characterData, Settings.CharacterCharacteristicsSettings characterCharacteristicsSettings);
        public abstract float GetCurrentAverage(float stamina, CharacterData characterData, Settings.CharacterCharacteristicsSettings characterCharacteristicsSettings, int playerType);

        public virtual bool IsFull(float currentStamina)
        {
            // Treats anything at or above m_maxStamina as full; BaseCharacterStaminaComputer
            // replaces this with a rounded-up equality test.
            return currentStamina >= m_maxStamina;
        }

        public abstract Color GetStaminaColor(float stamina);
    }
}
