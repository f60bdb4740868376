/*
 * Asset that maps a stamina value to a UI colour by looking it up in colour intervals set in the
 * inspector.
 */
using UnityCustom.Core.Colors;
using UnityEngine;

namespace HockeyJam.Gameplay.Characters.CharacterCharacteristics
{
    [CreateAssetMenu(fileName = "characterStaminaComputer", menuName = "HockeyJam/Characters/Characteristics/Character Stamina Computer")]
    public class HJCharacterStaminaComputer : LanvaNix.Gameplay.Characters.CharacterCharacteristics.BaseCharacterStaminaComputer
    {
        [SerializeField, Header("UI")]
        private ColorIntervals m_staminaColorIntervals;


        public ColorIntervals StaminaColorIntervals
        { get { return m_staminaColorIntervals; } }

        /// <summary>
        /// The stamina is passed through unchanged, so the valid range is whatever the configured
        /// intervals cover.
        /// </summary>
        public override Color GetStaminaColor(float stamina)
        { return m_staminaColorIntervals.GetColor(stamina); }
    }
}
