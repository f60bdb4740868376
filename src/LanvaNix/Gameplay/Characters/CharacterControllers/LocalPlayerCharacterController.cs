using System;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.GameInputs;
using UnityEngine;

namespace LanvaNix.Gameplay.Characters.CharacterControllers {
    /// <summary>
    /// Reads inputs from game input slot 0 and applies them only during sequences 10 and 20.
    /// </summary>
    public class LocalPlayerCharacterController : ICharacterController {
        //STATIC
        //  MEMBERS
        
        //PRIVATE & PROTECTED
        //  MEMBERS
        /// <summary>
        /// Ensemble des inputs qui controllent le personnage.
        /// </summary>
        [SerializeField]private IGameInputs m_inputs;
        /// <summary>
        /// Gameactormanager.
        /// </summary>
        [NonSerialized]private GameActorsManager m_gameActorsManager;
        /// <summary>
        /// Dernier status du ballon.
        /// </summary>
         
        [NonSerialized]private GameActorsManager.BallPossessionStatus m_lastBallPossessionStatus;
        /// <summary>
        /// Numéro de la séquence courante de jeu.
        /// </summary>
         
        [NonSerialized]private int m_currentSequence     = 0;
        /// <summary>
        /// Renvoie true si le contrôleur est initialisé.
        /// </summary>
         
        [NonSerialized]private bool m_wasInit = false;
        /// <summary>
        /// Renvoie true s'il faut effectuer le roatate d'inputs.
        /// </summary>
         
        [NonSerialized]private bool m_rotateInput = false;
        /// <summary>
        /// Variable qui permet de fixer temporairement un angle (rotation) pour l'input de look.
        /// </summary>
         
        [NonSerialized]private Quaternion m_inputRotationAngle;


        //GET/SET

        public void RotateInput(float inputRotationAngle) {
            m_rotateInput = true;
            // Only the yaw is kept; move values are turned about the vertical axis each update
            // until StopInputRotation.
            m_inputRotationAngle = Quaternion.Euler (0f, inputRotationAngle, 0f);
        }

        public void StopInputRotation() {
            m_rotateInput = false;
        }

        //METHODS
        //  UNITY + MONOBEHAVIOUR
        //  PRIVATE & PROTECTED
        private void OnDisable() {
            // Pairs with the subscription in Init; without it the static event keeps calling a
            // disabled controller.
            GameManager.OnGameSequenceChangedEvent -= OnGameSequenceChanged;
        }


        //  PUBLIC

        /// <summary>
        /// Initialise le contrôleur.
        /// </summary>
        /// <param name="parentCharacter"></param>
        public override void Init(Character parentCharacter) {
            // Guards against double subscription to the static sequence event and against
            // re-fetching inputs.
            if(m_wasInit) {
                GameManager.OnGameSequenceChangedEvent -= OnGameSequenceChanged;
                GameManager.OnGameSequenceChangedEvent += OnGameSequenceChanged;
                return;
            }
            m_wasInit = true;
            base.Init(parentCharacter);
            GameManager gameManager       = Singleton<GameManager>.Instance;
            m_gameActorsManager           = gameManager.GameActorsManager;
            // Always takes input slot 0, so every local controller reads the same input set.
            m_inputs                      = gameManager.GetGameInput(0);
            m_inputs.Init(parentCharacter);            
            // Starts from NOT_OWNED and calls OnBallFree directly, since CheckBallStatus only
            // reacts to a change and would not fire for an unowned ball.
            m_lastBallPossessionStatus    = GameActorsManager.BallPossessionStatus.NOT_OWNED;
            m_inputs.OnBallFree();
            GameManager.OnGameSequenceChangedEvent += OnGameSequenceChanged;
        }

        /// <summary>
        /// Appelé lorsque la séquence courante change.
        /// </summary>
        /// <param name="newSequence"></param>
        public void OnGameSequenceChanged(int newSequence) {
            m_currentSequence = newSequence;
            // Only sequences 5 and 20 notify the inputs; any other value is stored and makes
            // UpdateController do nothing.
            switch(m_currentSequence) {
                case 5:
                    OnFaceoffPreparationSequenceStart();
                    break;
                case 20:
                    OnGameSequenceStart();
                    break;
            }            
        }

        /// <summary>
        /// Appelé lorsque la séquence de jeu démarre.
        /// </summary>
        private void OnGameSequenceStart() {
            m_inputs.OnGameSequenceStart();
        }

        /// <summary>
        /// Appelé lorsque la séquence de préparation à l'engagement démarre.
        /// </summary>
        private void OnFaceoffPreparationSequenceStart() {
            m_inputs.OnFaceoffPreparationSequenceStart();
        }

        /// <summary>
        /// Met à jour le contrôleur.
        /// </summary>
        public override void UpdateController() {
            // Sequence 10 reads only faceoff inputs; other sequences leave the commands untouched.
            switch(m_currentSequence) {
                case 10:
                    m_inputs.ProcessFaceoffInputs();
                    break;
                case 20:
                    // Runs before ProcessGameInputs so the inputs see the new possession state in
                    // the same update.
                    CheckBallStatus();
                    m_inputs.ProcessGameInputs();
                    // Applied after the inputs wrote the move values, otherwise the rotation would
                    // be overwritten.
                    if (m_rotateInput)
                        m_characterCommands.RotateMoveValues (m_inputRotationAngle);
                    break;
            }
        }

        /// <summary>
        /// Test que le ballon est bien possédé ou non.
        /// </summary>
        private void CheckBallStatus() {
            GameActorsManager.BallPossessionStatus newBallPossessionStatus = m_gameActorsManager.GetBallPossessionStatus(m_parentCharacter);
            // Check if ball owner changed
            if(newBallPossessionStatus != m_lastBallPossessionStatus) {
                switch(newBallPossessionStatus) {
                    case GameActorsManager.BallPossessionStatus.NOT_OWNED:
                        m_inputs.OnBallFree();
                        break;
                    case GameActorsManager.BallPossessionStatus.SAME_TEAM:
                        m_inputs.OnBallOwnedBySameTeam();
                        break;
                    case GameActorsManager.BallPossessionStatus.OTHER_TEAM:
                        m_inputs.OnBallOwnedByOtherTeam();
                        break;
                    case GameActorsManager.BallPossessionStatus.OWNED_BY_CHARACTER:
                        m_inputs.OnBallOwnedByCharacter();
                        // Getting the ball ends any pending call for it.
                        m_characterCommands.CancelCallForBallRequest();
                        break;
                }
                m_lastBallPossessionStatus = newBallPossessionStatus;
            }
        }

        /// <summary>
        /// Désactive le contrôleur pour ce personnage.
        /// </summary>
        public override void DisableController() {}

        /// <summary>
        /// Active le contrôleur pour ce personnage.
        /// </summary>
        public override void EnableController() {}
    }
}
