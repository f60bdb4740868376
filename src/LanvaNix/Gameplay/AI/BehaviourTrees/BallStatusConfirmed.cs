/*
 * Behaviour-tree condition that succeeds when the character's ball possession status, read as an
 * integer from the actors manager, equals m_statusToConfirm, and fails otherwise. The game manager
 * and character are filled in on start when left unassigned.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.AI;


namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    [TaskCategory("LanvaNix/Ball Status")]
    public class BallStatusConfirmed : Conditional
    {
        public int m_statusToConfirm;
        public GameManager m_gameManager;
        public Characters.Character m_character;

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
            // The status is read again on every update, so a change in possession changes the
            // result on the next tick.
            if(m_gameManager.GameActorsManager.GetBallPossessionStatusToInt(m_character) == m_statusToConfirm)
            {
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }
    }
}
