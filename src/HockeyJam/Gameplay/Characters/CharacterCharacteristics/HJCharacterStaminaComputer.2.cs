/*
 * Scriptable asset that gives the UI a colour for a stamina value by looking the value up in
 * serialized colour intervals, overriding the base stamina computer's colour query.
 */
using UnityEngine;
using UnityCustom.Core.Colors;

using LanvaNix.Gameplay.Characters.CharacterCharacteristics;

namespace HockeyJam.Gameplay.Characters.CharacterCharacteristics
{
    [CreateAssetMenu(fileName = "characterStaminaComputer", menuName = "HockeyJam/Characters/Characteristics/Character Stamina Computer")]
    public class HJCharacterStaminaComputer : BaseCharacterStaminaComputer
    {
        [HeaderAttribute("UI")]
        [SerializeField]
        private ColorIntervals m_staminaColorIntervals;
        public ColorIntervals StaminaColorIntervals
        {
            get
            {
                return m_staminaColorIntervals;
            }
        }


        /// <summary>
        /// Delegates entirely to ColorIntervals.GetColor, so the intervals must be assigned on the
        /// asset before any colour is requested.
        /// </summary>
        public override UnityEngine.Color GetStaminaColor(float stamina)
        {
            return(m_staminaColorIntervals.GetColor(stamina));
        }
    }
}
