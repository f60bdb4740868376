/*
 * Behaviour-tree condition that succeeds once a randomly drawn delay has passed since the team
 * last set this character's target shooting area. OnStart caches the team's per-character
 * shooting-area record and draws the delay, and OnUpdate compares the current time with that
 * record's LastTargetAreaTime, returning Running until then.
 */
using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;
using UnityEngine;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    /// <summary>
    /// Check whether enough time passed to change the target shooting area
    /// </summary>
    [TaskCategory("LanvaNix/Shoot")]
    public class CanChangeTargetShootingArea : Conditional
    {
        public Character m_character;

        public float m_minTimeBetweenShootingAreaChange = 1.5f;
        public float m_maxTimeBetweenShootingAreaChange = 3;

        private TeamData.TargetShootingAreaData m_targetShootingArea;

        // Chosen variables
        private float m_chosenMinChangeTime;

        public override void OnStart()
        {
            if (m_character == null)
            {
                m_character = GetComponent<Character>();
            }

            m_targetShootingArea = m_character.Team.TargetShootingArea[m_character.IdxInTeam];
            // The float overload of Random.Range includes both bounds, so with the defaults the
            // delay lies between 1.5 and 3 seconds, and a new value is drawn each time the task
            // starts.
            m_chosenMinChangeTime = UnityEngine.Random.Range(m_minTimeBetweenShootingAreaChange, m_maxTimeBetweenShootingAreaChange);
        }

        public override TaskStatus OnUpdate()
        {
            if (Time.time - m_targetShootingArea.LastTargetAreaTime >= m_chosenMinChangeTime)
            {
                return TaskStatus.Success;
            }
            return TaskStatus.Running;
        }
    }
}
