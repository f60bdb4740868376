/*
 * Drives the match flow with an integer-keyed state machine built from the ISequenceSettings
 * assets. Init creates the machine and builds it, which asks each asset for its state and
 * registers the transitions the asset lists. OnNewGame then starts in WAIT_LOADING. After that,
 * GameManager must call UpdateGameSequencer and FixedUpdateGameSequencer every frame and physics
 * step, and the On... methods fire the triggers that move between states. Which state follows a
 * trigger is decided entirely by the transitions configured in the assets.
 */
using UnityCustom.AI.FSM;
using UnityEngine;

namespace LanvaNix.Gameplay.GameSequencing
{
    public class GameSequencer : MonoBehaviour
    {
        /// <summary>
        /// The values are cast to int for the state machine and serialized in settings assets, so
        /// changing a number changes what existing assets refer to.
        /// </summary>
        public enum States
        {
            WAIT_LOADING = -10,
            GAME_INTRO_PRESENTATION = 0,
            FACE_OFF_PREPARATION = 5,
            FACE_OFF = 10,
            GAME = 20,
            GOAL = 30,
            GAME_PERIOD_END = 40,
            GAME_PERIOD_INTERLUDE = 45,
            GAME_END = 50,
        }

        /// <summary>
        /// Also stored as numbers in the settings assets' transition lists, so renumbering changes
        /// existing data.
        /// </summary>
        public enum Triggers
        {
            ON_LOADING_COMPLETE = 0,
            ON_GAME_INTRO_END = 2,
            FACE_OFF_PREPARATION_COMPLETE = 5,
            READY_FOR_FACE_OFF = 10,
            FACE_OFF_END = 20,
            SCORED = 30,
            GAME_PERIOD_FINISHED = 40,
            GAME_READY_FOR_NEXT_PERIOD = 45,
            GAME_PERIOD_INTERLUDE_FINISHED = 47,
            GAME_MATCH_FINISHED = 50,
        }

        [SerializeField]
        [Header("Sequence settings")]
        private ISequenceSettings[] m_sequencesSettings;
        private SimpleFSM<int, int> m_sequencesFSM;
        
        public void Init(GameManager gameManager)
        {
            // Building here calls each asset's CreateState, which reads GameManager.Instance, so
            // that instance must exist before Init runs.
            m_sequencesFSM = new SimpleFSM<int, int>();
            BuildFSM();
        }

        public void OnNewGame()
        {
            m_sequencesFSM.Start((int)States.WAIT_LOADING);
        }

        private void BuildFSM()
        {
            // One state object is created per asset and reused for every entry into that state,
            // which is why the states reset their flags in OnStateStarted.
            for (int i = m_sequencesSettings.Length - 1; i > -1; i--)
            {
                ISequenceSettings sequenceSettings = m_sequencesSettings[i];
                m_sequencesFSM.AddState((int)sequenceSettings.StateId, sequenceSettings.CreateState());

                for (int j = sequenceSettings.Transitions.Length - 1; j > -1; j--)
                {
                    // Registers, for this source state, which trigger leads to which next state.
                    m_sequencesFSM.AddTransition((int)sequenceSettings.StateId, (int)sequenceSettings.Transitions[j].TransitionTrigger, (int)sequenceSettings.Transitions[j].NextState);
                }
            }
        }

        public void UpdateGameSequencer()
        {
            m_sequencesFSM.UpdateFsm();
        }

        public void FixedUpdateGameSequencer()
        {
            m_sequencesFSM.FixedUpdateFsm();
        }

        /// <summary>
        /// A freshly loaded game fires ON_LOADING_COMPLETE. When wasMatchLoaded is true,
        /// GAME_READY_FOR_NEXT_PERIOD is fired instead, so loading continues through the
        /// next-period transition configured for the current state.
        /// </summary>
        public void OnLoadingComplete(bool wasMatchLoaded = false)
        {
            if (!wasMatchLoaded)
            {
                m_sequencesFSM.FireTrigger((int)Triggers.ON_LOADING_COMPLETE);
            }
            else
            {
                OnGameReadyForNextPeriod();
            }
        }

        public void OnFaceoffEnd()
        {
            m_sequencesFSM.FireTrigger((int)Triggers.FACE_OFF_END);
        }

        public void OnGoalScored()
        {
            m_sequencesFSM.FireTrigger((int)Triggers.SCORED);
        }

        public void OnGoalEnd()
        {
            m_sequencesFSM.FireTrigger((int)Triggers.READY_FOR_FACE_OFF);
        }

        public void OnFaceoffPreparationEnd()
        {
            m_sequencesFSM.FireTrigger((int)Triggers.FACE_OFF_PREPARATION_COMPLETE);
        }

        public void OnGamePeriodEnd()
        {
            m_sequencesFSM.FireTrigger((int)Triggers.GAME_PERIOD_FINISHED);
        }

        public void OnGamePerioInterludeEnd()
        {
            m_sequencesFSM.FireTrigger((int)Triggers.GAME_PERIOD_INTERLUDE_FINISHED);
        }

        public void OnGameReadyForNextPeriod()
        {
            m_sequencesFSM.FireTrigger((int)Triggers.GAME_READY_FOR_NEXT_PERIOD);
        }

        public void OnGameMatchEnd()
        {
            m_sequencesFSM.FireTrigger((int)Triggers.GAME_MATCH_FINISHED);
        }

        public void OnGameIntroEnd()
        {
            m_sequencesFSM.FireTrigger((int)Triggers.ON_GAME_INTRO_END);
        }

        /// <summary>
        /// Fetches the intro state by id and casts it with `as`. The call works whether or not that
        /// state is current, and the request is consumed until the state is entered again.
        /// </summary>
        public bool OnGameIntroPrematuredEndRequested()
        {
            GameIntroState state = m_sequencesFSM.GetState((int)States.GAME_INTRO_PRESENTATION) as GameIntroState;
            return state.OnGameIntroPrematuredEndRequested();
        }

        public bool OnGoalPrematuredEndRequested()
        {
            // Same pattern for the goal state; it returns false if a skip was already requested
            // during this entry.
            GoalState state = m_sequencesFSM.GetState((int)States.GOAL) as GoalState;
            return state.OnGoalPrematuredEndRequested();
        }

        public void OnNextPeriodRequested()
        {
            // Only the first call per entry starts the period-end fade; later calls are ignored by
            // the state.
            GamePeriodEndState state = m_sequencesFSM.GetState((int)States.GAME_PERIOD_END) as GamePeriodEndState;
            state.OnNextPeriodRequested();
        }
        
        public bool OnGamePeriodInterludePrematuredEndRequested()
        {
            GamePeriodInterludeState state = m_sequencesFSM.GetState((int)States.GAME_PERIOD_INTERLUDE) as GamePeriodInterludeState;
            return state.OnGamePeriodInterludePrematuredEndRequested();
        }

        public int GetCurrentState()
        {
            // Returns the raw integer id, which can be compared with the States values after
            // casting.
            return m_sequencesFSM.CurrentState;
        }

        public bool IsInGameState()
        {
            return m_sequencesFSM.CurrentState == (int)States.GAME;
        }

        public bool IsInGameIntroSequence()
        {
            return m_sequencesFSM.CurrentState == (int)States.GAME_INTRO_PRESENTATION;
        }

        public bool IsInGoalSequence()
        {
            return m_sequencesFSM.CurrentState == (int)States.GOAL;
        }

        public bool IsInGamePeriodInterludeSequence()
        {
            return m_sequencesFSM.CurrentState == (int)States.GAME_PERIOD_INTERLUDE;
        }
    }
}
