/*
 * Base asset for one sequence state. It stores the state's id, the list of trigger-to-next-state
 * transitions, and a factory method that creates the runtime state. GameSequencer reads all three
 * when it builds its machine.
 */
using UnityCustom.AI.FSM;
using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace LanvaNix.Gameplay.GameSequencing
{
    public abstract class ISequenceSettings : ScriptableObject
    {
        /// <summary>
        /// One outgoing transition: when TransitionTrigger fires while in this asset's state, the
        /// machine moves to NextState.
        /// </summary>
        [Serializable]
        public struct TransitionData
        {
            [SerializeField]
            [FormerlySerializedAs("m_transitionType")]
            private GameSequencer.Triggers m_transitionTrigger;
            [SerializeField]
            private GameSequencer.States m_nextState;

            public GameSequencer.Triggers TransitionTrigger
            {
                get
                {
                    return m_transitionTrigger;
                }
            }
            public GameSequencer.States NextState
            {
                get
                {
                    return m_nextState;
                }
            }
        }

        [SerializeField]
        [Header("General")]
        private GameSequencer.States m_stateId;
        [SerializeField]
        private TransitionData[] m_transitions;

        public GameSequencer.States StateId
        {
            get
            {
                return m_stateId;
            }
        }

        public TransitionData[] Transitions
        {
            get
            {
                return m_transitions;
            }
        }

        /// <summary>
        /// Called once per asset while the sequencer is built; the returned object serves every
        /// entry into the state.
        /// </summary>
        public abstract SimpleFSM<int, int>.SimpleFSMState CreateState();
    }
}
