/*
 * Action that toggles a goalkeeper's watchful state with hysteresis. The state starts when an
 * opposing ball owner comes within a squared distance of 25 and ends when a teammate gets the ball
 * or the owner moves beyond 30. The task always returns Running, and OnEnd ends the watchful
 * state.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using LanvaNix.Gameplay.AI;
using LanvaNix.Gameplay.Characters;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    [TaskCategory("LanvaNix/Goal")]
    public class CheckGoalWatchfulState : Action
    {
        public GameManager m_gameManager;
        public Characters.Character m_character;
        public float m_watchfulStartSqrDistance = 25f;
        public float m_watchfulEndSqrDistance = 30f;

        private Gameplay.GameFields.Ball m_ball;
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

            m_ball = m_gameManager.GameActorsManager.Ball;
        }

        public override TaskStatus OnUpdate()
        {
            // A loose ball leaves the current state unchanged.
            if (m_ball.CurrentOwner == null)
            {
                return TaskStatus.Running;
            }
            Vector3 charPos = m_character.Position;
            if (m_character.IsGoalWatchful)
            {
                // The gap between the start and end squared distances (25 and 30 by default) stops
                // the state from flickering when an opponent hovers near one threshold.
                if (((m_ball.CurrentOwner.Team == m_character.Team) || (m_ball.CurrentOwner.Position - charPos).sqrMagnitude > m_watchfulEndSqrDistance))
                {
                    m_character.OnGoalEndWatchful();
                }
            }
            else if (m_ball.CurrentOwner.Team != m_character.Team)
            {
                if ((m_ball.CurrentOwner.Position - charPos).sqrMagnitude < m_watchfulStartSqrDistance)
                {
                    m_character.OnGoalStartWatchful();
                }
            }
            return TaskStatus.Running;
        }

        public override void OnEnd()
        {
            m_character.OnGoalEndWatchful();
        }
    }
}
