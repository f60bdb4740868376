/*
 * Adds hockey-specific animator parameters to the base character animations: a faceoff bool, intro
 * and flag-hit triggers, an intro int, and a cheerleader trigger and int. Each parameter is set
 * through the base class's hash arrays. Hockey parameters index past the base entries using
 * per-kind offsets, while cheerleader parameters use index 0 directly.
 */
using UnityEngine;
using LanvaNix.Gameplay.Characters;

namespace HockeyJam.Gameplay.Characters
{
    public class HJCharacterAnimations : CharacterAnimations
    {
        public enum HockeyBools
        {
            FACEOFF     = 0
        }
        public enum HockeyTriggers
        {
            PLAY_INTRO      = 0,
            INTRO_FLAG_HIT_ANIM,
        }
        public enum HockeyInts
        {
            INTRO_ANIM  = 0
        }
        public enum CheerleadersTriggers
        {
            PLAY_HAT_TRICK_ANIM     = 0
        }
        public enum CheerleadersInt
        {
            HAT_TRICK_ANIM_ID   = 0
        }


        /// <summary>
        /// Each enum value is added to its offset to index the base hash arrays. For example,
        /// PLAY_INTRO (0) + 7 reads m_triggersHashes[7], INTRO_FLAG_HIT_ANIM reads [8], and FACEOFF
        /// reads m_boolsHashes[5].
        /// </summary>
        [SerializeField]
        [HeaderAttribute("Hockey")]
        private int m_triggersOffset    = 7;
        [SerializeField]
        private int m_boolsOffset       = 5;
        [SerializeField]
        private int m_intsOffset        = 3;


        public override void OnFaceoffStarted()
        {
            m_animator.SetBool(m_boolsHashes[(int)HockeyBools.FACEOFF + m_boolsOffset], true);
        }


        public override void OnFaceoffEnded()
        {
            m_animator.SetBool(m_boolsHashes[(int)HockeyBools.FACEOFF + m_boolsOffset], false);
        }


        public void PlayIntroAnim(int animId)
        {
            m_animator.SetInteger(m_intsHashes[(int)HockeyInts.INTRO_ANIM + m_intsOffset], animId);
            m_animator.SetTrigger(m_triggersHashes[(int)HockeyTriggers.PLAY_INTRO + m_triggersOffset]);
        }


        /// <summary>
        /// Stops the intro by writing -1 to the same int that PlayIntroAnim sets to the animation
        /// id.
        /// </summary>
        public void StopIntroAnim()
        {
            m_animator.SetInteger(m_intsHashes[(int)HockeyInts.INTRO_ANIM + m_intsOffset], -1);
        }


        public void PlayFlagHitAnim()
        {
            m_animator.SetTrigger(m_triggersHashes[(int)HockeyTriggers.INTRO_FLAG_HIT_ANIM + m_triggersOffset]);
        }


        /// <summary>
        /// No offset is added here, so cheerleader parameters read slot 0 of the trigger and int
        /// hash arrays.
        /// </summary>
        public override void PlayCheerleaderAnim(int cheerleaderAnim=0)
        {
            m_animator.SetTrigger(m_triggersHashes[(int)CheerleadersTriggers.PLAY_HAT_TRICK_ANIM]);
            m_animator.SetInteger(m_intsHashes[(int)CheerleadersInt.HAT_TRICK_ANIM_ID], cheerleaderAnim);
        }


        public override void StopCheerleaderAnim()
        {
            m_animator.SetInteger(m_intsHashes[(int)CheerleadersInt.HAT_TRICK_ANIM_ID], -1);
        }
    }
}
