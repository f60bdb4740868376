/*
 * Tracks the ball's physics state and who holds it, and drives shots, passes and pickups. Callers
 * move it through a match with Init, the On* hooks and UpdateBall/FixedUpdateBall. A shot or pass
 * releases the current owner, zeroes the rigidbody's velocity and queues a force that
 * FixedUpdateBall applies on its next call. TryOwnBall filters pickup attempts by shot timing,
 * pass target and relative speed, and every ownership change goes through OnBallOwnerChanged,
 * which shifts the current owner to last owner and fires the registered callback. Released
 * characters go into a list that a coroutine scans to re-enable their collisions with the ball
 * after a short delay.
 */
using LanvaNix.Gameplay.Characters;
using System;
using System.Collections;
using UnityCustom;
using UnityCustom.CustomUtils;
using UnityEngine;

namespace LanvaNix.Gameplay.GameFields
{
    /// <summary>
    /// m_ballRenderers, m_collider and m_rigidbody are used without null checks, so they must be
    /// assigned in the inspector.
    /// </summary>
    public class Ball : MonoBehaviour
    {
        [SerializeField]
        private BallRenderers m_ballRenderers;
        [SerializeField]
        private float m_forceToCancelVelocityCoef = 1.0f;
        /// <summary>
        /// Seconds after OnShootEnd during which IsStillConsideredAsShooting still reports a shot;
        /// UpdateBall clears m_shootEndTime once this has passed.
        /// </summary>
        [SerializeField]
        private float m_shootEndTimeTolerance = 0.1f;
        /// <summary>
        /// Delay in seconds after OnShoot before FixedUpdateBall copies the velocity into
        /// m_lastShootSpeed.
        /// </summary>
        [SerializeField]
        private float m_timeBeforeRecordingShootSpeed = 0.04f;
        [SerializeField]
        [Header("Physics")]
        private Collider m_collider;
        [SerializeField]
        private Rigidbody m_rigidbody;        
        /// <summary>
        /// A shot ends when the ball touches a collider on any of these layers, checked in
        /// OnCollisionEnter.
        /// </summary>
        [SerializeField]
        private LayerMask m_stopShootLayers;
        /// <summary>
        /// -1 means no shot is in flight; IsShooting tests for a value above -1.
        /// </summary>
        [NonSerialized]
        private float m_shootStartTime = -1.0f;
        /// <summary>
        /// -1 means no recent shot end; otherwise it holds the Time.time of the last OnShootEnd.
        /// </summary>
        [NonSerialized]
        private float m_shootEndTime = -1.0f;

        /// <summary>
        /// Seconds between scans of m_ignoreCollisionsDatas. It is read once when the coroutine
        /// starts, so edits take effect only after a restart.
        /// </summary>
        [SerializeField]
        [Header("Ball owning")]
        private float m_bodyIgnoreCollisionsCheckFreq = 0.05f;
        /// <summary>
        /// Seconds a released character stays on the delayed list before its collisions with the
        /// ball are restored. It is also how long after a change TryOwnBall refuses the previous
        /// owner.
        /// </summary>
        [SerializeField]
        private float m_bodyIgnoreCollisionTime = 0.1f;
        /// <summary>
        /// Characters waiting for their collisions with the ball to be re-enabled; Init sizes it
        /// and CheckIgnoredCharacterCollisions drains it.
        /// </summary>
        [NonSerialized]
        private FixedSizeArray<IgnoredCharacterCollisionsData> m_ignoreCollisionsDatas;
        [NonSerialized]
        private Character m_currentBallOwner;
        /// <summary>
        /// Owner before the latest change; it becomes null when a change happens while the ball is
        /// already loose.
        /// </summary>
        [NonSerialized]
        private Character m_lastBallOwner;
        /// <summary>
        /// Last non-null previous owner; unlike m_lastBallOwner it is never cleared by a
        /// loose-to-loose change.
        /// </summary>
        [NonSerialized]
        private Character m_lastOwnerCharacter;
        [NonSerialized]
        private float m_lastOwnerChangedTime;
        /// <summary>
        /// Set by OnBallReleased(true) and read by TryOwnBall to report a take after a charge; each
        /// successful TryOwnBall clears it.
        /// </summary>
        [NonSerialized]
        private bool m_wasLastOwnerCharged;
        /// <summary>
        /// Single listener: RegisterOnBallOwnerChanged replaces it rather than adding to it.
        /// </summary>
        [NonSerialized]
        private Action<Character, bool> m_onOwnerChanged;

        [SerializeField]
        [Header("Passing")]
        private float m_passDestinationAttractionForce = 1.0f;
        /// <summary>
        /// Squared distance, so the default 2.0 stops steering within about 1.41 units of the
        /// target.
        /// </summary>
        [SerializeField]
        private float m_minSqrDistanceForAdditionalAttraction = 2.0f;
        /// <summary>
        /// Upper bound on the sideways share of the ball's flat velocity that feeds the steering
        /// force.
        /// </summary>
        [SerializeField]
        private float m_maxLateralAttractionPercent = 0.5f;
        /// <summary>
        /// Seconds of the target's velocity added to its position, so steering aims at where the
        /// target will be.
        /// </summary>
        [SerializeField]
        private float m_attractionAnticipation = 0.1f;
        /// <summary>
        /// Non-null while a pass is in flight; cleared on pickup, on a miss and at faceoff
        /// preparation.
        /// </summary>
        [NonSerialized]
        private Character m_lastPassDestination;
        [NonSerialized]
        private float m_lastPassStartTime;
        /// <summary>
        /// Squared distance from the ball to the target's ball-detector front at the last fixed
        /// step; GetPassTargeCurrentToClosestSqrDistRatio compares it with
        /// m_closestSqrDistanceToPassTarget.
        /// </summary>
        [NonSerialized]
        private float m_lastSqrDistanceToPassTarget;
        [NonSerialized]
        private float m_closestSqrDistanceToPassTarget;

        [NonSerialized]
        private Character m_lastShooter;
        [NonSerialized]
        private Character m_lastPasser;
        [NonSerialized]
        private float m_lastShootChargeTime;
        [NonSerialized]
        private Action<GameObject, Collision> m_onShootStopped;
        [NonSerialized]
        private bool m_isInSuperShootMode;
        /// <summary>
        /// Set by OnShoot and cleared once FixedUpdateBall has recorded m_lastShootSpeed.
        /// </summary>
        [NonSerialized]
        private bool m_mustRecordShootSpeed;
        [NonSerialized]
        private Vector3 m_lastShootSpeed;

        /// <summary>
        /// Handle of the running CheckIgnoredCharacterCollisions coroutine, or null when stopped,
        /// so the start sites never launch a second copy.
        /// </summary>
        [NonSerialized]
        private Coroutine m_checkIgnoredCollisionsRoutine;

        /// <summary>
        /// A force queued by OnShoot or OnPass; FixedUpdateBall applies it at the start of its next
        /// call.
        /// </summary>
        [NonSerialized]
        private bool m_mustApplyForceToBall;
        [NonSerialized]
        private Vector3 m_nextForceToApply;

        /// <summary>
        /// Stops the collision-check coroutine along with any other coroutine started by this
        /// component.
        /// </summary>
        private void OnDestroy()
        {
            StopAllCoroutines();
        }

        /// <summary>
        /// Reuses an existing ignore list by clearing it, so a later call with a different
        /// maxPlayers keeps the first list. Otherwise it creates a list with room for maxPlayers
        /// entries. It then resets the timing state and re-initialises the renderers.
        /// </summary>
        public void Init(int maxPlayers = 10)
        {
            if(this.m_ignoreCollisionsDatas == null)
            {
                this.m_ignoreCollisionsDatas = new FixedSizeArray<IgnoredCharacterCollisionsData>(maxPlayers);
            }
            else
            {
                this.m_ignoreCollisionsDatas.Clear();
            }
            this.m_lastOwnerChangedTime = 0.0f;
            this.m_shootEndTime = -1.0f;

            m_ballRenderers.Init();
        }

        /// <summary>
        /// Closes the post-shot tolerance window. With tolerance 0.1 and a shot ended at t=5.00,
        /// the end time is kept at t=5.08 and reset to -1 at t=5.11.
        /// </summary>
        public void UpdateBall()
        {
            if (this.m_shootEndTime > -1.0f && Time.time - this.m_shootEndTime > this.m_shootEndTimeTolerance)
            {
                this.m_shootEndTime = -1.0f;
            }
        }

        /// <summary>
        /// Physics tick: applies any queued force, steers a pass in flight, tracks its distance to
        /// the target and records the shot speed once.
        /// </summary>
        public void FixedUpdateBall()
        {
            if (m_mustApplyForceToBall)
                ApplyDelayedForce();

            if (this.m_lastPassDestination != null)
            {
                // Aims at the target's pass position pushed ahead by its velocity times
                // m_attractionAnticipation.
                Vector3 directionToDestination = this.m_lastPassDestination.GetPassTargetPosition() + this.m_lastPassDestination.LinearVelocity * this.m_attractionAnticipation - this.Position;
                float sqrDistanceToDestination = directionToDestination.sqrMagnitude;
                // No steering once the ball is inside the threshold distance.
                if (sqrDistanceToDestination > this.m_minSqrDistanceForAdditionalAttraction)
                {
                    Vector3 ballFlatVelocity = this.m_rigidbody.velocity;
                    ballFlatVelocity.y = 0.0f;
                    float ballFlatSpeed = ballFlatVelocity.magnitude;
                    // A ball with no horizontal speed gets no steering, which also avoids dividing
                    // by zero below.
                    if (ballFlatSpeed != 0.0f)
                    {
                        Vector3 normalizedDirectionToDestination = directionToDestination.normalized;
                        // Horizontal vector perpendicular to the direction to the target.
                        Vector3 lateralAttractionDirection = Vector3.Cross(Vector3.up, normalizedDirectionToDestination);
                        // The dot product of the unit flat velocity with that perpendicular
                        // measures how far the ball heads off to the side. It is clamped to
                        // ±m_maxLateralAttractionPercent, and the force pushes against it, scaled
                        // by mass, attraction and speed. Example: for a target at ball height,
                        // speed 10 at 30° off course gives dot 0.5; with max 0.5, mass 1 and
                        // attraction 1, the force is 5 back toward the line.
                        Vector3 lateralAttraction = -Mathf.Clamp(Vector3.Dot(ballFlatVelocity / ballFlatSpeed, lateralAttractionDirection), -this.m_maxLateralAttractionPercent, this.m_maxLateralAttractionPercent) * lateralAttractionDirection * this.m_rigidbody.mass * this.m_passDestinationAttractionForce * ballFlatSpeed;
                        this.m_rigidbody.AddForce(lateralAttraction);
                    }
                }
                // Distance is measured to the ball detector's front, not to the pass target
                // position used for steering, and the smallest value seen is kept.
                this.m_lastSqrDistanceToPassTarget = (this.m_lastPassDestination.BallDetector.GetFrontPosition() - this.Position).sqrMagnitude;
                if (this.m_lastSqrDistanceToPassTarget < this.m_closestSqrDistanceToPassTarget)
                {
                    this.m_closestSqrDistanceToPassTarget = this.m_lastSqrDistanceToPassTarget;
                }
            }
            
            // Records once, after m_timeBeforeRecordingShootSpeed has elapsed since OnShoot, so
            // the value is read after the queued shot force has had time to act.
            if(m_mustRecordShootSpeed && Time.time - m_shootStartTime >= m_timeBeforeRecordingShootSpeed)
            {
                m_lastShootSpeed = LinearVelocity;
                m_mustRecordShootSpeed = false;
            }
        }

        private void ApplyDelayedForce()
        {
            // The flag is cleared first so each queued force is applied only once.
            m_mustApplyForceToBall = false;
            m_rigidbody.AddForce(m_nextForceToApply, ForceMode.VelocityChange);
        }

        /// <summary>
        /// Damps velocity by 5% per call: 10 becomes 9.5, then 9.025, and about 4.9 after 14 calls.
        /// </summary>
        public void OnGoalScoredFixedUpdate()
        {
            this.m_rigidbody.velocity *= 0.95f;
        }

        public void OnGameStarted()
        {
            this.ResetVelocity();
        }
        /// <summary>
        /// Stops the ball, clears trails and any pass in flight, and starts the collision-check
        /// coroutine if it is not already running.
        /// </summary>
        public void OnFaceoffPreparationStarted()
        {
            this.ResetVelocity();
                        
            m_ballRenderers.OnFaceoffPreparationStarted();
            this.m_lastPassDestination = null;
            if (m_checkIgnoredCollisionsRoutine == null)
            {
                m_checkIgnoredCollisionsRoutine = StartCoroutine(this.CheckIgnoredCharacterCollisions());
            }
        }

        /// <summary>
        /// Hides the ball. The handle is nulled so SetBallReadyForGame and
        /// OnFaceoffPreparationStarted can start the coroutine again.
        /// </summary>
        public void OnGameIntroStarted()
        {
            base.gameObject.SetActive(false);
            if (m_checkIgnoredCollisionsRoutine != null)
            {
                StopCoroutine(m_checkIgnoredCollisionsRoutine);
                this.m_checkIgnoredCollisionsRoutine = null;
            }
        }

        public void SetBallReadyForGame()
        {
            // The object must be active before StartCoroutine, because Unity refuses to start a
            // coroutine on an inactive GameObject.
            base.gameObject.SetActive(true);
            m_ballRenderers.Init();
            if (m_checkIgnoredCollisionsRoutine == null)
            {
                this.m_checkIgnoredCollisionsRoutine = StartCoroutine(this.CheckIgnoredCharacterCollisions());
            }
        }
        
        /// <summary>
        /// Needs a current owner, because ReleaseBall calls into the owner and a loose ball would
        /// throw. That owner becomes m_lastShooter and m_lastBallOwner; the velocity is zeroed and
        /// shootForce is queued as a velocity change for the next FixedUpdateBall.
        /// </summary>
        public void OnShoot(Vector3 shootForce, float shootChargeTime, bool isSuperShoot)
        {
            this.m_lastShootChargeTime = shootChargeTime;
            this.m_lastShooter = this.m_currentBallOwner;
            this.m_shootStartTime = Time.time;

            ReleaseBall(this.m_currentBallOwner);

            this.AddForceToCancelVelocity(shootForce);
            this.m_mustApplyForceToBall = true;
            this.m_nextForceToApply = shootForce;

            if (isSuperShoot)
            {
                // Set only here; OnShootEnd clears it.
                this.m_isInSuperShootMode = isSuperShoot;
                m_ballRenderers.OnSuperShootBegin();
            }

            m_mustRecordShootSpeed = true;
        }

        /// <summary>
        /// Ends a shot: clears the start time, opens the tolerance window and switches super-shoot
        /// effects back to idle.
        /// </summary>
        public void OnShootEnd()
        {
            this.m_shootStartTime = -1.0f;
            this.m_shootEndTime = Time.time;
            
            if (this.m_isInSuperShootMode)
            {
                m_ballRenderers.OnSuperShootEnd();
                this.m_isInSuperShootMode = false;
            }
        }

        public bool IsShooting()
        {
            return this.m_shootStartTime > -1.0f;
        }

        /// <summary>
        /// True during a shot and for m_shootEndTimeTolerance seconds after it ends.
        /// </summary>
        public bool IsStillConsideredAsShooting()
        {
            return this.m_shootStartTime > -1.0f || (this.m_shootEndTime > -1.0f && Time.time - this.m_shootEndTime <= this.m_shootEndTimeTolerance);
        }

        /// <summary>
        /// Like OnShoot, this needs a current owner, and that owner is recorded as the passer. The
        /// starting distance is measured to the target's pass position and also seeds the closest
        /// distance, so the ratio starts at 1.
        /// </summary>
        public void OnPass(Vector3 passForce, Character passer, Character passDestination)
        {
            this.m_lastPasser = this.m_currentBallOwner;

            this.ReleaseBall(this.m_currentBallOwner);

            this.m_lastPassDestination = passDestination;
            this.m_lastSqrDistanceToPassTarget = (this.GetLastPassDestinationPosition() - this.Position).sqrMagnitude;
            this.m_closestSqrDistanceToPassTarget = this.m_lastSqrDistanceToPassTarget;
            this.m_lastPassStartTime = Time.time;

            this.AddForceToCancelVelocity(passForce);
            this.m_mustApplyForceToBall = true;
            this.m_nextForceToApply = passForce;
        }

        private Vector3 GetLastPassDestinationPosition()
        {
            return this.m_lastPassDestination.GetPassTargetPosition();
        }

        /// <summary>
        /// Rises above 1 once the ball moves away from its closest approach: closest 4 and current
        /// 9 give 2.25. Returns 0 when the closest distance is 0 so there is no division by zero.
        /// </summary>
        public float GetPassTargeCurrentToClosestSqrDistRatio()
        {
            if (m_closestSqrDistanceToPassTarget == 0)
                return 0.0f;
            return this.m_lastSqrDistanceToPassTarget / m_closestSqrDistanceToPassTarget;
        }

        /// <summary>
        /// Ends pass steering and distance tracking; TryOwnBall then treats the ball as loose
        /// instead of as a pass in flight.
        /// </summary>
        public void OnPassMissed()
        {
            this.m_lastPassDestination = null;
        }

        /// <summary>
        /// Puts the failed taker on the delayed list that restores its collisions with the ball.
        /// </summary>
        private void OnBallInterceptionFailed(Character newOwner)
        {
            this.IgnoreCharacterCollisionsDelayed(newOwner);
        }

        /// <summary>
        /// Checks run in order and the first refusal skips the rest: inactive taker, ball already
        /// owned, the previous owner within m_bodyIgnoreCollisionTime of the last change, then the
        /// per-character attempt cooldown. Only attempts that pass these four are stamped by
        /// OnTryOwnBallAttempt.
        /// </summary>
        public bool TryOwnBall(Character newOwner, GameActorsManager gameActorsManager)
        {
            if(newOwner.IsInactive())
            {
                return false;
            }

            if(m_currentBallOwner != null)
            {
                return false;
            }
            if(m_lastBallOwner == newOwner && Time.time - this.m_lastOwnerChangedTime < this.m_bodyIgnoreCollisionTime)
            {
                return false;
            }
            if (Time.time - newOwner.LastOwnBallAttemptTime < gameActorsManager.CharactersInteractionsSettings.MinTimeBetweenBallOwningAttempt)
            {
                return false;
            }
            newOwner.OnTryOwnBallAttempt();
            // The pass target skips every remaining check.
            if (newOwner != m_lastPassDestination)
            {
                if (newOwner.IsGoalKeeper)
                {
                    // During a shot or its tolerance window, a keeper takes the ball only if the
                    // manager allows it to stop the shot.
                    if (IsStillConsideredAsShooting() && !gameActorsManager.CanGoalKeeperStopBall(newOwner, this.m_rigidbody.velocity, this.m_lastBallOwner))
                    {
                        return false;
                    }
                }
                else
                {
                    // Field players cannot take a shot during its first NoShootInterceptionTime
                    // seconds.
                    if (this.IsShooting() && Time.time - this.m_shootStartTime < gameActorsManager.CharactersInteractionsSettings.NoShootInterceptionTime)
                    {
                        return false;
                    }
                    // Relative speed between ball and taker; for example, ball (8,0,0) and taker
                    // (2,0,0) give 6.
                    float speedDifference = (this.m_rigidbody.velocity - newOwner.LinearVelocity).magnitude;
                    if (this.m_lastPassDestination != null)
                    {
                        // A pass in flight is intercepted only when both the character and the
                        // manager allow it. A refusal schedules the taker on the delayed collision
                        // list.
                        if (!newOwner.CanInterceptPass() || !gameActorsManager.CanInterceptBall(m_lastBallOwner, newOwner, this, speedDifference))
                        {
                            OnBallInterceptionFailed(newOwner);
                            return false;
                        }
                        else
                        {
                            (Singleton<UnityCustom.MetaGame.GameStatistics.IStatisticsManager>.Instance as MetaGame.GameStatistics.StatisticsManager).OnBallIntercepted(newOwner.Team.IsAiTeam, newOwner.IsControlledByPlayer);
                        }
                    }
                    else if (speedDifference * speedDifference > gameActorsManager.CharactersInteractionsSettings.MaxSqrSpeedForInterception)
                    {
                        // A loose ball is refused when the squared relative speed, 36 in the
                        // example above, exceeds MaxSqrSpeedForInterception.
                        OnBallInterceptionFailed(newOwner);
                        return false;
                    }
                    else if (m_lastBallOwner != null && m_wasLastOwnerCharged)
                    {
                        // A take is reported only after a charge release and only when it goes to
                        // the other team.
                        if (newOwner.Team != m_lastBallOwner.Team)
                        {
                            (Singleton<UnityCustom.MetaGame.GameStatistics.IStatisticsManager>.Instance as MetaGame.GameStatistics.StatisticsManager).OnBallTaken(!newOwner.Team.IsAiTeam, newOwner.IsControlledByPlayer);
                        }
                    }
                }
            }

            // On success, any pass ends, ownership moves and the charged flag resets.
            this.m_lastPassDestination = null;
            this.OnBallOwnerChanged(newOwner);
            this.m_wasLastOwnerCharged = false;
            return true;
        }

        /// <summary>
        /// Gives the ball to newOwner without any pickup checks, releasing the current owner first.
        /// Passing null leaves the ball loose after that release.
        /// </summary>
        public void ForceOwnBall(Character newOwner)
        {
            if(this.m_currentBallOwner != null)
            {
                this.OnBallReleased();
            }
            this.m_lastPassDestination = null;
            this.OnBallOwnerChanged(newOwner);
        }

        /// <summary>
        /// Notifies the character, schedules it to regain collisions with the ball after the delay,
        /// then clears the owner. character must not be null.
        /// </summary>
        private void ReleaseBall(Character character, bool onBallTaken = false)
        {
            character.OnBallReleased(onBallTaken);
            this.IgnoreCharacterCollisionsDelayed(character);
            this.OnBallOwnerChanged(null);
        }
        
        /// <summary>
        /// Needs a current owner. TryOwnBall's result is ignored, so a refused newOwner leaves the
        /// ball loose, and the old owner, now m_lastBallOwner, is refused for
        /// m_bodyIgnoreCollisionTime.
        /// </summary>
        public void ChangeOwner(Character newOwner, GameActorsManager gameActorsManager)
        {
            this.ReleaseBall(this.m_currentBallOwner, true);
            this.TryOwnBall(newOwner, gameActorsManager);
        }

        /// <summary>
        /// m_wasLastOwnerCharged is set after ReleaseBall so it describes the release just made;
        /// ForceOwnBall uses the default false.
        /// </summary>
        public void OnBallReleased(bool onCharge = false)
        {
            this.ReleaseBall(this.m_currentBallOwner, true);
            this.m_wasLastOwnerCharged = onCharge;
        }

        /// <summary>
        /// Single path for every ownership change. The old owner moves to m_lastBallOwner. A
        /// loose-to-loose change, as when a pass hits a character, sets it to null while
        /// m_lastOwnerCharacter keeps the last real owner.
        /// </summary>
        private void OnBallOwnerChanged(Character newOwner)
        {
            this.m_lastBallOwner = this.m_currentBallOwner;
            if (this.m_lastBallOwner != null)
            {
                this.m_lastOwnerCharacter = this.m_lastBallOwner;
            }
            this.m_currentBallOwner = newOwner;
            if (this.m_currentBallOwner != null)
            {
                // The flag tells the new owner whether the ball came directly from another owner.
                this.m_currentBallOwner.OnBallTaken(this, this.m_lastBallOwner != null);
                // The holder ignores the ball's collider while carrying it; a release restores
                // this later through the delayed list.
                this.m_currentBallOwner.IgnoreCollisionWith(this.m_collider, true);
                // Catching a shot in flight ends it with no collision data.
                if (this.IsShooting())
                {
                    this.OnShootStopped(newOwner.gameObject, null);
                }
            }
            this.m_lastOwnerChangedTime = Time.time;

            if (this.m_onOwnerChanged != null)
            {
                // The second argument is always false on this path.
                this.m_onOwnerChanged.Invoke(newOwner, false);
            }
        }

        public void ResetVelocity()
        {
            this.m_rigidbody.velocity = Vector3Utils.VECTOR3_ZERO;
            this.m_rigidbody.angularVelocity = Vector3Utils.VECTOR3_ZERO;
        }

        /// <summary>
        /// Refreshes the timestamp if the character is already listed, so repeated releases do not
        /// add duplicates; otherwise it appends a new entry.
        /// </summary>
        private void IgnoreCharacterCollisionsDelayed(Character character)
        {
            for (int i = this.m_ignoreCollisionsDatas.Count - 1; i > -1; --i)
            {
                if (this.m_ignoreCollisionsDatas[i].character == character)
                {
                    this.m_ignoreCollisionsDatas[i].ResetTime();
                    return;
                }
            }
            this.m_ignoreCollisionsDatas.Add(new IgnoredCharacterCollisionsData(character));
        }

        /// <summary>
        /// Every m_bodyIgnoreCollisionsCheckFreq seconds, restores collisions for entries older
        /// than m_bodyIgnoreCollisionTime. With the defaults, a release at t=3.00 is restored at
        /// the first check after t=3.10, by about t=3.15.
        /// </summary>
        private IEnumerator CheckIgnoredCharacterCollisions()
        {
            // One WaitForSeconds is reused for every wait instead of allocating a new one on each
            // loop.
            WaitForSeconds timer = new WaitForSeconds(m_bodyIgnoreCollisionsCheckFreq);
            while (true)
            {
                yield return timer;

                // Walks backward, so RemoveAndSwapWithLast only moves an entry that was already
                // checked into slot i.
                int i = this.m_ignoreCollisionsDatas.Count - 1;
                while(i > -1)
                {
                    if(Time.time - this.m_ignoreCollisionsDatas[i].ignoreTime > this.m_bodyIgnoreCollisionTime)
                    {
                        this.m_ignoreCollisionsDatas[i].character.IgnoreCollisionWith(this.m_collider, false);
                        this.m_ignoreCollisionsDatas.RemoveAndSwapWithLast(i);
                    }
                    i--;
                }
            }
        }

        /// <summary>
        /// Zeroes linear and angular velocity so the queued force starts from rest.
        /// </summary>
        private void AddForceToCancelVelocity(Vector3 newDirectionNonNormalized)
        {
            this.m_rigidbody.velocity = Vector3Utils.VECTOR3_ZERO;
            this.m_rigidbody.angularVelocity = Vector3Utils.VECTOR3_ZERO;
        }

        private Vector3 GetForceToCancelVelocity(Vector3 newDirectionNonNormalized)
        {
            if (this.m_lastBallOwner != null)
            {
                newDirectionNonNormalized.y = 0.0f;
                Vector3 directionNormalized = newDirectionNonNormalized.normalized;
                Vector3 lateralVector = Vector3.Cross(Vector3.up, directionNormalized);
                Vector3 velocityOrthogonalToDirection = this.LinearVelocity - (this.m_lastBallOwner.LinearVelocity - Vector3.Dot(this.m_lastBallOwner.LinearVelocity, lateralVector) * lateralVector);
                float velocityOrthogonalToDirectionMagnitude = velocityOrthogonalToDirection.magnitude;
                Vector3 forceToCancelLateralVelocity = (directionNormalized - velocityOrthogonalToDirection / velocityOrthogonalToDirectionMagnitude).normalized;
                return forceToCancelLateralVelocity * velocityOrthogonalToDirectionMagnitude * m_rigidbody.mass * this.m_forceToCancelVelocityCoef;
            }
            return Vector3Utils.VECTOR3_ZERO;
        }

        public void AddForce(Vector3 force, ForceMode forceMode)
        {
            this.m_rigidbody.AddForce(force, forceMode);
        }

        /// <summary>
        /// Unity collision callback. A shot ends on any layer in m_stopShootLayers. Otherwise, a
        /// pass in flight counts as missed when it touches any character other than the passer,
        /// found on the hit object or one of its parents.
        /// </summary>
        public void OnCollisionEnter(Collision collision)
        {
            if (this.IsShooting())
            {
                if (PhysicsUtils.IsLayerInMask(collision.collider.gameObject.layer, this.m_stopShootLayers))
                {
                    this.OnShootStopped(collision.gameObject, collision);
                }
            }
            else if (this.m_lastPassDestination != null)
            {
                Character character = collision.gameObject.GetComponentInParent<Character>();
                if (character != null && character != this.m_lastPasser)
                {
                    this.OnPassMissed();
                    this.OnBallOwnerChanged(null);
                }
            }
        }

        /// <summary>
        /// The callback runs before OnShootEnd, so listeners still see IsShooting and the
        /// super-shoot flag as true.
        /// </summary>
        private void OnShootStopped(GameObject gameObject, Collision collision)
        {
            if (this.m_onShootStopped != null)
            {
                this.m_onShootStopped.Invoke(gameObject, collision);
            }
            this.OnShootEnd();
        }

        /// <summary>
        /// Replaces any earlier listener; passing null removes it.
        /// </summary>
        public void RegisterOnBallOwnerChanged(Action<Character, bool> action)
        {
            this.m_onOwnerChanged = action;
        }

        public void RegisterOnShootStopped(Action<GameObject, Collision> action)
        {
            this.m_onShootStopped = action;
        }

        /// <summary>
        /// Only notifies the owner; the ball's own owner fields stay unchanged.
        /// </summary>
        public void OnGoalScored()
        {
            if (this.m_currentBallOwner != null)
            {
                this.m_currentBallOwner.OnBallReleased();
            }
        }

        public bool IsSuperShoot()
        {
            return this.IsShooting() && this.m_isInSuperShootMode;
        }

        public bool IsConsideredSuperShoot()
        {
            return this.IsStillConsideredAsShooting() && this.m_isInSuperShootMode;
        }

        public Vector3 Position
        {
            get
            {
                // Local position, relative to the parent transform.
                return transform.localPosition;
            }
        }

        public Vector3 LinearVelocity
        {
            get
            {
                return this.m_rigidbody.velocity;
            }
        }

        public Vector3 FlatLinearVelocity
        {
            get
            {
                Vector3 velocity = this.m_rigidbody.velocity;
                velocity.y = 0.0f;
                return velocity;
            }
        }

        /// <summary>
        /// Returns the owner's facing while the ball is held, otherwise the direction of travel; a
        /// stationary loose ball gives a zero vector.
        /// </summary>
        public Vector3 GetTrajectory()
        {
            if (this.m_currentBallOwner == null)
            {
                return this.LinearVelocity.normalized;
            }
            return this.m_currentBallOwner.Forward;
        }

        public Vector3 GetBallOrOwnerPosition()
        {
            if (this.m_currentBallOwner != null)
            {
                return this.m_currentBallOwner.Position;
            }
            return this.Position;
        }

        /// <summary>
        /// Time of a character's latest release, which the coroutine compares against
        /// m_bodyIgnoreCollisionTime.
        /// </summary>
        private struct IgnoredCharacterCollisionsData
        {
            public Character character;
            public float ignoreTime;

            public IgnoredCharacterCollisionsData(Character character)
            {
                this.character = character;
                this.ignoreTime = Time.time;
            }

            public void ResetTime()
            {
                this.ignoreTime = Time.time;
            }
        }

        public Collider MainCollider
        {
            get
            {
                return this.m_collider;
            }
        }

        public Character CurrentOwner
        {
            get
            {
                return this.m_currentBallOwner;
            }
        }

        public Character LastBallOwner
        {
            get
            {
                return this.m_lastBallOwner;
            }
        }

        public float LastOwnerChangedTime
        {
            get
            {
                return this.m_lastOwnerChangedTime;
            }
        }

        public Character LastPassDestination
        {
            get
            {
                return this.m_lastPassDestination;
            }
        }

        public float LastPassStartTime
        {
            get
            {
                return this.m_lastPassStartTime;
            }
        }

        public Character LastShooter
        {
            get
            {
                return this.m_lastShooter;
            }
        }

        public Character LastPasser
        {
            get
            {
                return this.m_lastPasser;
            }
        }

        public float LastShootChargeTime
        {
            get
            {
                return this.m_lastShootChargeTime;
            }
        }

        /// <summary>
        /// -1 when no shot is in flight.
        /// </summary>
        public float ShootStartTime
        {
            get
            {
                return this.m_shootStartTime;
            }
        }

        public Vector3 LastShootSpeed
        {
            get
            {
                return this.m_lastShootSpeed;
            }
        }

        public Character LastOwnerCharacter
        {
            get
            {
                return m_lastOwnerCharacter;
            }
        }
    }
}
