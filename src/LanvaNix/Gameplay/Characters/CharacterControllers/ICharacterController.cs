using System;
using UnityEngine;

namespace LanvaNix.Gameplay.Characters.CharacterControllers {
    /// <summary>
    /// Gère les inputs du personnage.
    /// </summary>
    
    public abstract class ICharacterController : MonoBehaviour {
        //STATIC
        //  MEMBERS
        
        //PRIVATE & PROTECTED
        //  MEMBERS
        /// <summary>
        /// Mouvements pour déplacer et diriger le personnage. 
        /// </summary>
         
        [NonSerialized]protected CharacterCommands m_characterCommands;
        /// <summary>
        /// Personnage à piloter.
        /// </summary>
         
        [NonSerialized]protected Character       m_parentCharacter;
        /// <summary>
        /// Renvoie true si le contrôleur est initialisé.
        /// </summary>
         
        [NonSerialized]private   bool            m_wasInit;

        //GET/SET

        public CharacterCommands CharacterCommands {
            get{ return m_characterCommands; }
        }

        public bool WasInit {
            get{ return m_wasInit; }
        }


        //METHODS
        //  UNITY + MONOBEHAVIOUR
        //  PRIVATE & PROTECTED

        /// <summary>
        /// Crée les mouvements.
        /// </summary>
        protected virtual void CreateCharacterCommands() {
            m_characterCommands = new CharacterCommands();
        }

        
        //  PUBLIC

        /// <summary>
        /// Initialise le contrôleur.
        /// </summary>
        /// <param name="parentCharacter"></param>
        public virtual void Init(Character parentCharacter) {
            m_parentCharacter = parentCharacter;
            // Commands are created once and reused; later calls only reset them, so references
            // taken from CharacterCommands stay valid across re-initialisation.
            if(m_characterCommands == null) {
                CreateCharacterCommands();
            } else {
                m_characterCommands.Reset();
            }
            // Set last so that WasInit is false until the commands exist and the parent is
            // assigned.
            m_wasInit = true;
        }

        /// <summary>
        /// Met à jour le contrôleur du personnage.
        /// </summary>
        public abstract void UpdateController();
        /// <summary>
        /// Désactive le contrôleur pour ce personnage.
        /// </summary>
        public abstract void DisableController();
        /// <summary>
        /// Active le contrôleur pour ce personnage.
        /// </summary>
        public abstract void EnableController();

        /// <summary>
        /// Appelé lorsque la partie commence.
        /// </summary>
        public virtual void OnGameStarted() {}

        /// <summary>
        /// Appelé lorsque la partie est mise en pause.
        /// </summary>
        public virtual void OnGamePaused() {}

        /// <summary>
        /// Appelé lorsque la partie se termine.
        /// </summary>
        public virtual void OnGameEnd() {
            // Assumes Init already ran; before it the commands are null and this throws.
            m_characterCommands.Reset();
        }

        /// <summary>
        /// Appelé lorsque le personnage est considéré comme non disponible.
        /// </summary>
        public virtual void OnBecameInactive() {
            // Only the held shoot and charge timers are cancelled, so other command state survives
            // the inactive period.
            m_characterCommands.CancelShootDuration();
            m_characterCommands.CancelChargeDuration();
        }
        
        /// <summary>
        /// Appelé lorsque le personnage est considéré comme à nouveau disponible.
        /// </summary>
        public virtual void OnBecameActive() {}
        
        /// <summary>
        /// Appelé lorsqu'un nouveau interval est atteint dans la partie en cours.
        /// </summary>
        public virtual void OnNewGamePeriod() {}
    }
}
