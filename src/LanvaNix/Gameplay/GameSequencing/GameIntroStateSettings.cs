/*
 * Asset that builds the game intro state with its duration and fade offset.
 */
using UnityCustom.AI.FSM;
using UnityEngine;

namespace LanvaNix.Gameplay.GameSequencing
{
    [CreateAssetMenu(fileName = "gameIntroSettings", menuName = "LanvaNix/Gameplay/Sequencing/Sequence settings/Game Intro State Settings")]
    public class GameIntroStateSettings : ISequenceSettings
    {
        [SerializeField]
        [Header("Game intro")]
        private float m_stateDuration = 7f;
        [SerializeField]
        private float m_fadeStartDelay = -1.0f;

        public override SimpleFSM<int, int>.SimpleFSMState CreateState()
        {
            GameIntroState state = new GameIntroState(m_stateDuration, m_fadeStartDelay, GameManager.Instance);
            return state;
        }
    }
}
