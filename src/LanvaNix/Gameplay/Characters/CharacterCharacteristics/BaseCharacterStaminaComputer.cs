/*
 * Works out how a character's stamina deficit weakens its characteristics. The deficit below
 * m_maxStamina is floored to whole points and multiplied by m_characteristicsModifierCoef, and the
 * result is applied, negated, as the personal modifier on every characteristic. OnCharged lowers
 * current stamina on each charge, within a cap per game, and shifts the existing modifiers only by
 * the change. GetCurrentAverage scales the average of the selected characteristics by the same
 * fraction.
 */
using UnityEngine;

namespace LanvaNix.Gameplay.Characters.CharacterCharacteristics
{
    [CreateAssetMenu(fileName = "baseCharacterStaminaComputer", menuName = "LanvaNix/Characters/Characteristics/Base Character Stamina Computer")]
    public class BaseCharacterStaminaComputer : ICharacterStaminaComputer
    {
        [SerializeField]
        [Header("Base")]
        private float m_maxStaminaLostPerGame = 3;
        [SerializeField]
        private float m_minStaminaLostCoefPerCharge = 0.2f;
        [SerializeField]
        private float m_maxStaminaLostCoefPerCharge = 0.5f;

        [SerializeField]
        [Header("Charactertics effects")]
        private float m_characteristicsModifierCoef = 0.06f;

        public BaseCharacterStaminaComputer()
        {
        }

        public override void RefreshCharacteristicsModifiers(CharacterCharacteristicsManager characManager)
        {
            float charModifier = - GetCharacModifier(characManager);
            characManager.SetModifierForAllCharacteristics(charModifier);            
        }

        public override void OnCharged(CharacterCharacteristicsManager characManager, float chargeTime, float maxChargeTime)
        {
            // Example with start 10, current 9, coefficients 0.2 and 0.5, a cap of 3 and a charge
            // at half the max time: lost is 1 and the target is 1 + 0.3 × 0.5 + 0.2 = 1.35, so
            // current becomes 8.65. Once the total loss reaches 3, the min holds it there and
            // nothing changes.
            float currentStaminaLost = characManager.StartingStamina - characManager.CurrentStamina;
            float maxStaminaToLoose = Mathf.Min(m_maxStaminaLostPerGame,
                                                currentStaminaLost + (m_maxStaminaLostCoefPerCharge - m_minStaminaLostCoefPerCharge) * chargeTime / maxChargeTime + m_minStaminaLostCoefPerCharge);
            if (currentStaminaLost != maxStaminaToLoose)
            {
                characManager.CurrentStamina = characManager.StartingStamina - maxStaminaToLoose;
                // Adds only the difference between the old and new stamina modifiers, so other
                // additions to the personal modifiers are kept. With max 10, going from 9 to 8.65
                // floors both deficits to 1 and adds 0, while dropping to 7.9 adds -0.06.
                float currModifier = - GetCharacModifier(m_maxStamina - (characManager.StartingStamina - currentStaminaLost));
                float newModifier = - GetCharacModifier(characManager);
                characManager.AddModifierForAllCharacteristics(newModifier - currModifier);
            }
        }

        public override float GetCharacModifier(CharacterCharacteristicsManager characteristicsManager)
        {
            return GetCharacModifier(m_maxStamina - characteristicsManager.CurrentStamina);
        }

        public override float GetCharacModifier(DatabaseManagement.CharacterRuntimeData runtimeData)
        {
            return GetCharacModifier(m_maxStamina - runtimeData.CurrentStamina);
        }

        private float GetCharacModifier(float staminaOffset)
        {
            // Flooring makes the penalty rise one whole stamina point at a time: a deficit of 2.6
            // gives 2 × 0.06 = 0.12.
            int floorOffset = Mathf.FloorToInt(staminaOffset);
            return floorOffset * m_characteristicsModifierCoef;
        }

        public override float GetCurrentAverage(float stamina, ResourcesManagement.Teams.CharacterData characterData, Settings.CharacterCharacteristicsSettings characterCharacteristicsSettings)
        {
            return GetCurrentAverage(stamina, characterData, characterCharacteristicsSettings, characterData.PlayerType);
        }

        public override float GetCurrentAverage(float stamina, ResourcesManagement.Teams.CharacterData characterData, Settings.CharacterCharacteristicsSettings characterCharacteristicsSettings, int playerType)
        {
            float charModifier = GetCharacModifier(m_maxStamina - stamina);
            float currentAverage = 0f;
            int elementCount = 0;
            var charValues = characterData.CharacteristicValues;
            var charValuesValues = charValues.CharacteristicValues;
            // Averages only characteristics that the settings mark as used for this player type;
            // if none qualify, the average is 0.
            for (int i = charValuesValues.Length - 1; i > -1; i--)
            {
                if (characterCharacteristicsSettings.IsUsedToComputeAverage(charValuesValues[i].Characteristic.CharacteristicId, playerType))
                {
                    currentAverage += charValuesValues[i].CurrentCharacteristicValue;
                    elementCount++;
                }
            }

            // The modifier here is positive, so it lowers the average. Values 60 and 80 at stamina
            // 8 out of 10 give 70 × (1 − 0.12) = 61.6.
            return elementCount > 0 ? ((currentAverage * (1 - charModifier)) / elementCount) : 0;
        }

        public override bool IsFull(float currentStamina)
        {
            // Rounds up, so with max 10 a stamina of 9.2 already counts as full, while 10.5 rounds
            // to 11 and does not.
            return Mathf.Ceil(currentStamina) == m_maxStamina;
        }

        public override Color GetStaminaColor(float stamina)
        {
            return Color.white;
        }
    }
}
