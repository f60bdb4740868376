/*
 * Behaviour-tree action that walks the character to the shooting area its team assigned to it,
 * facing the target goal on the way. OnStart caches that per-character area record, the target
 * goal and whether the character owns the ball. OnUpdate fails without an area and succeeds on
 * arrival. When the character carries the ball, it asks the team for a shooting area closer to
 * goal in two cases: on arrival when the character is free, and whenever the area lies on the
 * wrong side along x.
 */
using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;
using UnityEngine;
using LanvaNix.Gameplay.GameFields;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    /// <summary>
    /// Go to the target shooting area.
    /// </summary>
    [TaskCategory("LanvaNix/Move")]
    public class GoToShootPosition : IGoToAction
    {
        public float m_minSqrDistanceToBeUnmarked = 2;

        /** Data **/
        private TeamData.TargetShootingAreaData m_chosenShootingAreaData;

        private Goal m_targetGoal;
        private bool m_ownsBall;

        private float m_minHorizontalDifToChangeArea = 0.2f;
        /** Data **/

        /// <summary>
        /// Start monitoring play
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            m_chosenShootingAreaData = m_character.Team.TargetShootingArea[m_character.IdxInTeam];
            m_targetGoal = m_character.Team.TargetGoal;
            // Ball ownership is sampled once here, so gaining or losing the ball during the task
            // does not change m_ownsBall until the task restarts.
            m_ownsBall = m_character.OwnedBall != null;
        }

        /// <summary>
        /// Update is called once per frame
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            // No ShootArea to go to
            if (m_chosenShootingAreaData == null || m_chosenShootingAreaData.ShootingArea == null)
            {
                return TaskStatus.Failure;
            }

            // Go to ShootArea position. Success once arrived, unless a closer shooting area was chosen.
            if (GoToPosition(m_chosenShootingAreaData.ShootingArea.WorldCenter, m_targetGoal.Position))
            {
                // On arrival, a successful re-pick counts as not finished: the task keeps Running
                // instead of succeeding.
                if (!TryFindClosestShootArea())
                {
                    return TaskStatus.Success;
                }
            }

            // Change area for player position
            if (m_ownsBall)
            {
                Vector3 dirToShootingArea = m_chosenShootingAreaData.ShootingArea.WorldCenter - m_character.Position;
                // Not between shooting area and goal
                if (Mathf.Sign(dirToShootingArea.x) == Mathf.Sign(m_targetGoal.GoalForward.x) && Mathf.Abs(dirToShootingArea.x) >= m_minHorizontalDifToChangeArea)
                {
                    m_character.Team.TryFindClosestShootAreaToGoal(m_character.IdxInTeam, true);
                }
            }
            return TaskStatus.Running;
        }

        private bool TryFindClosestShootArea()
        {
            if (!m_ownsBall)
            {
                return false;
            }

            if (!m_chosenShootingAreaData.ShootingAreaContainer.IsSensitiveToOffside)
            {
                if (m_character.Team.IsUnmarked(m_character.IdxInTeam, m_minSqrDistanceToBeUnmarked) ||
                !m_character.Team.AreOpponentsInGoalDirection(m_character.IdxInTeam))
                {
                    m_character.Team.TryFindClosestShootAreaToGoal(m_character.IdxInTeam, true);
                    return true;
                }
            }
            return false;
        }
    }
}
