/*
 * Keeps a carried ball near a point beside its character. Each call to UpdateBallPositon measures
 * the ball's horizontal distance from a circle around m_boundsCenter and does one of three things:
 * it leaves the ball alone inside the circle, releases it when it is too far out, or otherwise
 * pushes it back with an impulse. Init must run before any update, because the push adds the
 * character's velocity.
 */
using LanvaNix.Gameplay.GameFields;
using System;
using UnityEngine;

namespace LanvaNix.Gameplay.Characters
{
    public class CharacterBallManager : MonoBehaviour
    {
        [SerializeField]
        private float m_boundsRadius = .3f;
        [SerializeField]
        private float m_maxDistanceFromBounds = 1f;
        [SerializeField]
        [Header("Ball control")]
        private Vector2 m_ballControlSpeedInterval;
        [SerializeField]
        private Vector2 m_ballSpeedDistanceInterval;
        [SerializeField]
        private float m_characterSpeedCoef = 1.0f;
        [SerializeField]
        private float m_ballDamping = 1.0f;
        [SerializeField]
        [Header("Ball zone", order = 0)]
        [Header("Cylinder bounds")]
        [Header("Obsolete bounds",order = 1)]
        private Vector3 m_boundsCenter; // relative to local space
        [NonSerialized]
        private Character m_character;

        public void Init(Character character)
        {
            m_character = character;
        }

        /// <summary>
        /// Sets x to +|x| when mirrored and to -|x| otherwise, so calling it again with the same
        /// flag changes nothing; for example x = 0.4 becomes -0.4 when not mirrored.
        /// </summary>
        public void MirrorCenter(bool isMirrored)
        {
            m_boundsCenter.x = Mathf.Abs(m_boundsCenter.x) * (isMirrored ? 1.0f : -1.0f);
        }

        public void UpdateBallPositon(Ball ball)
        {
            Vector3 ballPosition = ball.Position;
            Vector3 diffToBounds = transform.TransformPoint(m_boundsCenter) - ballPosition;
            // Zeroing y ignores height differences, so the bounds behave as a vertical cylinder.
            diffToBounds.y = 0;
            float sqrtDistanceToCenter = diffToBounds.sqrMagnitude; 

            // Squared lengths are compared so that the square root is only taken for balls outside
            // the circle.
            if (sqrtDistanceToCenter > m_boundsRadius * m_boundsRadius) // corrige la position ssi la balle est en dehors des boundes.
            {
                float distanceToCenter = Mathf.Sqrt(sqrtDistanceToCenter);
                float distanceToBounds = distanceToCenter - m_boundsRadius;

                if (distanceToBounds > m_maxDistanceFromBounds) // ball has to be released
                {
                    ball.OnBallReleased(false);
                    return;
                }

                // Maps how far the ball is past the edge to a 0..1 factor that Mathf.Lerp clamps.
                // For example, with interval (0, 1) and speeds (2, 6), a ball 0.5 past the edge
                // gets 4 and a ball 1.5 past gets 6. The interval's x and y are expected to
                // differ.
                float speedArrowedDistanceCoef = (distanceToBounds - m_ballSpeedDistanceInterval.x) / (m_ballSpeedDistanceInterval.y - m_ballSpeedDistanceInterval.x);
                Vector3 ballControlForce = diffToBounds.normalized * Mathf.Lerp(m_ballControlSpeedInterval.x, m_ballControlSpeedInterval.y, speedArrowedDistanceCoef) + m_characterSpeedCoef * m_character.LinearVelocity;
                ballControlForce.y = 0;

                // Subtracts a share of the ball's own horizontal velocity, so a ball already
                // moving fast gets a smaller push.
                Vector3 dampingForce = -ball.LinearVelocity * m_ballDamping;
                dampingForce.y = 0;

                ball.AddForce(ballControlForce + dampingForce, ForceMode.Impulse);
            }
        }
    }
}
