/*
 * Defines the input contract that a character's controller calls each frame and on ball-ownership
 * and sequence events. A generic layer stores the character's commands cast to the concrete
 * command type.
 */
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.Characters.CharacterControllers;
using LanvaNix.Gameplay.GameFields;
using UnityEngine;

namespace LanvaNix.Gameplay.GameInputs
{
    public abstract class IGameInputs
    {
        public abstract void Init(Character character);
        public abstract void ProcessGameInputs();
        public abstract void ProcessFaceoffInputs();

        public abstract void OnBallOwnedByCharacter();
        public abstract void OnBallOwnedBySameTeam();
        public abstract void OnBallOwnedByOtherTeam();
        public abstract void OnBallFree();

        public abstract void OnGameSequenceStart();
        public abstract void OnFaceoffPreparationSequenceStart();
    }

    public abstract class TGameInputs<T> : IGameInputs where T : CharacterCommands
    {
        protected T m_characterCommands;

        public override void Init(Character character)
        {
            // Uses an `as` cast, so if the controller's commands are not of type T the field stays
            // null.
            m_characterCommands = character.Controller.CharacterCommands as T;
        }
    }
}
