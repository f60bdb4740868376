/*
 * Extends the base character with stick breakage. Each shot it takes and each goal stop it makes
 * goes through the durability settings asset, which updates the runtime data and may report a
 * break. A break releases any owned ball and shows the broken stick. It then either hands a
 * player-controlled character to the AI and disables ball detection, or, when waiting for a
 * timeout, adds a negative modifier to all characteristics. OnStickReplaced undoes the same branch
 * and runs automatically when a character with a broken stick is placed.
 */
using System;
using UnityEngine;
using HockeyJam.Gameplay.Characters.SticksDurability;
using LanvaNix.Gameplay.Characters;

namespace HockeyJam.Gameplay.Characters
{
    public class HJCharacter : Character
    {
        [SerializeField]
        [HeaderAttribute("Stick durability")]
        private StickDurabilitySettings         m_stickDurabilitySettings;
        [SerializeField]
        private bool                            m_waitTimeoutToReplace;


        /// <summary>
        /// Runtime-only break state, not serialized; exposed through HasBrokenStick.
        /// </summary>
        [NonSerialized]
        private bool                        m_hasBrokenStick;


        /// <summary>
        /// Added to all characteristics on a break, and its negation is added on replacement, so
        /// the two cancel out: with the default, -2 on break and +2 on replacement.
        /// </summary>
        [SerializeField]
        private float                       m_brokenStickCharacteristicsModifier    = -2.0f;


        /// <summary>
        /// Placing the character repairs a broken stick, so a break never outlasts a placement.
        /// </summary>
        public override void OnCharacterPlaced(Vector3 position, Quaternion rotation)
        {
            base.OnCharacterPlaced(position, rotation);

            if(m_hasBrokenStick)
            {
                OnStickReplaced();
            }
        }


        protected override void OnBallShot(float shootTimePercent)
        {
            base.OnBallShot(shootTimePercent);


            DamageStickFromShoot(shootTimePercent);
        }


        public override void OnGoalShootStop(Vector3 ballSpeed)
        {
            base.OnGoalShootStop(ballSpeed);


            DamageStickFromGoalStop(ballSpeed);
        }


        /// <summary>
        /// The settings asset both updates wear in m_characterRuntimeData and decides whether this
        /// shot breaks the stick.
        /// </summary>
        private void DamageStickFromShoot(float shootTimePercent)
        {
            if(m_stickDurabilitySettings.DamageStickFromShoot(shootTimePercent, m_characterRuntimeData))
            {
                BreakStick();
            }
        }


        private void DamageStickFromGoalStop(Vector3 ballSpeed)
        {
            if(m_stickDurabilitySettings.DamageStickFromGoalStop(ballSpeed.magnitude ,m_characterRuntimeData))
            {
                BreakStick();
            }
        }


        /// <summary>
        /// The guard makes a second break while already broken do nothing, so the modifier or AI
        /// switch is never applied twice.
        /// </summary>
        private void BreakStick()
        {
            if(m_hasBrokenStick)
            {
                return;
            }

            m_hasBrokenStick    = true;

            if(OwnedBall != null)
            {
                OwnedBall.OnBallReleased(false);
            }

            (this.CharacterRendering as HJCharacterRendering).OnStickBroken();

            // This branch must mirror the one in OnStickReplaced, which reads the same flag to
            // undo exactly what was done here.
            if(!m_waitTimeoutToReplace)
            {
                if(this.IsControlledByPlayer)
                {
                    this.SwitchTemporarlyControlToAI();
                }

                this.BallDetector.Enable(false);
            }
            else
            {
                this.CharacteristicsManager.AddModifierForAllCharacteristics(m_brokenStickCharacteristicsModifier);
            }


            SoundsManager.PlayPlayingLicenseUsedSound();
        }


        /// <summary>
        /// Has no guard on m_hasBrokenStick, so each call reverses the branch chosen by
        /// m_waitTimeoutToReplace whether or not a break preceded it.
        /// </summary>
        public void OnStickReplaced()
        {
            m_hasBrokenStick    = false;

            (this.CharacterRendering as HJCharacterRendering).OnStickReplaced();

            if(!m_waitTimeoutToReplace)
            {
                if(this.IsControlledByPlayer)
                {
                    this.EndSwitchTemporarlyControlToAI();
                }

                this.BallDetector.Enable(true);
            }
            else
            {
                this.CharacteristicsManager.AddModifierForAllCharacteristics(-m_brokenStickCharacteristicsModifier);
            }
        }


        public bool         HasBrokenStick
        {
            get
            {
                return(m_hasBrokenStick);
            }
        }
    }
}
