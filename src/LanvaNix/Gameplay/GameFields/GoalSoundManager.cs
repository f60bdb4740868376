/*
 * Plays one of a run of consecutive ball collision sounds through the inherited SoundPlayer.
 */
using UnityEngine;

using UnityCustom.Sounds;

namespace LanvaNix.Gameplay.GameFields {
    public class GoalSoundManager : SoundPlayer {
        [Header("Goal")]
        [SerializeField]
        private int m_ballCollisionSoundIdx;
        [SerializeField]
        private int m_ballCollisionSoundsCnt = 1;

        public void PlayBallCollisionSound() {
            // Integer Random.Range excludes its maximum, so index 4 with count 3 picks 4, 5 or 6.
            PlaySound(Random.Range(m_ballCollisionSoundIdx, m_ballCollisionSoundIdx + m_ballCollisionSoundsCnt));
        }
    }
}
