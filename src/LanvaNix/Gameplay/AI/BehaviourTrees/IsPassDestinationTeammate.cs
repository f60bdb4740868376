/*
 * Succeeds when the ball's last pass was aimed at a teammate of this character, excluding the
 * character itself. It fails when there is no destination, when the destination is this character,
 * or when the destination is on another team.
 */
using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.GameFields;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    [TaskCategory("LanvaNix/Not Owned")]
    public class IsPassDestinationTeammate : Conditional
    {
        public Character m_character;
        public GameManager m_gameManager;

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
            Ball ball = m_gameManager.GameActorsManager.Ball;
            // The null check comes first so the team comparison never reads from a missing
            // destination. Example: a pass to a player with the same TeamMatchId who is not this
            // character gives Success.
            if (ball.LastPassDestination != null &&
                ball.LastPassDestination != m_character &&
                ball.LastPassDestination.TeamMatchId == m_character.TeamMatchId)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
