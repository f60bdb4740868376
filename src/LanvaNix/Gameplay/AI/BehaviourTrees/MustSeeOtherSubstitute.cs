/*
 * Advances a shared substitute counter and succeeds while more substitutes remain on this
 * character's team bench. It fails once the last bench index has been reached, which lets a tree
 * loop over the substitutes one by one.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    [TaskCategory("LanvaNix/Goal state/Celebrations")]
    public class MustSeeOtherSubstitute : Conditional
    {
        public GameManager m_gameManager;
        public Character m_character;

        public SharedInt m_lastCelebrationSubstitute;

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
            GameActorsManager manager = m_gameManager.GameActorsManager;
            // The bench size is read on every tick from the team data indexed by the character's
            // TeamMatchId.
            int teamBenchCnt = manager.TeamsData[m_character.TeamMatchId].Substitutes.Length;

            // Example with 3 substitutes: value 0 becomes 1 with Success, 1 becomes 2 with
            // Success, and 2 gives Failure. With 0 or 1 substitutes the task fails immediately,
            // leaving the value unchanged.
            if (m_lastCelebrationSubstitute.Value < teamBenchCnt - 1)
            {
                ++m_lastCelebrationSubstitute.Value;
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
