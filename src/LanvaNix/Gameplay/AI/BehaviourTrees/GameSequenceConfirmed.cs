/*
 * Succeeds only while the game sequencer's current state equals the configured id, and fails
 * otherwise. It is checked once per tick and does not wait for the state to arrive.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    [TaskCategory("LanvaNix/Sequences")]
    public class GameSequenceConfirmed : Conditional
    {
        public int m_sequenceIdToConfirm;

        public GameManager m_gameManager;
        
        public override void OnStart()
        {
            if (m_gameManager == null)
            {
                // Falls back to the GameManager singleton when no manager was assigned on the
                // task.
                m_gameManager = Singleton<GameManager>.Instance;
            }
        }
        
        public override TaskStatus OnUpdate()
        {
            if (m_gameManager.GameSequencer.GetCurrentState() == m_sequenceIdToConfirm)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
