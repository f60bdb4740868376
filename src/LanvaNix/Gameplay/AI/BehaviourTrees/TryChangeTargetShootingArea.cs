/*
 * Behaviour-tree action that asks the team to move this character's target shooting area within
 * its current container. It first tries the change meant to unmark the character, and only if that
 * reports false falls back to the change that takes m_minSqrDistanceBetweenShootingAreas.
 */
using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;
using UnityEngine;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    /// <summary>
    /// Change the target shooting area
    /// </summary>
    [TaskCategory("LanvaNix/Shoot")]
    public class TryChangeTargetShootingArea : Action
    {
        public Character m_character;
        public float m_minSqrDistanceBetweenShootingAreas = 10;

        public override void OnStart()
        {
            if (m_character == null)
            {
                m_character = GetComponent<Character>();
            }
        }

        public override TaskStatus OnUpdate()
        {
            TeamData team = m_character.Team;

            if (!team.ChangeShootingAreaInSameContainerToUnmark(m_character.IdxInTeam))
            {
                team.ChangeShootingAreaInSameContainer(m_character.IdxInTeam, m_minSqrDistanceBetweenShootingAreas);
            }
            // Succeeds whatever either call reports, so an unsuccessful change does not fail the
            // tree.
            return TaskStatus.Success;
        }
    }
}
