using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    /// <summary>
    /// Look if opponents are located in the goal direction.
    /// </summary>
    [TaskCategory("LanvaNix/On Ball Owned")]
    public class IsOpponentInGoalDirection : Conditional
    {
        /// <summary>
        /// Recipient character
        /// </summary>
        public Character m_character;

        public override void OnStart()
        {
            if (m_character == null)
            {
                m_character = GetComponent<Character>();
            }
        }

        /// <summary>
        /// Update is called once per frame
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            // Success means the way to goal is blocked, so the tree can branch to passing.
            if (m_character.Team.AreOpponentsInGoalDirection(m_character.IdxInTeam))
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
