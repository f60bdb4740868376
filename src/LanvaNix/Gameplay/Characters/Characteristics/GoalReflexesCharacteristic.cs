/*
 * Gives two readings for diving: a success multiplier based on the time left before the ball
 * reaches the goal, and a random diving distance whose lower bound rises with the stat.
 */
using UnityEngine;

namespace LanvaNix.Gameplay.Characters.Characteristics
{
    [CreateAssetMenu(fileName = "characterCharac-goal reflexes", menuName = "LanvaNix/Characters/Characteristics/Goal reflexes")]
    public class GoalReflexesCharacteristic : BaseCharacterCharacteristic
    {
        [Header("Goal reflexes", order = 0)]
        [Header("Diving success", order = 1)]
        [SerializeField] private AnimationCurve m_timeToGoalSuccessMultiplier;
        [SerializeField] private float m_timeForMaxSucess = 1;
        [SerializeField] private float m_timeForMinSucess = 0.2f;

        [Header("Diving distance modifier")]
        [SerializeField] private AnimationCurve m_divingDistanceModifier;

        public float GetTimeToGoalSuccessMultiplier(float timeToGoal)
        {
            // Normalized so that 0.2 s maps to 0 and 1 s to 1: 0.6 s reads the curve at 0.5, and
            // times outside that span read outside 0–1.
            return m_timeToGoalSuccessMultiplier.Evaluate((timeToGoal - m_timeForMinSucess) / (m_timeForMaxSucess - m_timeForMinSucess));
        }

        public float GetDivingDistanceModifier(float characValueOffset)
        {
            // The lower bound is the raw value divided by the range width, so a value of 5 over
            // 0–10 draws from [0.5, 1] and a value of 10 always reads 1. The curve then reshapes
            // the draw.
            float modifier = Random.Range(characValueOffset / (m_maxCharacteristicValue - m_minCharacteristicValue), 1f);
            return m_divingDistanceModifier.Evaluate(modifier);
        }
    }
}
