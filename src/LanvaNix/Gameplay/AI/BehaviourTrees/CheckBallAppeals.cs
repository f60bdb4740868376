/*
 * Behaviour-tree condition that asks the game actors manager whether a teammate is appealing for
 * the ball to this character and, if so, stores that teammate as the shared pass target. OnStart
 * falls back to the GameManager singleton and the Character on the same object when no reference
 * was assigned.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;
using UnityEngine;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    /// <summary>
    /// Check whether a teammate appeals for the ball.
    /// </summary>
    [TaskCategory("LanvaNix/On Ball Owned")]
    public class CheckBallAppeals : Conditional
    {
        public GameManager m_gameManager;

        public Character m_character;

        public SharedCharacter m_passTarget;

        public SharedBool m_targetMustBeClosestToGoal;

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
            GameActorsManager gameActorsManager = m_gameManager.GameActorsManager;
            Character ballAppealTarget = gameActorsManager.CheckBallAppeals(m_character, m_targetMustBeClosestToGoal.Value);
            if (ballAppealTarget != null)
            {
                m_passTarget.Value = ballAppealTarget;
                // OnBallAppealHandled is called only when a target was found; when none is found
                // the task fails and leaves m_passTarget unchanged.
                gameActorsManager.OnBallAppealHandled();
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
