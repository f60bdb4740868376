/*
 * Action that asks the actors manager to perform a goal dive for the character, succeeding when
 * TryGoalDive returns true and failing otherwise, within a single update. Game manager and
 * character default to the singleton and the owning object's Character on start.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using LanvaNix.Gameplay.AI;
using LanvaNix.Gameplay.Characters;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    [TaskCategory("LanvaNix/Goal")]
    public class GoalDive : Action
    {
        public Characters.Character m_character;
        public GameManager m_gameManager;

        public override void OnStart()
        {
            if (m_gameManager == null)
            {
                m_gameManager = Singleton<GameManager>.Instance;
            }
            if (m_character == null)
            {
                m_character = GetComponent<Characters.Character>();
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (m_gameManager.GameActorsManager.TryGoalDive(m_character))
            {
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }
    }
}
