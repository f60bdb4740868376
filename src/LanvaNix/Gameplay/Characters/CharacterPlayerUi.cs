/*
 * Drives one player's on-field indicators: a coloured marker that is tinted once, plus a shot
 * arrow and a charge zone that appear while the matching input is held and stretch along their
 * parent's local z axis with hold time. Each indicator is shown or hidden by enabling its sprite
 * renderer, while its parent transform carries the scale and facing. Hiding never resets the
 * stretch; the next hold overwrites it. Match events (start, end, period end) hide both
 * indicators, picking up the ball hides only the charge zone, and releasing it hides only the
 * arrow.
 */
using UnityCustom.CustomUtils;
using UnityEngine;

namespace LanvaNix.Gameplay.Characters
{
    public class CharacterPlayerUi : MonoBehaviour
    {
        [Header("Player color marker")] [SerializeField]
        private SpriteRenderer m_circle;

        [SerializeField] [Header("Shoot ui")] private Transform m_shootArrowParent;
        [SerializeField] private SpriteRenderer m_shootArrow;
        [Header("Charge ui")] [SerializeField] private Transform m_chargeZoneParent;
        [SerializeField] private SpriteRenderer m_chargeZoneSprite;

        [SerializeField] private float m_shootArrowScaleCoef = 1f;
        [SerializeField] private float m_arrowStartScale = 1f;

        [SerializeField] private float m_chargeZoneScaleCoef = 1f;
        [SerializeField] private float m_chargeZoneStartScale = 1f;

        /// <summary>
        /// Tints all three sprites with the team colour and hides both indicators; the marker
        /// itself stays enabled throughout.
        /// </summary>
        public void Init(Color color)
        {
            m_circle.color = color;

            m_shootArrow.color = color;
            m_shootArrow.enabled = false;

            m_chargeZoneSprite.color = color;
            m_chargeZoneSprite.enabled = false;
        }

        public void OnGameStarted()
        {
            HideUi();
        }

        public void OnGameEnd()
        {
            HideUi();
        }

        public void OnPeriodEnd()
        {
            HideUi();
        }

        private void HideUi()
        {
            m_shootArrow.enabled = false;
            m_chargeZoneSprite.enabled = false;
        }

        public void OnBallTaken()
        {
            HideChargeUi();
        }

        public void OnBallReleased()
        {
            HideShootUi();
        }

        public void OnBecameInactive()
        {
            HideChargeUi();
            HideShootUi();
        }

        public void OnShootHolding(float shootTime, Vector3 shootDirection)
        {
            if(!m_shootArrow.enabled)
                m_shootArrow.enabled = true;

            // Length grows linearly with hold time: with start scale 1, coef 1 and 0.5 s held, the
            // z scale is 1.5. Only z is stretched, so the arrow lengthens without widening.
            m_shootArrowParent.transform.localScale = new Vector3(1f, 1f, m_arrowStartScale + shootTime * m_shootArrowScaleCoef);
            // Setting forward turns the parent so that its local z axis, the stretched one, points
            // along the shot direction.
            m_shootArrowParent.transform.forward = shootDirection;
        }

        private void HideShootUi()
        {
            m_shootArrow.enabled = false;
        }

        public void OnChargeHolding(float chargeTime, Vector3 chargeDirection)
        {
            if(!m_chargeZoneSprite.enabled)
                m_chargeZoneSprite.enabled = true;

            // Same linear growth as the arrow, using its own start scale and coefficient, so the
            // two indicators can be tuned separately.
            m_chargeZoneParent.transform.localScale = new Vector3(1f, 1f, m_chargeZoneStartScale + chargeTime * m_chargeZoneScaleCoef);
            m_chargeZoneParent.transform.forward = chargeDirection;
        }

		public void OnchargeReleased()
		{
            HideChargeUi();
		}

        private void HideChargeUi()
        {
            m_chargeZoneSprite.enabled = false;
        }
    }

}
