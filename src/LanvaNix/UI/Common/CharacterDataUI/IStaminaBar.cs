/*
 * Base for stamina bar components bound to a live Character: Init stores the character, subclasses
 * read it in UpdateStamina and draw a given value in UpdateStaminaBar.
 */
using LanvaNix.Gameplay.Characters;
using System;
using UnityEngine;

namespace LanvaNix.UI.Common.CharacterDataUI {
    public abstract class IStaminaBar : MonoBehaviour {
        [NonSerialized]
        protected Character m_linkedCharacter;

        public virtual void Init(Character character) {
            m_linkedCharacter = character;
        }

        public abstract void UpdateStamina();
        public abstract void UpdateStaminaBar(float stamina);
    }
}
