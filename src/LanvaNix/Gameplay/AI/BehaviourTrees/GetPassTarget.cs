/*
 * Behaviour-tree condition that asks the game actors manager for the closest teammate this
 * character can pass to, passing along m_targetMustBeClosestToTargetGoal, and stores the result in
 * the shared pass target for later tasks.
 */
using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    /// <summary>
    /// Get the closest teammate to pass to.
    /// </summary>
    [TaskCategory("LanvaNix/On Ball Owned")]
    public class GetPassTarget : Conditional
    {
        public GameManager m_gameManager;

        public Character m_character;

        public SharedCharacter m_passTarget;

        public bool m_targetMustBeClosestToTargetGoal;

        public override void OnStart()
        {
            if (m_gameManager == null)
            {
                m_gameManager = Singleton<GameManager>.Instance;
            }
            if (m_character == null)
            {
                m_character = GetComponent<Character>();
            }
        }

        public override TaskStatus OnUpdate()
        {
            Character closestPassTarget = m_gameManager.GameActorsManager.GetClosestTeamMateForPass(m_character, m_targetMustBeClosestToTargetGoal);
            if (closestPassTarget != null)
            {
                m_passTarget.Value = closestPassTarget;
                return TaskStatus.Success;
            }

            // With no candidate the task fails and the shared pass target keeps whatever value it
            // held before.
            return TaskStatus.Failure;
        }
    }
}
