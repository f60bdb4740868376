/*
 * Succeeds when the ball's last pass destination is this character, and fails otherwise. A ball
 * with no recorded pass destination gives Failure.
 */
using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.GameFields;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    [TaskCategory("LanvaNix/Not Owned")]
    public class IsCurrentPassDestination : Conditional
    {
        public Character m_character;
        public GameManager m_gameManager;
        
        public override void OnStart()
        {
            // Both references are resolved lazily: the manager from the singleton and the
            // character from the tree's own GameObject.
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
            // The ball is looked up on every tick rather than cached at start.
            Ball ball = m_gameManager.GameActorsManager.Ball;
            if (ball.LastPassDestination == m_character)
            {
                return TaskStatus.Success;
            }
            
            return TaskStatus.Failure;
        }
    }
}
