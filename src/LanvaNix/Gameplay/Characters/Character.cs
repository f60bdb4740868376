/*
 * Runs one player figure on the field by tying its controller, physics, rendering, animation,
 * sound, ball-handling and characteristics components to a single instance. InitCharacter must run
 * first, because it gives every component this instance and sets up the shared timing state. After
 * that, UpdateCharacter runs each frame: it reads the current CharacterCommands, picks at most one
 * action and forwards it to GameActorsManager. That manager calls back into ShootBall,
 * ChargeCharacter, OnBallTaken and similar methods. FixedUpdateCharacter handles physics and keeps
 * an owned ball in place. Time.time stamps drive every cooldown, and an inactivity deadline blocks
 * actions after a hit. Control can be swapped between AI and local-player controllers, and
 * m_commands always follows the active controller.
 */
namespace LanvaNix.Gameplay.Characters
{
	using System;
	using CharacterControllers;
	using CharacterControllers.ControlAssistance;
	using UnityEngine;

	using DatabaseManagement;
	using GameConfiguration;
	using UnityCustom.ComputationTools;
	using AI.Pathfinding;
	using GameFields;
	using PhysicBehaviour;
	using ResourcesManagement;
	using ResourcesManagement.Characters;
	using ResourcesManagement.Teams;
	using Settings;
	using UnityCustom;
	using UnityCustom.CustomUtils;
	using UnityCustom.StructUtils;

	/// <summary>
	/// Acts as the hub that the other subsystems call into. Most methods only forward work to one
	/// or more components and add the timing rules that decide whether an action is allowed.
	/// </summary>
	public class Character : MonoBehaviour
	{
		[Header("General")]
		[SerializeField] private CharacterControllers.ICharacterController m_controller = null;
		[SerializeField] private CharacterPhysics m_characterPhysics = null;
		[SerializeField] private CharacterRendering m_characterRendering = null;
		[SerializeField] private CharacterAnimations m_characterAnimations = null;
		[SerializeField] private CharacterSoundsManager m_soundsManager = null;
		[SerializeField] private BallDetector m_ballDetector = null;
		[SerializeField] private CharacterBallManager m_ballManager = null;
		[SerializeField] private CharacterCharacteristicsManager m_characteristicsManager = null;
		[SerializeField] private CirclePathfindingObstacle m_pathfindingObstacle = null;
		[SerializeField] private bool m_isGoalKeeper = false;

		[Header("Character interactions")]
		[SerializeField] private CharactersInteractionsSettings m_interactionSettings = null;
		/// <summary>
		/// Each stamp holds Time.time in seconds. InitCharacter seeds the first three at minus
		/// their cooldown so an attempt at time zero already passes; for example, with
		/// GrabBallCooldown 0.5 the stamp is -0.5, and 0 - (-0.5) = 0.5 &gt;= 0.5.
		/// </summary>
		[NonSerialized] private float m_lastGrabBallAttempt = 0.0f;
		[NonSerialized] private float m_lastInterceptionAttemptTime = 0.0f;
		[NonSerialized] private float m_lastBallTakenTime = 0.0f;
		/// <summary>
		/// Set by OnTryOwnBallAttempt and only exposed through LastOwnBallAttemptTime;
		/// OnGameStarted resets it to -1.
		/// </summary>
		[NonSerialized] private float m_lastOwnBallAttemptTime = 0.0f;
		/// <summary>
		/// Starts the charge cooldown and the post-charge window, which blocks shooting, passing
		/// and charging. Only ChargeCharacter sets it, so only the figure doing the charge gets
		/// this handicap.
		/// </summary>
		[NonSerialized] private float m_lastChargeTime = 0.0f;

		[Header("Assistance")]
		[SerializeField] protected ControlAssistanceSettings m_assistanceSettings = null;
		[NonSerialized] private bool m_useAssistance = false;
		/// <summary>
		/// Built at most once per instance, because InitCharacter checks for an existing manager
		/// before creating one. When this exists, UpdateCharacter lets it adjust control right
		/// after the controller updates.
		/// </summary>
		[NonSerialized] private ControlAssistanceManager m_controlAssistanceManager = null;

		[NonSerialized] private bool m_isDoingFaceoff = false;
		/// <summary>
		/// Set by OnBallTaken and cleared by OnBallReleased. Whether it is null picks between the
		/// shoot/pass branch and the charge/grab branch in UpdateCharacter, and it gates the
		/// per-physics-step ball update.
		/// </summary>
		[NonSerialized] private Ball m_ownedBall = null;  // Object only present if currently controlled by this object
		[NonSerialized] private int m_idxInTeam = 0;
		[NonSerialized] private TeamData m_team = null;
		/// <summary>
		/// Copied from the team at init but can be overridden through TeamMatchId.
		/// </summary>
		[NonSerialized] private int m_teamMatchId;
		[NonSerialized] private GameActorsManager m_gameActorsManager = null;
		[NonSerialized] private CharacterCommands m_commands = null;
		[NonSerialized] private bool m_isControlledByPlayer = false;
		[NonSerialized] private bool m_isTemporarlyControlledByAI = false;
		[NonSerialized] private int m_characterId = 0;
		[NonSerialized] protected CharacterRuntimeData m_characterRuntimeData = null;
		[NonSerialized] private bool m_isRunning = false;

		/// <summary>
		/// Both values are absolute Time.time deadlines set by OnBecameInactive; IsInactive
		/// compares them with the current time.
		/// </summary>
		[NonSerialized] private float m_inactivityMaxTime = -1.0f;  // -1 when active
		[NonSerialized] private float m_inactivityMaxAnimTime = -1.0f;  // -1 when activity animation is called
		/// <summary>
		/// Stays -1 until SwitchControlToLocalPlayer assigns a local player index.
		/// </summary>
		[NonSerialized] private int m_playerId = -1;


		/// <summary>
		/// Rendering and animations are required, but the other components are optional and skipped
		/// when they are not assigned. The interaction settings are taken from the actors manager,
		/// overwriting any inspector value, before the timing stamps are seeded from them.
		/// </summary>
		public void InitCharacter(GameActorsManager actorsManager, TeamData team, int idxInTeam)
		{
			m_idxInTeam = idxInTeam;
			m_team = team;
			m_teamMatchId = m_team.TeamMatchId;
			m_isRunning = false;
			if (m_controller != null)
			{
				m_controller.Init(this);
				m_commands = m_controller.CharacterCommands;
				// A figure counts as player-controlled whenever its starting controller is
				// anything other than the AI controller.
				m_isControlledByPlayer = !(m_controller is AICharacterController);
			}
			if (m_characterPhysics != null)
			{
				m_characterPhysics.Init(this);
			}
			m_characterRendering.Init(this);
			m_characterAnimations.Init(this);
			if (m_soundsManager != null)
			{
				m_soundsManager.Init(this, Singleton<ResourcesManager>.Instance.CharactersFactoryCenter.CharactersSoundsPackContainer);
			}
			if (m_ballDetector != null)
			{
				m_ballDetector.Init(this);
			}
			if (m_ballManager != null)
			{
				m_ballManager.Init(this);
			}
			if (m_characteristicsManager != null)
			{
				m_characteristicsManager.Init(this, Singleton<GlobalManager>.Instance.StaminaComputer);
				RuntimeTeamConfig teamConfig = team.CurrentRuntimeTeamConfig;
				// Modifiers are applied after Init so that they stack on freshly initialised
				// characteristics; OnCharacterConfigChanged repeats the same pair of calls.
				m_characteristicsManager.AddModifiers(teamConfig.AiCharacteristicsGameModeModifier, teamConfig.AiCharacteristicsTeamModifier, teamConfig.DifficultyTeamModifier);
			}
			m_gameActorsManager = actorsManager;
			m_interactionSettings = m_gameActorsManager.CharactersInteractionsSettings;
			m_lastGrabBallAttempt = -m_interactionSettings.GrabBallCooldown;
			m_lastInterceptionAttemptTime = -m_interactionSettings.InterceptionCooldown;
			m_lastBallTakenTime = -m_interactionSettings.BallTakenHandicapTime;
			m_inactivityMaxTime = -1.0f;
			// UseAssistanceManager decides whether this figure gets assistance. The null check
			// means a second InitCharacter keeps the existing manager and its state.
			if (m_assistanceSettings != null && m_controlAssistanceManager == null && m_assistanceSettings.UseAssistanceManager(this))
			{
				m_useAssistance = true;
				m_controlAssistanceManager = new ControlAssistanceManager(this, m_assistanceSettings);
			}
		}

		/// <summary>
		/// Re-runs only the animation setup, for when the animation component has to be rebound
		/// without a full InitCharacter.
		/// </summary>
		public void InitAnimations()
		{
			m_characterAnimations.Init(this);
		}

		/// <summary>
		/// Calls the controller and physics without null checks, so those components must be
		/// assigned on any figure that takes part in a game. The -1 stamps let the first ownership
		/// attempt and charge timing start fresh.
		/// </summary>
		public void OnGameStarted()
		{
			m_controller.OnGameStarted();
			m_characterPhysics.OnGameStarted();
			m_characterRendering.OnGameStarted();
			m_characterAnimations.OnGameStarted();
			m_lastOwnBallAttemptTime = -1.0f;
			m_lastChargeTime = -1.0f;
			m_isRunning = false;
		}

		public void OnGamePaused()
		{
		}

		public void OnGameEnd()
		{
			m_controller.OnGameEnd();
			m_characterRendering.OnGameEnd();
			m_characterAnimations.OnGameEnd();
		}

		/// <summary>
		/// Saves the current stamina into the runtime data before anything else, so the value
		/// survives into the next period. After that it stops the controller and animations the
		/// same way OnGameEnd does, with rendering told the end is a period end.
		/// </summary>
		public void OnPeriodEnd()
		{
			m_characterRuntimeData.UpdateStamina(m_characteristicsManager.CurrentStamina, false);
			m_controller.OnGameEnd();
			m_characterRendering.OnPeriodEnd();
			m_characterAnimations.OnGameEnd();
		}

		/// <summary>
		/// Used to teleport the figure. Zeroing the move values stops the next physics step from
		/// carrying on the old input, and the running animation is reset only on figures that have
		/// physics.
		/// </summary>
		public virtual void OnCharacterPlaced(Vector3 position, Quaternion rotation)
		{
			transform.rotation = rotation;
			transform.position = position;
			if (m_commands != null)
			{
				StopMoving();
			}
			if (m_characterPhysics != null)
			{
				m_characterPhysics.OnCharacterPlaced();
				m_characterAnimations.OnStoppedRunning();
			}
		}

		/// <summary>
		/// With updateCommands false, no new input is read and no action fires, but running state,
		/// rendering and sounds still refresh. A stamp above -1 marks a finished press. A ball
		/// owner prefers shooting over passing, and a figure without the ball prefers charging over
		/// grabbing, so at most one action runs per frame.
		/// </summary>
		public void UpdateCharacter(bool updateCommands)
		{
			// Input
			if (updateCommands)
			{
				m_controller.UpdateController();
				if (m_useAssistance)
				{
					m_controlAssistanceManager.TryAssistControl();
				}
			}
			// Checked every frame, even without new commands, so animations and rendering follow
			// the running flag held in the commands.
			RefreshRunningState(m_commands.IsRunning());

			// Try actions
			if (updateCommands && !IsInactive())
			{
				float lastShootTime = m_commands.GetLastShootTime();
				float lastChargeTime = m_commands.GetLastChargeTime();
				if (m_ownedBall != null)
				{
					if (lastShootTime > -1.0f)
					{
						// The held time is scaled by the characteristics modifier; for example,
						// 0.8 s with a 1.25 modifier becomes a 1.0 s shot.
						m_gameActorsManager.ShootBall(this, lastShootTime * m_characteristicsManager.GetShootChargeSpeedModifier(), Forward);
					}
					else if (m_commands.WantsToPass && CanPassBall())
					{
						m_gameActorsManager.TryPassToClosestTeamMate(this);
					}
				}
				else if (lastChargeTime > -1.0f)
				{
					TryCharge(lastChargeTime);
				}
				else if (m_commands.WantsToGrabBall && CanGrabBall(Time.time))
				{
					TryGrabBall();
				}
			}
			if (updateCommands)
			{
				// Runs after the action checks and only on frames where commands were read, so
				// this frame's input is processed before the commands are told so.
				m_commands.OnCommandsProcessed();
			}
			m_characterRendering.UpdateRendering(m_commands);
			m_soundsManager.UpdateSounds();
		}

		/// <summary>
		/// IsInactive is evaluated here as well, so the recovery transitions can also fire from the
		/// physics loop.
		/// </summary>
		public void FixedUpdateCharacter()
		{
			// Physics
			m_characterPhysics.FixedUpdatePhysics(m_controller.CharacterCommands, IsInactive());

			if (m_ownedBall != null)
			{
				// Each physics step moves the owned ball to follow the figure.
				UdpateBall();
			}
		}

		public void OnNewGamePeriod()
		{
			m_controller.OnNewGamePeriod();
			m_characterAnimations.OnNewGamePeriod();
		}

		public void EnableBallDetector(bool enable)
		{
			m_ballDetector.Enable(enable);
		}

		public void OnGoalScored(bool isScorerTeam, bool isScorer)
		{
			m_characterAnimations.OnGoalScored(isScorerTeam, isScorer, m_isRunning);
		}

		public void OnGoalEnd()
		{
			m_characterAnimations.StopCelebration();
		}
	 
		/// <summary>
		/// Scales the visuals always, and the body colliders only when the figure has physics.
		/// </summary>
		public void ScaleCharacter(Vector3 scale)
		{
			m_characterRendering.SetRenderersParentScale(scale);
			if (m_characterPhysics != null)
			{
				m_characterPhysics.ScaleBodyColliders(scale);
			}
		}

		/// <summary>
		/// Mirrors the visuals, and also the ball holding centre when a ball manager exists.
		/// </summary>
		public void MirrorCharacter(bool isMirrored)
		{
			m_characterRendering.SetMirrorSettings(isMirrored);
			if (m_ballManager != null)
			{
				m_ballManager.MirrorCenter(isMirrored);
			}
		}

		public void EnablePhysics(bool enable)
		{
			m_characterPhysics.EnablePhysics(enable);
		}

		// Temp
		public void TryRotateInput(float inputRotationAngle)
		{
			// Only has an effect when the figure is player-controlled and has a
			// LocalPlayerCharacterController component; the component is looked up on every call.
			if (m_isControlledByPlayer)
			{
				var player = this.GetComponent<LocalPlayerCharacterController>();
				if (player != null)
				{
					player.RotateInput(inputRotationAngle);
				}
			}
		}

		public void StopInputRotation()
		{
			if (m_isControlledByPlayer)
			{
				var player = this.GetComponent<LocalPlayerCharacterController>();
				if (player != null)
				{
					player.StopInputRotation();
				}
			}
		}

		// Customisation
		public void ChangeConfig(TeamConfig teamConfig, int teamMateIdx, bool isSubstitute, bool useVisitorJersey, CharactersFactoryCenter factoryCenter = null)
		{
			// Falls back to the global factory center when none is passed; ChangeFlagBearerConfig
			// and ChangeCheerleaderConfig do the same.
			if (factoryCenter == null)
			{
				factoryCenter = Singleton<ResourcesManager>.Instance.CharactersFactoryCenter;
			}
			factoryCenter.ChangeCharacterConfig(this, teamConfig, teamMateIdx, isSubstitute, useVisitorJersey);
			// Refreshes the characteristics after the factory has applied the new config.
			OnCharacterConfigChanged();
		}

		/// <summary>
		/// Does nothing unless both the characteristics manager and runtime data exist. A playing
		/// figure is marked as starting now, which links it again when it comes back on in the
		/// same match. After that, the characteristics are rebuilt and the team modifiers
		/// reapplied, in the same order as InitCharacter.
		/// </summary>
		private void OnCharacterConfigChanged()
		{
			if (m_characteristicsManager != null && m_characterRuntimeData != null)
			{
				if (IsPlayingCharacter())
				{
					m_characterRuntimeData.OnStartPlaying(this);
				}
				m_characteristicsManager.Init(this, Singleton<GlobalManager>.Instance.StaminaComputer);
				if (m_team != null)
				{
					RuntimeTeamConfig teamConfig = m_team.CurrentRuntimeTeamConfig;
					m_characteristicsManager.AddModifiers(teamConfig.AiCharacteristicsGameModeModifier, teamConfig.AiCharacteristicsTeamModifier, teamConfig.DifficultyTeamModifier);
				}
			}
		}
		public void ChangeFlagBearerConfig(TeamConfig teamConfig, CharactersFactoryCenter factoryCenter = null)
		{
			if (factoryCenter == null)
			{
				factoryCenter = Singleton<ResourcesManager>.Instance.CharactersFactoryCenter;
			}
			factoryCenter.ChangeFlagBearerCharacterConfig(this, teamConfig);
		}

		private void ChangeCheerleaderConfig(TeamConfig teamConfig, int variation, CharactersFactoryCenter factoryCenter = null)
		{
			if (factoryCenter == null)
			{
				factoryCenter = Singleton<ResourcesManager>.Instance.CharactersFactoryCenter;
			}
			factoryCenter.ChangeCheerleaderCharacterConfig(this, variation, teamConfig);
		}

		/// <summary>
		/// Tests only the figure's position point, not its bounds.
		/// </summary>
		public bool IsVisibleByCamera(Camera camera)
		{
			return GraphicsUtils.IsPositionInCamera(camera, this.Position);
		}

		/// <summary>
		/// Moves the root to wherever the renderers parent ended up, minus its default offset, then
		/// resets the renderers so the visual stays in place. For example, with the parent at
		/// (3,0,5) and an offset of (0,1,0), the root goes to (3,-1,5). The parent's world rotation
		/// is written as the root's local rotation.
		/// </summary>
		public void SetPositionFromRendererParent()
		{
			var renderersParent = m_characterRendering.RenderersParent;
			Vector3 newPosition = renderersParent.position;
			transform.position = newPosition - m_characterRendering.RenderersParentDefaultOffset;
			transform.localRotation = renderersParent.rotation;
			ResetRendererPosition();
		}

		public void ResetRendererPosition()
		{
			m_characterRendering.ResetRenderersPosition();
		}

		public void OnFaceoffPreparationStarted()
		{
			// The ball detector is switched off while a faceoff is being prepared;
			// EnableBallDetector switches it back.
			m_ballDetector.Enable(false);
		}

		public void OnFaceoffStarted()
		{
			m_characterAnimations.OnFaceoffStarted();
		}

		public void OnFaceoffProgressed()
		{
			m_characterAnimations.OnFaceoffProgressed();
		}

		public void OnFaceoffEnded()
		{
			m_characterAnimations.OnFaceoffEnded();
			// Clearing the flag means the next RefreshRunningState call that sees running fires
			// the start-running events again.
			m_isRunning = false;
		}

		// Running
		private void RefreshRunningState(bool isRunning)
		{
			// Edge-triggered: the start or stop hooks fire only when the state changes, not every
			// frame it holds.
			if (isRunning != m_isRunning)
			{
				if (isRunning)
				{
					OnStartRunning();
				}
				else
				{
					OnStoppedRunning();
				}
				m_isRunning = isRunning;
			}
		}

		private void OnStartRunning()
		{
			m_characterAnimations.OnStartRunning();
			m_characterRendering.OnStartRunning();
		}

		private void OnStoppedRunning()
		{
			m_characterAnimations.OnStoppedRunning();
			m_characterRendering.OnStoppedRunning();
		}

		// Player control settings
		public void SwitchControlToLocalPlayer(int localPlayerId = 0)
		{
			// Re-initialises whatever controller is current before switching to the local-player
			// controller. The player UI is created once, then tinted on every switch.
			if (m_controller != null)
			{
				m_controller.Init(this);
			}
			SwitchControlToPlayer();
			if (m_characterRendering.PlayerUi == null)
			{
				m_characterRendering.AddPlayerUi(Singleton<ResourcesManager>.Instance.CharactersFactoryCenter.GetPlayerUiInstance());
			}
			m_characterRendering.PlayerUi.Init(new Color(0.25f, 0.8f, 0.0f, 0.8f));  // Temp
			m_isControlledByPlayer = true;
			m_playerId = localPlayerId;
		}

		/// <summary>
		/// Disables the current controller and switches to the AI component, re-running its Init
		/// every time. The flag records the temporary handover so EndSwitchTemporarlyControlToAI
		/// can give control back.
		/// </summary>
		public void SwitchTemporarlyControlToAI()
		{
			if (m_controller != null)
			{
				m_controller.DisableController();
			}
			m_controller = GetComponent<AICharacterController>();
			m_controller.Init(this);
			m_commands = m_controller.CharacterCommands;
			m_isTemporarlyControlledByAI = true;
		}

		public void EndSwitchTemporarlyControlToAI()
		{
			SwitchControlToPlayer();
			m_isTemporarlyControlledByAI = false;
		}

		/// <summary>
		/// The local-player controller is initialised only on its first use and simply re-enabled
		/// after that, so its earlier setup is kept. The commands are repointed because each
		/// controller owns its own CharacterCommands.
		/// </summary>
		private void SwitchControlToPlayer()
		{
			if (m_controller != null)
			{
				m_controller.DisableController();
			}
			m_controller = GetComponent<LocalPlayerCharacterController>();
			if (!m_controller.WasInit)
			{
				m_controller.Init(this);
			}
			else
			{
				m_controller.EnableController();
			}
			m_commands = m_controller.CharacterCommands;
		}

		// Rotation
		public void StopAutoRotate(bool stopAutorotate)
		{
			// Forwards the flag to physics, which stops turning the figure automatically while it
			// is set.
			m_characterPhysics.StopAutoRotate = stopAutorotate;
		}

		public void RotateTowards(Quaternion rotation)
		{
			// A factor of 1.0 asks physics for the full rotation toward the target.
			m_characterPhysics.RotateTowards(rotation, 1.0f);
		}

		// InactivityTime
		public bool IsInactive()
		{
			// A query with side effects. For example, a figure hit at t=10 for 2 s with a 0.5 s
			// recovery animation has deadlines 12 and 11.5: from 11.5 the stand-up animation
			// starts once, and at 12 OnBecameActive runs and false is returned. The animation
			// check needs a positive deadline, and it is cleared after firing.
			if (m_inactivityMaxTime > -1.0f)
			{
				if (m_inactivityMaxAnimTime > 0.0f && (Time.time - m_inactivityMaxAnimTime) >= 0.0f)
				{
					OnBecameActiveAnimStart();
					m_inactivityMaxAnimTime = -1.0f;
				}
				if ((Time.time - m_inactivityMaxTime) >= 0.0f)
				{
					OnBecameActive();
					return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// The recovery animation deadline is the end of inactivity minus the animation length
		/// returned by the animations component, so the stand-up finishes exactly as control
		/// returns.
		/// </summary>
		protected void OnBecameInactive(float inactivityTime, bool hasFallen)
		{
			m_inactivityMaxTime = Time.time + inactivityTime;
			m_controller.OnBecameInactive();
			m_characterRendering.OnBecameInactive();
			float inactivityAnimationTime = m_characterAnimations.OnBecameInactive(hasFallen);
			m_inactivityMaxAnimTime = m_inactivityMaxTime - inactivityAnimationTime;
			m_characterPhysics.OnBecameInactive();
		}

		private void OnBecameActiveAnimStart()
		{
			m_characterAnimations.OnBecameActive();
			// Running is cleared here so the next refresh restarts the running events once input
			// resumes.
			m_isRunning = false;  // Character is actually stopping
		}

		/// <summary>
		/// Resetting the deadline to -1 makes IsInactive return false straight away from now on,
		/// with no time comparisons.
		/// </summary>
		protected void OnBecameActive()
		{
			m_inactivityMaxTime = -1.0f;  // Use fixed update to refresh this value
			m_controller.OnBecameActive();
			m_characterPhysics.OnBecameActive();
		}

		public void StopMoving()
		{
			// Zeroes both move axes in the active commands.
			m_commands.SetMoveValues(0.0f, 0.0f);
		}

		public void OnTeamBoostLaunched()
		{
			m_characterRendering.OnTeamBoostLaunched();
			m_characterAnimations.OnTeamBoostLaunched();
		}

		// Ball handling
		private void UdpateBall()
		{
			// Only the position is updated
			m_ballManager.UpdateBallPositon(m_ownedBall);
		}

		/// <summary>
		/// Cancels any pending charge or shot, so a press begun before the pickup cannot fire as
		/// soon as the ball arrives.
		/// </summary>
		public void OnBallTaken(Ball ball, bool wasTakenFromOtherCharacter)
		{
			m_ownedBall = ball;
			m_commands.CancelChargeDuration();
			m_commands.CancelShootDuration();
			m_characterPhysics.OnBallTaken(m_ownedBall);
			m_characterRendering.OnBallTaken();
			m_characterAnimations.OnBallTaken();
		}
		/// <summary>
		/// Passing true starts the ball-taken handicap, which blocks shooting, grabbing and
		/// charging for BallTakenHandicapTime.
		/// </summary>
		public void OnBallReleased(bool onBallTaken = false)
		{
			m_commands.CancelShootDuration();
			if (onBallTaken)
			{
				m_lastBallTakenTime = Time.time;
			}
			m_ownedBall = null;
			m_characterPhysics.OnBallReleased();
			m_characterRendering.OnBallReleased();
			m_characterAnimations.OnBallReleased();
		}

		public void IgnoreCollisionWith(Collider colliderToIgnore, bool mustIgnore)
		{
			m_characterPhysics.IgnoreCollisionWith(colliderToIgnore, mustIgnore);
		}

		/// <summary>
		/// Only records the time; other code reads it through LastOwnBallAttemptTime.
		/// </summary>
		public void OnTryOwnBallAttempt()
		{
			m_lastOwnBallAttemptTime = Time.time;
		}

		// Shoot ball
		private bool IsAffectedByBallTakenHandicap(float currentTime)
		{
			// For example, with a 1 s handicap, a figure that lost the ball at 20.0 is still
			// affected at 20.9 but not at 21.0.
			return (currentTime - m_lastBallTakenTime) < m_interactionSettings.BallTakenHandicapTime;
		}

		public bool CanShoot(float currentTime)
		{
			return !IsAffectedByBallTakenHandicap(currentTime) && !IsInactiveAfterCharging(currentTime);
		}

		/// <summary>
		/// Returns whether the shot started, so callers can tell when the start was refused.
		/// </summary>
		public bool TryStartShoot()
		{
			if (!IsInactive() && CanShoot(Time.time))
			{
				m_commands.StartShoot();
				m_characterAnimations.OnShootStart();
				return true;
			}
			return false;
		}

		public void TryEndShoot()
		{
			// Uses the same gate as starting, so a shot cannot be ended while the figure is
			// inactive or under a handicap.
			if (!IsInactive() && CanShoot(Time.time))
			{
				m_commands.EndShoot();
			}
		}

		/// <summary>
		/// The held time is turned into a fraction of MaxShootTime. For example, 1.2 s out of 1.5 s
		/// is 0.8, which counts as a super shot when SuperShootTimeCoef is 0.75 or less, because
		/// the comparison is inclusive. Effects and sound follow the result, and the fraction is
		/// passed on to subclasses.
		/// </summary>
		public bool ShootBall(float shootTime, Vector3 shootDirection, float shootPowerMultiplier)
		{
			float shootTimePercent = shootTime / MaxShootTime;
			bool isSuperShoot = shootTimePercent >= m_interactionSettings.SuperShootTimeCoef;
			m_characterPhysics.ShootBall(m_ownedBall, shootDirection, shootTime, shootPowerMultiplier, isSuperShoot);
			m_characterAnimations.OnShoot();
			if (isSuperShoot)
			{
				m_characterRendering.OnSuperShoot();
				m_soundsManager.PlaySuperShootSound();
			}
			else
			{
				m_soundsManager.PlayShootSound();
			}
			OnBallShot(shootTimePercent);
			return isSuperShoot;
		}

		protected virtual void OnBallShot(float shootTimePercent) { }

		/// <summary>
		/// The shot is cancelled only when one is wanted or has already started.
		/// </summary>
		public void TryCancelShoot()
		{
			m_characterAnimations.OnShoot();  // In anim graph hasn't passed and hasn't shot are used the same way
			if (m_commands.WantsToShoot || m_commands.ShootStartTime >= 0.0f)
			{
				m_commands.CancelShootDuration();
			}
		}

		// Pass ball
		public bool CanPassBall()
		{
			// Passing is blocked only by the post-charge window, not by the ball-taken handicap.
			return !IsInactiveAfterCharging(Time.time);
		}

		/// <summary>
		/// Calling this counts as an attempt: a true result restarts the interception cooldown.
		/// </summary>
		public bool CanInterceptPass()
		{
			if ((Time.time - m_lastInterceptionAttemptTime) >= m_interactionSettings.InterceptionCooldown)
			{
				m_lastInterceptionAttemptTime = Time.time;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Refused only while the figure is inactive; the physics component carries out the actual
		/// pass.
		/// </summary>
		public bool TryPassBallTo(Character passDestination)
		{
			if (IsInactive())
			{
				return false;
			}
			m_characterPhysics.PassBall(m_ownedBall, passDestination);
			m_characterAnimations.HasPassed();
			m_soundsManager.PlayPassingSound();
			return true;
		}

		public float GetPassAnticipation(float distanceToTarget)
		{
			return m_characterPhysics.GetPassAnticipation(distanceToTarget);
		}

		public Vector3 GetPassTargetPosition()
		{
			// Team mates aim passes at this figure's ball detector centre.
			return m_ballDetector.GetCenterPosition();
		}

		// Grab ball
		public void GrabBallFrom(Character ballOwner, Ball ball, GameActorsManager gameActorsManager)
		{
			// Ownership moves through the ball, which notifies the figures involved through the
			// actors manager.
			ball.ChangeOwner(this, gameActorsManager);
		}

		public bool CanGrabBall(float currentTime)
		{
			// Both the grab cooldown and the ball-taken handicap must be clear.
			return (currentTime - m_lastGrabBallAttempt) >= m_interactionSettings.GrabBallCooldown && !IsAffectedByBallTakenHandicap(currentTime);
		}

		private void TryGrabBall()
		{
			m_gameActorsManager.TryGrabBall(this);
			// The cooldown is stamped whatever the outcome of the grab attempt.
			m_lastGrabBallAttempt = Time.time;
			m_characterAnimations.HasGrabbedBall();
		}

		// Charge
		private bool IsInactiveAfterCharging(float currentTime)
		{
			return (currentTime - m_lastChargeTime) < m_interactionSettings.ChargerInactivityTime;
		}

		/// <summary>
		/// Unlike the other cooldowns, this test is strict, so a charge exactly at the cooldown
		/// boundary is refused.
		/// </summary>
		public bool CanCharge(float currentTime)
		{
			return (currentTime - m_lastChargeTime) > m_interactionSettings.ChargeCooldown && !IsAffectedByBallTakenHandicap(currentTime) && !IsInactiveAfterCharging(currentTime);
		}

		public void TryStartCharge()
		{
			if (!IsInactive() && CanCharge(Time.time))
			{
				m_commands.StartCharge();
				m_characterAnimations.OnChargeStart();
			}
		}

		public void TryEndCharge()
		{
			if (!IsInactive() && CanCharge(Time.time))
			{
				m_commands.EndCharge();
			}
		}

		private void TryCharge(float chargeTime)
		{
			// The actors manager decides whether anyone is hit. The animation and rendering are
			// ended either way.
			m_gameActorsManager.TryCharge(this, chargeTime);
			m_characterAnimations.HasCharged();
			m_characterRendering.HasCharged();
		}

		/// <summary>
		/// Stamps this figure's charge time first, starting its cooldown and post-charge window,
		/// and only then applies the physics and notifies the target. The result is a super charge
		/// when the ratio strictly exceeds the coefficient; for example, 0.9 s out of 1.0 s is 0.9,
		/// which is super only if SuperChargeTimeCoef is below 0.9.
		/// </summary>
		public bool ChargeCharacter(Character chargedCharacter, float chargeTime)
		{
			m_lastChargeTime = Time.time;
			m_characterPhysics.ChargeCharacter(this, chargedCharacter, chargeTime);
			bool isSuperCharge = (chargeTime / MaxChargeTime) > m_interactionSettings.SuperChargeTimeCoef;
			if (isSuperCharge)
			{
				m_characterRendering.OnSuperCharge();
				m_soundsManager.PlaySuperChargeSound();
			}
			chargedCharacter.OnCharged(chargeTime);
			return isSuperCharge;
		}

		public void OnCharged(float chargeTime)
		{
			// Charges held at least MinChargeTimeToFall knock the target down, which selects the
			// fall animation and the fall sounds. The inactivity length comes from the settings,
			// based on the charge time.
			bool hasFallen = (chargeTime >= m_interactionSettings.MinChargeTimeToFall);
			OnBecameInactive(m_interactionSettings.GetChargeInactivityTime(chargeTime), hasFallen);
			m_characteristicsManager.OnCharged(chargeTime, MaxChargeTime);
			if (hasFallen)
			{
				m_soundsManager.PlayFallSound();
				m_soundsManager.PlaySuperChargedSound();
			}
			else
			{
				m_soundsManager.PlayChargedSound();
			}
		}

		public void TryCancelCharge()
		{
			// The charge animation and rendering are always ended; the pending charge is cleared
			// only when one is wanted.
			m_characterAnimations.HasCharged();
			m_characterRendering.HasCharged();
			if (m_commands.WantsToCharge)
			{
				m_commands.CancelChargeDuration();
			}
		}

		public void OnChargeAvoided()
		{
			// Plays the feedback for a charge this figure resisted.
			m_characterAnimations.OnChargeAvoided();
			m_soundsManager.PlayResistedChargeSound();
		}

		// Goal
		public void GoalDiveTo(Ball ball, Goal teamGoal, float distanceToBall)
		{
			// The keeper gives up on a still ball, a ball already inside the goal zone, or a ball
			// heading almost straight at the target. Otherwise it picks a point, either where the
			// trajectory meets the goal zone (clamped into the patrol zone) or a fallback point,
			// and dives toward it no farther than its dive range. When the ball path already
			// crosses the body, there is no dive movement, only the animation.
			float rayDistance;
			Vector3 ballPosition = ball.Position;
			Vector3 ballDirection;
			if (ball.LinearVelocity.sqrMagnitude == 0.0f)
			{
				return;  // Commit die - Stationned ball
			}
			ballDirection = ball.LinearVelocity.normalized;
			if (teamGoal.WorldGoalZone.Contains(ballPosition))
			{
				return;  // Commit die - Ball can't be let "alone" in the goal
			}
			bool findBestRay = true;
			Vector3 rayEnd;
			// In this case findBestRay stays false, so rayEnd only sets the vertical animation
			// direction and the horizontal direction is sent as 0.
			if (m_characterPhysics.IsSegmentIntersectingBody(ballPosition, ballDirection, 1.0f))
			{
				// Ball is currently in the goalie zone
				findBestRay = false;
				rayEnd = ballPosition + (ballDirection * Vector3.Dot(ballDirection, Position - ballPosition));
			}
			else if (teamGoal.WorldGoalZone.IntersectRay(new Ray(ballPosition, ballDirection), out rayDistance))
			{
				// What we need is a ray that intersect with the goal zone
				rayEnd = teamGoal.WorldGoalPatrolZone.ClosestPoint(ballPosition + (ballDirection * rayDistance));
			}
			else
			{
				// No intersection with goal zone, but we can still make a case where it is needed (side hits for example), to take the worse case scenario, we find the longest ray possible with the actual trajectory
				Bounds goalPatrolZone = teamGoal.WorldGoalPatrolZone;
				// With no hit on the goal zone, the point is taken along the trajectory at the
				// ball's distance from the goal, then clamped into the patrol zone.
				rayEnd = goalPatrolZone.ClosestPoint(ballPosition + (ballDirection * (ballPosition - teamGoal.FlatPosition).magnitude));
			}
			// Compute the others variables
			Vector3 toGoalCenterDirection = rayEnd - Position;
			int divingHorizontalDirection = 0;
			if (findBestRay)
			{
				float dist = GetMaxDiveDistance(distanceToBall);
				float toGoalCenterDistance = toGoalCenterDirection.magnitude;
				// Compares the unit direction to the target with the ball direction. For example,
				// with MaxDivingBallAlignment 0.9, a target lying almost on the ball's path (dot
				// 0.95) cancels the dive.
				if ((Vector3.Dot(toGoalCenterDirection / toGoalCenterDistance, ballDirection) >= m_interactionSettings.MaxDivingBallAlignment))
				{
					return;  // Commit die - Ball is banging on the wall straight on
				}
				float divingDistanceModifier = m_characteristicsManager.GetGoalDivingDistanceModifier();
				// For example, a dive range of 3, a target distance of 4 and a modifier of 0.5
				// give min(3, 2) = 2 units of dive.
				rayEnd = Position + (toGoalCenterDirection.normalized * Mathf.Min(dist, (toGoalCenterDistance * divingDistanceModifier)));
				m_characterPhysics.GoalDiveTo(rayEnd);
				// Mathf.Sign returns 1 for 0, so a target dead ahead counts as a dive to the
				// right.
				divingHorizontalDirection = (int) Mathf.Sign(Vector3.Dot(transform.right, toGoalCenterDirection));
			}
			// <END> Computing
			int divingVerticalDirection = (int) Mathf.Sign(Vector3.Dot(transform.up, toGoalCenterDirection));
			m_characterAnimations.OnDive(findBestRay ? divingHorizontalDirection : 0, divingVerticalDirection);
		}

		/// <summary>
		/// Physics works out the reach from how far away the ball is.
		/// </summary>
		private float GetMaxDiveDistance(float distanceToBall)
		{
			return m_characterPhysics.GetMaxDivingDistance(distanceToBall);
		}

		/// <summary>
		/// Hook for subclasses when a shot is stopped; empty here.
		/// </summary>
		public virtual void OnGoalShootStop(Vector3 ballSpeed) { }

		public void OnSuperGoalStop()
		{
			m_characterRendering.OnSuperGoalStop();
			m_soundsManager.PlaySuperGoalStopSound();
		}

		public void OnGoalStartWatchful()
		{
			m_characterAnimations.OnGoalStartWatchful();
		}

		public void OnGoalEndWatchful()
		{
			m_characterAnimations.OnGoalEndWatchful();
		}

		/// <summary>
		/// Only figures with a physics component count as playing; the others skip the stamina
		/// bookkeeping in OnCharacterConfigChanged and in the CharacterRuntimeData setter.
		/// </summary>
		public bool IsPlayingCharacter() { return m_characterPhysics != null; }

		public Vector3 LinearVelocity { get { return m_characterPhysics.LinearVelocity; } }
		/// <summary>
		/// Reads the local position, while SetPositionFromRendererParent writes the world position,
		/// so the two match only when the parent has no transform offset.
		/// </summary>
		public Vector3 Position { get { return transform.localPosition; } }
		public int TeamMatchId { get { return m_teamMatchId; } set { m_teamMatchId = value; } }
		public Ball OwnedBall { get { return m_ownedBall; } }
		public CharacterControllers.ICharacterController Controller { get { return m_controller; } }
		public CharacterPhysics CharacterPhysics { get { return m_characterPhysics; } }
		public TeamData Team { get { return m_team; } }
		public bool IsGoalKeeper { get { return m_isGoalKeeper; } set { m_isGoalKeeper = value; } }
		public int IdxInTeam { get { return m_idxInTeam; } }
		public RendererInfo[] RenderersInfo { get { return m_characterRendering.MeshRenderersInfo; } }
		public float MaxShootTime { get { return m_characterPhysics.MaxShootTime; } }
		public float MaxChargeTime { get { return m_characterPhysics.MaxChargeTime; } }
		public BallDetector BallDetector { get { return m_ballDetector; } }
		public bool IsControlledByPlayer { get { return m_isControlledByPlayer; } }

		// Pathfinding
		public CirclePathfindingObstacle PathfindingObstacle { get { return m_pathfindingObstacle; } }

		// Faceoff
		public bool IsDoingFaceoff { get { return m_isDoingFaceoff; } set { m_isDoingFaceoff = value; } }

		// Keep track of global directions
		public Vector3 Forward { get { return transform.forward; } }
		public float LastOwnBallAttemptTime { get { return m_lastOwnBallAttemptTime; } }

		// Character infos
		public int CharacterId { get { return m_characterId; } }
		public bool IsTemporarlyControlledByAi { get { return m_isTemporarlyControlledByAI; } }
		public CharacterCharacteristicsManager CharacteristicsManager { get { return m_characteristicsManager; } }
		/// <summary>
		/// The setter ends the previous data's playing state for playing figures, then caches the
		/// character id from the new data, so the value must not be null.
		/// </summary>
		public CharacterRuntimeData CharacterRuntimeData { get { return m_characterRuntimeData; } set { if (IsPlayingCharacter() && m_characterRuntimeData != null) { m_characterRuntimeData.OnStopPlaying(); } m_characterRuntimeData = value; m_characterId = m_characterRuntimeData.CharacterData.CharacterId; } }
		public CharactersInteractionsSettings InteractionSettings { get { return m_interactionSettings; } }
		public CharacterRendering CharacterRendering { get { return m_characterRendering; } }
		public bool IsGoalWatchful { get { return m_characterAnimations.IsGoalWatchful; } }
		public CharacterAnimations CharacterAnimations { get { return m_characterAnimations; } }
		public CharacterSoundsManager SoundsManager { get { return m_soundsManager; } }

		// Global modifications
		public bool IsRunning { get { return m_isRunning; } }  // True while the character is running
		/// <summary>
		/// Reads and writes straight through to physics, so it needs a physics component.
		/// </summary>
		public float MovingSpeedCoef { get { return m_characterPhysics.MovingSpeedCoef; } set { m_characterPhysics.MovingSpeedCoef = value; } }
		public CharacterCommands CharacterCommands { get { return m_commands; } }
		public int PlayerId { get { return m_playerId; } }
	}
}
