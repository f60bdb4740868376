/*
 * Wears the stick down on every shot and goal stop, using the durability settings and the
 * character's runtime data to decide whether it breaks. On a break the character drops any owned
 * ball and shows the broken stick. It then either hands control to AI and disables ball detection,
 * or applies a negative modifier to all characteristics. OnStickReplaced undoes whichever path was
 * taken, and placing the character again also restores a broken stick.
 */
using HockeyJam.Gameplay.Characters.SticksDurability;
using LanvaNix.DatabaseManagement;
using LanvaNix.Gameplay;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.Ball;
using System;
using UnityEngine;

namespace HockeyJam.Gameplay.Characters
{
    public class HJCharacter : Character
    {
        [Header("Stick durability")]
        [SerializeField]
        private StickDurabilitySettings m_stickDurabilitySettings;
        [SerializeField]
        private bool m_waitTimeoutToReplace;
        [NonSerialized]
        private bool m_hasBrokenStick;
        /// <summary>
        /// This value is added to every characteristic while the stick is broken in timeout mode
        /// and added back negated on replacement. With -2, each characteristic drops by 2 and later
        /// rises by 2.
        /// </summary>
        [SerializeField]
        private float m_brokenStickCharacteristicsModifier = -2f;
        
        
        
        
        
        public override void OnCharacterPlaced(Vector3 position, Quaternion rotation)
        {
            base.OnCharacterPlaced (position, rotation);

            // Re-placing a character that has a broken stick restores the stick, so a break never
            // lasts past the next placement.
            if (m_hasBrokenStick)
                OnStickReplaced ();
        }

        protected override void OnBallShot(float shootTimePercent)
        {
            base.OnBallShot (shootTimePercent);
            DamageStickFromShoot (shootTimePercent);
        }

        public override void OnGoalShootStop(Vector3 ballSpeed)
        {
            base.OnGoalShootStop (ballSpeed);
            DamageStickFromGoalStop (ballSpeed);
        }


        private void DamageStickFromShoot(float shootTimePercent)
        {
            if (m_stickDurabilitySettings.DamageStickFromShoot (shootTimePercent , m_characterRuntimeData))
                BreakStick ();
        }

        private void DamageStickFromGoalStop(Vector3 ballSpeed)
        {
            // Only the speed's magnitude counts, so the ball's direction does not matter.
            if (m_stickDurabilitySettings.DamageStickFromGoalStop (ballSpeed.magnitude , m_characterRuntimeData))
                BreakStick ();
        }

        private void BreakStick()
        {
            if (m_hasBrokenStick)
                return;

            m_hasBrokenStick = true;

            if(OwnedBall != null)
                OwnedBall.OnBallReleased (false);

            (CharacterRendering as HJCharacterRendering).OnStickBroken ();

            // OnStickReplaced must take the same branch through this flag, or the AI switch, the
            // ball detector state or the modifier would not be undone.
            if(!m_waitTimeoutToReplace)
            {
                if(IsControlledByPlayer)
                    SwitchTemporarlyControlToAI ();
                
                BallDetector.Enable (false);
            }
            else
                CharacteristicsManager.AddModifierForAllCharacteristics (m_brokenStickCharacteristicsModifier);

            SoundsManager.PlayPlayingLicenseUsedSound ();
        }


        public void OnStickReplaced()
        {
            m_hasBrokenStick = false;
            (CharacterRendering as HJCharacterRendering).OnStickReplaced ();
            
            if(!m_waitTimeoutToReplace)
            {
                if (IsControlledByPlayer)
                    EndSwitchTemporarlyControlToAI ();
                
                BallDetector.Enable (true);
            }
            else
                CharacteristicsManager.AddModifierForAllCharacteristics (-m_brokenStickCharacteristicsModifier);
        }
        
        
        
        
        
        public bool HasBrokenStick
        { get { return m_hasBrokenStick; } }
    }
}
