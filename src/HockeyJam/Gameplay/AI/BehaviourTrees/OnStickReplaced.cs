/*
 * Behaviour-tree condition that restores the character's stick through HJCharacter.OnStickReplaced
 * on every update and always reports success, so the tree moves on at once.
 */
using BehaviorDesigner.Runtime.Tasks;
using HockeyJam.Gameplay.Characters;
using LanvaNix.Gameplay.Characters;
using UnityEngine;

namespace HockeyJam.Gameplay.AI.BehaviourTrees
{
    [TaskCategory("HockeyJam/Broken stick")]
    public class OnStickReplaced : Conditional
    {
        public Character m_character;

        public override void OnStart ()
        {
            // When no character is assigned, it falls back to the Character on the same
            // GameObject.
            if(m_character == null)
                m_character = GetComponent<Character> ();
        }

        public override TaskStatus OnUpdate ()
        {
            (m_character as HJCharacter).OnStickReplaced ();
            return TaskStatus.Success;
        }
    }
}
