/*
 * Drives a character's Animator from gameplay events. Each public method turns one event into
 * bool, int or trigger parameters, found by casting one of the three enums to an index into hash
 * arrays inherited from AnimationBehaviour. A goal-watchful flag mirrors the IS_GOAL_WATCHFUL
 * bool, so that bool is written only when the state changes, and most action handlers end that
 * state. Celebrations take two steps: OnGoalScored picks an entry from the celebration settings
 * and stores it, and LaunchChosenCelebration later plays it and clears it.
 */
using UnityEngine;
using UnityCustom.Gameplay.Animations;
using LanvaNix.Gameplay.Characters.CharactersAnimations;

namespace LanvaNix.Gameplay.Characters
{
    public class CharacterAnimations : AnimationBehaviour
    {
        /// <summary>
        /// Each member's integer value indexes m_boolsHashes, so reordering or inserting members
        /// changes which Animator parameter every SetBool call here writes.
        /// </summary>
        public enum BaseAnimBools
        {
            IS_RUNNING,
            IS_SHOOTING,
            HAS_FALLEN,
            IS_CHARGING,
            IS_GOAL_WATCHFUL
        }


        /// <summary>
        /// Each member's integer value indexes m_intsHashes, so the member order must stay in step
        /// with that array.
        /// </summary>
        public enum BaseAnimInts
        {
            CELEBRATION,
            DIVE_X,
            DIVE_Y
        }


        /// <summary>
        /// Each member's integer value indexes m_triggersHashes, so the member order must stay in
        /// step with that array.
        /// </summary>
        public enum BaseAnimTriggers
        {
            PASS,
            HAS_DIVED,
            HAS_GRABBED_BALL,
            MUST_CELEBRATE,
            WAS_CHARGED,
            TEAM_BOOST_LAUNCHED,
            AVOIDED_CHARGE
        }



        [SerializeField]
        [Header("Celebrations")]
        private CelebrationAnimationsSettings m_celebrationAnimsSettings;

        /// <summary>
        /// OnBecameInactive returns this value after a fall, and returns m_chargeAnimTime after the
        /// character is charged instead.
        /// </summary>
        [SerializeField]
        private float m_fallAnimTime = 0.5f;

        [SerializeField]
        private float m_chargeAnimTime = 0.5f;

        /// <summary>
        /// Local copy of the IS_GOAL_WATCHFUL Animator bool. OnGoalStartWatchful and
        /// OnGoalEndWatchful check it, so the Animator is written only when the state actually
        /// flips.
        /// </summary>
        private bool m_isGoalWatchful;


        [System.NonSerialized]
        private Character m_parentCharacter;

        /// <summary>
        /// Holds the celebration picked when a goal is scored until LaunchChosenCelebration uses it
        /// up; null means there is nothing to play.
        /// </summary>
        [System.NonSerialized]
        private CelebrationAnimationsSettings.CelebrationAnimData m_chosenCelebration;        

        public CharacterAnimations()
        {
        }

        void OnDestroy()
        {
            StopAllCoroutines();            
        }

        public void Init(Character character)
        {
            base.Init();
            m_parentCharacter = character;
        }

        #region Event handling

        public void OnGameStarted()
        {
            ResetAnimStates();
        }

        public void OnGameEnd()
        {
            // Passes false, so at game end IS_RUNNING keeps its current value while shooting,
            // fallen and charging are cleared.
            ResetAnimStates(false);
        }

        public void OnNewGamePeriod()
        {
            OnGameStarted();
        }

        /// <summary>
        /// Le but de cette fonction est uniquement de gérer le comportement cassé en cas de charge lors d'une prise de balle
        /// C'est un hack, mais par design les fonctions de prise ou de relâche sont toujours appelées, quoi qu'il se passe
        /// </summary>
        public void OnBallTaken()
        {
            m_animator.SetBool(m_boolsHashes[(int)BaseAnimBools.IS_CHARGING], false);
            if (m_isGoalWatchful)
                OnGoalEndWatchful();
        }

        /// <summary>
        /// Le but de cette fonction est assez similaire à la fonction OnBallTaken() ci-dessus
        /// </summary>
        public void OnBallReleased()
        {
            m_animator.SetBool(m_boolsHashes[(int)BaseAnimBools.IS_SHOOTING], false);
            if (m_isGoalWatchful)
                OnGoalEndWatchful();
        }

        public void OnTeamBoostLaunched()
        {
            m_animator.SetTrigger(m_triggersHashes[(int)BaseAnimTriggers.TEAM_BOOST_LAUNCHED]);
        }

        public void OnGoalScored(bool partOfScorerTeam, bool isScorer, bool isMoving)
        {
            // Characters who did not score drop any pending celebration, so a choice left from an
            // earlier goal cannot be launched.
            if(!isScorer)
            {
                m_chosenCelebration = null;
                return;
            }
            // With no settings asset, any previous m_chosenCelebration is left as it is.
            if (m_celebrationAnimsSettings == null)
                return;
            // This line runs only when isScorer is true, so !isScorer passes false and the pick is
            // limited to entries whose CanBeUsedAsDefault is false.
            if (partOfScorerTeam)
                m_chosenCelebration = m_celebrationAnimsSettings.GetCelebrationAnimData(!isScorer);
        }

        public void LaunchChosenCelebration()
        {
            if (m_chosenCelebration != null)
            {
                // Clearing the choice after launching makes this a one-shot call: a second call
                // before the next goal does nothing.
                LaunchCelebration(m_chosenCelebration.AnimId);
                m_chosenCelebration = null;
            }
        }

        private void LaunchCelebration(int celebrationId)
        {
            m_animator.SetTrigger(m_triggersHashes[(int)BaseAnimTriggers.MUST_CELEBRATE]);
            m_animator.SetInteger(m_intsHashes[(int)BaseAnimInts.CELEBRATION], celebrationId);
        }

        public void StopCelebration()
        {
            // Writes -1 to CELEBRATION instead of a valid animation id; the MUST_CELEBRATE trigger
            // is left untouched.
            m_animator.SetInteger(m_intsHashes[(int)BaseAnimInts.CELEBRATION], -1);
        }

        private void ResetAnimStates(bool stopRunning = true)
        {
            // OnStoppedRunning clears IS_RUNNING only when stopRunning is true, which is the
            // default used at game start and at each new period.
            if (stopRunning)
                OnStoppedRunning();
            m_animator.SetBool(m_boolsHashes[(int)BaseAnimBools.IS_SHOOTING], false);
            m_animator.SetBool(m_boolsHashes[(int)BaseAnimBools.HAS_FALLEN], false);
            m_animator.SetBool(m_boolsHashes[(int)BaseAnimBools.IS_CHARGING], false);

            if (m_isGoalWatchful)
                OnGoalEndWatchful();
        }
        #endregion

        public void HasPassed()
        {
            m_animator.SetTrigger(m_triggersHashes[(int)BaseAnimTriggers.PASS]);
            if (m_isGoalWatchful)
                OnGoalEndWatchful();
        }

        public void OnChargeStart()
        {
            m_animator.SetBool(m_boolsHashes[(int)BaseAnimBools.IS_CHARGING], true);
            if (m_isGoalWatchful)
                OnGoalEndWatchful();
        }

        public void HasCharged()
        {
            m_animator.SetBool(m_boolsHashes[(int)BaseAnimBools.IS_CHARGING], false);
            if (m_isGoalWatchful)
                OnGoalEndWatchful();
        }

        public void OnStartRunning()
        {
            m_animator.SetBool(m_boolsHashes[(int)BaseAnimBools.IS_RUNNING], true);
        }

        public void OnStoppedRunning()
        {
            m_animator.SetBool(m_boolsHashes[(int)BaseAnimBools.IS_RUNNING], false);
        }

        public void OnShootStart()
        {
            m_animator.SetBool(m_boolsHashes[(int)BaseAnimBools.IS_SHOOTING], true);
            if (m_isGoalWatchful)
                OnGoalEndWatchful();
        }

        public void OnShoot()
        {
            m_animator.SetBool(m_boolsHashes[(int)BaseAnimBools.IS_SHOOTING], false);
            if (m_isGoalWatchful)
                OnGoalEndWatchful();
        }
        
        /// <summary>
        /// Clears shooting and charging, then chooses the reaction. A fall sets HAS_FALLEN and
        /// returns m_fallAnimTime (0.5 by default); otherwise the WAS_CHARGED trigger fires and
        /// m_chargeAnimTime is returned. HAS_FALLEN stays set until OnBecameActive or
        /// ResetAnimStates clears it.
        /// </summary>
        public float OnBecameInactive(bool hasFallen)
        {
            m_animator.SetBool(m_boolsHashes[(int)BaseAnimBools.IS_SHOOTING], false);
            m_animator.SetBool(m_boolsHashes[(int)BaseAnimBools.IS_CHARGING], false);
            if (hasFallen)
            {
                m_animator.SetBool(m_boolsHashes[(int)BaseAnimBools.HAS_FALLEN], true);
                return m_fallAnimTime;
            }
            else
            {
                m_animator.SetTrigger(m_triggersHashes[(int)BaseAnimTriggers.WAS_CHARGED]);
                return m_chargeAnimTime;
            }
        }

        public void OnBecameActive()
        {
            m_animator.SetBool(m_boolsHashes[(int)BaseAnimBools.HAS_FALLEN], false);
        }

        /// <summary>
        /// Empty virtual hooks for faceoff events, which subclasses may override.
        /// </summary>
        public virtual void OnFaceoffStarted()
        {
        }

        public virtual void OnFaceoffProgressed()
        {

        }

        public virtual void OnFaceoffEnded()
        {
        }

        /// <summary>
        /// DIVE_X and DIVE_Y are written in the same call as the HAS_DIVED trigger, so all three
        /// are set together before the Animator next updates.
        /// </summary>
        public void OnDive(int diveX, int diveY)
        {
            if (m_isGoalWatchful)
                OnGoalEndWatchful();

            m_animator.SetTrigger(m_triggersHashes[(int)BaseAnimTriggers.HAS_DIVED]);
            m_animator.SetInteger(m_intsHashes[(int)BaseAnimInts.DIVE_X], diveX);
            m_animator.SetInteger(m_intsHashes[(int)BaseAnimInts.DIVE_Y], diveY);
        }

        public void HasGrabbedBall()
        {
            m_animator.SetTrigger(m_triggersHashes[(int)BaseAnimTriggers.HAS_GRABBED_BALL]);
            if (m_isGoalWatchful)
                OnGoalEndWatchful();
        }

        /// <summary>
        /// Calling this again while already watchful leaves the Animator untouched, and
        /// OnGoalEndWatchful works the same way in reverse.
        /// </summary>
        public void OnGoalStartWatchful()
        {
            if(!m_isGoalWatchful)
            {
                m_animator.SetBool(m_boolsHashes[(int)BaseAnimBools.IS_GOAL_WATCHFUL], true);
                m_isGoalWatchful = true;
            }
        }

        public void OnGoalEndWatchful()
        {
            if (m_isGoalWatchful)
            {
                m_animator.SetBool(m_boolsHashes[(int)BaseAnimBools.IS_GOAL_WATCHFUL], false);
                m_isGoalWatchful = false;
            }
        }

        public bool IsGoalWatchful
        {
            get { return m_isGoalWatchful; }
        }

        public void OnChargeAvoided()
        {
            m_animator.SetTrigger(m_triggersHashes[(int)BaseAnimTriggers.AVOIDED_CHARGE]);
        }

        /// <summary>
        /// Empty virtual cheerleader hooks, which subclasses may override.
        /// </summary>
        public virtual void PlayCheerleaderAnim(int cheerleaderAnim = 0)
        {

        }

        public virtual void StopCheerleaderAnim()
        {

        }

        /// <summary>
        /// Lets callers read the pending celebration, for example its AnimDuration, before it is
        /// launched; it is null once launched or cleared.
        /// </summary>
        public CelebrationAnimationsSettings.CelebrationAnimData ChosenCelebration
        {
            get { return m_chosenCelebration; }
        }
    }
}
