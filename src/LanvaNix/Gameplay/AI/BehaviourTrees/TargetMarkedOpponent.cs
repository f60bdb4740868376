/*
 * Behaviour-tree condition that asks the character's team which opponent this character marks and
 * publishes it twice: its transform as the follow target and the character itself as the shared
 * targeted character.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using LanvaNix.Gameplay.Characters;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    /// <summary>
    /// Target the opponent marked by the character
    /// </summary>
    [TaskCategory("LanvaNix/Find Target")]
    public class TargetMarkedOpponent : FindMoveTarget
    {
        public Character m_character;

        public SharedCharacter m_targetedCharacter;

        public override void OnStart()
        {
            if (m_character == null)
            {
                m_character = GetComponent<Character>();
            }
        }

        public override TaskStatus OnUpdate()
        {
            Character markedCharacter = m_character.Team.GetMarkedCharacter(m_character);
            if (markedCharacter == null)
            {
                // When no opponent is assigned, both shared variables keep their previous values.
                return TaskStatus.Failure;
            }

            m_targetToFollow.Value = markedCharacter.transform;
            m_targetedCharacter.Value = markedCharacter;
            return TaskStatus.Success;
        }
    }
}
