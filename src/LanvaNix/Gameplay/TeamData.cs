/*
 * Holds one team's runtime state during a match and drives its characters. Match-flow callbacks
 * (new game, faceoffs, goals, periods, intro) fan out to every teammate, and UpdateTeam ticks the
 * characters, the optional team boost and the team's tactical choices. Ball ownership changes
 * arrive through OnBallOwnerChanged, which keeps a possession status plus two ownership flags. On
 * each transition it recomputes which opponent each teammate marks, which teammate should chase a
 * loose ball, or which shooting area near the target goal each teammate heads for. The team reads
 * its opponent's roster directly, so both TeamData objects must be linked through OnNewGame before
 * any update runs.
 */
using LanvaNix.Gameplay.GameFields;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.Settings;
using LanvaNix.Gameplay.Characters.CharacterControllers;
using LanvaNix.GameConfiguration;
using LanvaNix.ResourcesManagement.Teams;
using UnityCustom.CustomUtils;

namespace LanvaNix.Gameplay
{
    /// <summary>
    /// Owns one side's roster and per-teammate tactical targets. The marking and shooting-area
    /// arrays are indexed by a character's IdxInTeam, so they line up with m_teamMates.
    /// </summary>
    public class TeamData
    {
        #region Fields

        /// <summary>
        /// Allocated in the constructor with null slots and filled through the TeamMates setter.
        /// OnNewGame calls InitCharacter on every slot, so all of them must be set before then.
        /// </summary>
        private Character[] m_teamMates;
        private Character[] m_substitutes;
        /// <summary>
        /// Compared with Character.TeamMatchId to tell own players from opponents. IsLocalTeam
        /// treats the value 0 as the local team.
        /// </summary>
        private int m_teamMatchId;

        /// <summary>
        /// True from the moment a teammate gets the ball. Stays true while a pass is in flight,
        /// when the ball has no owner but Ball.LastPassDestination is set.
        /// </summary>
        private bool m_isBallOwnedByTeam;
        /// <summary>
        /// Mirror of m_isBallOwnedByTeam for the opponent side. The two flags are kept apart from
        /// the possession status so that a pass in flight is not treated as a loose ball.
        /// </summary>
        private bool m_isBallOwnedByOtherTeam;
        /// <summary>
        /// Raw possession state for UpdateTeam's switch. This class only ever assigns NOT_OWNED,
        /// OTHER_TEAM and SAME_TEAM.
        /// </summary>
        private GameActorsManager.BallPossessionStatus m_currentBallPossessionStatus;

        /// <summary>
        /// Created lazily by SetTeamBoost and ticked each UpdateTeam. It stays null until a boost
        /// is first set.
        /// </summary>
        private TeamBoostData m_teamBoostData;

        /// <summary>
        /// The goal this team defends. OnNewGamePeriod swaps it with m_targetGoal, so both must be
        /// set before the first period change.
        /// </summary>
        private Goal m_teamGoal;
        private Goal m_targetGoal;

        private TargetShootingAreaData[] m_targetShootingArea;
        /// <summary>
        /// The three last-check times hold Time.time of the last periodic re-evaluation. OnNewGame
        /// primes them negative so the first check fires at once.
        /// </summary>
        private float m_lastShootingAreaCheckTime;

        private TeamData m_opponentTeam;        
        private TargetOpponentData[] m_targetedOpponents;
        private float m_lastTargetOpponentsCheckTime;

        /// <summary>
        /// Accumulated faceoff strength. Reset to 0 when faceoff preparation starts, then grown by
        /// each OnFaceoffPressed.
        /// </summary>
        private float m_currentFaceoffCoef;
        /// <summary>
        /// Multiplier for the next faceoff's presses. Set by OnGoalScored and put back to 1 by
        /// OnFaceoffEnd, so a bonus lasts for one faceoff.
        /// </summary>
        private float m_faceoffBonus = 1f;
        private Character m_faceoffCharacter;
        private ICharacterController m_faceoffCharacterController;

        /// <summary>
        /// Teammate chosen to chase a loose ball, exposed through BallTaker. It may be null if no
        /// teammate qualifies.
        /// </summary>
        private Character m_ballTaker;
        private float m_lastBallTakerCheckTime;

        private int m_charactersInTeam;

        private bool m_isAITeam;
        /// <summary>
        /// Set by OnPlayerAdded. Used as the faceoff controller when this is not an AI team.
        /// </summary>
        private ICharacterController m_localPlayerController;
        private Ball m_ball;

        /// <summary>
        /// Last offside-capability state seen by CheckOffsideStatus. Shooting-area containers are
        /// filtered by matching IsSensitiveToOffside against it.
        /// </summary>
        private bool m_canGoOffside;

        private TeamStatusSettings m_teamStatusSettings;
        private CharactersMarkingChoiceData m_markingChoiceData;
        private RuntimeTeamConfig m_runtimeTeamConfig;
        private TeamConfig m_teamConfig;
        #endregion

        #region Constructors
        /// <summary>
        /// Sizes every per-teammate array to charactersInTeam and fills the two target arrays with
        /// empty entries. The characters themselves are supplied later through TeamMates and
        /// InitSubstitutes.
        /// </summary>
        public TeamData(int charactersInTeam, int teamMatchId, RuntimeTeamConfig runtimeTeamConfig)
        {
            m_runtimeTeamConfig = runtimeTeamConfig;
            m_teamConfig = runtimeTeamConfig.TeamConfig;

            m_charactersInTeam = charactersInTeam;
            m_teamMates = new Character[m_charactersInTeam];

            m_targetShootingArea = new TargetShootingAreaData[m_charactersInTeam];
            m_targetedOpponents = new TargetOpponentData[m_charactersInTeam];
            for (int i =0; i < m_charactersInTeam; i++)
            {
                m_targetedOpponents[i] = new TargetOpponentData();
                m_targetShootingArea[i] = new TargetShootingAreaData();
            }

            m_teamMatchId = teamMatchId;

            // The marking solver is given this team and the team size twice. ChooseTargetOpponents
            // relies on it mapping opponent indices to marker indices.
            m_markingChoiceData = new CharactersMarkingChoiceData(this, m_charactersInTeam, m_charactersInTeam);
        }
        #endregion
        #region Init
        /// <summary>
        /// Only allocates the substitutes array. Its slots must be filled before OnNewGame or the
        /// IsAiTeam setter, because both iterate over every element.
        /// </summary>
        public void InitSubstitutes(int subtitutesCnt)
        {
            m_substitutes = new Character[subtitutesCnt];
        }
        /// <summary>
        /// Links the opponent team, initialises every teammate and substitute with its index, and
        /// resets possession state. Call it before OnGameStarted and before any UpdateTeam.
        /// </summary>
        public void OnNewGame(GameActorsManager gameActorsManager, TeamData otherTeam, TeamStatusSettings teamStatusSettings)
        {
            m_teamStatusSettings = teamStatusSettings;

            m_opponentTeam = otherTeam;

            for (int i = m_charactersInTeam - 1; i > -1; i--)
            {
                m_teamMates[i].InitCharacter(gameActorsManager, this, i);
            }
            // Substitutes get indices 0..n-1 of their own array, so their indices overlap those of
            // the starting teammates.
            for (int j = m_substitutes.Length - 1; j > -1; j--)
            {
                m_substitutes[j].InitCharacter(gameActorsManager, this, j);
            }

            m_currentBallPossessionStatus = GameActorsManager.BallPossessionStatus.NOT_OWNED;

            // Priming with minus the frequency makes "now - last > freq" hold as soon as Time.time
            // is above 0. With a frequency of 0.5 and time 0.01, the test is 0.01 + 0.5 > 0.5, so
            // it passes.
            m_lastTargetOpponentsCheckTime = -m_teamStatusSettings.TargetOpponentCheckFreq;
            m_lastBallTakerCheckTime = -m_teamStatusSettings.BallTakerCheckFreq;
            m_lastShootingAreaCheckTime = -m_teamStatusSettings.ShootingAreaCheckFreq;

            // The same coefficient also picks the branch in ComputeBestBallTaker, so a value of 0
            // disables velocity weighting in both places.
            m_markingChoiceData.SpeedInfluenceCoef = m_teamStatusSettings.MarkingChoiceSpeedInfluenceCoef;
            m_isBallOwnedByTeam = false;
            m_isBallOwnedByOtherTeam = false;
            // Cached here because ball position, velocity and LastPassDestination are read by many
            // methods below.
            m_ball = gameActorsManager.Ball;
        }
        public void OnGameStarted()
        {
            for (int i = m_charactersInTeam - 1; i > -1; i--)
            {
                m_teamMates[i].OnGameStarted();
            }
            // Offside capability starts false. CheckOffsideStatus later raises it only while this
            // team owns the ball.
            m_canGoOffside = false;
        }
        public void OnGameEnd()
        {
            for (int i = m_charactersInTeam - 1; i > -1; i--)
            {
                m_teamMates[i].OnGameEnd();
            }
        }
        #endregion

        #region Update Methods
        /// <summary>
        /// Per-frame tick. It updates characters with commands on, advances the boost, refreshes
        /// offside state while in possession, then runs the periodic tactical check that matches
        /// the current possession status.
        /// </summary>
        public void UpdateTeam()
        {
            for (int i = m_charactersInTeam - 1; i > -1; i--)
            {
                m_teamMates[i].UpdateCharacter(true);
            }

            if (m_teamBoostData != null)
            {
                m_teamBoostData.UpdateDuration();
            }

            // Offside is only re-evaluated while the team holds the ball, including a pass in
            // flight. A change triggers a new shooting-area choice.
            if (m_isBallOwnedByTeam)
            {
                CheckOffsideStatus();
            }

            switch (m_currentBallPossessionStatus)
            {
                case GameActorsManager.BallPossessionStatus.OTHER_TEAM:
                    // While the opponent has the ball, marking is refreshed at most once per
                    // TargetOpponentCheckFreq seconds.
                    if (UnityEngine.Time.time - m_lastTargetOpponentsCheckTime > m_teamStatusSettings.TargetOpponentCheckFreq)
                    {
                        ChooseTargetOpponents();
                        m_lastTargetOpponentsCheckTime = UnityEngine.Time.time;
                    }
                    break;
                case GameActorsManager.BallPossessionStatus.NOT_OWNED:
                    // A ball with no owner but a pass in flight leaves an ownership flag set,
                    // which blocks this branch until the pass resolves. ChooseBallTaker updates
                    // only the ball-taker timer, so that timer alone throttles this branch.
                    if (!m_isBallOwnedByOtherTeam && !m_isBallOwnedByTeam && UnityEngine.Time.time - m_lastBallTakerCheckTime > m_teamStatusSettings.BallTakerCheckFreq)
                    {
                        ChooseTargetOpponents();
                        ChooseBallTaker();
                    }
                    break;
                case GameActorsManager.BallPossessionStatus.SAME_TEAM:
                case GameActorsManager.BallPossessionStatus.OWNED_BY_CHARACTER:
                    // The periodic shooting-area refresh runs only for a non-AI team. Passing true
                    // makes ChooseShootingArea return early unless the ball owner is player
                    // controlled.
                    if (!m_isAITeam)
                    {
                        if (UnityEngine.Time.time - m_lastShootingAreaCheckTime > m_teamStatusSettings.ShootingAreaCheckFreq)
                        {
                            ChooseShootingArea(true);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Physics-step counterpart of UpdateTeam. It covers starting teammates only, not
        /// substitutes.
        /// </summary>
        public void FixedUpdateTeam()
        {
            for (int i = m_charactersInTeam - 1; i > -1; i--)
            {
                m_teamMates[i].FixedUpdateCharacter();
            }
        }
        #endregion
        #region Player Related
        /// <summary>
        /// Hands one teammate to a local player and remembers its controller, which
        /// OnFaceoffPreparationStarted uses for a non-AI team. characterIdx must be a valid team
        /// index.
        /// </summary>
        public Character OnPlayerAdded(int characterIdx, int playerId)
        {
            Character character = m_teamMates[characterIdx];
            character.SwitchControlToLocalPlayer(playerId);

            m_localPlayerController = character.Controller;

            return character;
        }
        public void ImmobilizeCharacters()
        {
            for (int i = m_charactersInTeam - 1; i > -1; i--)
            {
                m_teamMates[i].StopMoving();
            }
        }
        /// <summary>
        /// Updating with updateCommands false is used during goal, period-end and match-end phases,
        /// where characters keep moving but take no new commands.
        /// </summary>
        private void UpdateCharacters(bool updateCommands)
        {
            for (int i = m_charactersInTeam - 1; i > -1; i--)
            {
                m_teamMates[i].UpdateCharacter(updateCommands);
            }
        }
        #endregion

        #region Match Events Methods
        /// <summary>
        /// Teammates face along the defended goal's GoalForward. Substitutes face -forward and pick
        /// their layout by m_teamMatchId rather than teamSide.
        /// </summary>
        public void PlaceCharactersForFaceoff(GameActorsLocations gameActorLocations, int teamSide)
        {
            PlaceCharacters(m_teamMates, gameActorLocations.GetFaceoffActorsPositionsConfig(), UnityEngine.Quaternion.LookRotation(m_teamGoal.GoalForward), teamSide);
            PlaceCharacters(m_substitutes, gameActorLocations.GetFaceoffSubstitutesPositionsConfig(), UnityEngine.Quaternion.LookRotation(-UnityEngine.Vector3.forward), m_teamMatchId);
        }

        public void PlaceCharactersForGameIntro(GameActorsLocations gameActorLocations, int teamSide)
        {
            PlaceCharacters(m_teamMates, gameActorLocations.GetGameIntroActorsPositionsConfig(), UnityEngine.Quaternion.LookRotation(-UnityEngine.Vector3.forward), teamSide);
            PlaceCharacters(m_substitutes, gameActorLocations.GetGameIntroSubstitutesPositionsConfig(), UnityEngine.Quaternion.LookRotation(-UnityEngine.Vector3.forward), m_teamMatchId);
        }

        /// <summary>
        /// teamSide 0 selects the Team A layout; any other value selects Team B. The chosen
        /// position array must hold at least characters.Length entries, because element i goes to
        /// character i.
        /// </summary>
        private void PlaceCharacters(Character[] characters, GameActorsLocations.CharactersPositionsConfig positionsConfig, UnityEngine.Quaternion lookRotation, int teamSide)
        {
            UnityEngine.Vector3[] charactersPositions = (teamSide == 0) ? positionsConfig.CharactersPositionsTeamA : positionsConfig.CharactersPositionsTeamB;

            for (int i = characters.Length - 1; i > -1; i--)
            {
                characters[i].OnCharacterPlaced(charactersPositions[i], lookRotation);
            }
        }

        /// <summary>
        /// Swaps defended and target goals for the new period. All shooting-area and offside logic
        /// then uses the other end of the field.
        /// </summary>
        public void OnNewGamePeriod()
        {
            Goal newTargetGoal = m_teamGoal;
            m_teamGoal = m_targetGoal;
            m_targetGoal = newTargetGoal;

            for(int i = 0; i < m_charactersInTeam; i++)
            {
                m_teamMates[i].OnNewGamePeriod();
            }
        }

        /// <summary>
        /// Goalkeepers are frozen. Other player-controlled teammates are handed to AI for the goal
        /// sequence. Because of the else-if, a goalkeeper is never switched to AI here.
        /// </summary>
        public void OnGoalStart()
        {
            for (int i = 0; i < m_charactersInTeam; i++)
            {
                Character teamMate = m_teamMates[i];
                if (teamMate.IsGoalKeeper)
                {
                    teamMate.StopMoving();
                }                
                else if (teamMate.IsControlledByPlayer)
                {
                    teamMate.SwitchTemporarlyControlToAI();
                }
            }
        }

        public void OnGoalUpdate()
        {
            UpdateCharacters(false);
        }

        /// <summary>
        /// Undoes OnGoalStart's temporary AI control before notifying every teammate that the goal
        /// sequence ended.
        /// </summary>
        public void OnGoalEnd()
        {
            for (int i = 0; i < m_charactersInTeam; i++)
            {
                Character teamMate = m_teamMates[i];
                if (teamMate.IsTemporarlyControlledByAi)
                {
                    teamMate.EndSwitchTemporarlyControlToAI();
                }
                teamMate.OnGoalEnd();
            }
        }

        /// <summary>
        /// Physics is disabled for the intro and restored in OnGameIntroEnd, which also resets
        /// renderer positions.
        /// </summary>
        public void OnGameIntroStarted()
        {
            for (int i = 0; i < m_charactersInTeam; i++)
            {
                m_teamMates[i].EnablePhysics(false);
            }
        }

        public void OnGameIntroEnd()
        {
            for (int i = 0; i < m_charactersInTeam; i++)
            {
                m_teamMates[i].EnablePhysics(true);
                m_teamMates[i].ResetRendererPosition();
            }
        }
        /// <summary>
        /// Match end uses the same per-teammate handling as a period end.
        /// </summary>
        public void OnGameMatchEnd()
        {

            OnPeriodEnd();
        }

        public void OnGamePeriodEndUpdate()
        {
            UpdateCharacters(false);
        }
        public void OnGameMatchEndUpdate()
        {
            UpdateCharacters(false);
        }

        public void OnPeriodEnd()
        {
            for (int i = 0; i < m_charactersInTeam; i++)
            {
                m_teamMates[i].OnPeriodEnd();
            }
        }

        public void RotateInputs(float inputRotationAngle)
        {
            for(int i = 0; i < m_charactersInTeam; i++)
            {
                m_teamMates[i].TryRotateInput(inputRotationAngle);
            }
        }

        public void StopInputRotation()
        {
            for(int i = 0; i < m_charactersInTeam; i++)
            {
                m_teamMates[i].StopInputRotation();
            }
        }
        #endregion

        #region Boost Methods
        /// <summary>
        /// Creates the boost data only once. Later calls with different settings are ignored while
        /// a boost object exists.
        /// </summary>
        public void SetTeamBoost(TeamBoostSettings teamBoostSettings)
        {
            if (m_teamBoostData == null)
            {
                m_teamBoostData = new TeamBoostData(teamBoostSettings, this);
            }
        }
        /// <summary>
        /// Applies the boost to starting teammates only. Substitutes are not affected by
        /// StartTeamBoost or EndTeamBoost.
        /// </summary>
        public void StartTeamBoost(TeamBoostSettings teamBoostSettings)
        {
            for (int i = 0; i < m_charactersInTeam; i++)
            {
                teamBoostSettings.StartBoost(m_teamMates[i]);
            }
        }

        public void EndTeamBoost(TeamBoostSettings teamBoostSettings)
        {
            for (int i = 0; i < m_charactersInTeam; i++)
            {
                teamBoostSettings.EndBoost(m_teamMates[i]);
            }
        }
        #endregion

        #region Faceoff Methods
        /// <summary>
        /// The faceoff taker is always the last slot of the roster. Its controller is the local
        /// player's for a human team or the character's own controller for an AI team, so
        /// OnPlayerAdded must run first on a human team.
        /// </summary>
        public void OnFaceoffPreparationStarted()
        {
            m_faceoffCharacter = m_teamMates[m_charactersInTeam - 1];
            m_faceoffCharacter.IsDoingFaceoff = true;

            if (!m_isAITeam)
            {
                m_faceoffCharacterController = m_localPlayerController;
            }
            else
            {
                m_faceoffCharacterController = m_faceoffCharacter.Controller;
            }

            // The coefficient restarts from 0 for each faceoff. Presses then add to it until the
            // faceoff is resolved elsewhere.
            m_currentFaceoffCoef = 0f;
            for (int i = 0; i < m_charactersInTeam; i++)
            {
                m_teamMates[i].OnFaceoffPreparationStarted();
            }
        }

        public void OnFaceoffStarted()
        {
            m_faceoffCharacter.OnFaceoffStarted();
        }

        /// <summary>
        /// Each press adds base value times bonus. With a base of 0.1 and a bonus of 1.5, three
        /// presses give 0.45.
        /// </summary>
        public void OnFaceoffPressed()
        {
            m_currentFaceoffCoef += (m_faceoffCharacter.CharacteristicsManager.GetFaceoffBaseValue() * m_faceoffBonus);
            m_faceoffCharacter.OnFaceoffProgressed();
        }

        /// <summary>
        /// Restoring the bonus to 1 limits a goal-granted bonus to a single faceoff. Ball detectors
        /// are re-enabled on every teammate.
        /// </summary>
        public void OnFaceoffEnd()
        {
            m_faceoffBonus = 1f;
            for (int i = 0; i < m_charactersInTeam; i++)
            {
                m_teamMates[i].EnableBallDetector(true);
            }
            m_faceoffCharacter.OnFaceoffEnded();
        }
        #endregion
        #region Ball Targeting meethods
        /// <summary>
        /// Central possession state machine. A null owner means the ball is loose or being passed;
        /// otherwise the owner's TeamMatchId decides whether the ball went to this team or to the
        /// opponent.
        /// </summary>
        public void OnBallOwnerChanged(Character newOwner)
        {
            if (newOwner == null)
            {
                if (m_currentBallPossessionStatus != GameActorsManager.BallPossessionStatus.NOT_OWNED)
                {
                    m_currentBallPossessionStatus = GameActorsManager.BallPossessionStatus.NOT_OWNED;                    
                }
                // A flag is cleared only when no pass is in flight. While LastPassDestination is
                // set, the passing side still counts as owning the ball.
                if (m_isBallOwnedByTeam && m_ball.LastPassDestination == null)
                {
                    m_isBallOwnedByTeam = false;
                }
                if (m_isBallOwnedByOtherTeam && m_ball.LastPassDestination == null)
                {
                    m_isBallOwnedByOtherTeam = false;
                }
                // A truly free ball makes the team pick markers and a ball chaser at once, without
                // waiting for the periodic check in UpdateTeam.
                if (!m_isBallOwnedByOtherTeam && !m_isBallOwnedByTeam)
                {
                    OnBallFreeToBeTaken();
                }
            }
            else
            {
                if (newOwner.TeamMatchId != m_teamMatchId)
                {
                    if (m_currentBallPossessionStatus != GameActorsManager.BallPossessionStatus.OTHER_TEAM)
                    {
                        m_currentBallPossessionStatus = GameActorsManager.BallPossessionStatus.OTHER_TEAM;
                    }
                    // Marking is recomputed once per transition to opponent possession. After
                    // that, UpdateTeam refreshes it on its timer.
                    if (!m_isBallOwnedByOtherTeam)
                    {
                        m_isBallOwnedByOtherTeam = true;
                        ChooseTargetOpponents();
                    }
                    // If this team held the ball, including during a pass that the opponent
                    // intercepted, its shooting-area targets are dropped.
                    if (m_isBallOwnedByTeam)
                    {
                        OnBallTakenByOtherTeam();
                    }
                }
                else
                {
                    if (m_currentBallPossessionStatus != GameActorsManager.BallPossessionStatus.SAME_TEAM)
                    {
                        m_currentBallPossessionStatus = GameActorsManager.BallPossessionStatus.SAME_TEAM;
                    }
                    // A pass completed between teammates leaves the flag set, so OnBallTakenByTeam
                    // runs only when possession actually changes to this team.
                    if (!m_isBallOwnedByTeam)
                    {
                        OnBallTakenByTeam();
                    }
                }
            }
        }
        /// <summary>
        /// Clears ownership and every teammate's shooting-area target. UntargetShootingAreas
        /// repeats the clearing over the first m_charactersInTeam entries.
        /// </summary>
        private void OnBallTakenByOtherTeam()
        {
            m_isBallOwnedByTeam = false;

            for (int i = m_targetShootingArea.Length - 1; i > -1; i--)
            {
                m_targetShootingArea[i].UnTarget();
            }
            UntargetShootingAreas();
        }
        /// <summary>
        /// Taking the ball swaps the team from marking opponents to choosing shooting areas. It
        /// also clears the opponent flag, because possession is exclusive.
        /// </summary>
        private void OnBallTakenByTeam()
        {
            m_isBallOwnedByTeam = true;
            m_isBallOwnedByOtherTeam = false;
            m_currentBallPossessionStatus = GameActorsManager.BallPossessionStatus.SAME_TEAM;
            UntargetOpponents();
            ChooseShootingArea();
        }
        private void OnBallFreeToBeTaken()
        {
            ChooseTargetOpponents();
            ChooseBallTaker();
        }
        #endregion

        #region Ball Management
        /// <summary>
        /// Returns the first teammate, in roster order, whose OwnedBall is set, or null if no
        /// teammate holds the ball.
        /// </summary>
        private Character GetTeammateBallOwner()
        {
            for (int i = 0; i < m_charactersInTeam; i++)
            {
                if (m_teamMates[i].OwnedBall != null)
                {
                    return m_teamMates[i];
                }
            }
            return null;
        }
        #endregion

        #region Ball taking methods
        private void ChooseBallTaker()
        {
            m_ballTaker = ComputeBestBallTaker();
            m_lastBallTakerCheckTime = UnityEngine.Time.time;
        }

        /// <summary>
        /// Scores each eligible teammate and returns the lowest score, or null when none qualifies,
        /// for example when all are goalkeepers and canBeGoal is false. With a non-zero speed
        /// coefficient the score is the squared distance plus coefficient times the relative speed
        /// along the teammate-to-ball line.
        /// </summary>
        public Character ComputeBestBallTaker(bool canBeGoal = false)
        {
            float speedCoef = m_teamStatusSettings.MarkingChoiceSpeedInfluenceCoef;
            if (speedCoef != 0f)
            {
                UnityEngine.Vector3 ballPosition = m_ball.Position;
                UnityEngine.Vector3 ballVelocity = m_ball.LinearVelocity;

                float minSqrDist = float.MaxValue;
                int charId = -1;
                for (int i = 0; i < m_charactersInTeam; i++)
                {
                    if (m_teamMates[i].IsGoalKeeper && !canBeGoal)
                    {
                        continue;
                    }
                    UnityEngine.Vector3 directionToBall = ballPosition - m_teamMates[i].Position;
                    float sqrDistFromTeammateToBall = directionToBall.sqrMagnitude;

                    UnityEngine.Vector3 relativeVelocity = ballVelocity - m_teamMates[i].LinearVelocity;

                    // A negative value means the teammate and the ball are closing in. At 3 units
                    // away (squared 9), closing at 2 with a coefficient of 1, the score is 9 - 2 =
                    // 7, which beats a static teammate at 2.7 units (7.29).
                    float relativeVelocityAlongLineBallTeammate = UnityEngine.Vector3.Dot(relativeVelocity, directionToBall.normalized);

                    float informedSqrDist = sqrDistFromTeammateToBall + (speedCoef * relativeVelocityAlongLineBallTeammate);
                    if (informedSqrDist < minSqrDist)
                    {
                        minSqrDist = informedSqrDist;
                        charId = i;
                    }
                }
                if (charId > -1)
                {
                    return m_teamMates[charId];
                }
                else
                {
                    return null;
                }
            }
            else
            {
                // With a coefficient of 0 the choice reduces to the nearest teammate by squared
                // distance. Ties keep the lower index.
                UnityEngine.Vector3 ballPosition = m_ball.Position;

                float minSqrDist = float.MaxValue;
                int charId = -1;
                for (int i = 0; i < m_charactersInTeam; i++)
                {
                    if (m_teamMates[i].IsGoalKeeper && !canBeGoal)
                    {
                        continue;
                    }
                    float sqrDistFromTeammateToBall = (m_teamMates[i].Position - ballPosition).sqrMagnitude;
                    if (sqrDistFromTeammateToBall < minSqrDist)
                    {
                        minSqrDist = sqrDistFromTeammateToBall;
                        charId = i;
                    }
                }
                if (charId > -1)
                {
                    return m_teamMates[charId];
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion
        #region Player postion related methods
        /// <summary>
        /// Distance along x from the position toward the target goal. The sign flips with the
        /// goal's side so that a point in front of the goal is positive: goal at x -50 and point at
        /// -30 give 20, and goal at 50 and point at 30 also give 20.
        /// </summary>
        public float GetHorizontalDistanceToTargetGoal(UnityEngine.Vector3 position)
        {
            UnityEngine.Vector3 targetGoalPosition = m_targetGoal.Position;
            if (targetGoalPosition.x < 0)
            {
                return position.x - targetGoalPosition.x;
            }
            else
            {
                return targetGoalPosition.x - position.x;
            }
        }

        /// <summary>
        /// Euclidean distance to the target goal, negative when the position lies behind the goal
        /// plane given by GoalForward. Mathf.Sign returns 1 for 0, so a point exactly on the plane
        /// counts as positive.
        /// </summary>
        public float GetSignedDistanceToGoal(UnityEngine.Vector3 position)
        {
            UnityEngine.Vector3 directionGoalToTarget = position - m_targetGoal.Position;
            float distanceToGoal = directionGoalToTarget.magnitude * UnityEngine.Mathf.Sign(UnityEngine.Vector3.Dot(m_targetGoal.GoalForward, directionGoalToTarget));
            return distanceToGoal;
        }
        #endregion

        #region Marking Target Methods
        /// <summary>
        /// False as soon as any active opponent is strictly within the squared radius. A value of 4
        /// means anyone closer than 2 units marks the teammate.
        /// </summary>
        public bool IsUnmarked(int characterIdx, float minSqrDistanceToBeUnmarked)
        {
            Character[] opponentTeamMates = m_opponentTeam.TeamMates;
            UnityEngine.Vector3 characterPosition = m_teamMates[characterIdx].Position;
            for(int i = opponentTeamMates.Length - 1; i > -1; i--)
            {
                if (opponentTeamMates[i].IsInactive())
                {
                    continue;
                }
                if ((opponentTeamMates[i].Position - characterPosition).sqrMagnitude < minSqrDistanceToBeUnmarked)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Nearest opponent by squared distance. Goalkeepers are skipped by default, and the result
        /// is null if every candidate is skipped.
        /// </summary>
        public Character GetClosestOpponent(int characterIdx, bool excludeGoal = true)
        {
            Character[] opponentTeamMates = m_opponentTeam.TeamMates;
            UnityEngine.Vector3 characterPosition = m_teamMates[characterIdx].Position;
            float minSqrDistanceToBeUnmarked = float.MaxValue;
            Character closestOpponent = null;
            for (int i = opponentTeamMates.Length - 1; i > -1; i--)
            {
                if (excludeGoal && opponentTeamMates[i].IsGoalKeeper)
                {
                    continue;
                }
                UnityEngine.Vector3 directionToTeammate = opponentTeamMates[i].Position - characterPosition;
                float sqrDist = directionToTeammate.sqrMagnitude;
                if (sqrDist < minSqrDistanceToBeUnmarked)
                {
                    minSqrDistanceToBeUnmarked = sqrDist;
                    closestOpponent = opponentTeamMates[i];
                }
            }
            return closestOpponent;
        }

        /// <summary>
        /// Compares the x signs of the ball and the defended goal. Mathf.Sign treats 0 as positive,
        /// so a ball exactly on x 0 counts as being in the half of a goal at positive x.
        /// </summary>
        public bool IsBallLocatedInTeamsHalf()
        {
            if(UnityEngine.Mathf.Sign(m_ball.Position.x) == UnityEngine.Mathf.Sign(m_teamGoal.Position.x))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True if any non-keeper opponent has a non-negative dot product with the teammate-to-goal
        /// vector, meaning it is level with or ahead of the teammate toward the goal. The loop
        /// indexes the opponent roster with this team's size, so both rosters are expected to have
        /// equal length.
        /// </summary>
        public bool AreOpponentsInGoalDirection(int idxInTeam)
        {
            UnityEngine.Vector3 teammatePosition = m_teamMates[idxInTeam].Position;
            UnityEngine.Vector3 targetGoalPosition = m_targetGoal.FlatPosition;
            UnityEngine.Vector3 directionToGoal = targetGoalPosition - teammatePosition;
            for (int i = 0; i < m_charactersInTeam; i++)
            {
                if (m_opponentTeam.m_teamMates[i].IsGoalKeeper)
                {
                    continue;
                }
                float currentDot = UnityEngine.Vector3.Dot(directionToGoal, m_opponentTeam.m_teamMates[i].Position - teammatePosition);
                if(currentDot >= 0f)
                {
                    return true;
                } 
            }
            return false;
        }

        /// <summary>
        /// True if any non-keeper opponent lies within maxDistanceToLine of the segment between the
        /// two teammates. Such an opponent can block a pass along that segment.
        /// </summary>
        public bool AreOpponentsLocatedBetweenTeammates(int teammateIdx1, int teammateIdx2, float maxDistanceToLine)
        {
            UnityEngine.Vector3 position1 = m_teamMates[teammateIdx1].Position;
            UnityEngine.Vector3 position2 = m_teamMates[teammateIdx2].Position;
            for (int i = 0; i < m_charactersInTeam; i++)
            {
                if (m_opponentTeam.m_teamMates[i].IsGoalKeeper)
                {
                    continue;
                }
                if (GeometryUtils.IsPointInSegmentRadius(m_opponentTeam.m_teamMates[i].Position, position1, position2, maxDistanceToLine))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same test as the overload above, but the radius is half of each opponent's own body
        /// collider width, so only bodies physically overlapping the line count.
        /// </summary>
        public bool AreOpponentsLocatedBetweenTeammates(int teammateIdx1, int teammateIdx2)
        {
            UnityEngine.Vector3 position1 = m_teamMates[teammateIdx1].Position;
            UnityEngine.Vector3 position2 = m_teamMates[teammateIdx2].Position;
            for (int i = 0; i < m_charactersInTeam; i++)
            {
                if (m_opponentTeam.m_teamMates[i].IsGoalKeeper)
                {
                    continue;
                }
                Character opponent = m_opponentTeam.m_teamMates[i];
                if (GeometryUtils.IsPointInSegmentRadius(m_opponentTeam.m_teamMates[i].Position, position1, position2, opponent.CharacterPhysics.BodyCollidersWidth * 0.5f))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region OnGoalScored
        /// <summary>
        /// The bonus is stored for the next faceoff on both sides. Only the scoring team notifies
        /// the goal it attacks, and each teammate learns whether it was the scorer.
        /// </summary>
        public void OnGoalScored(bool isScorerTeam, bool isSuperShoot, Character scorer, float nextFaceoffBonus = 1)
        {
            m_faceoffBonus = nextFaceoffBonus;
            if(isScorerTeam)
            {
                m_targetGoal.OnGoalScored(isSuperShoot);
            }
            for(int i = 0; i < m_charactersInTeam;i++)
            {
                m_teamMates[i].OnGoalScored(isScorerTeam, scorer == m_teamMates[i]);
            }
        }
        #endregion
        #region Offside check methods
        /// <summary>
        /// Asks the defended goal whether the ball position allows going offside. The change
        /// handler runs only on a transition, so shooting areas are not recomputed every frame.
        /// </summary>
        public bool CheckOffsideStatus()
        {
            bool canGoOffside = m_teamGoal.CanGoOffside(m_ball.Position);
            if (m_canGoOffside != canGoOffside)
            {
                OnOffsideStatusChanged(canGoOffside);
            }
            return canGoOffside;
        }

        private void OnOffsideStatusChanged(bool canGoOffside)
        {
            m_canGoOffside = canGoOffside;

            if (m_isBallOwnedByTeam)
            {
                //Change shooting area
                ChooseShootingArea();
            }
        }
        #endregion

        #region Shoot Methods
        /// <summary>
        /// Assigns each non-goalkeeper teammate the nearest container that matches the current
        /// offside state, then the closest area inside it. A container already held by another
        /// teammate is avoided.
        /// </summary>
        private void ChooseShootingArea(bool onPlayerInTeamUpdate = false)
        {
            // The loop runs i from the ball owner's index over a full lap and indexes modulo team
            // size. With 5 players and the owner at 3, the order is 3, 4, 0, 1, 2, so the owner
            // claims first.
            int startIdxInTeam = 0;
            Character teammateBallOwner = GetTeammateBallOwner();
            if (teammateBallOwner != null)
            {
                if (onPlayerInTeamUpdate && !teammateBallOwner.IsControlledByPlayer)
                {
                    return;
                }
                startIdxInTeam = teammateBallOwner.IdxInTeam;
            }
            
            ShootingAreaContainer[] shootingAreasContainers = m_targetGoal.ShootingAreasContainers;

            for (int i = startIdxInTeam; i < startIdxInTeam + m_charactersInTeam; i++)
            {
                if (m_teamMates[i % m_charactersInTeam].IsGoalKeeper)
                {
                    continue;
                }
                int idxOfSharedContainer = -1;
                float minSqrDistToContainer = float.MaxValue;

                UnityEngine.Vector3 teammatePosition = m_teamMates[i % m_charactersInTeam].Position;
                for(int j = shootingAreasContainers.Length - 1; j > -1; j--)
                {
                    if (m_canGoOffside != shootingAreasContainers[j].IsSensitiveToOffside)
                    {
                        continue;
                    }
                    float sqrDistance = (teammatePosition - shootingAreasContainers[j].Center).sqrMagnitude;

                    if (sqrDistance < minSqrDistToContainer)
                    {
                        int IdxUsingArea = GetShootingAreaUserIdx(m_targetGoal.ShootingAreasContainers[j]);
                        // A container already used by another teammate is skipped. The one exception is
                        // the owner's own turn during a periodic update.
                        if(IdxUsingArea > -1 && IdxUsingArea != (i % m_charactersInTeam) && (!onPlayerInTeamUpdate || i != startIdxInTeam))
                        {
                            continue;
                        }
                        minSqrDistToContainer = sqrDistance;
                        idxOfSharedContainer = j;
                    }
                }
                if (idxOfSharedContainer > -1)
                {
                    // During the periodic player update the ball owner may take a container held
                    // by a teammate, and that teammate's target is cleared so the container is no
                    // longer shared.
                    if (onPlayerInTeamUpdate && i == startIdxInTeam)
                    {
                        int IdxUsingArea = GetShootingAreaUserIdx(m_targetGoal.ShootingAreasContainers[idxOfSharedContainer]);
                        if (IdxUsingArea > -1 && IdxUsingArea != (i % m_charactersInTeam))
                        {
                            m_targetShootingArea[IdxUsingArea].UnTarget();
                        }
                    }
                    m_targetShootingArea[i %  m_charactersInTeam].TryTarget(GetClosestShootingArea(m_targetGoal.ShootingAreasContainers[idxOfSharedContainer], teammatePosition));
                }
            }
            // Stamping the time here, at the end of a full pass, is what throttles the non-AI
            // periodic refresh in UpdateTeam.
            m_lastShootingAreaCheckTime = UnityEngine.Time.time;
        }

        private ShootingAreaContainer.ShootingArea GetClosestShootingArea(ShootingAreaContainer areasContainer, UnityEngine.Vector3 position)
        {
            return areasContainer.GetClosestArea(position);
        }

        public void UntargetShootingAreas()
        {
            for (int i = 0; i < m_charactersInTeam; i++)
            {
                m_targetShootingArea[i].UnTarget();
            }
        }

        /// <summary>
        /// Returns the index of the first teammate whose current area belongs to the given
        /// container, or -1. This is how ChooseShootingArea detects a container that is already
        /// taken.
        /// </summary>
        private int GetShootingAreaUserIdx(ShootingAreaContainer areaContainer)
        {
            for (int i = 0; i < m_charactersInTeam;i++)
            {
                if (m_targetShootingArea[i].ShootingArea != null && m_targetShootingArea[i].ShootingArea.ParentContainer == areaContainer)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Moves the teammate to another area in its current container chosen by the container with
        /// a minimum squared distance. Returns true only if the target actually changed, and false
        /// when the teammate has no area.
        /// </summary>
        public bool ChangeShootingAreaInSameContainer(int idxInTeam, float minSqrDistance)
        {
            if(m_targetShootingArea[idxInTeam].ShootingArea != null)
            {
                return m_targetShootingArea[idxInTeam].TryTarget(m_targetShootingArea[idxInTeam].ShootingArea.ParentContainer.GetRandomOtherShotingArea(m_targetShootingArea[idxInTeam].ShootingArea, minSqrDistance));
            }
            return false;
        }

        /// <summary>
        /// Picks the area in the same container closest in the direction pointing from the nearest
        /// non-keeper opponent to the teammate, to move away from the marker.
        /// </summary>
        public bool ChangeShootingAreaInSameContainerToUnmark(int idxInTeam)
        {
            Character closestOpponent = GetClosestOpponent(idxInTeam);

            UnityEngine.Vector3 teammatePos = m_teamMates[idxInTeam].Position;
            UnityEngine.Vector3 directionFromOpponent = teammatePos - closestOpponent.Position;
            if (m_targetShootingArea[idxInTeam].ShootingArea != null)
            {
                return m_targetShootingArea[idxInTeam].TryTarget(m_targetShootingArea[idxInTeam].ShootingArea.ParentContainer.GetClosestShootingAreaInDirection(m_targetShootingArea[idxInTeam].ShootingArea, teammatePos, directionFromOpponent.normalized)); 
            }
            return false;
        }

        /// <summary>
        /// Unless forceChange is set, a teammate already aiming at an offside-sensitive container
        /// keeps it. Otherwise the nearest offside-sensitive container is chosen. Returns true
        /// whenever a container was found, even if the area did not change.
        /// </summary>
        public bool TryFindClosestShootAreaToGoal(int characterIdx, bool forceChange = false)
        {
            if (!forceChange && m_targetShootingArea[characterIdx].ShootingAreaContainer != null && m_targetShootingArea[characterIdx].ShootingAreaContainer.IsSensitiveToOffside)
            {
                return false;
            }
            UnityEngine.Vector3 teammatePos = m_teamMates[characterIdx].Position;

            ShootingAreaContainer closestAreasContainer = GetClosestShootingArea(teammatePos, true);
            if(closestAreasContainer == null)
            {
                return false;
            }

            m_targetShootingArea[characterIdx].TryTarget(GetClosestShootingArea(closestAreasContainer, teammatePos));
            return true;
        }

        /// <summary>
        /// Nearest container of the target goal whose offside sensitivity matches the flag, or null
        /// if none matches. It does not check whether a teammate already uses the container.
        /// </summary>
        private ShootingAreaContainer GetClosestShootingArea(UnityEngine.Vector3 position, bool isSensitiveToOffside)
        {
            ShootingAreaContainer[] shootingAreasContainers = m_targetGoal.ShootingAreasContainers;
            int idxOfSharedContainer = -1;
            float minSqrDistToContainer = float.MaxValue;
            for (int j = shootingAreasContainers.Length - 1; j > -1; j--)
            {
                if (shootingAreasContainers[j].IsSensitiveToOffside != isSensitiveToOffside)
                {
                    continue;
                }
                float sqrDistance = (position - shootingAreasContainers[j].Center).sqrMagnitude;

                if (sqrDistance < minSqrDistToContainer)
                {
                    minSqrDistToContainer = sqrDistance;
                    idxOfSharedContainer = j;
                }
            }

            if (idxOfSharedContainer < 0)
            {
                return null;
            }

            return shootingAreasContainers[idxOfSharedContainer];
        }
        #endregion
        #region Marking methods
        /// <summary>
        /// Reads the marking slot by the teammate's index, so it works only for characters from
        /// this team's roster.
        /// </summary>
        public Character GetMarkedCharacter(Character teamMate)
        {
            return m_targetedOpponents[teamMate.IdxInTeam].TargetedOpponent;
        }

        private Character GetOpponentBallOwner()
        {
            for (int i = 0; i < m_charactersInTeam; i++)
            {
                if (m_opponentTeam.m_teamMates[i].OwnedBall != null)
                {
                    return m_opponentTeam.m_teamMates[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Runs the marking solver, then writes for each non-keeper opponent i the teammate index
        /// the solver gives. If two opponents map to the same marker, the higher index overwrites
        /// the lower.
        /// </summary>
        private void ChooseTargetOpponents()
        {
            m_markingChoiceData.PerformMarking(m_teamMates, m_opponentTeam.TeamMates);

            float currentTime = UnityEngine.Time.time;
            for (int i = 0; i < m_charactersInTeam; i++)
            {
                if (m_opponentTeam.TeamMates[i].IsGoalKeeper)
                {
                    continue;
                }
                int bestTeammateIdx = m_markingChoiceData.GetMarkerIdx(i);
                m_targetedOpponents[bestTeammateIdx].TryTarget(m_opponentTeam.m_teamMates[i], currentTime);
            }
        }

        public void UntargetOpponents()
        {
            for (int i = 0; i < m_charactersInTeam; i++)
            {
                m_targetedOpponents[i].UnTarget();
            }
        }

        /// <summary>
        /// Which opponent one teammate marks and when that marking was last assigned.
        /// </summary>
        public class TargetOpponentData
        {
            private Character m_targetedOpponent;
            private float m_startTargetingTime;

            public Character TargetedOpponent
            {
                get { return m_targetedOpponent; }
            }

            public float StartTargetingTime
            {
                get { return m_startTargetingTime; }
            }

            /// <summary>
            /// The start time is restamped with the current Time.time on every call, even when the
            /// target is unchanged. It therefore holds the latest assignment, not the first one.
            /// </summary>
            public void TryTarget(Character target, float time)
            {
                if (target != m_targetedOpponent)
                {
                    m_targetedOpponent = target;
                }
                m_startTargetingTime = UnityEngine.Time.time;
            }

            /// <summary>
            /// -1 marks a slot with no target, alongside the null opponent.
            /// </summary>
            public void UnTarget()
            {
                m_startTargetingTime = -1f;
                m_targetedOpponent = null;
            }
        }
        /// <summary>
        /// One teammate's shooting-area target, with separate timestamps for the last area change
        /// and the last container change.
        /// </summary>
        public class TargetShootingAreaData
        {
            private ShootingAreaContainer.ShootingArea m_shootingArea;
            private float m_lastTargetAreaTime;
            private float m_lastTargetAreaContainerTime;

            public ShootingAreaContainer.ShootingArea ShootingArea
            {
                get { return m_shootingArea; }
            }
            /// <summary>
            /// Derived from the area, so it is null exactly when no area is targeted.
            /// </summary>
            public ShootingAreaContainer ShootingAreaContainer
            {
                get
                {
                    if (m_shootingArea == null)
                    {
                        return null;
                    }
                    return m_shootingArea.ParentContainer;
                }
            }

            public float LastTargetAreaTime
            {
                get { return m_lastTargetAreaTime; }
            }

            public float LastTargetAreaContainerTime
            {
                get { return m_lastTargetAreaContainerTime; }
            }

            /// <summary>
            /// Timestamps only on an actual change. The container time moves only when the new area
            /// sits in a different container or nothing was targeted before. Returns whether the
            /// area changed.
            /// </summary>
            public bool TryTarget(ShootingAreaContainer.ShootingArea shootingArea)
            {
                bool hasChanged = false;
                if (m_shootingArea != shootingArea)
                {
                    m_lastTargetAreaTime = UnityEngine.Time.time;
                    if (m_shootingArea == null || m_shootingArea.ParentContainer != shootingArea.ParentContainer)
                    {
                        m_lastTargetAreaContainerTime = UnityEngine.Time.time;
                    }
                    hasChanged = true;
                }
                m_shootingArea = shootingArea;
                return hasChanged;
            }

            /// <summary>
            /// Clears the area and sets both timestamps to -1 to mark an empty slot.
            /// </summary>
            public void UnTarget()
            {
                m_shootingArea = null;
                m_lastTargetAreaTime = -1f;
                m_lastTargetAreaContainerTime = -1f;
            }
        }
        #endregion Marking methods

        #region Properties
        public Character[] TeamMates
        {
            get { return m_teamMates; }
            // Replaces the roster array outright. The per-index target arrays keep the size given
            // to the constructor.
            set { m_teamMates = value; }
        }

        public int TeamMatchId
        {
            get { return m_teamMatchId; }
        }

        public Goal TargetGoal
        {
            get { return m_targetGoal; }
            set { m_targetGoal = value; }
        }

        public Goal TeamGoal
        {
            get { return m_teamGoal; }
            set { m_teamGoal = value; }
        }

        public float CurrentFaceoffCoef
        {
            get { return m_currentFaceoffCoef; }
        }

        public ICharacterController FaceoffCharacterController
        {
            get { return m_faceoffCharacterController; }
        }

        public Character FaceoffCharacter
        {
            get { return m_faceoffCharacter; }
        }

        public Character BallTaker
        {
            get { return m_ballTaker; }
        }

        public TargetShootingAreaData[] TargetShootingArea
        {
            get { return m_targetShootingArea; }
        }

        public TeamData OpponentTeam
        {
            get { return m_opponentTeam; }
        }

        public TeamBoostData TeamBoostData
        {
            get { return m_teamBoostData; }
        }

        public Character[] Substitutes
        {
            get { return m_substitutes; }
        }

        public TeamConfig TeamConfig
        {
            get
            {
                return m_teamConfig;
            }
        }

        /// <summary>
        /// Setting the flag also copies it to the runtime data of every teammate and substitute.
        /// Call it after the roster is set and InitSubstitutes has run.
        /// </summary>
        public bool IsAiTeam
        {
            get { return m_isAITeam; }
            set
            {
                m_isAITeam = value;
                for(int i = m_teamMates.Length - 1; i > -1; i--)
                {
                    m_teamMates[i].CharacterRuntimeData.IsPartOfAiTeam = value;
                }
                for (int j = m_substitutes.Length - 1; j > -1; j--)
                {
                    m_substitutes[j].CharacterRuntimeData.IsPartOfAiTeam = value;
                }
            }
        }

        /// <summary>
        /// Always the first roster slot. Other methods instead check each character's own
        /// IsGoalKeeper flag.
        /// </summary>
        public Character GoalKeeper
        {
            get { return m_teamMates[0]; }
        }

        /// <summary>
        /// Match id 0 is the local team; any other id is not.
        /// </summary>
        public bool IsLocalTeam
        {
            get { return m_teamMatchId == 0; }
        }

        public RuntimeTeamConfig CurrentRuntimeTeamConfig
        {
            get { return m_runtimeTeamConfig; }
        }
        #endregion
    }
}
