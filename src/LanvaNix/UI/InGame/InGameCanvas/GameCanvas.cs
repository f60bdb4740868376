/*
 * Drives the in-game HUD from the game sequence numbers that GameManager broadcasts: OnEnable
 * subscribes and OnDisable unsubscribes, and each change records the sequence and shows or hides
 * the touch controls and the skip, share-video, pause and change-camera buttons for that phase.
 * Init must run before any sequence change, OnMatchStarted or UpdateUi, because it caches the
 * cameras, the manager and its match countdown that those methods read. UpdateUi, when called by
 * its owner, moves the player position indicator and refreshes the face-off part while shown. It
 * refreshes the timer and the bars only during sequence 20. Button listeners forward clicks to the
 * GameManager singleton and play a click sound.
 */
using LanvaNix.Gameplay;
using LanvaNix.Gameplay.Characters;
using LanvaNix.ResourcesManagement;
using LanvaNix.UI.Common.CharacterDataUI;
using System;
using UnityCustom;
using UnityCustom.CustomUI;
using UnityCustom.Sounds.UISounds;
using UnityCustom.Social.VideoSharing;
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.InGame.InGameCanvas
{
    public class GameCanvas : BaseCanvas
    {
        // UI Parts
    	[Header("Inputs")]
    	[SerializeField] private TouchInputsPart m_touchInputsPart;
        /// <summary>
        /// Optional: TryDisplaySkipButton checks it for null, so the canvas works when it is left
        /// unassigned.
        /// </summary>
        [SerializeField] private GameObject m_skipButton;
        /// <summary>
        /// Optional in the same way; it is shown only when video recording was found supported in
        /// Init.
        /// </summary>
        [SerializeField] private UnityEngine.UI.Button m_shareVideoButton;
		/// <summary>
		/// Not null-checked by DisplayPauseButton, so it must be assigned in the Inspector, as must
		/// the change-camera button below.
		/// </summary>
		[SerializeField] private UnityEngine.UI.Button m_pauseButton;
		[SerializeField] private UnityEngine.UI.Button m_changeCameraButton;
		
		[Header("Face off")]
		[SerializeField] private FaceoffCanvasPart m_faceoffPart;

        [Header("Canvas parts")]
		// Always visible UI
		[SerializeField] private GameInfoCanvasPart m_gameInfoCanvasPart;

		// Position indicators
		[Header("Position Indicators")]
		[SerializeField] private int m_characterPositionIndicatorPrefabId = 1010;

        // Non serialized
        [NonSerialized] private Camera m_gameCamera;
		[NonSerialized] private Camera m_uiCamera;
        /// <summary>
        /// Built once by OnPlayerAdded; while it is set, further OnPlayerAdded calls return without
        /// creating another.
        /// </summary>
        [NonSerialized] private CharacterPositionIndicator m_playerPositionIndicator;
        /// <summary>
        /// Last value received by OnGameSequenceChanged, 0 until the first event; UpdateUi reads it
        /// to run per-frame HUD updates only in sequence 20.
        /// </summary>
        [NonSerialized] private int m_currentSequence;
        [NonSerialized] private GameManager m_gameManager;
        [NonSerialized] private Gameplay.Helpers.GameMatchCountdown m_gameMatchCountdown;
        /// <summary>
        /// Starts true and is cleared by Init when no sharing manager exists or recording is
        /// unsupported; TryDisplayShareVideoButton reads it only when asked to show the button.
        /// </summary>
        [NonSerialized] private bool m_isVideoSharingSupported = true;

        // Components
        public TouchInputsPart TouchInputsPart { get { return m_touchInputsPart; } }
        public GameInfoCanvasPart GameInfoCanvasPart { get { return m_gameInfoCanvasPart; } }
        
        #region API

		// Core
		private void OnEnable()
		{
			// Game manager events
			GameManager.OnGameSequenceChangedEvent += OnGameSequenceChanged;
		}

		// Core
		private void OnDisable()
		{
			// Game manager events
			GameManager.OnGameSequenceChangedEvent -= OnGameSequenceChanged;
		}

		// Public
		public void Init(Camera uiCamera, GameManager gameManager)
		{
			base.Init(uiCamera, true);

			// The game camera comes from the GameManager singleton, not from the gameManager
			// argument; the position indicator later uses it for visibility and placement.
			m_gameCamera = Singleton<GameManager>.Instance.GameCamera.LinkedCamera;
            m_uiCamera = uiCamera;
            m_gameManager = gameManager;
			m_touchInputsPart.Init(m_uiCamera);
            // OnMatchStarted, OnNewGamePeriod and UpdateUi all read this countdown, so they depend
            // on Init having run.
            m_gameMatchCountdown = m_gameManager.GameMatchCoundown;
			m_gameInfoCanvasPart.Init();

			TryDisplaySkipButton(false);

			// A missing manager and a manager without recording support are treated alike: the
			// share button then stays hidden for the rest of this canvas's life.
			InGameVideoSharingManager inGameVideoSharingManager = Singleton<InGameVideoSharingManager>.Instance;
			if( inGameVideoSharingManager == null || !inGameVideoSharingManager.IsRecordingSupported() )
			{
				m_isVideoSharingSupported = false;
			}
		}

		// Public
		public void OnMatchStarted()
		{
            // UI
            m_gameInfoCanvasPart.OnMatchStarted(m_gameManager, (int)m_gameMatchCountdown.PeriodDuration);
            // The info part's OnMatchStarted has just computed the time multiplier that
            // UpdatePeriodTime uses, so this call must come after it; it shows the full period at
            // once, before the first UpdateUi tick.
            m_gameInfoCanvasPart.UpdatePeriodTime((int)m_gameMatchCountdown.PeriodDuration);
		}

		// Public
		public void UpdateUi()
		{
			// Player pos indicator
            if( m_playerPositionIndicator != null )
            {
				// The position is moved only when UpdateVisibility reports the indicator as
				// visible, so hidden indicators skip placement work.
				if( m_playerPositionIndicator.UpdateVisibility(m_gameCamera) )
				{
					m_playerPositionIndicator.UpdatePosition(m_gameCamera);
				}
            }

			if( m_faceoffPart.IsDisplayed )
			{
				m_faceoffPart.UpdateFaceoffPart(m_gameManager);
			}

			// Sequence 20 is the one OnGameSequenceChanged routes to OnGameSequenceStart; in every
			// other sequence the timer, action, stamina and boost displays keep their last values.
			if( m_currentSequence == 20 )
			{
				m_gameInfoCanvasPart.UpdatePeriodTime(m_gameMatchCountdown.RemainingTime);
				m_gameInfoCanvasPart.UpdateActionBars();
				m_gameInfoCanvasPart.UpdateStaminaBars();
                m_gameInfoCanvasPart.UpdateTeamBoostIndicators();
			}
		}

		// Override
		public override bool MustAddToNavigationList()
		{
			return true;
		}

		// Override
		public override bool CanHideOnBack()
		{
			// The HUD cannot be closed with back and, per the next override, stays up when another
			// panel is displayed.
			return false;
		}

		// Override
		public override bool HideOnNewPanelDisplayed()
		{
			return false;
		}

		#endregion

		#region Game events

		// Event
		public void OnGameSequenceChanged(int newSequence)
		{
			// Keep track of screen
			m_currentSequence = newSequence;

			// Sequences without a case still update m_currentSequence but change no UI.
			switch( newSequence )
			{
                case 0:
                    OnGameIntroStarted();
                    break;
                case 5:
                    OnFaceoffPreparationSequenceStart();
                    break;
				case 10:
                    OnFaceoffSequenceStart();
					break;
				case 20:
                    OnGameSequenceStart();
					break;
				case 30:
                    OnGoalSequenceStart();
					break;
				case 40:
                    OnGamePeriodEnd();
					break;
				case 45:
                    OnGameInterludeStart();
					break;
			    // Sequence 50 hides the same controls as OnGamePeriodEnd but leaves the timer text
			    // as it was instead of setting it to zero.
			    case 50:
			        m_gameInfoCanvasPart.ResetActionBars();

		            // TouchInputsPart.Display only acts on true, where it resets both inputs;
		            // false leaves them as they are.
		            m_touchInputsPart.Display(false);
				
					TryDisplayShareVideoButton(false);
				    TryDisplaySkipButton(false);
				    DisplayPauseButton(false);
					DisplayChangeCameraButton(false);
			        break;
			}
		}

        // Handle events
        private void OnGameIntroStarted()
        {
			// During the intro only the skip button is visible; the info part is faded out through
			// its alpha rather than deactivated.
			TryDisplaySkipButton(true);
            m_gameInfoCanvasPart.Display(false);
            m_touchInputsPart.Display(false);
			DisplayPauseButton(false);
            DisplayChangeCameraButton(false);
			m_faceoffPart.Hide();
			
            TryDisplayShareVideoButton(false);
        }

        // Public
        public void OnGameIntroEnd()
        {
            // Not triggered by any sequence number, so the game must call it; it restores what
            // OnGameIntroStarted hid, apart from the skip button, which it leaves unchanged.
            m_gameInfoCanvasPart.Display(true);
            m_touchInputsPart.Display(true);
            DisplayPauseButton(true);
            DisplayChangeCameraButton(true);
        }
		
        /// <summary>
        /// Sequence 5 brings the face-off part up and resets the touch inputs before play resumes,
        /// while hiding skip and share.
        /// </summary>
        private void OnFaceoffPreparationSequenceStart()
        {
            TryDisplaySkipButton(false);
            m_faceoffPart.Display();
            m_touchInputsPart.Display(true);
			
            TryDisplayShareVideoButton(false);
			
			DisplayPauseButton(true);
			DisplayChangeCameraButton(true);
		}

        private void OnFaceoffSequenceStart()
        {
			m_faceoffPart.OnFaceoffStart();
		}

        /// <summary>
        /// Once play starts the face-off part goes away and UpdateUi's sequence-20 updates take
        /// over the HUD.
        /// </summary>
        private void OnGameSequenceStart()
        {
			m_faceoffPart.Hide();

		}

		/// <summary>
		/// After a goal the action bars are cleared, and skip and, if recording is supported, share
		/// become available.
		/// </summary>
		private void OnGoalSequenceStart()
		{
            m_gameInfoCanvasPart.ResetActionBars();

            TryDisplaySkipButton(true);
			m_touchInputsPart.Display(false);
			
			TryDisplayShareVideoButton(true);
        }

		private void OnGamePeriodEnd()
		{
			m_gameInfoCanvasPart.ResetActionBars();
			// UpdatePeriodTime shows values at or below the real-speed threshold unscaled, so this
			// writes 00:00 unless the period is infinite.
			m_gameInfoCanvasPart.UpdatePeriodTime(0.0f);

			m_touchInputsPart.Display(false);
			
			TryDisplayShareVideoButton(false);
			TryDisplaySkipButton(false);
			DisplayPauseButton(false);
			DisplayChangeCameraButton(false);
		}

		private void OnGameInterludeStart()
		{
            TryDisplaySkipButton(true);
			m_touchInputsPart.Display(false);
		}

		#endregion

		// Public
		public void OnNewGamePeriod(GameManager gameManager)
		{
            // UI
            RefreshScore(gameManager.GetScore(0), gameManager.GetScore(1));
            // A negative period duration makes the info part switch to the infinite-period "--"
            // display.
            m_gameInfoCanvasPart.OnNewGamePeriod(gameManager.CurrentPeriodIdx, (int)m_gameMatchCountdown.PeriodDuration);
		}

		// Public
		public void OnGoalScored(int scoreTeamA, int scoreTeamB)
		{
            // Update UI
            RefreshScore(scoreTeamA, scoreTeamB);
		}

        private void RefreshScore(int scoreTeamA, int scoreTeamB)
        {
            m_gameInfoCanvasPart.UpdateScore(scoreTeamA, scoreTeamB);
        }

		// Public
		public void OnPlayerAdded(Character playerCharacter, int playerId)
        {
            if( m_playerPositionIndicator != null )
            {
                return;
            }

			// Matching minimap indicator
			GameObject instance = Singleton<ResourcesManager>.Instance.CharactersFactoryCenter.GetPrefabInstance(m_characterPositionIndicatorPrefabId);
            // The indicator gets this canvas's transform, the cached game camera and the Canvas,
            // so Init must have set the camera beforehand.
            CharacterPositionIndicator positionIndicator = instance.GetComponent<CharacterPositionIndicator>();
			positionIndicator.Init(playerCharacter, transform, m_gameCamera, Canvas);

            m_playerPositionIndicator = positionIndicator;
		}

		// Public
		public void OnShootInBoundsPerformed(int shootsTeamA, int shootsTeamB)
		{
            m_gameInfoCanvasPart.UpdateShootInBoundsPerformed(shootsTeamA, shootsTeamB);
		}

		// Private
		private void TryDisplaySkipButton(bool display)
		{
			if( m_skipButton != null )
			{
				m_skipButton.gameObject.SetActive(display);
			}
		}

		// Private
		private void TryDisplayShareVideoButton(bool display)
		{
			// Showing is gated on recording support; hiding always applies, so a hide is never
			// skipped.
			if( m_shareVideoButton != null )
			{
				if( display )
				{
					if( m_isVideoSharingSupported )
						m_shareVideoButton.gameObject.SetActive(true);
				}
				else
				{
					m_shareVideoButton.gameObject.SetActive(false);
				}
			}
		}

		// Private
		private void DisplayChangeCameraButton(bool display)
		{
			m_changeCameraButton.gameObject.SetActive(display);
		}

		// Private
		private void DisplayPauseButton(bool display)
		{
			m_pauseButton.gameObject.SetActive(display);
		}

        #region Buttons Listeners
        /// <summary>
        /// Listeners use the GameManager singleton rather than the cached m_gameManager.
        /// </summary>
        public void OnChangeCameraButtonClicked()
        {
            GameManager gameManager = Singleton<GameManager>.Instance;
            gameManager.ChangeCamera();
            UISoundPlayer.PlayClickSoundOk();
        }

        public void OnPauseButtonClicked()
        {
            GameManager gameManager = Singleton<GameManager>.Instance;
            gameManager.TryDisplayPausePanel();
            UISoundPlayer.PlayClickSoundOk();
        }

        public void OnSkipButtonClicked()
        {
            GameManager gameManager = Singleton<GameManager>.Instance;
            gameManager.TrySkipSequence();
            UISoundPlayer.PlayClickSoundOk();
        }

		/// <summary>
		/// The click sound reflects whether TryShareVideo reported success: an ok sound on true, an
		/// error sound on false.
		/// </summary>
		public void OnShareVideoButtonClicked()
		{
			GameManager gameManager = Singleton<GameManager>.Instance;
			if(gameManager.TryShareVideo())
			{
				UISoundPlayer.PlayClickSoundOk();
			}
			else
			{
				UISoundPlayer.PlayClickSoundError();
			}
		}
		#endregion
	}
}
