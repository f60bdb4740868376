/*
 * Condition that succeeds when the character's team reports the ball in its own half and fails
 * otherwise. The character is taken from the owning game object on start when not assigned.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using LanvaNix.Gameplay.AI;
using LanvaNix.Gameplay.Characters;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    [TaskCategory("LanvaNix/Misc")]
    public class IsBallIsTeamsHalf : Conditional
    {
        public Character m_character;

        public override void OnStart()
        {
            if (m_character == null)
            {
                m_character = GetComponent<Character>();
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (m_character.Team.IsBallLocatedInTeamsHalf())
            {
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }
    }
}
