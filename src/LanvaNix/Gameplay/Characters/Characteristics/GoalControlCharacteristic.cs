/*
 * Scales ball-control success by ball speed, reading a curve at the speed divided by a reference
 * speed and multiplying by a cap.
 */
using LanvaNix.Gameplay.Player;
using UnityEngine;

namespace LanvaNix.Gameplay.Characters.Characteristics
{
    [CreateAssetMenu(fileName = "characterCharac", menuName = "LanvaNix/Characters/Characteristics/Goal control")]
    public class GoalControlCharacteristic : BaseCharacterCharacteristic
    {
        [SerializeField][Header("Goal control")] private AnimationCurve m_ballSpeedSuccessModifier;
        [SerializeField] private float m_ballSpeedForMaxModifier = 20;
        [SerializeField] private float m_maxBallSpeedSuccessModifier = 1;

        public float GetSuccessModifier(float ballSpeed)
        {
            // With the defaults, a ball at 10 reads the curve at 0.5 and one at 40 reads it at 2,
            // so the curve's shape past its last key matters.
            return m_ballSpeedSuccessModifier.Evaluate(ballSpeed / m_ballSpeedForMaxModifier) * m_maxBallSpeedSuccessModifier;
        }
    }
}
