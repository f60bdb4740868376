/*
 * Succeeds when this character's controller is the one its team has designated for the face-off,
 * and fails otherwise.
 */
using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    [TaskCategory("LanvaNix/Face off")]
    public class IsEligibleForFaceoff : Conditional
    {
        public Character m_character;

        public override void OnStart()
        {
            if (m_character == null)
            {
                m_character = GetComponent<Character>();
            }
        }

        public override TaskStatus OnUpdate()
        {
            TeamData team = m_character.Team;
            // Controllers are compared rather than characters, so eligibility follows whichever
            // character that controller is driving.
            if (team.FaceoffCharacterController == m_character.Controller)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
