/*
 * Adjusts interception success by ball speed through a curve whose input is 0 at the speed set for
 * maximum success and 1 at the speed set for minimum success.
 */
using UnityEngine;

namespace LanvaNix.Gameplay.Characters.Characteristics
{
    [CreateAssetMenu(fileName = "characterCharac-interception", menuName = "LanvaNix/Characters/Characteristics/Interception Character Characteristic")]
    public class InterceptionCharacteristic : BaseCharacterCharacteristic
    {
        [Header("Interception")]
        [SerializeField] private AnimationCurve m_velocitySuccessCurve;
        [SerializeField] private float m_velocityForMaxSuccess = 1;
        [SerializeField] private float m_velocityForMinSuccess = 15;

        public float GetSuccessMultiplier(float ballSpeed)
        {
            // With the defaults the divisor is 15 - 1 = 14, so a ball at 8 reads the curve at 0.5
            // and a ball slower than 1 reads below 0.
            return m_velocitySuccessCurve.Evaluate((ballSpeed - m_velocityForMaxSuccess) / (m_velocityForMinSuccess - m_velocityForMaxSuccess));
        }
    }
}
