/*
 * Makes an AI character take part in a face-off by pressing on behalf of its team at random
 * intervals. The upper bound of each interval is scaled by the character's face-off speed
 * modifier. The task returns Running on every update and never finishes by itself.
 */
using BehaviorDesigner.Runtime.Tasks;
using LanvaNix.Gameplay.Characters;
using UnityEngine;

namespace LanvaNix.Gameplay.AI.BehaviourTrees
{
    [TaskCategory("LanvaNix/Face off")]
    public class DoFaceoff : Action
    {
        public float m_minFaceoffPressInterval = 0.1f;
        public float m_maxFaceoffPressInterval = 0.3f;

        public Character m_character;

        private float m_nextFaceoffPressTime;
        private float m_maxTimeIntervalModifier;

        public override void OnStart()
        {
            if (m_character == null)
            {
                m_character = GetComponent<Character>();
            }

            // The modifier is read once per start, so later changes to characteristics only apply
            // the next time the task starts.
            m_maxTimeIntervalModifier = m_character.CharacteristicsManager.GetFaceoffSpeedModifier();
            m_nextFaceoffPressTime = GetNextFaceoffPressTime(m_maxTimeIntervalModifier);
        }

        public override TaskStatus OnUpdate()
        {
            if (Time.time >= m_nextFaceoffPressTime)
            {
                // Each press is reported to the team rather than to the character.
                m_character.Team.OnFaceoffPressed();
                m_nextFaceoffPressTime = GetNextFaceoffPressTime(m_maxTimeIntervalModifier);
            }

            return TaskStatus.Running;
        }

        private float GetNextFaceoffPressTime(float maxTimeIntervalModifier)
        {
            // Example: with min 0.1, max 0.3 and modifier 2, the next press falls between 0.1 s
            // and 0.6 s from now.
            return Time.time + Random.Range(m_minFaceoffPressInterval, m_maxFaceoffPressInterval * maxTimeIntervalModifier);
        }
    }
}
