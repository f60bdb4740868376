/*
 * Runs a two-team ball match in Unity. It holds the ball, the game field and a TeamData array, and
 * passes each match event (game intro, faceoff, goal, period end, match end) on to both teams, the
 * ball and the field, usually as separate Update and FixedUpdate steps. OnActorsLoaded and the
 * GameField setter must supply the ball, teams and field before InitActors runs, and
 * IsLoadingComplete reports when all three are set. Passes, shots, charges, grabs and goalkeeper
 * dives are settled by comparing characteristic coefficients of the two characters involved. Each
 * result feeds both the per-match stats container and the global statistics singleton. Ball
 * ownership is refused from start-up, and again after each goal, until OnGameStarted.
 */
using System;
using UnityEngine;
using UnityCustom.MetaGame.GameStatistics;
using UnityCustom.Saves;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.GameFields;
using LanvaNix.Gameplay.Stats;
using LanvaNix.Gameplay.Settings;
using LanvaNix.MetaGame.GameStatistics;
using LanvaNix.GameConfiguration;
using LanvaNix.Saves;
using LanvaNix.CustomAnalytics;

namespace LanvaNix.Gameplay
{
	public class GameActorsManager : MonoBehaviour
	{
        /// <summary>
        /// Possession as seen by one given character. The integer values are exactly what
        /// GetBallPossessionStatusToInt returns, so -1 means nobody holds the ball.
        /// </summary>
        public enum BallPossessionStatus
        {
            NOT_OWNED = -1,
            OTHER_TEAM = 0,
            SAME_TEAM = 1,
        	OWNED_BY_CHARACTER = 2
        };

        /// <summary>
        /// Most loops in this class run over exactly this many teams. GetOpponents, SetGoalForTeams
        /// and the (index + 1) % 2 opponent lookup in InitActors also assume two teams indexed 0
        /// and 1.
        /// </summary>
        public const int C_TEAMS_CNT = 2;

        [SerializeField]
        [Header("Team settings")]
        private TeamStatusSettings m_teamStatusSettings;
        /// <summary>
        /// One entry per team match index. SetTeamBoostData applies these only when the array
        /// length equals C_TEAMS_CNT.
        /// </summary>
        [SerializeField]
        private TeamBoostSettings[] m_teamBoostSettings;

        [SerializeField]
        [Header("Actors Location")]
        private GameActorsLocations m_gameActorLocations;

        [SerializeField]
        [Header("Players interactions")]
        private CharactersInteractionsSettings m_charactersInteractionsSettings;
        
        [NonSerialized]
        private InGameStatsContainer m_statsContainer;

        /// <summary>
        /// Counts down fixed updates until CheckIfShootIsInBounds runs for the latest shot. A value
        /// of 0 or below means no check is pending; it is set to -1 after the check and at game
        /// start.
        /// </summary>
        [NonSerialized]
        private int m_nextShootInBoundsCheckFramesRemaining = 0;

        [NonSerialized]
        private TeamData[] m_teamsData;
        [NonSerialized]
        private Ball m_ball = null;
        [NonSerialized]
        private GameField m_gameField;

        /// <summary>
        /// Flipped on each new period. It decides which placement slot each team index takes for
        /// faceoffs and intros, and which team GetCurrentFaceoffCoef treats as the left one.
        /// </summary>
        private bool m_areTeamsReversed = false;

        /// <summary>
        /// Set by OnGoalScored to the team whose target goal was entered. IsPartOfScoringTeam
        /// compares against it.
        /// </summary>
        private TeamData m_lastScoringTeam = null;

        /// <summary>
        /// Called with team 0's and then team 1's TotalShoots each time a shot is judged in bounds.
        /// </summary>
        private Action<int, int> m_onShootInBoundsPerformed;
        
        /// <summary>
        /// A team wins the faceoff in UpdateFaceoff once its CurrentFaceoffCoef reaches this value.
        /// </summary>
        [SerializeField]
        private float m_maxFaceoffCoef = 1.0f;
        
        [Header("Stats")]
        [SerializeField]
        private int m_framesBeforeShootInBoundsCheck = 3;
        
        /// <summary>
        /// Starts true, so TryOwnBall does nothing until OnGameStarted clears it. OnGoalScored sets
        /// it back to true.
        /// </summary>
        private bool m_disableBallOwning = true;

        /// <summary>
        /// Requires m_ball, m_gameField and m_teamsData to be assigned already. The steps are:
        /// initialise the ball and hook its shoot-stopped callback, initialise the field, assign
        /// goals with default sides, start each team against its opponent, apply boosts, then build
        /// fresh game stats.
        /// </summary>
        public void InitActors(Action<int> onGoalScored, GameMatchConfiguration gameMatchConfiguration)
        {
            m_ball.Init(10);
            m_ball.RegisterOnShootStopped(OnShootStopped);

            m_gameField.Init(onGoalScored, m_ball, m_teamsData);
            // With sides not reversed, team 0 attacks goal 1 and defends goal 0, and team 1 the
            // opposite.
            SetGoalForTeams();

            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                // (index + 1) % 2 gives the opponent: team 1 gets team 0 and team 0 gets team 1.
                m_teamsData[teamMatchIdx].OnNewGame(this, m_teamsData[(teamMatchIdx + 1) % 2], m_teamStatusSettings);
            }

            SetTeamBoostData();
            
            // The stats container is created only once and then reused. CreateGameStats below runs
            // on every InitActors, so each match starts new stats in the same container.
            if(m_statsContainer == null)
            {
                m_statsContainer = new InGameStatsContainer();
            }
            
            m_statsContainer.CreateGameStats(gameMatchConfiguration);
        }

        private void SetTeamBoostData()
        {
            // When the settings count does not match the team count, no team receives boost
            // settings from here.
            if(m_teamBoostSettings.Length != C_TEAMS_CNT)
            {
                return;
            }

            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                m_teamsData[teamMatchIdx].SetTeamBoost(m_teamBoostSettings[teamMatchIdx]);
            }
        }

        /// <summary>
        /// Per-frame step. Teams update first. A pass is checked for failure only while the ball
        /// has a pass destination, and a missed pass tells every team the ball has no owner. A shot
        /// older than ShootMaxDuration seconds is ended. The ball updates last.
        /// </summary>
        public void UpdateGame()
        {
            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                m_teamsData[teamMatchIdx].UpdateTeam();
            }

            if(m_ball.LastPassDestination != null && IsPassMissed())
            {
                m_ball.OnPassMissed();
                OnBallOwnedChanged(null);
            }
            
            if(m_ball.IsShooting() && Time.time - m_ball.ShootStartTime >= m_charactersInteractionsSettings.ShootMaxDuration)
            {
                m_ball.OnShootEnd();
            }

            m_ball.UpdateBall();
        }

        public void FixedUpdateGame()
        {
            // This loop uses the array length rather than C_TEAMS_CNT, unlike the other team
            // loops.
            for(int teamMatchIdx=m_teamsData.Length-1; teamMatchIdx >-1; teamMatchIdx--)
            {
                m_teamsData[teamMatchIdx].FixedUpdateTeam();
            }

            m_ball.FixedUpdateBall();
            
            // The delayed shot check runs after the ball's fixed update, so it reads the ball's
            // velocity as it stands after that step.
            if(m_nextShootInBoundsCheckFramesRemaining > 0)
            {
                m_nextShootInBoundsCheckFramesRemaining--;
                if(m_nextShootInBoundsCheckFramesRemaining == 0)
                {
                    CheckIfShootIsInBounds();
                    // Setting -1 stops the check from repeating until ShootBall arms the countdown
                    // again.
                    m_nextShootInBoundsCheckFramesRemaining = -1;
                }
            }
        }

        /// <summary>
        /// Toggles the side reversal, then notifies both teams. The new orientation takes effect at
        /// the next placement for faceoff or intro.
        /// </summary>
        public void OnNewGamePeriod()
        {
            if(m_areTeamsReversed)
            {
                m_areTeamsReversed = false;
            }
            else
            {
                m_areTeamsReversed = true;
            }

            for(int teamMatchIdx=0; teamMatchIdx < C_TEAMS_CNT; teamMatchIdx++)
            {
                m_teamsData[teamMatchIdx].OnNewGamePeriod();
            }
        }

        /// <summary>
        /// Replays one period change per period already played, so side reversal matches the loaded
        /// period. Starting from false, two calls leave sides normal and three leave them reversed.
        /// Each call also runs every team's OnNewGamePeriod.
        /// </summary>
        public void OnOngoingGameLoaded(int currentPeriodx)
        {
            for(int periodIdx=0; periodIdx < currentPeriodx; periodIdx++)
            {
                OnNewGamePeriod();
            }
        }

        /// <summary>
        /// Forwards the same rotation angle to both teams. StopInputRotation undoes it the same
        /// way.
        /// </summary>
        public void RotateInputs(float inputRotationAngle)
        {
            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                m_teamsData[teamMatchIdx].RotateInputs(inputRotationAngle);
            }
        }

        public void StopInputRotation()
        {
            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                m_teamsData[teamMatchIdx].StopInputRotation();
            }
        }

        public void OnNewGame()
        {
            m_gameField.OnNewGame();
        }

        /// <summary>
        /// Teams start first, then the ball, then the field.
        /// </summary>
        public void OnGameStarted()
        {
            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                m_teamsData[teamMatchIdx].OnGameStarted();
            }

            m_ball.OnGameStarted();
            m_gameField.OnGameStarted();
            
            // Clears any shot check still counting down from before, so it cannot fire at the
            // start of play.
            m_nextShootInBoundsCheckFramesRemaining = -1;

            // Ball ownership is enabled last, after every actor has started.
            m_disableBallOwning = false;
        }

        public void OnGameEnd()
        {
            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                m_teamsData[teamMatchIdx].OnGameEnd();
            }
        }

        /// <summary>
        /// Polled while loading. The ball and teams come from OnActorsLoaded or the setters, and
        /// the field comes from the GameField setter.
        /// </summary>
        public bool IsLoadingComplete()
        {
            return m_ball != null && m_gameField != null && m_teamsData != null;
        }

        public void OnActorsLoaded(Ball ball, TeamData[] teams)
        {
            m_ball = ball;
            m_teamsData = teams;
        }

        public void ImmobilizeCharacters()
        {
            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                m_teamsData[teamMatchIdx].ImmobilizeCharacters();
            }
        }

        public void OnGoalStart()
        {
            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                m_teamsData[teamMatchIdx].OnGoalStart();
            }
        }

        /// <summary>
        /// Goal index i and team index i are notified together, so the field's Goals list needs at
        /// least two entries.
        /// </summary>
        public void OnGoalEnd()
        {
            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                m_gameField.Goals[teamMatchIdx].OnGoalEnd();
                m_teamsData[teamMatchIdx].OnGoalEnd();
            }
        }

        public void OnGoalScoredUpdate()
        {
            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                m_teamsData[teamMatchIdx].OnGoalUpdate();
            }
        }

        /// <summary>
        /// The ball steps before the teams here, which is the reverse of the order in
        /// FixedUpdateGame.
        /// </summary>
        public void OnGoalScoredFixedUpdate()
        {
            m_ball.OnGoalScoredFixedUpdate();

            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                m_teamsData[teamMatchIdx].FixedUpdateTeam();
            }
        }

        public void OnGameIntroStarted()
        {
            PlaceCharactersForGameIntro();

            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                m_teamsData[teamMatchIdx].OnGameIntroStarted();
            }

            m_ball.OnGameIntroStarted();
        }

        public void OnGameIntroEnd()
        {
            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                m_teamsData[teamMatchIdx].OnGameIntroEnd();
            }

            m_ball.SetBallReadyForGame();
        }

        /// <summary>
        /// Characters are frozen before goalkeeper stops and summary stats are computed. Teams and
        /// then the field are told that the period ended.
        /// </summary>
        public void OnGamePeriodEndStarted(int currentPeriodIdx, GameMatchConfiguration gameMatchConfiguration)
        {           
            ImmobilizeCharacters();

            m_statsContainer.ComputeGoalKeepersStops(m_teamsData, gameMatchConfiguration);
            m_statsContainer.UpdateSummaryStats(currentPeriodIdx, gameMatchConfiguration);

            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                m_teamsData[teamMatchIdx].OnPeriodEnd();
            }
            
            m_gameField.OnPeriodEnd();
        }

        public void OnGamePeriodEndUpdate()
        {
            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                m_teamsData[teamMatchIdx].OnGamePeriodEndUpdate();
            }
        }

        public void OnGamePeriodEndFixedUpdate()
        {
            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                m_teamsData[teamMatchIdx].FixedUpdateTeam();
            }
        }

        /// <summary>
        /// Moves everyone to faceoff spots and drops the ball from any holder. The false flag
        /// passed to OnBallReleased differs from the true used when a charge knocks the ball loose.
        /// </summary>
        public void OnGamePeriodStarted()
        {
            PlaceCharactersForFaceOff();

            if(m_ball.CurrentOwner != null)
            {
                m_ball.OnBallReleased(false);
            }

            m_ball.OnFaceoffPreparationStarted();
        }

        /// <summary>
        /// Same stat steps as at the end of a period, followed by achievement saving and the
        /// field's match-end handling with the winning team's config.
        /// </summary>
        public void OnGameMatchEndStarted(int currentPeriodIdx, GameMatchConfiguration gameMatchConfiguration)
        {
            ImmobilizeCharacters();

            m_statsContainer.ComputeGoalKeepersStops(m_teamsData, gameMatchConfiguration);
            m_statsContainer.UpdateSummaryStats(currentPeriodIdx, gameMatchConfiguration);

            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                m_teamsData[teamMatchIdx].OnGameMatchEnd();
            }
            
            // Must follow ComputeGoalKeepersStops above, because SaveGameAchievementsStats reads
            // the goalkeeper's ComputedGoalStops.
            SaveGameAchievementsStats();

            m_gameField.OnMatchEnd(gameMatchConfiguration.GetWinningTeam().TeamConfig);
        }
        
        /// <summary>
        /// Finds the player's team by the selected team id from the saves manager, matched against
        /// each TeamConfig.TeamId. It then reports that team's goalkeeper's computed stops to the
        /// statistics manager.
        /// </summary>
        private void SaveGameAchievementsStats()
        {
	        StatisticsManager statsManager = Singleton<IStatisticsManager>.Instance as StatisticsManager;
	        GameSavesManager saves = Singleton<IGameSavesManager>.Instance as GameSavesManager;
	        int playerTeamId = saves.GetSelectedTeamId();
	        TeamData playerTeamData = GetTeamFromTeamId(playerTeamId);
	        CharacterGameStats playerTeamGoalKeeperStats = m_statsContainer.GetStats(playerTeamData.GoalKeeper);
	        
	        statsManager.OnGoalStops(true, playerTeamGoalKeeperStats.ComputedGoalStops);
        }

        public void OnGameMatchEndUpdate()
        {
            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                m_teamsData[teamMatchIdx].OnGameMatchEndUpdate();
            }
        }

        public void OnGameMatchEndFixedUpdate()
        {
            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                m_teamsData[teamMatchIdx].FixedUpdateTeam();
            }
        }

        /// <summary>
        /// Both overloads look up stats by character id. This one takes the id from the character.
        /// </summary>
        public CharacterGameStats GetStats(Character character)
        {
            return m_statsContainer.GetStats(character.CharacterId);
        }

        public CharacterGameStats GetStats(int characterId)
        {
            return m_statsContainer.GetStats(characterId);
        }

        /// <summary>
        /// Ignored while ownership is disabled, that is before OnGameStarted and after a goal.
        /// Otherwise the ball decides.
        /// </summary>
        public void TryOwnBall(Character newOwner)
        {
            if(m_disableBallOwning)
            {
                return;
            }

            m_ball.TryOwnBall(newOwner, this);
        }

        /// <summary>
        /// Global pass statistics are recorded only when the character's pass succeeds. The first
        /// flag is true for a non-AI team; the second tells whether a player controls the passer.
        /// </summary>
        public bool TryPassBallTo(Character passingCharacter, Character passTarget)
        {
            if(passingCharacter.TryPassBallTo(passTarget))
            {
                StatisticsManager statsManager = Singleton<IStatisticsManager>.Instance as StatisticsManager;
                statsManager.OnPassPerformed(!passingCharacter.Team.IsAiTeam, passingCharacter.IsControlledByPlayer);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true as soon as a target is found, whatever TryPassBallTo returns. It returns
        /// false only when no teammate qualifies.
        /// </summary>
        public bool TryPassToClosestTeamMate(Character passingCharacter)
        {
            Character closestTeamMate = GetClosestTeamMateForPass(passingCharacter);

            if(closestTeamMate == null)
            {
                return false;
            }

            TryPassBallTo(passingCharacter, closestTeamMate);
            return true;
        }

        /// <summary>
        /// Picks the nearest teammate, skipping the passer and goalkeepers. Distance is measured to
        /// each teammate's GetPassTargetPosition, not their current position. With the goal filter
        /// on, a teammate is skipped when the passer is strictly closer to the target goal. For
        /// example, passer squared distance 100 against teammate 144 means that teammate is
        /// skipped. Returns null when nobody qualifies.
        /// </summary>
        public Character GetClosestTeamMateForPass(Character passingCharacter, bool mustBeClosestToTargetGoal=false)
        {
            int teamMatchIdx = passingCharacter.TeamMatchId;

            // Squared distances avoid square roots and give the same ordering.
            float sqrMinSqrDist = float.MaxValue;
            int closestTeamMateIdx = -1;

            TeamData team = m_teamsData[teamMatchIdx];
            for(int compTeamMateIdx=team.TeamMates.Length-1; compTeamMateIdx > -1; compTeamMateIdx--)
            {
                if(team.TeamMates[compTeamMateIdx] == passingCharacter || team.TeamMates[compTeamMateIdx].IsGoalKeeper)
                    continue;

                if(mustBeClosestToTargetGoal == true)
                {
                    Vector3 targetGoalPos = passingCharacter.Team.TargetGoal.Position;
                    if((passingCharacter.Position - targetGoalPos).sqrMagnitude < (team.TeamMates[compTeamMateIdx].Position - targetGoalPos).sqrMagnitude)
                        continue;
                }

                float sqrDist = (passingCharacter.Position - team.TeamMates[compTeamMateIdx].GetPassTargetPosition()).sqrMagnitude;

                if(sqrDist < sqrMinSqrDist)
                {
                    sqrMinSqrDist = sqrDist;
                    closestTeamMateIdx = compTeamMateIdx;
                }
            }

            if(closestTeamMateIdx < 0)
            {
                return null;
            }

            return team.TeamMates[closestTeamMateIdx];
        }

        /// <summary>
        /// Interception succeeds only when the interceptor's coefficient, which depends on
        /// deltaSpeed, is strictly greater than the passer's passing coefficient. A tie such as 0.6
        /// against 0.6 goes to the passer.
        /// </summary>
        public bool CanInterceptBall(Character lastPasser, Character interceptor, Ball ball, float deltaSpeed)
        {
            float interceptorInterceptingCoef = interceptor.CharacteristicsManager.GetInterceptionSuccessCoef(deltaSpeed);
            float passerPassingCoef = lastPasser.CharacteristicsManager.GetPassingSuccessCoef();
            return passerPassingCoef < interceptorInterceptingCoef;
        }

        /// <summary>
        /// A pass counts as missed once MaxPassDuration seconds have passed since it started. It
        /// also counts as missed when the ratio reported by the ball exceeds
        /// MissedPassDistanceCoef.
        /// </summary>
        private bool IsPassMissed()
        {
            if(Time.time - m_ball.LastPassStartTime >= m_charactersInteractionsSettings.MaxPassDuration)
            {
                return true;
            }

            return m_ball.GetPassTargeCurrentToClosestSqrDistRatio() > m_charactersInteractionsSettings.MissedPassDistanceCoef;
        }

        /// <summary>
        /// Uses the controller's last recorded shoot time as the shot time.
        /// </summary>
        public void ShootBall(Character shootingCharacter, Vector3 shootDirection)
        {
            ShootBall(shootingCharacter, shootingCharacter.Controller.CharacterCommands.GetLastShootTime(), shootDirection);
        }

        /// <summary>
        /// The force multiplier is the shooter's base shoot power. Shot stats and the delayed
        /// in-bounds check happen only for shots that pass IsShootInRightDirection.
        /// </summary>
        public void ShootBall(Character shootingCharacter, float shootTime, Vector3 shootDirection)
        {
            float shootForceMultiplier = GetShootForceMutliplier(shootingCharacter);
            shootingCharacter.ShootBall(shootTime, shootDirection, shootForceMultiplier);
            
            if(IsShootInRightDirection(shootingCharacter, shootDirection))
            {
                m_statsContainer.UpdateShootsPerformedStats(shootingCharacter);
                m_nextShootInBoundsCheckFramesRemaining = m_framesBeforeShootInBoundsCheck;
            }
        }
        
        /// <summary>
        /// The ball's LinearVelocity at check time is used as the shot direction. The shot counts
        /// in bounds when that direction passes the direction test and a ray from the ball along it
        /// hits the target goal zone. Analytics record every player-controlled shot, whether in
        /// bounds or not.
        /// </summary>
        private void CheckIfShootIsInBounds()
        {
	        Character shootingCharacter = m_ball.LastShooter;
	        if(shootingCharacter != null && IsShootInBounds(shootingCharacter, m_ball.LinearVelocity))
	        {
		        // The increment happens before the callback, so the callback receives totals that
		        // already include this shot.
		        m_statsContainer.SummaryGameStats[shootingCharacter.TeamMatchId].TotalShoots++;
		        
		        if(m_onShootInBoundsPerformed != null)
		        {
			        m_onShootInBoundsPerformed(m_statsContainer.SummaryGameStats[0].TotalShoots, m_statsContainer.SummaryGameStats[1].TotalShoots);
		        }
		        
		        m_statsContainer.UpdateShootsInBoundsPerformedStats(shootingCharacter);

		        StatisticsManager statsManager = Singleton<IStatisticsManager>.Instance as StatisticsManager;
		        statsManager.OnShootInBounds(!shootingCharacter.Team.IsAiTeam, shootingCharacter.IsControlledByPlayer, m_ball.IsSuperShoot());
	        }

	        if(shootingCharacter != null && shootingCharacter.IsControlledByPlayer)
	        {
                if(m_ball.IsSuperShoot())
                {
	                SportsAnalyticsManager.OnSuperShoot();
                }
		        else
		        {
			        SportsAnalyticsManager.OnShoot();
		        }
	        }
        }
        
        private bool IsShootInRightDirection(Character shootingCharacter, Vector3 shootDirection)
        {
	        Goal targetGoal = shootingCharacter.Team.TargetGoal;
	        return IsShootInRightDirection(shootDirection, targetGoal);
        }
        
        /// <summary>
        /// Returns false only when the dot product with the goal's GoalForward is positive. A
        /// direction equal to GoalForward gives 1, so false; a perpendicular direction gives 0, so
        /// true.
        /// </summary>
        private bool IsShootInRightDirection(Vector3 shootDirection, Goal targetGoal)
        {
	        float angleDiff = Vector3.Dot(shootDirection, targetGoal.GoalForward);
	        if(angleDiff > 0.0f)
	        {
		        return false;
	        }
	        
	        return true;
        }

        /// <summary>
        /// Checks the direction first. It then casts a ray from the ball's current position along
        /// the given direction against the target goal's WorldGoalZone.
        /// </summary>
        private bool IsShootInBounds(Character shootingCharacter, Vector3 shootDirection)
        {
	        Goal targetGoal = shootingCharacter.Team.TargetGoal;
	        
	        if(!IsShootInRightDirection(shootDirection, targetGoal))
	        {
		        return false;
	        }

            return targetGoal.WorldGoalZone.IntersectRay(new Ray(m_ball.Position, shootDirection));
        }

        /// <summary>
        /// Returns the shooter's base shoot power unchanged.
        /// </summary>
        public float GetShootForceMutliplier(Character shootingCharacter)
        {
            return shootingCharacter.CharacteristicsManager.GetShootPowerBaseValue();
        }

        /// <summary>
        /// Registered with the ball in InitActors. Only a goalkeeper found among the parents of the
        /// hit object counts. That goalkeeper reacts to the ball's velocity and gets a goal stop in
        /// stats.
        /// </summary>
        private void OnShootStopped(GameObject collisionObject, Collision collision)
        {
            Character character = collisionObject.GetComponentInParent<Character>();
            if(character != null && character.IsGoalKeeper)
            {
                character.OnGoalShootStop(m_ball.LinearVelocity);

                m_statsContainer.UpdateGoalStopStats(character);

                if(m_ball.IsSuperShoot())
                {
                    // For a super shoot, the super stop plays when no collision data is given, or
                    // when the first contact normal has a positive dot product with the keeper's
                    // forward. Other contacts are ignored.
                    if((collision == null) || (Vector3.Dot(collision.contacts[0].normal, character.Forward) > 0.0f))
                    {
                        character.OnSuperGoalStop();
                    }
                }
            }
        }

        /// <summary>
        /// Checks run in order: the ball has an owner, the owner is within MaxSqrDistanceToGrabBall
        /// (already squared, so 4 means 2 units, with height included), and the grabber faces the
        /// owner. In the facing test, a dot of 1 is straight ahead and 0 is perpendicular. Last
        /// comes the coefficient contest. Only when all pass does the grabber take the ball.
        /// </summary>
        public bool TryGrabBall(Character grabbingCharacter)
        {
            if(m_ball.CurrentOwner == null)
            {
                return false;
            }

            Vector3 ballOwnerPosition = m_ball.CurrentOwner.Position;
            Vector3 toBallOwner = ballOwnerPosition - grabbingCharacter.Position;

            if(toBallOwner.sqrMagnitude > m_charactersInteractionsSettings.MaxSqrDistanceToGrabBall)
            {
                return false;
            }

            float dotOrientationWithOwnerPos = Vector3.Dot(grabbingCharacter.transform.forward, toBallOwner.normalized);
            if(dotOrientationWithOwnerPos < m_charactersInteractionsSettings.MinOrientationCoefToGrabBall)
            {
                return false;
            }

			if(!CanGrabBall(grabbingCharacter, m_ball.CurrentOwner))
			{
				return false;
			}

			grabbingCharacter.GrabBallFrom(m_ball.CurrentOwner, m_ball, this);

            return true;
        }
        
        /// <summary>
        /// A goalkeeper grabber uses its goal-grabbing coefficient and anyone else uses
        /// interception. The grab succeeds only when that value strictly exceeds the owner's charge
        /// resistance.
        /// </summary>
        private bool CanGrabBall(Character grabber, Character ballOwner)
        {
			float grabberSuccessCoef;
			if(grabber.IsGoalKeeper)
			{
				grabberSuccessCoef = grabber.CharacteristicsManager.GetGoalGrabbingSuccessCoef();
			}
			else
			{
				grabberSuccessCoef = grabber.CharacteristicsManager.GetInterceptionSuccessCoef();
			}

			float ballOwnerSuccessCoef = ballOwner.CharacteristicsManager.GetChargeResistanceSuccessCoef();
			return ballOwnerSuccessCoef < grabberSuccessCoef;
        }

        /// <summary>
        /// Uses the controller's last recorded charge time.
        /// </summary>
        public bool TryCharge(Character chargingCharacter)
        {
            return TryCharge(chargingCharacter, chargingCharacter.Controller.CharacterCommands.GetLastChargeTime());
        }

        /// <summary>
        /// Chooses the closest non-goalkeeper opponent that is in horizontal range and inside the
        /// facing cone, then runs the charge contest. On failure the target is told it avoided the
        /// charge. On success the ball is knocked loose if the target held it, then the charge,
        /// stats, global statistics and analytics follow.
        /// </summary>
        public bool TryCharge(Character chargingCharacter, float chargeTime)
        {
            Character[] opponents = GetOpponents(chargingCharacter.TeamMatchId);

            float minOpponentSqrDist = float.MaxValue;
            int closestOpponentIdx = -1;

            for(int chargedTeamMateIdx=opponents.Length-1; chargedTeamMateIdx > -1; chargedTeamMateIdx--)
            {
                if(opponents[chargedTeamMateIdx].IsGoalKeeper)
                    continue;

                Vector3 opponentPosition = opponents[chargedTeamMateIdx].Position;

                Vector3 distVec = opponentPosition - chargingCharacter.Position;
                // Dropping height means vertical gaps do not count toward range, and the facing
                // test uses a horizontal direction too.
                distVec.y = 0.0f;
                if(distVec.sqrMagnitude > m_charactersInteractionsSettings.MaxSqrDistanceToCharge)
                {
                    continue; //Too far
                }

                float dotOrientationWithOwnerPos = Vector3.Dot(chargingCharacter.transform.forward, distVec.normalized);

                if(dotOrientationWithOwnerPos < m_charactersInteractionsSettings.MinOrientationCoefToCharge)
                {
                    continue;
                }

                if(distVec.sqrMagnitude < minOpponentSqrDist)
                {
                    closestOpponentIdx = chargedTeamMateIdx;
                    minOpponentSqrDist = distVec.sqrMagnitude;
                }
            }

            // No opponent qualified, so nothing happens and no avoided-charge reaction plays.
            if(closestOpponentIdx < 0)
            {
                return false;
            }

            Character targetOpponent = opponents[closestOpponentIdx];

            // The square root turns the stored squared distance back into a real distance. For
            // example, 9 becomes 3 units.
            if(!CanChargeCharacter(chargingCharacter, targetOpponent, chargeTime, Mathf.Sqrt(minOpponentSqrDist)))
            {
                targetOpponent.OnChargeAvoided();
                return false;
            }

            // The ball is released before ChargeCharacter runs, using the true flag used for
            // charges.
            if(targetOpponent == m_ball.CurrentOwner)
            {
                m_ball.OnBallReleased(true);
            }

            bool isSuperCharged = chargingCharacter.ChargeCharacter(targetOpponent, chargeTime);

            m_statsContainer.UpdateChargePerformedStats(chargingCharacter);
            
            StatisticsManager statsManager = Singleton<IStatisticsManager>.Instance as StatisticsManager;
            statsManager.OnChargePerformed(!chargingCharacter.Team.IsAiTeam, chargingCharacter.IsControlledByPlayer, isSuperCharged);

            if(chargingCharacter.IsControlledByPlayer)
            {
                if(isSuperCharged)
                {
	                SportsAnalyticsManager.OnSuperCharge();
                }
		        else
		        {
			        SportsAnalyticsManager.OnCharge();
		        }
            }

            OnChargeTaken(targetOpponent);
            
            return true;
        }
        
        private void OnChargeTaken(Character character)
        {
	        m_statsContainer.UpdateChargeTakenStats(character);
        }

        /// <summary>
        /// A goalkeeper charger uses its goal-grabbing coefficient, ignoring time and distance.
        /// Others use a coefficient from charge time, distance and the target's speed. The charge
        /// succeeds only when it strictly beats the target's charge resistance.
        /// </summary>
        private bool CanChargeCharacter(Character charger, Character otherCharacter, float chargeTime, float chargeDistance)
        {
            float chargerSuccessCoef;

            if(charger.IsGoalKeeper)
            {
                chargerSuccessCoef = charger.CharacteristicsManager.GetGoalGrabbingSuccessCoef();
            }
            else
            {
                chargerSuccessCoef = charger.CharacteristicsManager.GetChargeSuccessCoef(chargeTime, chargeDistance, otherCharacter.LinearVelocity.magnitude);
            }
            
            float otherSuccessCoef = otherCharacter.CharacteristicsManager.GetChargeResistanceSuccessCoef();

            return otherSuccessCoef < chargerSuccessCoef;
        }

        /// <summary>
        /// Tells both teams about the new holder. Null means the ball is free, as after a missed
        /// pass.
        /// </summary>
        public void OnBallOwnedChanged(Character newOwner)
        {
            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                m_teamsData[teamMatchIdx].OnBallOwnerChanged(newOwner);
            }
        }

        /// <summary>
        /// Integer twin of GetBallPossessionStatus with the same order of checks; both must change
        /// together. A teammate of the holder who is not the holder gets 1.
        /// </summary>
        public int GetBallPossessionStatusToInt(Character character)
        {
            if(m_ball.CurrentOwner == null)
            {
                return (int)(BallPossessionStatus.NOT_OWNED);
            }

            if(m_ball.CurrentOwner == character)
            {
                return (int)(BallPossessionStatus.OWNED_BY_CHARACTER);
            }

            if(character.TeamMatchId != m_ball.CurrentOwner.TeamMatchId)
            {
                return (int)(BallPossessionStatus.OTHER_TEAM);
            }

            return (int)(BallPossessionStatus.SAME_TEAM);
        }

        public BallPossessionStatus GetBallPossessionStatus(Character character)
        {
            if(m_ball.CurrentOwner == null)
            {
                return BallPossessionStatus.NOT_OWNED;
            }

            if(m_ball.CurrentOwner == character)
            {
                return BallPossessionStatus.OWNED_BY_CHARACTER;
            }

            if(character.TeamMatchId != m_ball.CurrentOwner.TeamMatchId)
            {
                return BallPossessionStatus.OTHER_TEAM;
            }

            return BallPossessionStatus.SAME_TEAM;
        }

        /// <summary>
        /// Returns the first teammate whose commands call for the ball, scanning from the last
        /// index. With the goal filter on, a caller is skipped and its request cancelled when the
        /// passer is closer to the target goal than the caller's predicted spot. That spot is
        /// position plus velocity times the anticipation for the pass distance. For example,
        /// squared distances of 25 against 36 cancel the call. Returns null when no call remains.
        /// </summary>
        public Character CheckBallAppeals(Character character, bool mustBeClosestToTargetGoal=false)
        {
            TeamData team = m_teamsData[character.TeamMatchId];
            for(int teamMateIdx=team.TeamMates.Length-1; teamMateIdx > -1; teamMateIdx--)
            {
                Character teamMate = team.TeamMates[teamMateIdx];
                if(teamMate.Controller.CharacterCommands.CallsForBall)
                {
                    if(mustBeClosestToTargetGoal == true)
                    {
                        Vector3 targetGoalPos = character.Team.TargetGoal.Position;
                        float teammmateDistToPasser = (character.Position - teamMate.Position).magnitude;
                        if((character.Position - targetGoalPos).sqrMagnitude < (teamMate.Position + teamMate.GetPassAnticipation(teammmateDistToPasser) * teamMate.LinearVelocity - targetGoalPos).sqrMagnitude)
                        {
                            teamMate.Controller.CharacterCommands.CancelCallForBallRequest();
                            continue;
                        }
                    }
                    
                    return teamMate;
                }
            }

            return null;
        }

        /// <summary>
        /// Records in global statistics a pass made in answer to a call for the ball.
        /// </summary>
        public void OnBallAppealHandled()
        {
	        StatisticsManager statsManager = Singleton<IStatisticsManager>.Instance as StatisticsManager;
	        statsManager.OnPassAfterAppeal();
        }

        /// <summary>
        /// The keeper's coefficient depends on ball speed, and the shooter's accuracy is the value
        /// to beat. With no last owner that value is 0, so any positive keeper coefficient stops
        /// the ball.
        /// </summary>
        public bool CanGoalKeeperStopBall(Character goal, Vector3 ballVelocity, Character lastOwner)
        {
            float goalSuccessCoef = goal.CharacteristicsManager.GetGoalBallControlSuccessCoef(ballVelocity.magnitude);
            float ballOwnerSuccessCoef = (lastOwner != null) ? lastOwner.CharacteristicsManager.GetShootAccuracySuccessCoef() : 0.0f;
            return ballOwnerSuccessCoef < goalSuccessCoef;
        }

        /// <summary>
        /// Distance is full 3D, while ball speed ignores the vertical part. A successful dive goes
        /// toward the keeper's own team goal.
        /// </summary>
        public bool TryGoalDive(Character goal)
        {
            float distance = (m_ball.Position - goal.Position).magnitude;
            if(CanGoalDive(goal, distance, m_ball.FlatLinearVelocity.magnitude))
            {
                goal.GoalDiveTo(m_ball, goal.Team.TeamGoal, distance);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same strict contest as CanGoalKeeperStopBall, but using reflexes based on distance and
        /// ball speed, against the ball's last owner.
        /// </summary>
        public bool CanGoalDive(Character goal, float distanceToBall, float ballSpeed)
        {
            Character lastOwner = m_ball.LastOwnerCharacter;
            float goalSuccessCoef = goal.CharacteristicsManager.GetGoalReflexesSuccessCoef(distanceToBall, ballSpeed);
            float ballOwnerSuccessCoef = (lastOwner != null) ? lastOwner.CharacteristicsManager.GetShootAccuracySuccessCoef() : 0.0f;
            return ballOwnerSuccessCoef < goalSuccessCoef;
        }

        /// <summary>
        /// Slot choice works out to team index XOR reversal. Normally team 0 takes slot 0 and team
        /// 1 slot 1, and after a reversal they swap. The ball is moved to the configured spot and
        /// its velocity is cleared.
        /// </summary>
        private void PlaceCharactersForFaceOff()
        {
            GameActorsLocations.ActorsPositionsConfig actorFaceoffPositionsConfig = m_gameActorLocations.GetFaceoffActorsPositionsConfig();

            for(int teamId=0; teamId < C_TEAMS_CNT; teamId++)
            {
                int teamMatchId = (teamId == 0) ? ((m_areTeamsReversed == true) ? 1 : 0) : ((m_areTeamsReversed == true) ? 0 : 1);

                m_teamsData[teamId].PlaceCharactersForFaceoff(m_gameActorLocations, teamMatchId);
            }

            m_ball.transform.position = actorFaceoffPositionsConfig.BallPosition;
            m_ball.ResetVelocity();
        }

        /// <summary>
        /// Same slot rule as faceoff placement, using the game-intro position config.
        /// </summary>
        private void PlaceCharactersForGameIntro()
        {
            GameActorsLocations.ActorsPositionsConfig actorGameIntroPositionsConfig = m_gameActorLocations.GetGameIntroActorsPositionsConfig();

            for(int teamId=0; teamId < C_TEAMS_CNT; teamId++)
            {
                int teamMatchId = (teamId == 0) ? ((m_areTeamsReversed == true) ? 1 : 0) : ((m_areTeamsReversed == true) ? 0 : 1);

                m_teamsData[teamId].PlaceCharactersForGameIntro(m_gameActorLocations, teamMatchId);
            }

            m_ball.transform.position = actorGameIntroPositionsConfig.BallPosition;
            m_ball.ResetVelocity();
        }

        /// <summary>
        /// Places everyone, then prepares each team. Each team's FaceoffCharacter is counted only
        /// after its own preparation call, so the stats use the character chosen there. After that
        /// the ball is freed and the ball and field are prepared.
        /// </summary>
        public void OnFaceoffPreparationStarted()
        {
            PlaceCharactersForFaceOff();

            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                m_teamsData[teamMatchIdx].OnFaceoffPreparationStarted();
                m_statsContainer.UpdateFaceoffPerformedStats(m_teamsData[teamMatchIdx].FaceoffCharacter);
            }

            if(m_ball.CurrentOwner != null)
            {
                m_ball.OnBallReleased(false);
            }

            m_ball.OnFaceoffPreparationStarted();
            m_gameField.OnFaceoffPreparationStarted();
        }

        public void OnFaceoffStarted()
        {
            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                m_teamsData[teamMatchIdx].OnFaceoffStarted();
            }
        }

        //Returns true if a team's faceoff coef has reached the max and the faceoff is won
        public bool UpdateFaceoff()
        {
            // The ball's velocity is cleared on every call, holding it still during the faceoff.
            m_ball.ResetVelocity();
            
            // Team 1 updates and is checked first. If it reaches the threshold, the method returns
            // before team 0's controller updates that call.
            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                m_teamsData[teamMatchIdx].FaceoffCharacterController.UpdateController();
                if(m_teamsData[teamMatchIdx].CurrentFaceoffCoef >= m_maxFaceoffCoef)
                {
                    OnFaceoffWon(m_teamsData[teamMatchIdx].FaceoffCharacter);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Records the win, ends the faceoff for both teams, forces the ball to the winner, then
        /// has the winner pass at once to the nearest eligible teammate.
        /// </summary>
        private void OnFaceoffWon(Character faceoffWinner)
        {
            m_statsContainer.UpdateFaceoffWonStats(faceoffWinner);

            for(int teamMatchIdx=0; teamMatchIdx < C_TEAMS_CNT; teamMatchIdx++)
            {
                m_teamsData[teamMatchIdx].OnFaceoffEnd();
            }

            m_ball.ForceOwnBall(faceoffWinner);
            TryPassToClosestTeamMate(faceoffWinner);
        }

        /// <summary>
        /// The left team is index 0 unless sides are reversed, in which case it is index 1.
        /// </summary>
        public float GetCurrentFaceoffCoef(bool leftTeam)
        {
            return (leftTeam == true) ? m_teamsData[(m_areTeamsReversed == true) ? 1 : 0].CurrentFaceoffCoef : m_teamsData[(m_areTeamsReversed == true) ? 0 : 1].CurrentFaceoffCoef;
        }

        /// <summary>
        /// goalId is the goal the ball entered. The scorer comes from GetLastScorer, and the goal
        /// counts as an own goal when the scorer's target goal differs from it. The team whose
        /// target is goalId is treated as scoring and gets 1.0; the other gets FaceoffLoserBonus.
        /// An assist is credited when the last passer qualifies. Ownership is then disabled until
        /// play restarts.
        /// </summary>
        public Character OnGoalScored(int goalId)
        {
	        bool hasShot;
            Character scoringCharacter = GetLastScorer(out hasShot);
            bool isAutoGoal = scoringCharacter.Team.TargetGoal.GoalId != goalId;
            
            // A regular goal scored without a recorded shot still adds a shot and an in-bounds
            // shot to the scorer's stats.
            if(!isAutoGoal && hasShot == false)
            {
	            m_statsContainer.UpdateShootsPerformedStats(scoringCharacter);
	            m_statsContainer.UpdateShootsInBoundsPerformedStats(scoringCharacter);
            }

            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                if(m_teamsData[teamMatchIdx].TargetGoal.GoalId == goalId)
                {
                    // On an own goal this is still the team whose target matches goalId, which is
                    // the scorer's opponent.
                    m_lastScoringTeam = m_teamsData[teamMatchIdx];
                    m_teamsData[teamMatchIdx].OnGoalScored(true, m_ball.IsConsideredSuperShoot(), m_ball.LastShooter, 1.0f);
                }
                else
                {
                    m_teamsData[teamMatchIdx].OnGoalScored(false, m_ball.IsConsideredSuperShoot(), null, m_charactersInteractionsSettings.FaceoffLoserBonus);
                }
            }

            m_ball.OnGoalScored();

            Character passer = null;
            bool hasLastPasserAssisted = HasLastPasserAssisted(m_ball.LastPasser, scoringCharacter);
            if(hasLastPasserAssisted)
            {
                passer = m_ball.LastPasser;
            }
            
            m_statsContainer.UpdateGoalScoredStats(scoringCharacter, passer, m_lastScoringTeam.TeamMatchId, isAutoGoal);
            
            if(hasLastPasserAssisted)
            {
	            StatisticsManager statsManager = Singleton<IStatisticsManager>.Instance as StatisticsManager;
	            statsManager.OnGoalAssist(!passer.Team.IsAiTeam, passer.IsControlledByPlayer);
            }

            m_disableBallOwning = true;

            m_gameField.OnGoalScored(m_lastScoringTeam.TeamConfig);
            
            return scoringCharacter;
        }

        /// <summary>
        /// An assist needs a passer on the scorer's team who is not the scorer. A null passer, an
        /// opponent or the scorer passing to themself gives false.
        /// </summary>
        public bool HasLastPasserAssisted(Character passer, Character scorer)
        {
            return !(passer == null || passer.TeamMatchId != scorer.TeamMatchId || scorer == passer);
        }

        public bool IsPartOfScoringTeam(Character character)
        {
            return character.Team == m_lastScoringTeam;
        }

        /// <summary>
        /// Without reversal, team 0 attacks goal 1 and defends goal 0, while team 1 attacks goal 0
        /// and defends goal 1. Reversal swaps both pairs.
        /// </summary>
        public void SetGoalForTeams(bool sidesReversed=false)
        {
            int targetGoalIdx = (sidesReversed == false) ? 1 : 0;
            int teamGoalIdx = (targetGoalIdx + 1) % 2;

            m_teamsData[0].TargetGoal = m_gameField.Goals[targetGoalIdx];
            m_teamsData[0].TeamGoal = m_gameField.Goals[teamGoalIdx];

            targetGoalIdx = (sidesReversed == false) ? 0 : 1;
            teamGoalIdx = (targetGoalIdx + 1) % 2;

            m_teamsData[1].TargetGoal = m_gameField.Goals[targetGoalIdx];
            m_teamsData[1].TeamGoal = m_gameField.Goals[teamGoalIdx];
        }

        /// <summary>
        /// One fixed substitutes spot per team index, taken from the field.
        /// </summary>
        public Vector3 GetSubstitutesStaticPosition(Character character)
        {
            return m_gameField.SubstitutesLocations[character.TeamMatchId];
        }

        /// <summary>
        /// Reads the live position of the team's substitute at substituteIdx, which defaults to the
        /// first.
        /// </summary>
        public Vector3 GetSubstitutePosition(Character character, int substituteIdx=0)
        {
            return m_teamsData[character.TeamMatchId].Substitutes[substituteIdx].Position;
        }

        /// <summary>
        /// Centre of the patrol zone around the character's own team goal.
        /// </summary>
        public Vector3 GetGoalCenterPosition(Character character)
        {
            return character.Team.TeamGoal.WorldGoalPatrolZone.center;
        }

        /// <summary>
        /// Falls back from LastShooter to LastOwnerCharacter, then to LastPasser, then to
        /// CurrentOwner. hasShot is true only when a last shooter existed.
        /// </summary>
        private Character GetLastScorer(out bool hasShot)
        {
            Character scorer = m_ball.LastShooter;

            if(scorer == null)
            {
                scorer = m_ball.LastOwnerCharacter;

                if(scorer == null)
                {
                    scorer = m_ball.LastPasser;

                    if(scorer == null)
                    {
                        scorer = m_ball.CurrentOwner;
                    }
                }

                hasShot = false;
            }
            else
            {
                hasShot = true;
            }

            return scorer;
        }

        //Character boost
        public bool TryUseTeamBoost(Character character)
        {
            // Inactive characters cannot launch a boost.
            if(character.IsInactive())
            {
                return false;
            }
            
            TeamData team = character.Team;

            TeamBoostData boostData = team.TeamBoostData;

            if(boostData == null)
            {
                return false;
            }

            // In order: the character reacts, the field plays the team's effect, the team starts
            // the boost and statistics record it. OnBoostUse comes last to consume the boost.
            if(boostData.IsBoostAvailable())
            {
                character.OnTeamBoostLaunched();
                m_gameField.PlayTeamBoostFx(team.TeamConfig, team.TeamMatchId);
                team.StartTeamBoost(boostData.TeamBoostSettings);
                
                StatisticsManager statsManager = Singleton<IStatisticsManager>.Instance as StatisticsManager;
	            statsManager.OnTeamBoostUsedByPlayer(character.Team.IsLocalTeam);

                boostData.OnBoostUse();                      
                return true;
            }

            return false;
        }

        /// <summary>
        /// Stops the team's field effect and ends the boost with the same settings the team stored
        /// at start.
        /// </summary>
        public void OnTeamBoostEnd(TeamData team)
        {
            m_gameField.StopTeamBoostFx(team.TeamMatchId);
            team.EndTeamBoost(team.TeamBoostData.TeamBoostSettings);
        }

        public Character[] GetOpponents(int teamId)
        {
            // Any id other than 0 maps to team 0's players.
            int opponentTeamIdx = (teamId == 0) ? 1 : 0;
            return m_teamsData[opponentTeamIdx].TeamMates;
        }

        /// <summary>
        /// Counts only TeamMates arrays; the separate Substitutes arrays are not included.
        /// </summary>
        public int GetCharactersCnt()
        {
            int charactersCnt = 0;

            for(int teamMatchIdx=C_TEAMS_CNT-1; teamMatchIdx > -1; teamMatchIdx--)
            {
                charactersCnt += m_teamsData[teamMatchIdx].TeamMates.Length;
            }

            return charactersCnt;
        }

        public Vector3 GetGameFieldOrigin()
        {
            return m_gameField.transform.position;
        }

        /// <summary>
        /// Returns the index of the team whose target is goalId. It falls back to 0 when none
        /// matches, which looks the same as team 0.
        /// </summary>
        public int GetScoringTeamMatchId(int goalId)
        {
            for(int teamMatchIdx=0; teamMatchIdx < C_TEAMS_CNT; teamMatchIdx++)
            {
                if(m_teamsData[teamMatchIdx].TargetGoal.GoalId == goalId)
                {
                    return teamMatchIdx;
                }
            }

            return 0; //No matching goal found
        }

        #region Properties

        /// <summary>
        /// Setting this has the same effect on m_ball as OnActorsLoaded.
        /// </summary>
        public Ball Ball
        {
            get { return m_ball; }
            set { m_ball = value;  }
        }

        public GameField GameField
        {
            get { return m_gameField; }
            set
            {
                m_gameField = value;
            }
        }

        public TeamData[] TeamsData
        {
            get { return m_teamsData; }
            set { m_teamsData = value;  }
        }

        public GameActorsLocations GameActorLocations
        {
            get { return m_gameActorLocations; }
        }

        public float MaxSqrDistanceToGrabBall
        {
            get { return m_charactersInteractionsSettings.MaxSqrDistanceToGrabBall; }
        }

        public float MaxSqrDistanceToCharge
        {
            get { return m_charactersInteractionsSettings.MaxSqrDistanceToCharge; }
        }

        public float MinOrientationCoefToGrabBall
        {
            get { return m_charactersInteractionsSettings.MinOrientationCoefToGrabBall; }
        }

        public float MinOrientationCoefToCharge
        {
            get { return m_charactersInteractionsSettings.MinOrientationCoefToCharge; }
        }

        public CharactersInteractionsSettings CharactersInteractionsSettings
        {
            get { return m_charactersInteractionsSettings; }
        }

        public TeamData LastScoringTeam
        {
            get { return m_lastScoringTeam; }
            set { m_lastScoringTeam = value; }
        }
        
        public Action<int, int> OnShootInBoundsPerformed
        {
            get { return m_onShootInBoundsPerformed; }
            set { m_onShootInBoundsPerformed = value; }
        }
        
        /// <summary>
        /// Indexed by team match index, as CheckIfShootIsInBounds uses it.
        /// </summary>
        public SummaryGameStats[] SummaryGameStats
        {
            get { return m_statsContainer.SummaryGameStats; }
        }

        public InGameStatsContainer StatsContainer
        {
            get { return m_statsContainer; }
        }

        /// <summary>
        /// Public form with no fallback: it returns only the ball's LastShooter, which may be null.
        /// </summary>
        public Character GetLastScorer()
        {
            return m_ball.LastShooter;
        }

        /// <summary>
        /// Maps a configured team id to that team's match data. Returns null when neither team has
        /// the id.
        /// </summary>
        public TeamData GetTeamFromTeamId(int teamId)
        {
            for(int teamMatchIdx=0; teamMatchIdx < C_TEAMS_CNT; teamMatchIdx++)
            {
                if(m_teamsData[teamMatchIdx].TeamConfig.TeamId == teamId)
                {
                    return m_teamsData[teamMatchIdx];
                }
            }

            return null;
        }

        /// <summary>
        /// Returns 0 when no team has the id, which looks the same as team index 0.
        /// </summary>
        public int GetTeamMatchIdFromTeamId(int teamId)
        {
            for(int teamMatchIdx=0; teamMatchIdx < C_TEAMS_CNT; teamMatchIdx++)
            {
                if(m_teamsData[teamMatchIdx].TeamConfig.TeamId == teamId)
                {
                    return teamMatchIdx;
                }
            }

            return 0;
        }
        #endregion
    }
}
