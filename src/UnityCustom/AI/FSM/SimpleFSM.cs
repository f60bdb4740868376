/*
 * A generic finite-state machine keyed by state values and trigger values. States are registered
 * with AddState and transitions with AddTransition, then Start enters the first state. FireTrigger
 * looks up the current state's transition table and, if the trigger is known, calls
 * OnStateFinished on the old state object and OnStateStarted on the new one. UpdateFsm and
 * FixedUpdateFsm forward per-frame calls to the current state object unless the machine is paused.
 * Every state must be added before it is entered, because StartState indexes the state dictionary
 * directly.
 */
using System.Collections.Generic;

namespace UnityCustom.AI.FSM
{
    //===========================================================================
    // SimpleFSM for all instances
    //===========================================================================
    public class SimpleFSM<TState, TTrigger>
    {
        /// <summary>
        /// Each state object gets OnStateStarted when entered, UpdateState and FixedUpdateState
        /// while it is current and the machine is unpaused, and OnStateFinished when another state
        /// replaces it.
        /// </summary>
        public abstract class SimpleFSMState
        {
            public abstract void OnStateStarted();
            public abstract void UpdateState();
            public abstract void FixedUpdateState();
            public abstract void OnStateFinished();
        }

        public TState CurrentState
        {
            get { return m_currentState; }
        }

        private Dictionary<TState, SimpleFSMState> m_states;
        private Dictionary<TState, Dictionary<TTrigger, TState>> m_statesTransitions;
        private TState m_currentState;
        private SimpleFSMState m_currentFsmState;
        private bool m_isPaused;

        public SimpleFSM()
        {
            m_states = new Dictionary<TState, SimpleFSMState>();
            m_statesTransitions = new Dictionary<TState, Dictionary<TTrigger, TState>>();
            m_currentFsmState = null;
        }

        public void Start(TState startingState)
        {
            // Once a state is running, Start does nothing, so a second call cannot restart the
            // machine; moving on goes through FireTrigger.
            if (m_currentFsmState == null)
            {
                StartState(startingState);
            }
        }

        public void UpdateFsm()
        {
            if (!m_isPaused && m_currentFsmState != null)
            {
                m_currentFsmState.UpdateState();
            }
        }

        public void FixedUpdateFsm()
        {
            if (!m_isPaused && m_currentFsmState != null)
            {
                m_currentFsmState.FixedUpdateState();
            }
        }

        public SimpleFSMState GetState(TState state)
        {
            // Throws KeyNotFoundException if the state was never added.
            return m_states[state];
        }

        // AddState(s)
        public void AddState(TState state, SimpleFSMState fsmState)
        {
            // A duplicate registration is ignored, so the first state object added for a key stays
            // in use.
            if(m_states.ContainsKey(state))
            {
                return;
            }

            m_states.Add(state, fsmState);
        }

        private void StartState(TState newState)
        {
            if (m_currentFsmState != null)
            {
                EndState(m_currentFsmState);
            }

            m_currentState = newState;
            // The target must have been added with AddState, or this lookup throws after the
            // previous state has already been finished and m_currentState has already changed.
            m_currentFsmState = m_states[m_currentState];
            m_currentFsmState.OnStateStarted();
        }

        private void EndState(SimpleFSMState state)
        {
            state.OnStateFinished();
        }

        // AddTransition(s)
        public void AddTransition(TState fromState, TTrigger trigger, TState toState)
        {
            if (!m_statesTransitions.ContainsKey(fromState))
            {
                m_statesTransitions.Add(fromState, new Dictionary<TTrigger, TState>());
            }

            Dictionary<TTrigger, TState> stateTransitions = m_statesTransitions[fromState];
            // A second transition for the same state and trigger is ignored, so the first target
            // wins.
            if (stateTransitions.ContainsKey(trigger))
            {
                return;
            }

            stateTransitions.Add(trigger, toState);
        }

        public void FireTrigger(TTrigger trigger)
        {
            // A trigger with no transition from the current state is silently ignored.
            if (!m_statesTransitions.ContainsKey(m_currentState))
            {
                return;
            }

            Dictionary<TTrigger, TState> stateTransitions = m_statesTransitions[m_currentState];
            if (!stateTransitions.ContainsKey(trigger))
            {
                return;
            }

            // A transition that maps a state back to itself still finishes and restarts that state
            // object.
            StartState(stateTransitions[trigger]);
        }

        public void Pause()
        {
            // Pausing only stops the forwarded updates; FireTrigger still changes state while the
            // machine is paused.
            m_isPaused = true;
        }

        public void UnPause()
        {
            m_isPaused = false;
        }
    }
}
