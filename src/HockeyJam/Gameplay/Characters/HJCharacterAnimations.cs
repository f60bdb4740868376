/*
 * Drives the hockey-specific Animator parameters of a character: the faceoff bool, the intro
 * animation id and trigger, the flag-hit trigger and the cheerleader hat-trick animation. Each
 * call reads a parameter hash from the base class's hash arrays by index and sets it on the
 * animator.
 */
using LanvaNix.Gameplay.Characters;
using UnityEngine;

namespace HockeyJam.Gameplay.Characters
{
    public class HJCharacterAnimations : CharacterAnimations
    {
        public enum HockeyInts { INTRO_ANIM = 0 }
        public enum HockeyTriggers { PLAY_INTRO = 0, INTRO_FLAG_HIT_ANIM = 1 }
        public enum HockeyBools { FACEOFF = 0 }

        public enum CheerleadersInt { HAT_TRICK_ANIM_ID = 0}
        public enum CheerleadersTriggers { PLAY_HAT_TRICK_ANIM = 0}
        
        
        
        /// <summary>
        /// The hockey enum values start at zero, so these offsets place them after the entries
        /// already in the hash arrays. For example, FACEOFF reads m_boolsHashes[0 + 5], PLAY_INTRO
        /// reads m_triggersHashes[0 + 7] and INTRO_ANIM reads m_intsHashes[0 + 3].
        /// </summary>
        [Header("Hockey")]
        [SerializeField]
        private int m_triggersOffset = 7;
        [SerializeField]
        private int m_boolsOffset = 5;
        [SerializeField]
        private int m_intsOffset = 3;

        
        
        
        
        public override void OnFaceoffStarted()
        { m_animator.SetBool(m_boolsHashes[(int)HockeyBools.FACEOFF + m_boolsOffset], true); }
        public override void OnFaceoffEnded()
        { m_animator.SetBool(m_boolsHashes[(int)HockeyBools.FACEOFF + m_boolsOffset], false); }

        public void PlayIntroAnim(int animId)
        {
            m_animator.SetInteger(m_intsHashes[(int)HockeyInts.INTRO_ANIM + m_intsOffset], animId);
            m_animator.SetTrigger(m_triggersHashes[(int)HockeyTriggers.PLAY_INTRO + m_triggersOffset]);
        }
        /// <summary>
        /// Only writes -1 as the intro id; no trigger is fired.
        /// </summary>
        public void StopIntroAnim()
        {  m_animator.SetInteger(m_intsHashes[(int)HockeyInts.INTRO_ANIM + m_intsOffset], -1); }

        public void PlayFlagHitAnim()
        { m_animator.SetTrigger(m_triggersHashes[(int)HockeyTriggers.INTRO_FLAG_HIT_ANIM + m_triggersOffset]); }


        /// <summary>
        /// Cheerleader parameters use no offset, so they read index 0 of the trigger and int hash
        /// arrays directly.
        /// </summary>
        public override void PlayCheerleaderAnim(int cheerleaderAnim = 0)
        {
            m_animator.SetTrigger(m_triggersHashes[(int)CheerleadersTriggers.PLAY_HAT_TRICK_ANIM]);
            m_animator.SetInteger(m_intsHashes[(int)CheerleadersInt.HAT_TRICK_ANIM_ID], cheerleaderAnim);
        }
        public override void StopCheerleaderAnim()
        { m_animator.SetInteger(m_intsHashes[(int)CheerleadersInt.HAT_TRICK_ANIM_ID], -1); }
    }
}
