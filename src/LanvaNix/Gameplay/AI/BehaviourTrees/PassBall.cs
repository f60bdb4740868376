using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using LanvaNix.Gameplay.Characters;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    /// <summary>
    /// Pass the ball to the pass target.
    /// </summary>
    [TaskCategory("LanvaNix/On Ball Owned")]
    public class PassBall : Action
    {
        public GameManager m_gameManager;
        public Character m_character;

        /// <summary> Time when the character last acted. </summary>
        public SharedFloat m_lastActionTime;

        /// <summary> The minimum time between pass actions </summary>
        public SharedFloat m_minTimeBetweenActions;

        public SharedCharacter m_passTarget;

        /// <summary>
        /// Start monitoring play
        /// </summary>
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

        /// <summary>
        /// Update is called once per frame
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            // Fails immediately without the ball, even during the cooldown.
            if (m_character.OwnedBall == null)
            {
                return TaskStatus.Failure;
            }

            // Limiting pass frequency
            if (Time.time - m_lastActionTime.Value < m_minTimeBetweenActions.Value)
            {
                return TaskStatus.Running;
            }

            // The time is stamped only on a successful pass, so a refused pass does not start the
            // cooldown.
            if (m_gameManager.GameActorsManager.TryPassBallTo(m_character, m_passTarget.Value))
            {
                m_lastActionTime.Value = Time.time;
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
