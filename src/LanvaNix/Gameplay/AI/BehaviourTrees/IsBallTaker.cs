/*
 * Succeeds when this character is its team's current ball taker, by reference comparison, and
 * fails otherwise.
 */
using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    [TaskCategory("LanvaNix/Not Owned")]
    public class IsBallTaker : Conditional
    {
        public Character m_character;
        
        public override void OnStart()
        {
            if (m_character == null)
            {
                // When no character is assigned, it is taken from the same GameObject the
                // behaviour tree runs on.
                m_character = GetComponent<Character>();
            }
        }
        
        /// <summary>
        /// The team is read fresh on every tick, so a ball-taker change is seen immediately.
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            TeamData teamData = m_character.Team;

            if (teamData.BallTaker == m_character)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
