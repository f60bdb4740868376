/*
 * Action that asks the character's team for the shoot area closest to the goal, using this
 * character's index in the team and passing false as the second argument. It succeeds when the
 * team reports one and fails otherwise; the character comes from the owning object on start when
 * not assigned.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;


namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    [TaskCategory("LanvaNix/On Ball Owned")]
    public class TryFindClosestShootAreaToGoal : Action
    {
        public Character m_character;
        public override void OnStart()
        {
            if(m_character == null)
            {
                m_character = GetComponent<Character>();
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (m_character.Team.TryFindClosestShootAreaToGoal(m_character.IdxInTeam, false))
            {
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }
    }
}
