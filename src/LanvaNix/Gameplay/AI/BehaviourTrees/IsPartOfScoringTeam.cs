/*
 * Succeeds when the actors manager reports this character as belonging to the team that scored,
 * and fails otherwise. The decision itself is delegated entirely to GameActorsManager.
 */
using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    [TaskCategory("LanvaNix/Goal state")]
    public class IsPartOfScoringTeam : Conditional
    {
        public GameManager m_gameManager;
	    public Character m_character;
        
        public override void OnStart()
        {
            // If not assigned, the manager comes from the singleton and the character from the
            // tree's GameObject.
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
	        if (m_gameManager.GameActorsManager.IsPartOfScoringTeam(m_character))
	        {
		        return TaskStatus.Success;
	        }
	        
            return TaskStatus.Failure;
        }
    }
}
