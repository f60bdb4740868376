/*
 * Base for stamina bar components: Init stores the character for subclasses, which implement both
 * update methods.
 */
using System;
using UnityEngine;
using LanvaNix.Gameplay.Characters;

namespace LanvaNix.UI.Common.CharacterDataUI
{
    public abstract class IStaminaBar : MonoBehaviour
    {
        [NonSerialized] protected Character m_linkedCharacter;

        public abstract void UpdateStamina();

        public abstract void UpdateStaminaBar(float stamina);

        public virtual void Init(Character character)
        {
            m_linkedCharacter = character;
        }
    }
}
